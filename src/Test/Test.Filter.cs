/*
 * NUnit tests for the phonetic conversion, the profile table writes and the three filters, and for
 * the parse path from YASAWrapper.DoSuffix into frmMain.GenerateListView. The filter tests feed
 * word lists and concatenate only the strings whose filter returned true, so a dropped word shows
 * up as its absence. Each database test opens its own connection and checks the result with a raw
 * query.
 */
using NUnit.Framework;
using yasaCS;
using System.IO;
using System.Data.SQLite;
using System.Windows.Forms;

namespace yasaCS.Test
{
    /// <summary>
    /// These tests need the input method installed and share the real profile.db in the Going32
    /// folder, so Test_ConflictInDatabase relies on an earlier test or run having stored its word.
    /// </summary>
    [TestFixture]
    public class Test_GO9
    {
        /// <summary>
        /// Created with the fixture, so the native library is loaded when the fixture is built;
        /// each txtToSpeech call still rebinds and installs.
        /// </summary>
        GO9 go9 = new GO9();
        Filter filter = new Filter();
        [SetUp]
        public void Init() { }


        [Test]
        public void TesttxtToSpeech()
        {
            string testTalk = "愛我";
            string output = go9.txtToSpeech(testTalk);
            // The expected value is the two syllables joined by a dash, with no trailing dash.
            string expect = "ㄞˋ-ㄨㄛˇ";
            Assert.AreEqual(expect, output);
        }

        [Test]
        public void Test_WordtoDatabase()
        {
            string strGoing32AppDataDir = GO9.GetAppDataGoing32Dir();
            string strConnectionString = "Data Source=" + strGoing32AppDataDir + @"\profile.db";
            string word2char;
            using (SQLiteConnection sqliteConn = new SQLiteConnection(strConnectionString))
            {

                sqliteConn.Open();
                // The test passes whether toDatabase inserted the row or the row was already
                // present, since only the pattern is read back.
                go9.toDatabase(sqliteConn, "疵妹", out word2char);

                SQLiteCommand sqliteCmd = sqliteConn.CreateCommand();
                sqliteCmd.CommandText = "SELECT pattern FROM profile WHERE pattern = '疵妹'";
                SQLiteDataReader sqlite_datareader = sqliteCmd.ExecuteReader();
                sqlite_datareader.Read();

                Assert.AreEqual("疵妹", sqlite_datareader["pattern"]);
            }
        }

        [Test]
        public void Test_CharInDatabase()
        {
            string strGoing32AppDataDir = GO9.GetAppDataGoing32Dir();
            string strConnectionString = "Data Source=" + strGoing32AppDataDir + @"\profile.db";
            string word2char;
            using (SQLiteConnection sqliteConn = new SQLiteConnection(strConnectionString))
            {

                sqliteConn.Open();
                go9.toDatabase(sqliteConn, "雙重國籍似柵妻里罄鞍", out word2char);

                SQLiteCommand sqliteCmd = sqliteConn.CreateCommand();
                sqliteCmd.CommandText = "SELECT keystrokes FROM profile WHERE pattern = '雙重國籍似柵妻里罄鞍'";
                SQLiteDataReader sqlite_datareader = sqliteCmd.ExecuteReader();
                sqlite_datareader.Read();

                // This keystroke value is what was stored when the word was first inserted; a row
                // already present with other keystrokes would fail here.
                Assert.AreEqual("ㄕㄨㄤ-ㄔㄨㄥˊ-ㄍㄨㄛˊ-ㄐㄧˊ-ㄙˋ-ㄓㄚˋ-ㄑㄧ-ㄌㄧˇ-ㄑㄧㄥˋ-ㄢ", sqlite_datareader["keystrokes"]);
            }
        }

        [Test]
        public void Test_ConflictInDatabase()
        {
            string strGoing32AppDataDir = GO9.GetAppDataGoing32Dir();
            string strConnectionString = "Data Source=" + strGoing32AppDataDir + @"\profile.db";
            string word2char;
            bool actual;
            using (SQLiteConnection sqliteConn = new SQLiteConnection(strConnectionString))
            {

                sqliteConn.Open();
                // Word is in database
                actual = go9.toDatabase(sqliteConn, "雙重國籍似柵妻里罄鞍", out word2char);
                Assert.AreEqual(false, actual); // function not write into database
            }
        }

