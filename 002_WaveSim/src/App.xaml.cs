using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace WaveSim
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : System.Windows.Application
    {
        /// <summary>
        /// True when Windows shows the screensaver in the small preview of its settings dialog.
        /// </summary>
        public static bool Preview = false;

        private HwndSource previewSource;

        [StructLayout(LayoutKind.Sequential)]
        struct RECT
        {
            public int Left, Top, Right, Bottom;
        }

        [DllImport("user32.dll")]
        static extern bool GetClientRect(IntPtr hWnd, out RECT lpRect);

        const int WS_CHILD = 0x40000000;
        const int WS_VISIBLE = 0x10000000;

        /// <summary>
        /// Windows starts a screensaver with /s to show it, /p and a window handle for the preview
        /// and /c for its settings.
        /// </summary>
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            string mode = e.Args.Length > 0 ? e.Args[0].ToLower() : "/s";
            if (mode.Equals("/s"))
            {
                Window1 window = new Window1();
                window.Show();
            }
            else if (mode.Equals("/p") && e.Args.Length > 1)
            {
                Preview = true;
                IntPtr parent = new IntPtr(long.Parse(e.Args[1]));
                RECT rect;
                GetClientRect(parent, out rect);

                HwndSourceParameters parameters = new HwndSourceParameters("WaveSim Preview");
                parameters.ParentWindow = parent;
                parameters.WindowStyle = WS_CHILD | WS_VISIBLE;
                parameters.SetPosition(0, 0);
                parameters.SetSize(rect.Right - rect.Left, rect.Bottom - rect.Top);
                previewSource = new HwndSource(parameters);
                previewSource.Disposed += (s, args) => Shutdown();

                // The window itself is never shown: its grid is moved into the preview window.
                Window1 window = new Window1();
                window.Content = null;
                previewSource.RootVisual = window.grid1;
            }
            else
            {
                // There is no settings window (/c).
                Shutdown();
            }
        }
    }
}
