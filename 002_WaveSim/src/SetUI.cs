using System.Windows.Controls;

namespace WaveSim
{
    class SetUI
    {
        /// <summary>
        /// The height scale factor against the 1366x768 base, as Window1 scales ITouch.
        /// </summary>
        static private double sh = System.Windows.SystemParameters.PrimaryScreenHeight / 768;

        /// <summary>
        /// Scales the font size of the text for the screen. At 1920x1080 a 20 px font becomes
        /// 28.125 px.
        /// </summary>
        public static void setUIElement(TextBlock element)
        {
            element.FontSize = element.FontSize * sh;
        }
    }
}
