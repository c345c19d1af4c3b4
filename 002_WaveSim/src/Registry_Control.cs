/*
 * Reads and writes Windows registry values for a screen saver setup. The values live in HKCU's
 * Control Panel\Desktop, in the application's own ScreenSaver subkey under SOFTWARE, and in
 * Explorer's policy key; hardware details are read from HKLM. Every method opens its key, does one
 * read, write or delete, and closes the key, so no key handle is shared between calls. Setters
 * open the key writable and create it when it is absent. Getters open it read-only, return a
 * string or number sentinel when the key is missing, and fall back to 54088 when only the value is
 * missing. Video paths are stored as numbered values alongside a count value, and the delete
 * method relies on that count.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Controls;
using Microsoft.Win32;



namespace WaveSim
{
    class Registry_Control
    {
        /// <summary>
        /// WaveSim螢幕保護程式註冊。
        /// </summary>
        /// <param name="value">註冊螢幕保護程式檔案的路徑。</param>
        /// <returns>WaveSim設置螢幕保護程式的註冊設置完成狀態。</returns>
        public static bool set_SSName_registry(string value)
        {
            // Opening with writable=true is required for SetValue. OpenSubKey returns null for a
            // missing key, so CreateSubKey is the fallback. The method returns true on every path
            // that completes; a registry failure surfaces as an exception instead of false.
            Microsoft.Win32.RegistryKey LocalKey = Registry.CurrentUser;
            string path = @"Control Panel\Desktop";
            RegistryKey RK = LocalKey.OpenSubKey(path, true);
            if (RK == null) RK = LocalKey.CreateSubKey(path);
            RK.SetValue("SCRNSAVE.EXE", value, RegistryValueKind.String);
            RK.Close();
            return true;
        }

        public static bool set_reg_ScreenSaverTimeOut(int value)
        {
            Microsoft.Win32.RegistryKey LocalKey = Registry.CurrentUser;
            string path = @"Control Panel\Desktop";
            RegistryKey RK = LocalKey.OpenSubKey(path, true);
            if (RK == null) RK = LocalKey.CreateSubKey(path);
            // The int is written as REG_SZ text, so a value of 600 is stored as "600", the same
            // string get_reg_ScreenSaverTimeOut later returns.
            RK.SetValue("ScreenSaveTimeOut",value, RegistryValueKind.String);
            RK.Close();
            return true;
        }
        /// <summary>
        /// 螢幕保護程式等待秒數登錄檔值。
        /// </summary>
        /// <returns>螢幕保護程式等待秒數登錄檔值。</returns>
        public static string get_reg_ScreenSaverTimeOut()
        {
            // Three outcomes: a missing key gives "", a missing value gives "54088", and an
            // exception leaves "".
            int defaultInt = 54088;
            string allvalue = "";
            string RKey = @"Control Panel\Desktop";
            RegistryKey rRegKey = Registry.CurrentUser.OpenSubKey(RKey);
            if (rRegKey == null) return "";
            try
            {
                allvalue = rRegKey.GetValue("ScreenSaveTimeOut", defaultInt).ToString();
            }
            catch
            {
            }
            rRegKey.Close();
            return allvalue;
        }

        /// <summary>
        /// Stored as REG_SZ text like the timeout, so 1 becomes "1".
        /// </summary>
        public static bool set_reg_ScreenSaverActive(int value)
        {
            Microsoft.Win32.RegistryKey LocalKey = Registry.CurrentUser;
            string path = @"Control Panel\Desktop";
            RegistryKey RK = LocalKey.OpenSubKey(path, true);
            if (RK == null) RK = LocalKey.CreateSubKey(path);
            RK.SetValue("ScreenSaveActive", value, RegistryValueKind.String);
            RK.Close();
            return true;
        }


        /// <summary>
        /// 設定enableUpload登錄檔值
        /// </summary>
        /// <param name="value">要設定的數值</param>
        /// <returns></returns>
        public static bool set_enableUpload(int value)
        {
            Microsoft.Win32.RegistryKey LocalKey = Registry.CurrentUser;
            string path = @"SOFTWARE\BRIVERIA\ScreenSaver";
            RegistryKey RK = LocalKey.OpenSubKey(path, true);
            if (RK == null) RK = LocalKey.CreateSubKey(path);
            // Written as a DWORD so that get_enableUpload can unbox it straight to int.
            RK.SetValue("enableUpload", value, RegistryValueKind.DWord);
            RK.Close();
            return true;
        }

        /// <summary>
        /// 取得登錄檔的enableUpload設定值
        /// </summary>
        /// <returns></returns>
        public static int get_enableUpload()
        {
            int defaultInt = 0;
            // int.MinValue is returned only when the cast throws, for example if enableUpload was
            // stored as a string rather than a DWORD. A missing key or a missing value both give
            // 0.
            int result = int.MinValue;
            string RKey = @"SOFTWARE\BRIVERIA\ScreenSaver";
            RegistryKey rRegKey = Registry.CurrentUser;
            RegistryKey rk = rRegKey.OpenSubKey(RKey);
            if (rk == null) return 0;
            try
            {
                result =(int)rk.GetValue("enableUpload", defaultInt);
            }
            catch
            {
            }
            rk.Close();
            return result;
        }


        /// <summary>
        /// 設置螢幕保護程式註冊值。
        /// </summary>
        /// <param name="value">要設置OCEAN螢幕保護程式的註冊值。</param>
        /// <returns>OCEAN設置螢幕保護程式的註冊值。</returns>
        public static bool set_ScreenSaver_state(int value)
        {
            Microsoft.Win32.RegistryKey LocalKey = Registry.CurrentUser;
            string path = @"SOFTWARE\BRIVERIA\ScreenSaver";
            RegistryKey RK = LocalKey.OpenSubKey(path, true);
            if (RK == null) RK = LocalKey.CreateSubKey(path);
            // Stored as a DWORD in the same subkey that delete_scrVideoPath_registry clears.
            RK.SetValue("ScreenSaver", value, RegistryValueKind.DWord);
            RK.Close();
            return true;
        }

        /// <summary>
        /// 設置停用控制台的原則值。
        /// </summary>
        /// <param name="value">要設置的NoControlPanel值。</param>
        /// <returns>設置完成狀態。</returns>
        public static bool set_ControlPanel(int value)
        {
            Microsoft.Win32.RegistryKey LocalKey = Registry.CurrentUser;
            string path = @"Software\Microsoft\Windows\CurrentVersion\Policies\Explorer";
            RegistryKey RK = LocalKey.OpenSubKey(path, true);
            if (RK == null) RK = LocalKey.CreateSubKey(path);
            // The subkey path is created if absent, so this write can add the Explorer policy key
            // itself.
            RK.SetValue("NoControlPanel", value, RegistryValueKind.DWord);
            RK.Close();
            return true;
        }

        /// <summary>
        /// 取得登錄檔裡，OCEAN螢幕保護程式的值。
        /// </summary>
        /// <returns>螢幕保護程式註冊值，若無登錄檔，則回傳-1。</returns>
        public static int get_ScreenSaver_state()
        {
            int defaultInt = 54088;
            // A missing key returns -1, a missing value returns 54088, and a non-int value leaves
            // int.MinValue, so callers can tell the three cases apart.
            int result = int.MinValue;
            string RKey = @"SOFTWARE\BRIVERIA\ScreenSaver";
            RegistryKey rRegKey = Registry.CurrentUser;
            RegistryKey rk = rRegKey.OpenSubKey(RKey);
            if (rk == null) return -1;
            try
            {
                result = (int)rk.GetValue("ScreenSaver", defaultInt);
            }
            catch
            {
            }
            rk.Close(); 
            return result;
        }

        /// <summary>
        /// 取得產品名稱。
        /// </summary>
        /// <returns>產品名稱</returns>
        public static string get_Product_state()
        {
            int defaultInt = 54088;
            // The literal string "null" is the sentinel both for a missing key and for an
            // exception during the read.
            string result = "null";
            string RKey = @"SYSTEM\HardwareConfig\Current";
            // This reads HKLM rather than HKCU, opened read-only.
            RegistryKey rRegKey = Registry.LocalMachine;
            RegistryKey rk = rRegKey.OpenSubKey(RKey);
            if (rk == null) return "null";
            try
            {
                result = rk.GetValue("SystemProductName", defaultInt).ToString();
            }
            catch
            {
            }
            rk.Close();
            return result;
        }

        /// <summary>
        /// 取得實體記憶體登錄檔值。
        /// </summary>
        /// <returns>實體記憶體登錄檔值</returns>
        public static int get_ram_size()
        {
            int defaultsize = 54088;
            // The result stays 0 when the key is missing or parsing throws, for instance when a
            // short buffer makes BitConverter read past its end.
            int size = 0;
            string RKey = @"HARDWARE\ResourceMap\System Resources\Physical Memory";
            RegistryKey rRegKey = Registry.LocalMachine;
            RegistryKey rk = rRegKey.OpenSubKey(RKey);
            if (rk == null) return 0;
            try
            {
                // .Translated holds REG_RESOURCE_LIST data: a count of full descriptors, each with
                // the interface type, bus number, version, revision and a count of partial
                // descriptors of 20 bytes on 64-bit Windows and 16 on 32-bit. The memory ranges,
                // type 3 and type 7 (large, whose flags shift the length), are added up in MB. A
                // missing value gives defaultsize.
                object value = rk.GetValue(".Translated", defaultsize);
                byte[] list = value as byte[];
                if (list == null)
                {
                    // A missing value returns the boxed int default rather than a byte array, so
                    // that default becomes the result.
                    size = (int)value;
                }
                else
                {
                    long bytes = 0;
                    int stride = Environment.Is64BitOperatingSystem ? 20 : 16;
                    // The first four bytes hold the full-descriptor count, so parsing starts at
                    // offset 4. Within each 16-byte full-descriptor header, the partial count sits
                    // at +12.
                    int offset = 4;
                    for (int full = BitConverter.ToInt32(list, 0); full > 0; full--)
                    {
                        int count = BitConverter.ToInt32(list, offset + 12);
                        offset += 16;
                        for (int i = 0; i < count; i++, offset += stride)
                        {
                            // Each partial descriptor has its type byte at +0, flags at +2 and
                            // length at +12. For example, type 3 with length 0x80000000 adds 2048
                            // MB, and type 7 with flag 0x400 and length 0x10000 is shifted to
                            // 0x100000000, adding 4096 MB.
                            long length = BitConverter.ToUInt32(list, offset + 12);
                            int flags = BitConverter.ToUInt16(list, offset + 2);
                            if (list[offset] == 7)
                                length <<= (flags & 0x800) != 0 ? 32 : (flags & 0x400) != 0 ? 16 : (flags & 0x200) != 0 ? 8 : 0;
                            if (list[offset] == 3 || list[offset] == 7)
                                bytes += length;
                        }
                    }
                    // Integer division drops any remainder below 1 MB.
                    size = (int)(bytes / (1024 * 1024));
                }
            }
            catch
            {
            }
            rk.Close();
            return size;
        }


        /// <summary>
        /// 取得CPU類型。
        /// </summary>
        /// <returns>CPU類型</returns>
        public static string get_cpu_id()
        {
            int defaultInt = 54088;
            string result = "null";
            // Only the key for processor 0 is read, so one name is returned regardless of how many
            // processors exist.
            string RKey = @"HARDWARE\DESCRIPTION\System\CentralProcessor\0";
            RegistryKey rRegKey = Registry.LocalMachine;
            RegistryKey rk = rRegKey.OpenSubKey(RKey);
            if (rk == null) return "null";
            try
            {
                result = rk.GetValue("ProcessorNameString", defaultInt).ToString();
 
            }
            catch
            {
            }
            rk.Close();
            return result;
        }

        /// <summary>
        /// 設置OCEAN影片登錄檔值。
        /// </summary>
        /// <returns>設置完成狀態。</returns>
        public static bool set_scrVideoPath_registry(string value)
        {
            Microsoft.Win32.RegistryKey LocalKey = Registry.CurrentUser;
            string path = @"SOFTWARE\BRIVERIA\ScreenSaver";
            RegistryKey RK = LocalKey.OpenSubKey(path, true);
            if (RK == null) RK = LocalKey.CreateSubKey(path);
            RK.SetValue("ScreenSaverVideoPath", value, RegistryValueKind.String);
            RK.Close();
            return true;
        }

        /// <summary>
        /// The value name is the prefix plus number, so number "2" writes ScreenSaverVideoPath2.
        /// delete_scrVideoPath_registry expects these numbers to run from 1 up to the stored count.
        /// </summary>
        public static bool set_scrVideoPath_registry(string number ,string value)
        {
            Microsoft.Win32.RegistryKey LocalKey = Registry.CurrentUser;
            string path = @"SOFTWARE\BRIVERIA\ScreenSaver";
            RegistryKey RK = LocalKey.OpenSubKey(path, true);
            if (RK == null) RK = LocalKey.CreateSubKey(path);
            RK.SetValue("ScreenSaverVideoPath"+number, value, RegistryValueKind.String);
            RK.Close();
            return true;
        }

        /// <summary>
        /// The count is kept as a string, and delete_scrVideoPath_registry parses it with
        /// int.Parse.
        /// </summary>
        public static bool set_scrVideoNumber_registry(string value)
        {
            Microsoft.Win32.RegistryKey LocalKey = Registry.CurrentUser;
            string path = @"SOFTWARE\BRIVERIA\ScreenSaver";
            RegistryKey RK = LocalKey.OpenSubKey(path, true);
            if (RK == null) RK = LocalKey.CreateSubKey(path);
            RK.SetValue("ScreenSaverVideoNumber", value, RegistryValueKind.String);
            RK.Close();
            return true;
        }

        /// <summary>
        /// Reads the same Desktop value that set_SSName_registry writes, returning "null" if the
        /// key is missing.
        /// </summary>
        public static string get_SSName_registry()
        {
             int defaultInt = 54088;
            string allvalue = "null";
            string RKey = @"Control Panel\Desktop";
            RegistryKey rRegKey = Registry.CurrentUser;
            RegistryKey rk = rRegKey.OpenSubKey(RKey);
            if (rk == null) return "null";
            try
            {
                allvalue = rk.GetValue("SCRNSAVE.EXE", defaultInt).ToString();
            }
            catch
            {
            }
            rk.Close();
            return allvalue;
        }



        /// <summary>
        /// OCEAN影片登錄檔值。
        /// </summary>
        /// <returns>OCEAN影片登錄檔值。</returns>
        /// 
        public static string get_scrVideoPath_registry()
        {
            int defaultInt = 54088;
            string allvalue = "null";
            string RKey = @"SOFTWARE\BRIVERIA\ScreenSaver";
            RegistryKey rRegKey = Registry.CurrentUser;
            RegistryKey rk = rRegKey.OpenSubKey(RKey);
            if (rk == null) return "null";
            try
            {
                // Reads the unnumbered value written by the one-argument setter, not the numbered
                // values.
                allvalue = rk.GetValue("ScreenSaverVideoPath", defaultInt).ToString();
            }
            catch
            {
            }
            rk.Close();
            return allvalue;
        }
        /// <summary>
        /// OCEAN影片登錄檔值的個數。
        /// </summary>
        /// <returns>OCEAN影片登錄檔值的個數。</returns>
        /// 
        public static string get_scrVideoNumber_registry()
        {
            int defaultInt = 54088;
            string result = "null";
            string RKey = @"SOFTWARE\BRIVERIA\ScreenSaver";
            RegistryKey rRegKey = Registry.CurrentUser;
            RegistryKey rk = rRegKey.OpenSubKey(RKey);
            if (rk == null) return "null";
            try
            {
                result = rk.GetValue("ScreenSaverVideoNumber", defaultInt).ToString();
            }
            catch
            {
            }
            rk.Close();
            return result;
        }


        /// <summary>
        /// The number is appended as written, so "1" reads ScreenSaverVideoPath1. This is the
        /// reading counterpart of the two-argument setter.
        /// </summary>
        public static string get_scrVideoPath_registry(string number)
        {
            int defaultInt = 54088;
            string result = "null";
            string RKey = @"SOFTWARE\BRIVERIA\ScreenSaver";
            RegistryKey rRegKey = Registry.CurrentUser;
            RegistryKey rk = rRegKey.OpenSubKey(RKey);
            if (rk == null) return "null";
            try
            {
                result = rk.GetValue("ScreenSaverVideoPath" + number, defaultInt).ToString();
            }
            catch
            {
            }
            rk.Close();
            return result;
        }

        public static void delete_scrVideoPath_registry()
        {
            string RKey = @"SOFTWARE\BRIVERIA\ScreenSaver";
            RegistryKey rRegKey = Registry.CurrentUser;
            RegistryKey rk = rRegKey.OpenSubKey(RKey, true);
            if (rk == null) rk = rRegKey.CreateSubKey(RKey);
            // The count is read before ScreenSaverVideoNumber is deleted below, because the loop
            // needs it. int.Parse throws on text that is not numeric, such as the "null" sentinel,
            // and that happens before anything is deleted.
            int videoCount = int.Parse(get_scrVideoNumber_registry());
            try
            {
                // Each DeleteValue has its own try so that a value that is already absent does not
                // stop the remaining deletions.
                rk.DeleteValue("ScreenSaver");
            }
            catch (Exception e)
            {
            }
            try
            {
                rk.DeleteValue("ScreenSaverVideoNumber");
            }
            catch (Exception e)
            {
            }

            // Paths are numbered from 1, so a count of 3 deletes ScreenSaverVideoPath1 through
            // ScreenSaverVideoPath3. The unnumbered ScreenSaverVideoPath value is not removed
            // here.
            for (int i = 0; i < videoCount; ++i)
            {
                try
                {
                    rk.DeleteValue("ScreenSaverVideoPath" + (i + 1));
                }
                catch (Exception e)
                {
                }
            }
            rk.Close();
        }
        
    }
}
