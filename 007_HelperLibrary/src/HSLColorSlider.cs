/*
 * A color slider that sets a color's lightness. Assigning SelectedHSLColor sets the gradient end
 * color Color2 from the value after its Lightness has been set to 0.5, moves Percent to the
 * lightness, and repaints. Mouse input and percent changes write the slider's Percent back into
 * the stored color's Lightness.
 */
using System.Drawing;

namespace HelperLibrary
{
    public class HSLColorSlider : ColorSlider
    {
        private HSLColor m_selectedColor;

        public HSLColor SelectedHSLColor
        {
            get
            {
                return m_selectedColor;
            }
            set
            {
                // Returns early when the value equals the stored one, so an unchanged assignment
                // causes no repaint.
                if (m_selectedColor == value)
                {
                    return;
                }
                m_selectedColor = value;
                value.Lightness = 0.5;
                Color2 = Color.FromArgb(255, value.Color);
                Percent = (float)m_selectedColor.Lightness;
                Refresh();
            }
        }

        protected override void SetPercent(PointF mousepoint)
        {
            base.SetPercent(mousepoint);
            // Percent is read after base.SetPercent, so the lightness follows the position the
            // base class derived from the mouse point.
            m_selectedColor.Lightness = Percent;
            Refresh();
        }

        protected override void SetPercent(float percent)
        {
            base.SetPercent(percent);
            // This overload takes a fraction from 0 to 1, so 0.5 maps to lightness 0.5.
            m_selectedColor.Lightness = percent;
            SelectedHSLColor = m_selectedColor;
        }
    }
}
