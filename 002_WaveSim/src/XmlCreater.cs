using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Xml;

namespace WaveSim
{
    class XmlCreater
    {
        /// <summary>
        /// Writes a new log.xml in Window1.LogPath: the model, the first and last run dates and
        /// day_1 to day_90, all unused.
        /// </summary>
        public static void CreateLogXml()
        {
            string model = Window1.get_Product_state();
            // "null" means the product key is missing, so the model stays empty.
            if (model.Equals("null"))
            {
                model = "";
            }
            XmlDocument xDoc = new XmlDocument();
            xDoc.AppendChild(xDoc.CreateXmlDeclaration("1.0", "utf-8", null));
            XmlElement root = xDoc.CreateElement("log");
            xDoc.AppendChild(root);
            addElement(addElement(root, "model", null), "value", model);
            addElement(addElement(root, "first_live_date", null), "value", "null");
            addElement(addElement(root, "last_live_date", null), "value", "null");
            for (int i = 1; i <= 90; i++)
            {
                XmlElement day = addElement(root, "day_" + i, null);
                addElement(day, "date", "null");
                addElement(day, "time", "0");
                addElement(day, "upload", "false");
            }
            xDoc.Save(Window1.LogPath + "\\log.xml");
        }

        private static XmlElement addElement(XmlElement parent, string name, string text)
        {
            XmlElement element = parent.OwnerDocument.CreateElement(name);
            if (text != null)
            {
                element.InnerText = text;
            }
            parent.AppendChild(element);
            return element;
        }

        /// <summary>
        /// The physical address of the first network interface that is up and not loopback, as
        /// hex pairs joined by ':', for example 00:1A:2B:3C:4D:5E. Returns "" when there is none.
        /// </summary>
        public static string GetMacAddress()
        {
            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (nic.OperationalStatus == OperationalStatus.Up && nic.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                {
                    return string.Join(":", nic.GetPhysicalAddress().GetAddressBytes().Select(b => b.ToString("X2")));
                }
            }
            return "";
        }
    }
}
