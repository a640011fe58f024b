/*
 * A Windows Forms window that sends pasted text or a chosen file to the native analysis through
 * YASAWrapper. It parses the tab-separated string and count lines that come back into lvResult and
 * strDict. Checkbox filters trim lvResult, and a substring search over strDict fills filterView.
 * Checked entries from whichever list is active are written to profile.db through GO9.toDatabase.
 * lvResult.Enabled is the shared flag that tells output_Click which list to read.
 */
using System.Windows.Forms;
using System.IO;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Data.SQLite;
using System.Collections.Generic;
using System.Text.RegularExpressions;


namespace yasaCS
{
	public class frmMain : Form
	{

		private IContainer components;

		private OpenFileDialog openFileDialog1;

		private Button btn_YASA;

		private TextBox txtSourceFile;

		private Button btnOpenFile;

		private Label lblFile;

		private GroupBox gBoxSourceText;

		private GroupBox gBoxResult;

		private Label lblMaxLength;

		private TextBox txtMaxLength;

		private RichTextBox txtSource;

		private ListView lvResult;

		private ColumnHeader chstring;

		private ColumnHeader chFreq;

		private Label lblMinLength;

		private TextBox txtMinLength;

		private Button output;

		private ListBox resultBox;

		private TextBox filterBox;

		private ListView filterView;

		private Button clearTextButton;

		private GroupBox gBoxType;

		private RadioButton rBtnUTF8;

		private Button clearDatabasebtn;

		private GroupBox groupBox1;

		private CheckBox chkEnglish;

		private CheckBox chkNumber;

		private CheckBox chkSymbol;

		private GroupBox groupBox2;

		private GroupBox groupBox3;

		private ColumnHeader columnHeader1;

		private Label lblLimitMaxSize;

		/// <summary>
		/// Path picked in the file dialog. It is reset to empty after a successful analysis, so
		/// later runs fall back to the text box.
		/// </summary>
		private string filename = "";

		/// <summary>
		/// Folder holding profile.db; both database buttons open the same file here.
		/// </summary>
		private string appPath = GO9.GetAppDataGoing32Dir();

