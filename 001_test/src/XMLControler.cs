using System;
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
    }


}
