/*
 * Checks that XMLControler.readXML finds the value under sleep_sec in a small config file.
 */
using System.IO;
using Xunit;

namespace test
{
    public class LauncherTests
    {
        [Fact]
        public void ReadsTheSleepSecondsThatMainWindowPassesAsP()
        {
            string folder = Directory.CreateTempSubdirectory().FullName;
            string xml = Path.Combine(folder, "AgingTool_Sleep.xml");
            File.WriteAllText(xml, "<config><sleep_sec><value>30</value></sleep_sec></config>");

            Assert.Equal("30", XMLControler.readXML(xml, "//sleep_sec", "value"));
            // A file that does not exist yields an empty string instead of an exception.
            Assert.Equal("", XMLControler.readXML(Path.Combine(folder, "missing.xml"), "//sleep_sec", "value"));
        }
    }
}