		/// <summary>
		/// Maps each accepted string to its count, kept as text. Cleared at the start of each
		/// analysis and searched by searchForWord.
		/// </summary>
		public Dictionary<string, string> strDict = new Dictionary<string, string>();

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(frmMain));
			this.openFileDialog1 = new OpenFileDialog();
			this.btn_YASA = new Button();
			this.txtSourceFile = new TextBox();
			this.btnOpenFile = new Button();
			this.lblFile = new Label();
			this.gBoxSourceText = new GroupBox();
			this.lblLimitMaxSize = new Label();
			this.clearTextButton = new Button();
			this.txtMinLength = new TextBox();
			this.txtMaxLength = new TextBox();
			this.lblMinLength = new Label();
			this.txtSource = new RichTextBox();
			this.lblMaxLength = new Label();
			this.gBoxType = new GroupBox();
			this.rBtnUTF8 = new RadioButton();
			this.gBoxResult = new GroupBox();
			this.groupBox1 = new GroupBox();
			this.filterBox = new TextBox();
			this.clearDatabasebtn = new Button();
			this.filterView = new ListView();
			this.columnHeader1 = new ColumnHeader();
			this.output = new Button();
			this.lvResult = new ListView();
			this.chstring = new ColumnHeader();
			this.chFreq = new ColumnHeader();
			this.groupBox2 = new GroupBox();
			this.chkEnglish = new CheckBox();
			this.chkSymbol = new CheckBox();
			this.chkNumber = new CheckBox();
			this.groupBox3 = new GroupBox();
			this.resultBox = new ListBox();
			this.gBoxSourceText.SuspendLayout();
			this.gBoxType.SuspendLayout();
			this.gBoxResult.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.SuspendLayout();
			// 
			// btn_YASA
			// 
			this.btn_YASA.Location = new Point(459, 220);
			this.btn_YASA.Name = "btn_YASA";
			this.btn_YASA.Size = new Size(152, 50);
			this.btn_YASA.TabIndex = 0;
			this.btn_YASA.Text = "分析開始";
			this.btn_YASA.UseVisualStyleBackColor = true;
			this.btn_YASA.Click += new EventHandler(this.btn_YASA_Click);
			// 
			// txtSourceFile
			// 
			this.txtSourceFile.Enabled = false;
			this.txtSourceFile.Location = new Point(85, 9);
			this.txtSourceFile.Name = "txtSourceFile";
			this.txtSourceFile.Size = new Size(422, 22);
			this.txtSourceFile.TabIndex = 1;
			// 
			// btnOpenFile
			// 
			this.btnOpenFile.Enabled = false;
			this.btnOpenFile.Location = new Point(513, 5);
			this.btnOpenFile.Name = "btnOpenFile";
			this.btnOpenFile.Size = new Size(96, 30);
			this.btnOpenFile.TabIndex = 2;
			this.btnOpenFile.Text = "瀏覽";
			this.btnOpenFile.UseVisualStyleBackColor = true;
			this.btnOpenFile.Click += new EventHandler(this.btnOpenFile_Click);
			// 
			// lblFile
			// 
			this.lblFile.AutoSize = true;
			this.lblFile.Enabled = false;
			this.lblFile.Location = new Point(16, 14);
			this.lblFile.Name = "lblFile";
			this.lblFile.Size = new Size(65, 12);
			this.lblFile.TabIndex = 3;
			this.lblFile.Text = "檔案來源：";
			// 
			// gBoxSourceText
			// 
			this.gBoxSourceText.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.gBoxSourceText.Controls.Add(this.lblLimitMaxSize);
			this.gBoxSourceText.Controls.Add(this.txtSource);
			this.gBoxSourceText.Controls.Add(this.txtMinLength);
			this.gBoxSourceText.Controls.Add(this.txtMaxLength);
			this.gBoxSourceText.Controls.Add(this.lblMinLength);
			this.gBoxSourceText.Controls.Add(this.lblMaxLength);
			this.gBoxSourceText.Controls.Add(this.gBoxType);
			this.gBoxSourceText.Location = new Point(3, 1);
			this.gBoxSourceText.Name = "gBoxSourceText";
			this.gBoxSourceText.Size = new Size(614, 204);
			this.gBoxSourceText.TabIndex = 5;
			this.gBoxSourceText.TabStop = false;
			// 
			// lblLimitMaxSize
			// 
			this.lblLimitMaxSize.AutoSize = true;
			this.lblLimitMaxSize.ForeColor = Color.Red;
			this.lblLimitMaxSize.Location = new Point(484, 187);
			this.lblLimitMaxSize.Name = "lblLimitMaxSize";
			this.lblLimitMaxSize.Size = new Size(98, 12);
			this.lblLimitMaxSize.TabIndex = 13;
			this.lblLimitMaxSize.Text = "文字限制 : 5000字";
			// 
			// clearTextButton
			// 
			this.clearTextButton.Location = new Point(459, 278);
			this.clearTextButton.Name = "clearTextButton";
			this.clearTextButton.Size = new Size(152, 50);
			this.clearTextButton.TabIndex = 12;
			this.clearTextButton.Text = "清除內容";
			this.clearTextButton.UseVisualStyleBackColor = true;
			this.clearTextButton.Click += new EventHandler(this.clearTextButton_Click);
			// 
			// txtMinLength
			// 
			this.txtMinLength.Enabled = false;
			this.txtMinLength.Location = new Point(71, 95);
			this.txtMinLength.MaxLength = 3;
			this.txtMinLength.Name = "txtMinLength";
			this.txtMinLength.Size = new Size(26, 22);
			this.txtMinLength.TabIndex = 10;
			this.txtMinLength.Text = "2";
			this.txtMinLength.TextAlign = HorizontalAlignment.Right;
			// 
			// txtMaxLength
			// 
			this.txtMaxLength.Enabled = false;
			this.txtMaxLength.Location = new Point(71, 66);
			this.txtMaxLength.MaxLength = 3;
			this.txtMaxLength.Name = "txtMaxLength";
			this.txtMaxLength.Size = new Size(26, 22);
			this.txtMaxLength.TabIndex = 7;
			this.txtMaxLength.Text = "6";
			this.txtMaxLength.TextAlign = HorizontalAlignment.Right;
			// 
			// lblMinLength
			// 
			this.lblMinLength.AutoSize = true;
			this.lblMinLength.Location = new Point(8, 100);
			this.lblMinLength.Name = "lblMinLength";
			this.lblMinLength.Size = new Size(65, 12);
			this.lblMinLength.TabIndex = 11;
			this.lblMinLength.Text = "最小長度：";
			// 
			// txtSource
			// 
			this.txtSource.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.txtSource.Location = new Point(5, 12);
			this.txtSource.MaxLength = 5000;
			this.txtSource.Name = "txtSource";
			this.txtSource.Size = new Size(602, 169);
			this.txtSource.TabIndex = 9;
			this.txtSource.Text = "請在這裡輸入文字";
			this.txtSource.TextChanged += new EventHandler(this.txtSource_TextChanged);
			// 
			// lblMaxLength
			// 
			this.lblMaxLength.AutoSize = true;
			this.lblMaxLength.Location = new Point(8, 72);
			this.lblMaxLength.Name = "lblMaxLength";
			this.lblMaxLength.Size = new Size(65, 12);
			this.lblMaxLength.TabIndex = 8;
			this.lblMaxLength.Text = "最大長度：";
			// 
			// gBoxType
			// 
			this.gBoxType.Controls.Add(this.rBtnUTF8);
			this.gBoxType.Location = new Point(16, 16);
			this.gBoxType.Name = "gBoxType";
			this.gBoxType.Size = new Size(74, 44);
			this.gBoxType.TabIndex = 6;
			this.gBoxType.TabStop = false;
			this.gBoxType.Text = "編碼";
			// 
			// rBtnUTF8
			// 
			this.rBtnUTF8.AutoSize = true;
			this.rBtnUTF8.Checked = true;
			this.rBtnUTF8.Location = new Point(10, 18);
			this.rBtnUTF8.Name = "rBtnUTF8";
			this.rBtnUTF8.Size = new Size(54, 16);
			this.rBtnUTF8.TabIndex = 0;
			this.rBtnUTF8.TabStop = true;
			this.rBtnUTF8.Text = "UTF-8";
			this.rBtnUTF8.UseVisualStyleBackColor = true;
			// 
			// gBoxResult
			// 
			this.gBoxResult.Anchor = AnchorStyles.Top;
			this.gBoxResult.Controls.Add(this.groupBox1);
			this.gBoxResult.Controls.Add(this.filterView);
			this.gBoxResult.Controls.Add(this.lvResult);
			this.gBoxResult.Controls.Add(this.groupBox2);
			this.gBoxResult.Location = new Point(3, 211);
			this.gBoxResult.Name = "gBoxResult";
			this.gBoxResult.Size = new Size(447, 229);
			this.gBoxResult.TabIndex = 6;
			this.gBoxResult.TabStop = false;
			this.gBoxResult.Text = "分析結果";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.filterBox);
			this.groupBox1.Location = new Point(257, 15);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new Size(178, 42);
			this.groupBox1.TabIndex = 7;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "進階篩選";
			// 
			// filterBox
			// 
			this.filterBox.Location = new Point(12, 14);
			this.filterBox.Name = "filterBox";
			this.filterBox.Size = new Size(155, 22);
			this.filterBox.TabIndex = 5;
			this.filterBox.TextChanged += new EventHandler(this.filterBox_TextChanged);
			// 
			// clearDatabasebtn
			// 
			this.clearDatabasebtn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.clearDatabasebtn.Location = new Point(459, 394);
			this.clearDatabasebtn.Name = "clearDatabasebtn";
			this.clearDatabasebtn.Size = new Size(152, 50);
			this.clearDatabasebtn.TabIndex = 8;
			this.clearDatabasebtn.Text = "將所有「整篇學習」之詞庫從「使用者詞庫」清除";
			this.clearDatabasebtn.UseVisualStyleBackColor = true;
			this.clearDatabasebtn.Click += new EventHandler(this.clearDatabasebtn_Click);
			// 
			// filterView
			// 
			this.filterView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
			this.filterView.CheckBoxes = true;
			this.filterView.Columns.AddRange(new ColumnHeader[] { this.columnHeader1 });
			this.filterView.FullRowSelect = true;
			this.filterView.Location = new Point(257, 63);
			this.filterView.Name = "filterView";
			this.filterView.Size = new Size(178, 160);
			this.filterView.TabIndex = 1;
			this.filterView.UseCompatibleStateImageBehavior = false;
			this.filterView.View = View.Details;
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "名稱";
			this.columnHeader1.Width = 171;
			// 
			// output
			// 
			this.output.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.output.Location = new Point(459, 336);
			this.output.Name = "output";
			this.output.Size = new Size(152, 50);
			this.output.TabIndex = 2;
			this.output.Text = "新增至「使用者詞庫」";
			this.output.UseVisualStyleBackColor = true;
			this.output.Click += new EventHandler(this.output_Click);
			// 
			// lvResult
			// 
			this.lvResult.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
			this.lvResult.CheckBoxes = true;
			this.lvResult.Columns.AddRange(new ColumnHeader[] { this.chstring, this.chFreq });
			this.lvResult.Location = new Point(6, 15);
			this.lvResult.Name = "lvResult";
			this.lvResult.Size = new Size(242, 208);
			this.lvResult.TabIndex = 1;
			this.lvResult.UseCompatibleStateImageBehavior = false;
			this.lvResult.View = View.Details;
			// 
			// chstring
			// 
			this.chstring.Text = "名稱";
			this.chstring.Width = 169;
			// 
			// chFreq
			// 
			this.chFreq.Text = "次數";
			this.chFreq.TextAlign = HorizontalAlignment.Center;
			this.chFreq.Width = 40;
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.chkEnglish);
			this.groupBox2.Controls.Add(this.chkSymbol);
			this.groupBox2.Controls.Add(this.chkNumber);
			this.groupBox2.Location = new Point(5, 15);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new Size(196, 42);
			this.groupBox2.TabIndex = 9;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "過濾選項";
			// 
			// chkEnglish
			// 
			this.chkEnglish.AutoSize = true;
			this.chkEnglish.Enabled = false;
			this.chkEnglish.Location = new Point(141, 17);
			this.chkEnglish.Name = "chkEnglish";
			this.chkEnglish.Size = new Size(48, 16);
			this.chkEnglish.TabIndex = 2;
			this.chkEnglish.Text = "英文";
			this.chkEnglish.UseVisualStyleBackColor = true;
			this.chkEnglish.CheckedChanged += new EventHandler(this.chkEnglish_CheckedChanged);
			// 
			// chkSymbol
			// 
			this.chkSymbol.AutoSize = true;
			this.chkSymbol.Enabled = false;
			this.chkSymbol.Location = new Point(6, 17);
			this.chkSymbol.Name = "chkSymbol";
			this.chkSymbol.Size = new Size(72, 16);
			this.chkSymbol.TabIndex = 0;
			this.chkSymbol.Text = "標點符號";
			this.chkSymbol.UseVisualStyleBackColor = true;
			this.chkSymbol.CheckedChanged += new EventHandler(this.chkSymbol_CheckedChanged);
			// 
			// chkNumber
			// 
			this.chkNumber.AutoSize = true;
			this.chkNumber.Enabled = false;
			this.chkNumber.Location = new Point(87, 17);
			this.chkNumber.Name = "chkNumber";
			this.chkNumber.Size = new Size(48, 16);
			this.chkNumber.TabIndex = 1;
			this.chkNumber.Text = "數字";
			this.chkNumber.UseVisualStyleBackColor = true;
			this.chkNumber.CheckedChanged += new EventHandler(this.chkNumber_CheckedChanged);
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.resultBox);
			this.groupBox3.Location = new Point(3, 446);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new Size(614, 131);
			this.groupBox3.TabIndex = 10;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "訊息欄";
			// 
			// resultBox
			// 
			this.resultBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
			this.resultBox.FormattingEnabled = true;
			this.resultBox.HorizontalScrollbar = true;
			this.resultBox.ItemHeight = 12;
			this.resultBox.Location = new Point(5, 14);
			this.resultBox.Name = "resultBox";
			this.resultBox.Size = new Size(601, 112);
			this.resultBox.TabIndex = 3;
			// 
			// frmMain
			// 
			this.AutoScaleDimensions = new SizeF(6f, 12f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(621, 582);
			this.Controls.Add(this.clearDatabasebtn);
			this.Controls.Add(this.clearTextButton);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.output);
			this.Controls.Add(this.btn_YASA);
			this.Controls.Add(this.gBoxResult);
			this.Controls.Add(this.gBoxSourceText);
			this.Controls.Add(this.lblFile);
			this.Controls.Add(this.btnOpenFile);
			this.Controls.Add(this.txtSourceFile);
			this.Icon = (Icon)resources.GetObject("$this.Icon");
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmMain";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "整篇學習";
			this.gBoxSourceText.ResumeLayout(false);
			this.gBoxSourceText.PerformLayout();
			this.gBoxType.ResumeLayout(false);
			this.gBoxType.PerformLayout();
			this.gBoxResult.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		public frmMain()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Prefers the chosen file. Otherwise it writes the text box to yasa.txt beside the
		/// executable and analyses that file. Only return code 1 counts as success.
		/// </summary>
		private void btn_YASA_Click(object sender, EventArgs e)
		{
			string result;
			int returnCode;
			// Passed to getTF as utf8_enable: 1 when UTF-8 is ticked, otherwise 0.
			int encodingType = rBtnUTF8.Checked ? 1 : 0;
			// Throws on non-numeric text. The box accepts at most three characters, so the value
			// fits in Int16.
			int maxLength = Convert.ToInt16(txtMaxLength.Text);
			strDict.Clear();
			YASAWrapper wrapper = new YASAWrapper();
			if (File.Exists(filename))
			{
				returnCode = wrapper.DoSuffix(filename, encodingType, maxLength, false, out result);
			}
			else if (txtSource.TextLength > 0)
			{
				filename = Application.StartupPath + "\\yasa.txt";
				using (StreamWriter writer = File.CreateText(filename))
				{
					// Text longer than MaxLength is not written, which leaves yasa.txt created but
					// empty.
					if (txtSource.Text.Length <= txtSource.MaxLength)
					{
						writer.WriteLine(txtSource.Text);
					}
				}
				txtSourceFile.Text = filename;
				returnCode = wrapper.DoSuffix(filename, encodingType, maxLength, false, out result);
				filename = "";
			}
			else
			{
				MessageBox.Show("Invalid filepath and/or TextBox is empty!", "ERROR", MessageBoxButtons.OK);
				return;
			}
			// Failing here leaves the previous rows in lvResult, although strDict has already been
			// cleared.
			if (returnCode != 1)
			{
				MessageBox.Show("Something bad happened inside yasa: error code: " + returnCode, "Panic", MessageBoxButtons.OK);
				return;
			}
			// The raw result overwrites yasa.sfx on every successful run.
			using (StreamWriter sfxWriter = File.CreateText(Application.StartupPath + "\\yasa.sfx"))
			{
				sfxWriter.Write(result);
			}
			GenerateListView(result);
			filename = "";
			chkEnglish.Checked = false;
			chkNumber.Checked = false;
			chkSymbol.Checked = false;
		}

		/// <summary>
		/// Lines without a tab are skipped and runs of tabs become one tab. Extra tab-separated
		/// pieces are joined back into the string, and the last piece is taken as the count.
		/// Example: "ab\tc\t\t5" becomes "ab\tc\t5", which splits into ab, c, 5, giving the string
		/// "abc" with count "5".
		/// </summary>
		public void GenerateListView(string str)
		{
			Filter filter = new Filter();
			bool passed;
			lvResult.Items.Clear();
			string[] lines = str.Split("\n".ToCharArray());
			string cleaned;
			string[] parts;
			foreach (string line in lines)
			{
				if (line.IndexOf('\t') <= -1)
				{
					continue;
				}
				cleaned = line;
				if (Regex.IsMatch(line, "[\t][\t]+"))
				{
					cleaned = Regex.Replace(line, "[\t][\t]+", "\t");
				}
				parts = cleaned.Split("\t".ToCharArray());
				// The minimum length is checked again after the filters, because each filter may
				// shorten the string through ref.
				if (parts[0].Length < Convert.ToInt32(txtMinLength.Text))
				{
					continue;
				}
				if (parts.Length >= 3)
				{
					for (int i = 1; i < parts.Length - 1; i++)
					{
						parts[0] += parts[i];
					}
					parts[1] = parts[parts.Length - 1];
				}
				// The filters run in order and stop at the first one that rejects the string.
				passed = filter.filterEnglish(ref parts[0]);
				if (passed)
				{
					passed = filter.filterNumber(ref parts[0]);
				}
				if (passed)
				{
					passed = filter.filterSymbol(ref parts[0]);
				}
				if (passed && parts[0].Length >= Convert.ToInt32(txtMinLength.Text))
				{
					// For a duplicate, strDict keeps the larger count, but the row already in
					// lvResult keeps the count first shown.
					if (strDict.ContainsKey(parts[0]))
					{
						if (int.Parse(strDict[parts[0]]) < int.Parse(parts[1]))
						{
							strDict[parts[0]] = parts[1];
						}
					}
					else if (parts[0] != string.Empty)
					{
						lvResult.Items.Add(parts[0]).SubItems.Add(parts[1]);
						strDict.Add(parts[0], parts[1]);
					}
				}
			}
		}

		private void btnOpenFile_Click(object sender, EventArgs e)
		{
			DialogResult result = openFileDialog1.ShowDialog();
			if (result == DialogResult.OK)
			{
				filename = openFileDialog1.FileName;
				txtSourceFile.Text = filename;
			}
		}

		private string ConvertFromTo(string source, Encoding encFrom, Encoding encTo)
		{
			byte[] sourceBytes = encFrom.GetBytes(source);
			byte[] convertedBytes = Encoding.Convert(encFrom, encTo, sourceBytes);
			return encTo.GetString(convertedBytes);
		}

		/// <summary>
		/// Reads lvResult normally, or filterView while a search has disabled lvResult. The result
		/// of toDatabase chooses between the added message, which includes the keystrokes it
		/// returns, and the already-present message. Each processed item is unchecked, and the
		/// newest message goes to the top of resultBox.
		/// </summary>
		private void output_Click(object sender, EventArgs e)
		{
			GO9 go9 = new GO9();
			string keystrokes;
			using (SQLiteConnection connection = new SQLiteConnection("Data Source=" + appPath + "\\profile.db"))
			{
				connection.Open();
				if (lvResult.Enabled)
				{
					foreach (ListViewItem item in lvResult.Items)
					{
						if (item.Checked)
						{
							if (go9.toDatabase(connection, item.Text, out keystrokes))
							{
								resultBox.Items.Insert(0, "「" + item.Text + keystrokes + "」已新增至詞庫。");
							}
							else
							{
								resultBox.Items.Insert(0, "「" + item.Text + "」已存在詞庫。");
							}
							item.Checked = false;
						}
					}
				}
				else
				{
					foreach (ListViewItem item in filterView.Items)
					{
						if (item.Checked)
						{
							if (go9.toDatabase(connection, item.Text, out keystrokes))
							{
								resultBox.Items.Insert(0, "「" + item.Text + keystrokes + "」已新增至詞庫。");
							}
							else
							{
								resultBox.Items.Insert(0, "「" + item.Text + "」已存在詞庫。");
							}
							item.Checked = false;
						}
					}
				}
			}
		}

		private void filterBox_TextChanged(object sender, EventArgs e)
		{
			searchForWord();
		}

		/// <summary>
		/// Rebuilds filterView from the strDict keys that contain the search text, applying only
		/// the filters whose boxes are ticked. A match disables lvResult so output_Click reads
		/// filterView; an empty search re-enables lvResult.
		/// </summary>
		private void searchForWord()
		{
			bool keep;
			Filter filter = new Filter();
			filterView.Items.Clear();
			string word;
			foreach (string key in strDict.Keys)
			{
				// The filters work on this copy, so filterView shows the key unchanged.
				word = key;
				if (key.Contains(filterBox.Text) && filterBox.Text != "")
				{
					keep = true;
					lvResult.Enabled = false;
					if (chkEnglish.Checked && keep)
					{
						keep = filter.filterEnglish(ref word);
					}
					if (chkNumber.Checked && keep)
					{
						keep = filter.filterNumber(ref word);
					}
					if (chkSymbol.Checked && keep)
					{
						keep = filter.filterSymbol(ref word);
					}
					if (keep)
					{
						filterView.Items.Add(key);
					}
				}
			}
			if (filterBox.Text == "")
			{
				lvResult.Enabled = true;
			}
		}

		/// <summary>
		/// Clearing filterBox fires searchForWord, which re-enables lvResult. strDict is left
		/// untouched, so a later search still finds the previous results.
		/// </summary>
		private void clearTextButton_Click(object sender, EventArgs e)
		{
			chkEnglish.Checked = false;
			chkNumber.Checked = false;
			chkSymbol.Checked = false;
			filterBox.Clear();
			filterView.Items.Clear();
			lvResult.Items.Clear();
			txtSource.Clear();
			txtSource.Text = "請在這裡輸入文字";
			txtSource.Focus();
		}

		/// <summary>
		/// Deletes every profile row whose timestamp is 0, then resets resultBox to a single
		/// completion message.
		/// </summary>
		private void clearDatabasebtn_Click(object sender, EventArgs e)
		{
			using (SQLiteConnection connection = new SQLiteConnection("Data Source=" + appPath + "\\profile.db"))
			{
				connection.Open();
				using (SQLiteCommand command = connection.CreateCommand())
				{
					command.CommandText = "DELETE FROM profile WHERE timestamp = 0";
					command.ExecuteNonQuery();
					command.CommandText = "SELECT * FROM profile WHERE timestamp = 0";
					command.ExecuteReader().Close();
				}
			}
			resultBox.Items.Clear();
			resultBox.Items.Add("詞庫清除完成。");
		}

		/// <summary>
		/// Refreshes the search list. When the box is ticked, it removes the lvResult rows the
		/// symbol filter rejects; unticking restores nothing until the next analysis.
		/// </summary>
		private void chkSymbol_CheckedChanged(object sender, EventArgs e)
		{
			Filter filter = new Filter();
			searchForWord();
			if (chkSymbol.Checked)
			{
				string text;
				foreach (ListViewItem item in lvResult.Items)
				{
					text = item.Text;
					if (!filter.filterSymbol(ref text))
					{
						lvResult.Items.Remove(item);
					}
				}
			}
		}

		/// <summary>
		/// Same pattern as chkSymbol_CheckedChanged, using the number filter.
		/// </summary>
		private void chkNumber_CheckedChanged(object sender, EventArgs e)
		{
			Filter filter = new Filter();
			searchForWord();
			if (chkNumber.Checked)
			{
				string text;
				foreach (ListViewItem item in lvResult.Items)
				{
					text = item.Text;
					if (!filter.filterNumber(ref text))
					{
						lvResult.Items.Remove(item);
					}
				}
			}
		}

		/// <summary>
		/// Same pattern as chkSymbol_CheckedChanged, using the English filter.
		/// </summary>
		private void chkEnglish_CheckedChanged(object sender, EventArgs e)
		{
			Filter filter = new Filter();
			searchForWord();
			if (chkEnglish.Checked)
			{
				string text;
				foreach (ListViewItem item in lvResult.Items)
				{
					text = item.Text;
					if (!filter.filterEnglish(ref text))
					{
						lvResult.Items.Remove(item);
					}
				}
			}
		}

		private void txtSource_TextChanged(object sender, EventArgs e)
		{
		}
	}
}
