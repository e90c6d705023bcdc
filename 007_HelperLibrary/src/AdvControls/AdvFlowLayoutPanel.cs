/*
 * A FlowLayoutPanel whose constructor enables user painting, painting only in WM_PAINT, and double
 * buffering.
 */
using System.Windows.Forms;

namespace HelperLibrary.AdvControls
{
    public class AdvFlowLayoutPanel : System.Windows.Forms.FlowLayoutPanel
    {
        public AdvFlowLayoutPanel() {
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
        } 
    }
}
