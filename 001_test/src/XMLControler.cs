using System;
using System.IO;
using System.Text;
using System.Xml;

namespace test
{
    class XMLControler
    {
        // write data to xml.

        public static bool writeXML(String XmlName, String NodeName, String eleName, String value)
        {
            try
            {
                XmlDocument xDoc = new XmlDocument();
                xDoc.Load(XmlName);
                XmlNodeList nodelist = xDoc.SelectNodes(NodeName);
                if (nodelist != null)
                {
                    foreach (XmlNode node in nodelist)
                    {
                        // Only the first matching node is changed before saving and returning
                        // true. A missing element gives null here, which throws and is caught, so
                        // the result is false.
                        XmlNode xNode = node.SelectSingleNode(eleName);
                        xNode.InnerText = value;
                        xDoc.Save(XmlName);
                        return true;
                    }
                }
                else
                {
                    return false;
                }
                // Reached when the path matches no nodes.
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the element text from the first node matching NodeName, or an empty string if
        /// the file cannot be loaded or nothing is found.
        /// </summary>
        public static String readXML(String XmlName, String NodeName, String eleName)
        {
            try
            {
                XmlDocument xDoc = new XmlDocument();
                xDoc.Load(XmlName);
                XmlNodeList nodelist = xDoc.SelectNodes(NodeName);
                if (nodelist != null)
                {
                    try
                    {
                        foreach (XmlNode node in nodelist)
                        {
                            XmlNode xNode = node.SelectSingleNode(eleName);
                            return xNode.InnerText;
                        }
                    }
                    catch (Exception)
                    {
                    }
                    // Used when the first node has no eleName child. It falls back to that node's
                    // "en-us" child.
                    try
                    {
                        foreach (XmlNode node in nodelist)
                        {
                            XmlNode xNode = node.SelectSingleNode("en-us");
                            return xNode.InnerText;
                        }
                    }
                    catch (Exception)
                    {
                    }

                }
                return "";
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Shifts every stored date under day_1 to day_90 by the given number of days, which may be
        /// negative. Load and save errors reach the caller.
        /// </summary>
        public static void updateLogXMLDays(String XmlName, int days)
        {
            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(XmlName);
            for (int i = 1;i<=90;i++ )
            {
                XmlNodeList nodelist = xDoc.SelectNodes("//day_" + i);
                if (nodelist != null)
                {
                    try
                    {
                        foreach (XmlNode node in nodelist)
                        {
                            // The text "null" marks an unused day and is left unchanged.
                            if (!(node.SelectSingleNode("date").InnerText).Equals("null"))
                            {
                                // Parsing and formatting use the current culture. A date that
                                // fails to parse skips the rest of that day's nodes, and the loop
                                // moves on to the next day.
                                node.SelectSingleNode("date").InnerText = Convert.ToDateTime(node.SelectSingleNode("date").InnerText).AddDays(days).ToShortDateString();
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }

            }
            xDoc.Save(XmlName);
        }

        /// <summary>
        /// Returns the model stored in the log, or an empty string when there is none.
        /// </summary>
        public static String LoadLogModel(String XmlName)
        {
            return readXML(XmlName, "//model", "value");
        }

        /// <summary>
        /// Writes the log as CSV: a header row, then the date and hours of each used day, day_1
        /// first. Load and save errors reach the caller.
        /// </summary>
        public static void XMLtoCSV(String XmlName, String CsvName)
        {
            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(XmlName);
            StringBuilder csv = new StringBuilder();
            csv.AppendLine("date,time");
            for (int i = 1; i <= 90; i++)
            {
                XmlNode node = xDoc.SelectSingleNode("//day_" + i);
                if (!node.SelectSingleNode("date").InnerText.Equals("null"))
                {
                    csv.AppendLine(node.SelectSingleNode("date").InnerText + "," + node.SelectSingleNode("time").InnerText);
                }
            }
            File.WriteAllText(CsvName, csv.ToString());
        }

        /// <summary>
        /// Closes the day at midnight: the log moves on by one day.
        /// </summary>
        public static void updateLogXML_ForTest(String XmlName)
        {
            updateNoRunDaysLogXML(XmlName);
        }

        /// <summary>
        /// Moves day_1 to day_89 on to day_2 to day_90, drops the old day_90 and starts day_1 as
        /// the day after the old day_1, with 0 hours. A day_1 dated "null" gives a new day_1 dated
        /// "null". Load and save errors reach the caller.
        /// </summary>
        public static void updateNoRunDaysLogXML(String XmlName)
        {
            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(XmlName);
            String[] eleNames = { "date", "time", "upload" };
            for (int i = 90; i >= 2; i--)
            {
                XmlNode node = xDoc.SelectSingleNode("//day_" + i);
                XmlNode before = xDoc.SelectSingleNode("//day_" + (i - 1));
                foreach (String eleName in eleNames)
                {
                    node.SelectSingleNode(eleName).InnerText = before.SelectSingleNode(eleName).InnerText;
                }
            }
            XmlNode day1 = xDoc.SelectSingleNode("//day_1");
            String date = day1.SelectSingleNode("date").InnerText;
            if (!date.Equals("null"))
            {
                // Read and written as Gregorian year/month/day with no zero padding, as Window1
                // writes CurrentDate, whatever the calendar of the current culture.
                DateTime next = Convert.ToDateTime(date, System.Globalization.CultureInfo.InvariantCulture).AddDays(1);
                date = next.Year + "/" + next.Month + "/" + next.Day;
            }
            day1.SelectSingleNode("date").InnerText = date;
            day1.SelectSingleNode("time").InnerText = "0";
            day1.SelectSingleNode("upload").InnerText = "false";
            xDoc.Save(XmlName);
        }
    }


}
