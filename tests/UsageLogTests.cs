using System.Globalization;
using System.IO;
using System.Text;
using Xunit;

namespace test
{
    public class UsageLogTests
    {
        /// <summary>
        /// A log.xml in the shape that XmlCreater.CreateLogXml writes.
        /// </summary>
        static string WriteLog(string model, string lastLiveDate, string day1Date, string day1Time)
        {
            StringBuilder xml = new StringBuilder("<log>");
            if (model != null)
                xml.Append("<model><value>" + model + "</value></model>");
            xml.Append("<first_live_date><value>2026/9/1</value></first_live_date>");
            xml.Append("<last_live_date><value>" + lastLiveDate + "</value></last_live_date>");
            for (int i = 1; i <= 90; i++)
            {
                string date = i == 1 ? day1Date : i == 90 ? "2026/9/1" : "null";
                string time = i == 1 ? day1Time : i == 90 ? "2" : "0";
                xml.Append("<day_" + i + "><date>" + date + "</date><time>" + time + "</time><upload>false</upload></day_" + i + ">");
            }
            string path = Path.Combine(Directory.CreateTempSubdirectory().FullName, "log.xml");
            File.WriteAllText(path, xml.Append("</log>").ToString());
            return path;
        }

        [Fact]
        public void NoRunDaysThenSaveThenCsv()
        {
            string log = WriteLog("T100", "2026/12/11", "2026/12/11", "3.5");

            // checkToday on 2026/12/13: two days since the last run, the first one rotated under a
            // culture whose calendar is not the Gregorian one.
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("th-TH");
            try
            {
                XMLControler.updateNoRunDaysLogXML(log);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
            XMLControler.updateNoRunDaysLogXML(log);
            Assert.Equal("2026/12/13", XMLControler.readXML(log, "//day_1", "date"));
            Assert.Equal("0", XMLControler.readXML(log, "//day_1", "time"));
            Assert.Equal("2026/12/12", XMLControler.readXML(log, "//day_2", "date"));
            Assert.Equal("3.5", XMLControler.readXML(log, "//day_3", "time"));

            // SaveLogeTimer_Tick: today's hours go into day_1, then the CSV is written.
            XMLControler.writeXML(log, "//day_1", "date", "2026/12/13");
            XMLControler.writeXML(log, "//day_1", "time", "1.25");
            Assert.Equal("T100", XMLControler.LoadLogModel(log));
            string csv = Path.Combine(Path.GetDirectoryName(log), "T100_00_1A.csv");
            XMLControler.XMLtoCSV(log, csv);

            // The old day_90 (2026/9/1) has been dropped.
            Assert.Equal(new[] { "date,time", "2026/12/13,1.25", "2026/12/12,0", "2026/12/11,3.5" }, File.ReadAllLines(csv));
        }

        [Fact]
        public void FreshLogHasNoModelAndKeepsUnusedDays()
        {
            string log = WriteLog(null, "null", "null", "0");

            Assert.Equal("", XMLControler.LoadLogModel(log));
            // Midnight before the first save: day_1 has no date yet, and none is made up.
            XMLControler.updateLogXML_ForTest(log);
            Assert.Equal("null", XMLControler.readXML(log, "//day_1", "date"));
            Assert.Equal("null", XMLControler.readXML(log, "//day_2", "date"));
        }
    }
}
