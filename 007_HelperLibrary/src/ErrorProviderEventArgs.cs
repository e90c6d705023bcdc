using System.Windows.Forms;

namespace HelperLibrary
{
}
