/*
 * On construction, reads a sleep value from an XML file in LogPath, shows the path of CSTest.exe
 * beside the running assembly, and calls StartButton_Click directly. That handler starts the
 * executable hidden, passing the sleep value as an argument, then shuts the application down; any
 * exception text is appended to StatusText.
 */
using System;
using System.Windows;
using System.Diagnostics;
using System.IO;
using System.Xml.Serialization;
using System.Windows.Controls;

namespace test
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : System.Windows.Window
    {
        public static String LogPath = "C:\\Users\\Public\\BRIVERIA";
        String sleeptime = null;
        public MainWindow()
        {
            InitializeComponent();

            try
            {

                sleeptime = XMLControler.readXML(LogPath + "\\AgingTool_Sleep.xml", "//sleep_sec", "value");


                StatusText.Text = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + @"\AgingTool_1.5.10_BayTrail\CSTest.exe";
                // Called with null sender and args, so the launch happens as soon as the window is
                // built, without a click.
                StartButton_Click(null, null);
            }
            catch (Exception Err)
            {
                StatusText.Text += Err.ToString();
            }
        }



        private void StartButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ProcessStartInfo cmd = new ProcessStartInfo();
                cmd.CreateNoWindow = true;
                cmd.UseShellExecute = false;
                cmd.FileName = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + @"\AgingTool_1.5.10_BayTrail\CSTest.exe";
                cmd.WindowStyle = ProcessWindowStyle.Hidden;
                // Stripping quotes and trailing backslashes keeps the value inside its quotes: 30\
                // would otherwise turn the closing quote into \". A null value becomes an empty
                // quoted argument.
                String safeSleep = (sleeptime ?? "").Replace("\"", "").TrimEnd('\\');
                cmd.Arguments = "/cs -p \"" + safeSleep + "\" /nochk";
                Process.Start(cmd);

                Application.Current.Shutdown();

            }
            catch (Exception Err)
            {
                StatusText.Text += Err.ToString();
            }
        }
    }
}