        [Test]
        public void Test_ConflictInDatabase2()
        {
            string strGoing32AppDataDir = GO9.GetAppDataGoing32Dir();
            string strConnectionString = "Data Source=" + strGoing32AppDataDir + @"\profile.db";
            string word2char;
            bool actual;
            using (SQLiteConnection sqliteConn = new SQLiteConnection(strConnectionString))
            {

                sqliteConn.Open();
                // An earlier run against the same database stored this shorter word; remove it first.
                SQLiteCommand sqliteCmd = sqliteConn.CreateCommand();
                // Lookup is by exact pattern, so the longer stored word that contains 雙重國籍 does
                // not count as a match, and the insert returns true.
                sqliteCmd.CommandText = "DELETE FROM profile WHERE pattern = @pattern";
                sqliteCmd.Parameters.AddWithValue("@pattern", "雙重國籍");
                sqliteCmd.ExecuteNonQuery();
                actual = go9.toDatabase(sqliteConn, "雙重國籍", out word2char);
                Assert.AreEqual(true, actual);
            }
        }

    
        [Test]
        public void Test_NumberFilter()
        {
            // "650元" and "10塊錢" lose their leading digits, while the other three contain no digits
            // and pass unchanged, which gives the expected concatenation.
            string[] dirtyWords = { "我要asdf", "650元", "不給cb", "只有，。", "10塊錢" };
            string word = "";
            foreach (string dirtyWord in dirtyWords)
            {
                string srcStr = dirtyWord;
                if (filter.filterNumber(ref srcStr))
                {
                    word += srcStr;
                }
            }
            Assert.AreEqual("我要asdf元不給cb只有，。塊錢", word);
        }

        [Test]
        public void Test_EnglishFilter()
        {
            // "我愛NBA" loses its trailing run, "叫我Tom，" has Latin only inside and is dropped, and
            // the two words without Latin pass unchanged.
            string[] dirtyWords = { "我愛NBA", "不愛棒球", "叫我Tom，", "我有100個好朋友...." };
            string word = "";
            foreach (string dirtyWord in dirtyWords)
            {
                string srcStr = dirtyWord;
                if (filter.filterEnglish(ref srcStr))
                {
                    word += srcStr;
                }
            }
            Assert.AreEqual("我愛不愛棒球我有100個好朋友....", word);
        }

        [Test]
        public void Test_SymbolFilter()
        {
            // The first word ends in 。, so every symbol in it is removed; 「 lies inside the third
            // word, which is dropped. The expected string holds only if symbol.txt adds no
            // character found in the kept words.
            string[] dirtyWords = { "RIUS汽車，但是有疑慮的車主可以回廠免費檢修。", "宜蘭羅東", "試辦「無縫接駁輸", "國產車Lancer卯上F1賽車" };
            string word = "";
            foreach (string dirtyWord in dirtyWords)
            {
                string srcStr = dirtyWord;
                if (filter.filterSymbol(ref srcStr))
                {
                    word += srcStr;
                }
            }
            Assert.AreEqual("RIUS汽車但是有疑慮的車主可以回廠免費檢修宜蘭羅東國產車Lancer卯上F1賽車", word);
        }

        [Test]
        public void Test_parsing()
        {
            YASAWrapper w = new YASAWrapper();
            frmMain f = new frmMain();
            // 很多錢 occurs three times in the text, and the test only checks that it ends up as a
            // key of strDict.
            string testStr = "王大明很多錢，因為王大明父親有很多錢，但王大明前妻沒有錢，王大明其實有許多房子，王大明小孩也很多錢，不過王大明就是不給前妻錢。";
            // The text is written to yasa.txt beside the executable and its path handed to
            // DoSuffix; File.CreateText overwrites any earlier copy, which
            // Test_parsingFilterForEnglish also writes.
            string filePath = Application.StartupPath + @"\yasa.txt";
            using (StreamWriter sw = File.CreateText(filePath))
            {
                sw.WriteLine(testStr);
            }
            string output;
            w.DoSuffix(filePath, 1, 40, false, out output);
            f.GenerateListView(output);
            Assert.AreEqual(true, f.strDict.ContainsKey("很多錢"));
        }

        [Test]
        public void Test_parsingFilterForEnglish()
        {
            YASAWrapper w = new YASAWrapper();
            frmMain f = new frmMain();
            string testStr = "日本人的日文是Japanese，日本的日文是Japan。";
            string filePath = Application.StartupPath + @"\yasa.txt";
            using (StreamWriter sw = File.CreateText(filePath))
            {
                sw.WriteLine(testStr);
            }
            string output;
            w.DoSuffix(filePath, 1, 40, false, out output);
            f.GenerateListView(output);
            // GenerateListView runs the English filter, which strips the Latin run at the end of
            // "日文是Japan".
            Assert.AreEqual(true, f.strDict.ContainsKey("日文是"));
        }

        [Test]
        public void Test_parsingForTabRemove()
        {
            YASAWrapper w = new YASAWrapper();
            frmMain f = new frmMain();
            string output;
            // Test\test.txt is resolved against the working directory, and only the key "經理\t" is
            // checked, not every key.
            w.DoSuffix(@"Test\test.txt", 1, 40, false, out output);
            f.GenerateListView(output);
            Assert.AreEqual(false, f.strDict.ContainsKey("經理\t"));
        }
    }
}
