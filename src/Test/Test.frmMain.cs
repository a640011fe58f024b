/*
 * NUnit tests drive frmMain through its own controls, after a one-time setup writes an InstallDir
 * value under HKLM pointing at the test output folder. Each test gets a freshly shown form, seeded
 * through GenerateListView with three tab-separated word and count lines, and disposes it
 * afterwards. The tests check how the seed text is parsed into strDict, analysis through btn_YASA,
 * how the filter box toggles lvResult, the clear-text button, and the clear-database button
 * against the profile.db SQLite file in GO9's app data folder.
 */
using NUnit.Framework;
using System.Data.SQLite;
using System.Windows.Forms;
using Microsoft.Win32;

namespace yasaCS.Test
{
    /// <summary>
    /// Registers the test output, which holds the govc32sc stand-in, as the input method's install
    /// folder, as its installer does; Application.StartupPath is the runner's folder here.
    /// </summary>
    [SetUpFixture]
    public class Going9Install
    {
        /// <summary>
        /// A SetUpFixture's OneTimeSetUp runs once before the fixtures in this namespace, so every
        /// frmMain built below can find the key.
        /// </summary>
        [OneTimeSetUp]
        public void Register()
        {
            // CreateSubKey opens the key if it already exists, so later runs just overwrite
            // InstallDir.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\SelreLix\Going9"))
            {
                key.SetValue("InstallDir", TestContext.CurrentContext.TestDirectory);
            }
        }
    }

    /// <summary>
    /// frmMain's analysis, search and buttons, through its own controls; needs an X display.
    /// </summary>
    [TestFixture]
    public class Test_frmMain
    {
        frmMain form;

        /// <summary>
        /// The search covers all nested controls and takes the first match; a missing name throws
        /// on [0], and a control of another type fails the cast.
        /// </summary>
        T Find<T>(string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        [SetUp]
        public void Open()
        {
            form = new frmMain();
            form.Show();
            // Two of the seeded words contain 大明 and one contains 多, which the search and
            // clear-text tests rely on.
            form.GenerateListView("王大明\t4\n大明\t4\n很多錢\t3\n");
        }

        [TearDown]
        public void Close()
        {
            form.Dispose();
        }

        [Test]
        public void Test_parsingJoinsTabs()
        {
            // Only the last tab field is the count; the fields before it are joined, so the key is
            // 經理人 and the value is the string "3".
            form.GenerateListView("經理\t人\t3\n");
            Assert.AreEqual("3", form.strDict["經理人"]);
        }

        [Test]
        public void Test_analysisOfFullTextBox()
        {
            RichTextBox txtSource = Find<RichTextBox>("txtSource");
            // Padding to MaxLength fills the box to its limit, so the analysis runs on the longest
            // text it accepts; 王大明 still appears twice.
            txtSource.Text = "王大明很多錢，王大明".PadRight(txtSource.MaxLength, '。');
            Find<Button>("btn_YASA").PerformClick();
            Assert.AreEqual("2", form.strDict["王大明"]);
        }

        [Test]
        public void Test_search()
        {
            ListView filterView = Find<ListView>("filterView");
            ListView lvResult = Find<ListView>("lvResult");
            // Setting Text raises TextChanged, which fills filterView; lvResult stays disabled
            // while a filter is typed.
            Find<TextBox>("filterBox").Text = "大明";
            Assert.AreEqual(2, filterView.Items.Count);
            CollectionAssert.AreEquivalent(new[] { "王大明", "大明" }, new[] { filterView.Items[0].Text, filterView.Items[1].Text });
            Assert.IsFalse(lvResult.Enabled);

            Find<TextBox>("filterBox").Text = "";
            Assert.AreEqual(0, filterView.Items.Count);
            Assert.IsTrue(lvResult.Enabled);
        }

        [Test]
        public void Test_clearText()
        {
            Find<Button>("clearTextButton").PerformClick();
            Assert.AreEqual(0, Find<ListView>("lvResult").Items.Count);
            Assert.AreEqual("請在這裡輸入文字", Find<RichTextBox>("txtSource").Text);

            // After the clear, the form is reseeded and filtered; the filter view must still show
            // exactly one column and the single match.
            form.GenerateListView("很多錢\t3\n");
            Find<TextBox>("filterBox").Text = "多";
            ListView filterView = Find<ListView>("filterView");
            Assert.AreEqual(1, filterView.Columns.Count);
            Assert.AreEqual("很多錢", filterView.Items[0].Text);
        }

        [Test]
        public void Test_clearDatabase()
        {
            // The test works on the real profile.db, not a copy.
            using (SQLiteConnection connection = new SQLiteConnection("Data Source=" + GO9.GetAppDataGoing32Dir() + @"\profile.db"))
            {
                connection.Open();
                SQLiteCommand command = connection.CreateCommand();
                command.Parameters.AddWithValue("@keystrokes1", "ㄒㄩㄝˊ-ㄒㄧ");
                command.Parameters.AddWithValue("@pattern1", "學習");
                command.Parameters.AddWithValue("@isCustom1", 1);
                command.Parameters.AddWithValue("@timestamp1", 0);
                command.Parameters.AddWithValue("@keystrokes2", "ㄗˋ-ㄐㄧˇ");
                command.Parameters.AddWithValue("@pattern2", "自己");
                command.Parameters.AddWithValue("@isCustom2", 0);
                command.Parameters.AddWithValue("@timestamp2", 1700000000);
                command.Parameters.AddWithValue("@hits", 1);
                // Rows left by an earlier run against the same database go first.
                command.CommandText = "DELETE FROM profile WHERE pattern IN (@pattern1,@pattern2)";
                command.ExecuteNonQuery();
                // The two rows differ only in isCustom and timestamp; the check below expects the
                // clear to drop 學習 and keep 自己.
                command.CommandText = "INSERT INTO profile (keystrokes,pattern,hits,isCustom,timestamp) VALUES (@keystrokes1,@pattern1,@hits,@isCustom1,@timestamp1), (@keystrokes2,@pattern2,@hits,@isCustom2,@timestamp2)";
                command.ExecuteNonQuery();

                Find<Button>("clearDatabasebtn").PerformClick();

                // group_concat joins the remaining patterns with commas, so exactly "自己" means
                // only that row survived.
                command.CommandText = "SELECT group_concat(pattern) FROM profile WHERE pattern IN (@pattern1,@pattern2)";
                Assert.AreEqual("自己", command.ExecuteScalar());
                Assert.AreEqual("詞庫清除完成。", Find<ListBox>("resultBox").Items[0]);
            }
        }
    }
}
