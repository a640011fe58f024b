/*
 * Wraps a native phonetic converter loaded from the Going9 install folder and stores words with
 * their converted keystrokes in a SQLite profile table. The install folder comes from the
 * registry, falling back to a default path or to the program's own folder, and the library is
 * loaded when a GO9 is constructed. txtToSpeech binds the exports, sets the path, installs,
 * converts and releases on every call, and toDatabase runs it before checking whether the word is
 * already stored.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace yasaCS
{
    class GO9
    {
        const string CONST_DEFAULT_INSTALL_DIR = @"C:\Program Files\SelreLix\Going9";
        public delegate string GOVOC_convert2PhCSharp(string strText, string strOut);
        public delegate void GOVOC_setPath(string szPath);
        public delegate void GOVOC_install();
        public delegate void GOVOC_release();

        GOVOC_convert2PhCSharp govoc_convert2PhCSharp;
        GOVOC_setPath govoc_setPath;
        GOVOC_install govoc_install;
        GOVOC_release govoc_release;

        /// <summary>
        /// Built when a GO9 is created, so the registry is read, and may be written, at that point;
        /// when the install folder does not exist, the library is looked for beside the executable.
        /// </summary>
        private DllInvoke dll = new DllInvoke(GetGoing9InstallDir() + @"\govc32sc.dll");

        /// <summary>
        /// GetGoing9InstallDir()
        ///
        /// Windows XP仍未安裝Going9 V6.6或以上，得注冊表中無此信息，這時需讀取舊注冊表信息。
        /// 暫時使用和Going9 v6.6相同的function。
        ///
        /// </summary>
        public static string GetGoing9InstallDir()
        {
            string appPath = CONST_DEFAULT_INSTALL_DIR;
            try
            {
                Microsoft.Win32.RegistryKey hklm = Microsoft.Win32.Registry.LocalMachine;
                Microsoft.Win32.RegistryKey rkGoing9 = hklm.OpenSubKey(@"SOFTWARE\SelreLix\Going9", false);
                if (rkGoing9 == null)
                {
                    // A missing key is created under HKLM, which needs write access there; if that
                    // throws, the catch returns the default path without checking that it exists.
                    hklm.CreateSubKey(@"SOFTWARE\SelreLix\Going9")?.Close();
                    rkGoing9 = hklm.OpenSubKey(@"SOFTWARE\SelreLix\Going9", false);
                }

                // still null after create a subkey
                if (rkGoing9 == null)
                {
                    return CONST_DEFAULT_INSTALL_DIR;
                }

                //Going9 InstallDir is in computer / HKEY_LOCAL_MACHINE / SOFTWARE / SelreLix / Going9/ InstallDir
                appPath = rkGoing9.GetValue("InstallDir", CONST_DEFAULT_INSTALL_DIR).ToString();
                rkGoing9.Close();

                // install dir does not exist, fall back to the application's own folder
                if (!Directory.Exists(appPath))
                {
                    return Application.StartupPath;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Go9.GetGoing9InstallDir: {0}", ex);
            }
            return appPath;
        }

        public string txtToSpeech(string text)
        {
            // All four exports are bound again on each call, and a missing export throws from the
            // binding.
            govoc_convert2PhCSharp = (GOVOC_convert2PhCSharp)dll.Invoke("GOVOC_convert2PhCSharp", typeof(GOVOC_convert2PhCSharp));
            govoc_setPath = (GOVOC_setPath)dll.Invoke("GOVOC_setPath", typeof(GOVOC_setPath));
            govoc_install = (GOVOC_install)dll.Invoke("GOVOC_install", typeof(GOVOC_install));
            govoc_release = (GOVOC_release)dll.Invoke("GOVOC_release", typeof(GOVOC_release));

            // hack nasty ANTI-PATTERN because of govc32sc's fatal design
            if (GetGoing9InstallDir().EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                govoc_setPath(GetGoing9InstallDir());
            }
            else
            {
                govoc_setPath(GetGoing9InstallDir() + Path.DirectorySeparatorChar.ToString());
            }

            // The native calls run in this order: first the path with a trailing separator, so
            // C:\Dir becomes C:\Dir\, then install, convert and release.
            govoc_install();

            string strOut = "";
            strOut = govoc_convert2PhCSharp(text, strOut);
            // Spaces between syllables become dashes and trailing dashes are trimmed, so an output
            // such as "ㄞˋ ㄨㄛˇ " ends as "ㄞˋ-ㄨㄛˇ".
            string strKeystrokes = strOut.Replace(' ', '-');

            strKeystrokes = strKeystrokes.TrimEnd(new char[] { '-' });

            govoc_release();
            return strKeystrokes;

        }

        public static string GetAppDataGoing32Dir()
        {
            string setting = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Going32");
            try
            {
                // Errors while creating the folder are swallowed, and the path is returned anyway.
                if (!Directory.Exists(setting))
                {
                    Directory.CreateDirectory(setting);
                }
            }
            catch { }
            return setting;
        }

        public bool toDatabase(System.Data.SQLite.SQLiteConnection sqliteConn, string word, out string word2char)
        {
            using (System.Data.SQLite.SQLiteCommand sqliteCmd = sqliteConn.CreateCommand())
            {
                // The word is converted before the lookup, so word2char is set even when the
                // method returns false.
                word2char = txtToSpeech(word);
                sqliteCmd.CommandText = "SELECT * FROM profile WHERE pattern = @pattern";
                sqliteCmd.Parameters.AddWithValue("@pattern", word ?? "");
                using (System.Data.SQLite.SQLiteDataReader sqlite_datareader = sqliteCmd.ExecuteReader())
                {
                    // word doesn't exist
                    if (!sqlite_datareader.Read())
                    {
                        // The reader is closed so that the same command, still holding @pattern,
                        // can run the insert with hits and isCustom set to 1 and timestamp set to
                        // 0.
                        sqlite_datareader.Close();
                        sqliteCmd.CommandText = "INSERT INTO profile (keystrokes,pattern,hits,isCustom,timestamp) VALUES (@keystrokes,@pattern,1,1,0);";
                        sqliteCmd.Parameters.AddWithValue("@keystrokes", word2char ?? "");
                        sqliteCmd.ExecuteNonQuery();
                        return true;
                    }
                }
                return false;
            }
        }
    }
}
