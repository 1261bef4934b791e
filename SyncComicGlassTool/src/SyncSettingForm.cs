/*
 * Settings dialog that loads the sync options from the ini file through IniFileUtil when the form
 * loads, lets the user change them, and writes every option back when the setting button is
 * pressed. Checkboxes map to stored 0/1 flags, the two radio buttons map to one of two
 * thumbnail-method constant strings, and the trackbar's seconds map to a stored millisecond
 * interval. The two yes/no button pairs keep their state in the autoSyncExec and autoTasktray
 * fields, which the save handler writes instead of reading any control. The folder thumbnail
 * checkbox cannot stay checked unless the history checkbox is checked.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SyncComicGlass.Util;
using SyncComicGlass.Log;
using SyncComicGlass.Const;

namespace SyncComicGlassTool
{
	/// <summary>
	/// SyncSettingForm の概要の説明をします。
	/// </summary>
	public class SyncSettingForm : System.Windows.Forms.Form
	{

		/// <summary>
		/// Holds 0 or 1 after loading, because setAutoSync turns any nonzero ini value into 1; the
		/// yes/no buttons change it and btnSetting_Click saves it.
		/// </summary>
		private uint autoSyncExec;
		private uint autoTasktray;

		private System.Windows.Forms.GroupBox groupExecSync;
		private System.Windows.Forms.CheckBox cbExecSyncFlagHistory;
		private System.Windows.Forms.CheckBox cbExecSyncFlagEtc;
		private System.Windows.Forms.CheckBox cbExecSyncFlagBook;
		private System.Windows.Forms.CheckBox cbExecSyncFlagBookmark;
		private System.Windows.Forms.CheckBox cbExecSyncFlagBookSetting;
		private System.Windows.Forms.CheckBox cbExecSyncFlagThumbnail;
		private System.Windows.Forms.CheckBox cbExecSyncFlagFolderThumbs;
		private System.Windows.Forms.CheckBox cbExecSyncFlagReadingStatus;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnSetting;
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.GroupBox groupSyncThumbnailMethod;
		private System.Windows.Forms.RadioButton radioSyncThumbnailMethodAspectRatio;
		private System.Windows.Forms.RadioButton radioSyncThumbnailMethodFileSize;
		private System.Windows.Forms.GroupBox groupToolSetting;
		private System.Windows.Forms.TrackBar trackTime;
		private System.Windows.Forms.Button btnAutoSyncNo;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button btnAutoSyncYes;
		private System.Windows.Forms.Button btnAutoTaskTrayYes;
		private System.Windows.Forms.Button btnAutoTaskTrayNo;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;


		public SyncSettingForm()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
		}




		/// <summary>
		/// A flag is checked only when its ini value is exactly 1; any other value leaves the
		/// checkbox unchecked as the designer created it.
		/// </summary>
		private void SyncSetting_Load(object sender, System.EventArgs e)
		{
			// History is restored before FolderThumbs so that a stored FolderThumbs flag passes
			// the history check in its CheckedChanged handler; if history is stored as 0 and
			// folder thumbs as 1, the warning appears during load and the flag is cleared.
			if(IniFileUtil.readIniSyncComicGlassExecSyncHistory() == 1)
			{
				this.cbExecSyncFlagHistory.Checked = true;
			}
			if(IniFileUtil.readIniSyncComicGlassExecSyncReadingStatus() == 1)
			{
				this.cbExecSyncFlagReadingStatus.Checked = true;
			}
			if(IniFileUtil.readIniSyncComicGlassExecSyncFolderThumbs() == 1)
			{
				this.cbExecSyncFlagFolderThumbs.Checked = true;
			}
			if(IniFileUtil.readIniSyncComicGlassExecSyncThumbnail() == 1)
			{
				this.cbExecSyncFlagThumbnail.Checked = true;
			}
			if(IniFileUtil.readIniSyncComicGlassExecSyncBookSetting() == 1)
			{
				this.cbExecSyncFlagBookSetting.Checked = true;
			}
			if(IniFileUtil.readIniSyncComicGlassExecSyncBookmark() == 1)
			{
				this.cbExecSyncFlagBookmark.Checked = true;
			}
			if(IniFileUtil.readIniSyncComicGlassExecSyncEtc() == 1)
			{
				this.cbExecSyncFlagEtc.Checked = true;
			}

			// If the stored string matches neither constant, both radio buttons stay unchecked,
			// and the next save writes the aspect-ratio method.
			string syncThumbnailMethodString = IniFileUtil.readIniSyncComicGlassSyncThumbnailMethod();
			if(SyncComicGlassConst.SYNC_THUMBNAIL_METHOD_ASPECTRATIO.Equals(syncThumbnailMethodString))
			{
				this.radioSyncThumbnailMethodAspectRatio.Checked = true;
			}
			else if(SyncComicGlassConst.SYNC_THUMBNAIL_METHOD_FILESIZE.Equals(syncThumbnailMethodString))
			{
				this.radioSyncThumbnailMethodFileSize.Checked = true;
			}


			//同期実行間隔
			uint loopSleepTimeMSec = IniFileUtil.readIniSyncComicGlassLoopSleepTime();

			// Integer division truncates and the result is clamped to 1..10, because setting the
			// trackbar outside its Minimum 1 and default Maximum 10 would throw: 2500 ms gives 2,
			// 500 ms gives 0 and then 1, 15000 ms gives 15 and then 10.
			uint loopSleepTimeSec = loopSleepTimeMSec / 1000;
			if(loopSleepTimeSec == 0)
			{
				loopSleepTimeSec = 1;
			}
			if(loopSleepTimeSec > 10)
			{
				loopSleepTimeSec = 10;
			}
			
			this.trackTime.Value = (int)loopSleepTimeSec;


			// Normalizes the field and highlights the matching button in one step.
			autoSyncExec = IniFileUtil.readIniSyncComicGlassAutoSyncExec();
			setAutoSync(autoSyncExec);

			autoTasktray = IniFileUtil.readIniSyncComicGlassAutoTasktray();
			setAutoTaskTray(autoTasktray);


		}

		/// <summary>
		/// The values are written one at a time, so if a write throws, the options before it are
		/// already saved and the ones after it are not; the error message asks the user to press
		/// the button again so that all of them are written.
		/// </summary>
		private void btnSetting_Click(object sender, System.EventArgs e)
		{
			try
			{
				uint execSyncHistory = 0;
				if(this.cbExecSyncFlagHistory.Checked)
				{
					execSyncHistory = 1;
				}
				IniFileUtil.writeIniSyncComicGlassExecSyncHistory(execSyncHistory);

				uint execSyncReadingStatus = 0;
				if(this.cbExecSyncFlagReadingStatus.Checked)
				{
					execSyncReadingStatus = 1;
				}
				IniFileUtil.writeIniSyncComicGlassExecSyncReadingStatus(execSyncReadingStatus);

				uint execSyncFolderThumbs = 0;
				if(this.cbExecSyncFlagFolderThumbs.Checked)
				{
					execSyncFolderThumbs = 1;
				}
				IniFileUtil.writeIniSyncComicGlassExecSyncFolderThumbs(execSyncFolderThumbs);

				uint execSyncThumbnail = 0;
				if(this.cbExecSyncFlagThumbnail.Checked)
				{
					execSyncThumbnail = 1;
				}
				IniFileUtil.writeIniSyncComicGlassExecSyncThumbnail(execSyncThumbnail);

				uint execSyncBookSetting = 0;
				if(this.cbExecSyncFlagBookSetting.Checked)
				{
					execSyncBookSetting = 1;
				}
				IniFileUtil.writeIniSyncComicGlassExecSyncBookSetting(execSyncBookSetting);

				uint execSyncBookmark = 0;
				if(this.cbExecSyncFlagBookmark.Checked)
				{
					execSyncBookmark = 1;
				}
				IniFileUtil.writeIniSyncComicGlassExecSyncBookmark(execSyncBookmark);

				uint execSyncEtc = 0;
				if(this.cbExecSyncFlagEtc.Checked)
				{
					execSyncEtc = 1;
				}
				IniFileUtil.writeIniSyncComicGlassExecSyncEtc(execSyncEtc);


				// Starts as aspect ratio so that a value is written even when neither radio button
				// is checked.
				string syncThumbnailMethodString = SyncComicGlassConst.SYNC_THUMBNAIL_METHOD_ASPECTRATIO;
				if(this.radioSyncThumbnailMethodAspectRatio.Checked)
				{
					syncThumbnailMethodString = SyncComicGlassConst.SYNC_THUMBNAIL_METHOD_ASPECTRATIO;
				}
				else if(this.radioSyncThumbnailMethodFileSize.Checked)
				{
					syncThumbnailMethodString = SyncComicGlassConst.SYNC_THUMBNAIL_METHOD_FILESIZE;
				}
				IniFileUtil.writeIniSyncComicGlassSyncThumbnailMethod(syncThumbnailMethodString);


				//同期実行間隔、秒数をミリ秒に変換して書き込み
				uint loopSleepTimeSec = (uint)this.trackTime.Value;
				// The trackbar keeps the value between 1 and 10, so the result is 1000 to 10000
				// ms; for example, 3 gives 3000.
				uint loopSleepTimeMSec = loopSleepTimeSec * 1000;
			
				IniFileUtil.writeIniSyncComicGlassLoopSleepTime(loopSleepTimeMSec);


				// Saves the fields set by the yes/no buttons, since those buttons hold no checked
				// state of their own.
				IniFileUtil.writeIniSyncComicGlassAutoSyncExec(autoSyncExec);
				IniFileUtil.writeIniSyncComicGlassAutoTasktray(autoTasktray);


				MessageBox.Show("設定しました。",
					"",
					MessageBoxButtons.OK,
					MessageBoxIcon.Information);
			}
			catch(Exception exp)
			{
				Logger.output("iniファイルの書き込みに失敗しました。", exp);
				MessageBox.Show("iniファイルの書き込みに失敗しました。" + Environment.NewLine +
					"別プロセスがiniファイルにアクセスしていたと思われます。" + Environment.NewLine +
					"もう一度、「設定」を押してください。",
					"ERROR",
					MessageBoxButtons.OK,
					MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Closes without writing, so any unsaved changes are dropped.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Unchecking history also unchecks folder thumbnails. That change raises the folder
		/// handler again, which finds its box unchecked and shows no warning.
		/// </summary>
		private void cbExecSyncFlagHistory_CheckedChanged(object sender, System.EventArgs e)
		{
			if(!this.cbExecSyncFlagHistory.Checked && this.cbExecSyncFlagFolderThumbs.Checked)
			{
				this.cbExecSyncFlagFolderThumbs.Checked = false;
			}
		}

		/// <summary>
		/// Rejects checking folder thumbnails while history is unchecked. Setting Checked to false
		/// raises this handler again, and on that second call the condition is false, so it stops.
		/// </summary>
		private void cbExecSyncFlagFolderThumbs_CheckedChanged(object sender, System.EventArgs e)
		{
			if(!this.cbExecSyncFlagHistory.Checked && this.cbExecSyncFlagFolderThumbs.Checked)
			{
				MessageBox.Show("本棚サムネイル(表紙)の同期設定をする場合は履歴設定も選択してください。",
					"注意",
					MessageBoxButtons.OK,
					MessageBoxIcon.Warning);
				
				this.cbExecSyncFlagFolderThumbs.Checked = false;
			}
		}

		/// <summary>
		/// Places the form 20 pixels right of and below the given point; for example, (100, 50)
		/// becomes (120, 70). This works because StartPosition is Manual, so the Location set here
		/// is used.
		/// </summary>
		public void setLocation(Point location)
		{
			Point p = new Point(location.X + 20, location.Y + 20);
			this.Location = p;
		}


		/// <summary>
		/// Zero means no and any other value means yes.
		/// </summary>
		private void setAutoSync(uint yesno)
		{
			if(yesno == 0)
			{
				
				setAutoSyncNo();
			}
			else
			{
				
				setAutoSyncYes();
			}
		}
		/// <summary>
		/// Marks the chosen button blue and bold and the other one yellow and regular. Each Font is
		/// built from the button's current font, so only the style changes.
		/// </summary>
		private void setAutoSyncYes()
		{
			this.autoSyncExec = 1;
			this.btnAutoSyncYes.BackColor = Color.CornflowerBlue;
			this.btnAutoSyncYes.Font = new Font(this.btnAutoSyncYes.Font, FontStyle.Bold);
			
			this.btnAutoSyncNo.BackColor = Color.LightGoldenrodYellow;
			this.btnAutoSyncNo.Font = new Font(this.btnAutoSyncNo.Font, FontStyle.Regular);
		}
		private void btnAutoSyncYes_Click(object sender, System.EventArgs e)
		{
			setAutoSyncYes();
		}
		private void setAutoSyncNo()
		{
			this.autoSyncExec = 0;
			this.btnAutoSyncNo.BackColor = Color.CornflowerBlue;
			this.btnAutoSyncNo.Font = new Font(this.btnAutoSyncNo.Font, FontStyle.Bold);
			
			this.btnAutoSyncYes.BackColor = Color.LightGoldenrodYellow;
			this.btnAutoSyncYes.Font = new Font(this.btnAutoSyncYes.Font, FontStyle.Regular);
		}
		private void btnAutoSyncNo_Click(object sender, System.EventArgs e)
		{
			setAutoSyncNo();
		}

		/// <summary>
		/// Follows the same zero-or-nonzero rule as setAutoSync, for the task tray option.
		/// </summary>
		private void setAutoTaskTray(uint yesno)
		{
			if(yesno == 0)
			{
				
				setAutoTaskTrayNo();
			}
			else
			{
				
				setAutoTaskTrayYes();
			}
		}
		private void setAutoTaskTrayNo()
		{
			this.autoTasktray = 0;
			this.btnAutoTaskTrayNo.BackColor = Color.CornflowerBlue;
			this.btnAutoTaskTrayNo.Font = new Font(this.btnAutoTaskTrayNo.Font, FontStyle.Bold);
			
			this.btnAutoTaskTrayYes.BackColor = Color.LightGoldenrodYellow;
			this.btnAutoTaskTrayYes.Font = new Font(this.btnAutoTaskTrayYes.Font, FontStyle.Regular);
		}
		private void btnAutoTaskTrayNo_Click(object sender, System.EventArgs e)
		{
			setAutoTaskTrayNo();
		}
		private void setAutoTaskTrayYes()
		{
			this.autoTasktray = 1;
			// Sets the same colours and styles as the other setters, with the No button changed
			// first here.
			this.btnAutoTaskTrayNo.BackColor = Color.LightGoldenrodYellow;
			this.btnAutoTaskTrayNo.Font = new Font(this.btnAutoTaskTrayNo.Font, FontStyle.Regular);
			
			this.btnAutoTaskTrayYes.BackColor = Color.CornflowerBlue;
			this.btnAutoTaskTrayYes.Font = new Font(this.btnAutoTaskTrayYes.Font, FontStyle.Bold);
		}
		private void btnAutoTaskTrayYes_Click(object sender, System.EventArgs e)
		{
			setAutoTaskTrayYes();
		}

		private void label2_Click(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The designer components container is disposed only on an explicit dispose;
			// base.Dispose runs in both cases.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows フォーム デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.groupExecSync = new System.Windows.Forms.GroupBox();
			this.cbExecSyncFlagEtc = new System.Windows.Forms.CheckBox();
			this.cbExecSyncFlagBook = new System.Windows.Forms.CheckBox();
			this.cbExecSyncFlagBookmark = new System.Windows.Forms.CheckBox();
			this.cbExecSyncFlagBookSetting = new System.Windows.Forms.CheckBox();
			this.cbExecSyncFlagThumbnail = new System.Windows.Forms.CheckBox();
			this.cbExecSyncFlagFolderThumbs = new System.Windows.Forms.CheckBox();
			this.cbExecSyncFlagReadingStatus = new System.Windows.Forms.CheckBox();
			this.cbExecSyncFlagHistory = new System.Windows.Forms.CheckBox();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnSetting = new System.Windows.Forms.Button();
			this.groupSyncThumbnailMethod = new System.Windows.Forms.GroupBox();
			this.radioSyncThumbnailMethodFileSize = new System.Windows.Forms.RadioButton();
			this.radioSyncThumbnailMethodAspectRatio = new System.Windows.Forms.RadioButton();
			this.groupToolSetting = new System.Windows.Forms.GroupBox();
			this.label4 = new System.Windows.Forms.Label();
			this.btnAutoTaskTrayYes = new System.Windows.Forms.Button();
			this.btnAutoTaskTrayNo = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			this.btnAutoSyncYes = new System.Windows.Forms.Button();
			this.btnAutoSyncNo = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.trackTime = new System.Windows.Forms.TrackBar();
			this.groupExecSync.SuspendLayout();
			this.groupSyncThumbnailMethod.SuspendLayout();
			this.groupToolSetting.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.trackTime)).BeginInit();
			this.SuspendLayout();
			// 
			// groupExecSync
			// 
			this.groupExecSync.Controls.Add(this.cbExecSyncFlagEtc);
			this.groupExecSync.Controls.Add(this.cbExecSyncFlagBook);
			this.groupExecSync.Controls.Add(this.cbExecSyncFlagBookmark);
			this.groupExecSync.Controls.Add(this.cbExecSyncFlagBookSetting);
			this.groupExecSync.Controls.Add(this.cbExecSyncFlagThumbnail);
			this.groupExecSync.Controls.Add(this.cbExecSyncFlagFolderThumbs);
			this.groupExecSync.Controls.Add(this.cbExecSyncFlagReadingStatus);
			this.groupExecSync.Controls.Add(this.cbExecSyncFlagHistory);
			this.groupExecSync.Location = new System.Drawing.Point(19, 13);
			this.groupExecSync.Name = "groupExecSync";
			this.groupExecSync.Size = new System.Drawing.Size(184, 207);
			this.groupExecSync.TabIndex = 0;
			this.groupExecSync.TabStop = false;
			this.groupExecSync.Text = "データ別同期有無設定";
			// 
			// cbExecSyncFlagEtc
			// 
			this.cbExecSyncFlagEtc.AutoSize = true;
			this.cbExecSyncFlagEtc.Location = new System.Drawing.Point(15, 172);
			this.cbExecSyncFlagEtc.Name = "cbExecSyncFlagEtc";
			this.cbExecSyncFlagEtc.Size = new System.Drawing.Size(89, 16);
			this.cbExecSyncFlagEtc.TabIndex = 7;
			this.cbExecSyncFlagEtc.Text = "その他ファイル";
			this.cbExecSyncFlagEtc.UseVisualStyleBackColor = true;
			// 
			// cbExecSyncFlagBook
			// 
			this.cbExecSyncFlagBook.AutoSize = true;
			this.cbExecSyncFlagBook.Checked = true;
			this.cbExecSyncFlagBook.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbExecSyncFlagBook.Enabled = false;
			this.cbExecSyncFlagBook.Location = new System.Drawing.Point(15, 18);
			this.cbExecSyncFlagBook.Name = "cbExecSyncFlagBook";
			this.cbExecSyncFlagBook.Size = new System.Drawing.Size(82, 16);
			this.cbExecSyncFlagBook.TabIndex = 6;
			this.cbExecSyncFlagBook.Text = "ブックファイル";
			this.cbExecSyncFlagBook.UseVisualStyleBackColor = true;
			// 
			// cbExecSyncFlagBookmark
			// 
			this.cbExecSyncFlagBookmark.AutoSize = true;
			this.cbExecSyncFlagBookmark.Location = new System.Drawing.Point(15, 150);
			this.cbExecSyncFlagBookmark.Name = "cbExecSyncFlagBookmark";
			this.cbExecSyncFlagBookmark.Size = new System.Drawing.Size(75, 16);
			this.cbExecSyncFlagBookmark.TabIndex = 5;
			this.cbExecSyncFlagBookmark.Text = "ブックマーク";
			this.cbExecSyncFlagBookmark.UseVisualStyleBackColor = true;
			// 
			// cbExecSyncFlagBookSetting
			// 
			this.cbExecSyncFlagBookSetting.AutoSize = true;
			this.cbExecSyncFlagBookSetting.Location = new System.Drawing.Point(15, 128);
			this.cbExecSyncFlagBookSetting.Name = "cbExecSyncFlagBookSetting";
			this.cbExecSyncFlagBookSetting.Size = new System.Drawing.Size(72, 16);
			this.cbExecSyncFlagBookSetting.TabIndex = 4;
			this.cbExecSyncFlagBookSetting.Text = "ブック設定";
			this.cbExecSyncFlagBookSetting.UseVisualStyleBackColor = true;
			// 
			// cbExecSyncFlagThumbnail
			// 
			this.cbExecSyncFlagThumbnail.AutoSize = true;
			this.cbExecSyncFlagThumbnail.Location = new System.Drawing.Point(15, 106);
			this.cbExecSyncFlagThumbnail.Name = "cbExecSyncFlagThumbnail";
			this.cbExecSyncFlagThumbnail.Size = new System.Drawing.Size(105, 16);
			this.cbExecSyncFlagThumbnail.TabIndex = 3;
			this.cbExecSyncFlagThumbnail.Text = "サムネイル(表紙)";
			this.cbExecSyncFlagThumbnail.UseVisualStyleBackColor = true;
			// 
			// cbExecSyncFlagFolderThumbs
			// 
			this.cbExecSyncFlagFolderThumbs.AutoSize = true;
			this.cbExecSyncFlagFolderThumbs.Location = new System.Drawing.Point(15, 84);
			this.cbExecSyncFlagFolderThumbs.Name = "cbExecSyncFlagFolderThumbs";
			this.cbExecSyncFlagFolderThumbs.Size = new System.Drawing.Size(129, 16);
			this.cbExecSyncFlagFolderThumbs.TabIndex = 2;
			this.cbExecSyncFlagFolderThumbs.Text = "本棚サムネイル(表紙)";
			this.cbExecSyncFlagFolderThumbs.UseVisualStyleBackColor = true;
			this.cbExecSyncFlagFolderThumbs.CheckedChanged += new System.EventHandler(this.cbExecSyncFlagFolderThumbs_CheckedChanged);
			// 
			// cbExecSyncFlagReadingStatus
			// 
			this.cbExecSyncFlagReadingStatus.AutoSize = true;
			this.cbExecSyncFlagReadingStatus.Location = new System.Drawing.Point(15, 62);
			this.cbExecSyncFlagReadingStatus.Name = "cbExecSyncFlagReadingStatus";
			this.cbExecSyncFlagReadingStatus.Size = new System.Drawing.Size(72, 16);
			this.cbExecSyncFlagReadingStatus.TabIndex = 1;
			this.cbExecSyncFlagReadingStatus.Text = "既読情報";
			this.cbExecSyncFlagReadingStatus.UseVisualStyleBackColor = true;
			// 
			// cbExecSyncFlagHistory
			// 
			this.cbExecSyncFlagHistory.AutoSize = true;
			this.cbExecSyncFlagHistory.Location = new System.Drawing.Point(15, 40);
			this.cbExecSyncFlagHistory.Name = "cbExecSyncFlagHistory";
			this.cbExecSyncFlagHistory.Size = new System.Drawing.Size(107, 16);
			this.cbExecSyncFlagHistory.TabIndex = 0;
			this.cbExecSyncFlagHistory.Text = "履歴設定(しおり)";
			this.cbExecSyncFlagHistory.UseVisualStyleBackColor = true;
			this.cbExecSyncFlagHistory.CheckedChanged += new System.EventHandler(this.cbExecSyncFlagHistory_CheckedChanged);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(339, 229);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 30);
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = "閉じる";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnSetting
			// 
			this.btnSetting.Location = new System.Drawing.Point(237, 229);
			this.btnSetting.Name = "btnSetting";
			this.btnSetting.Size = new System.Drawing.Size(96, 30);
			this.btnSetting.TabIndex = 4;
			this.btnSetting.Text = "設定";
			this.btnSetting.UseVisualStyleBackColor = true;
			this.btnSetting.Click += new System.EventHandler(this.btnSetting_Click);
			// 
			// groupSyncThumbnailMethod
			// 
			this.groupSyncThumbnailMethod.Controls.Add(this.radioSyncThumbnailMethodFileSize);
			this.groupSyncThumbnailMethod.Controls.Add(this.radioSyncThumbnailMethodAspectRatio);
			this.groupSyncThumbnailMethod.Location = new System.Drawing.Point(217, 12);
			this.groupSyncThumbnailMethod.Name = "groupSyncThumbnailMethod";
			this.groupSyncThumbnailMethod.Size = new System.Drawing.Size(248, 63);
			this.groupSyncThumbnailMethod.TabIndex = 6;
			this.groupSyncThumbnailMethod.TabStop = false;
			this.groupSyncThumbnailMethod.Text = "サムネイル(表紙)同期方法";
			// 
			// radioSyncThumbnailMethodFileSize
			// 
			this.radioSyncThumbnailMethodFileSize.AutoSize = true;
			this.radioSyncThumbnailMethodFileSize.Location = new System.Drawing.Point(12, 40);
			this.radioSyncThumbnailMethodFileSize.Name = "radioSyncThumbnailMethodFileSize";
			this.radioSyncThumbnailMethodFileSize.Size = new System.Drawing.Size(172, 16);
			this.radioSyncThumbnailMethodFileSize.TabIndex = 1;
			this.radioSyncThumbnailMethodFileSize.TabStop = true;
			this.radioSyncThumbnailMethodFileSize.Text = "ファイルサイズが大きい方を優先";
			this.radioSyncThumbnailMethodFileSize.UseVisualStyleBackColor = true;
			// 
			// radioSyncThumbnailMethodAspectRatio
			// 
			this.radioSyncThumbnailMethodAspectRatio.AutoSize = true;
			this.radioSyncThumbnailMethodAspectRatio.Location = new System.Drawing.Point(12, 20);
			this.radioSyncThumbnailMethodAspectRatio.Name = "radioSyncThumbnailMethodAspectRatio";
			this.radioSyncThumbnailMethodAspectRatio.Size = new System.Drawing.Size(181, 16);
			this.radioSyncThumbnailMethodAspectRatio.TabIndex = 0;
			this.radioSyncThumbnailMethodAspectRatio.TabStop = true;
			this.radioSyncThumbnailMethodAspectRatio.Text = "縦横比が4:3に近いファイルを優先";
			this.radioSyncThumbnailMethodAspectRatio.UseVisualStyleBackColor = true;
			// 
			// groupToolSetting
			// 
			this.groupToolSetting.Controls.Add(this.label4);
			this.groupToolSetting.Controls.Add(this.btnAutoTaskTrayYes);
			this.groupToolSetting.Controls.Add(this.btnAutoTaskTrayNo);
			this.groupToolSetting.Controls.Add(this.label3);
			this.groupToolSetting.Controls.Add(this.btnAutoSyncYes);
			this.groupToolSetting.Controls.Add(this.btnAutoSyncNo);
			this.groupToolSetting.Controls.Add(this.label2);
			this.groupToolSetting.Controls.Add(this.label1);
			this.groupToolSetting.Controls.Add(this.trackTime);
			this.groupToolSetting.Location = new System.Drawing.Point(217, 81);
			this.groupToolSetting.Name = "groupToolSetting";
			this.groupToolSetting.Size = new System.Drawing.Size(248, 138);
			this.groupToolSetting.TabIndex = 7;
			this.groupToolSetting.TabStop = false;
			this.groupToolSetting.Text = "ツール設定";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label4.ForeColor = System.Drawing.Color.Red;
			this.label4.Location = new System.Drawing.Point(9, 94);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(215, 11);
			this.label4.TabIndex = 8;
			this.label4.Text = "※ツール設定は再起動後に有効となります。";
			// 
			// btnAutoTaskTrayYes
			// 
			this.btnAutoTaskTrayYes.BackColor = System.Drawing.Color.LightGoldenrodYellow;
			this.btnAutoTaskTrayYes.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnAutoTaskTrayYes.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.btnAutoTaskTrayYes.Location = new System.Drawing.Point(185, 68);
			this.btnAutoTaskTrayYes.Name = "btnAutoTaskTrayYes";
			this.btnAutoTaskTrayYes.Size = new System.Drawing.Size(46, 20);
			this.btnAutoTaskTrayYes.TabIndex = 7;
			this.btnAutoTaskTrayYes.TabStop = false;
			this.btnAutoTaskTrayYes.Text = "する";
			this.btnAutoTaskTrayYes.UseVisualStyleBackColor = false;
			this.btnAutoTaskTrayYes.Click += new System.EventHandler(this.btnAutoTaskTrayYes_Click);
			// 
			// btnAutoTaskTrayNo
			// 
			this.btnAutoTaskTrayNo.BackColor = System.Drawing.Color.CornflowerBlue;
			this.btnAutoTaskTrayNo.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnAutoTaskTrayNo.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.btnAutoTaskTrayNo.Location = new System.Drawing.Point(138, 68);
			this.btnAutoTaskTrayNo.Name = "btnAutoTaskTrayNo";
			this.btnAutoTaskTrayNo.Size = new System.Drawing.Size(46, 20);
			this.btnAutoTaskTrayNo.TabIndex = 6;
			this.btnAutoTaskTrayNo.TabStop = false;
			this.btnAutoTaskTrayNo.Text = "しない";
			this.btnAutoTaskTrayNo.UseVisualStyleBackColor = false;
			this.btnAutoTaskTrayNo.Click += new System.EventHandler(this.btnAutoTaskTrayNo_Click);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(6, 73);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(125, 12);
			this.label3.TabIndex = 5;
			this.label3.Text = "起動時にタスクトレイ格納";
			// 
			// btnAutoSyncYes
			// 
			this.btnAutoSyncYes.BackColor = System.Drawing.Color.LightGoldenrodYellow;
			this.btnAutoSyncYes.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnAutoSyncYes.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.btnAutoSyncYes.Location = new System.Drawing.Point(185, 42);
			this.btnAutoSyncYes.Name = "btnAutoSyncYes";
			this.btnAutoSyncYes.Size = new System.Drawing.Size(46, 20);
			this.btnAutoSyncYes.TabIndex = 4;
			this.btnAutoSyncYes.TabStop = false;
			this.btnAutoSyncYes.Text = "する";
			this.btnAutoSyncYes.UseVisualStyleBackColor = false;
			this.btnAutoSyncYes.Click += new System.EventHandler(this.btnAutoSyncYes_Click);
			// 
			// btnAutoSyncNo
			// 
			this.btnAutoSyncNo.BackColor = System.Drawing.Color.CornflowerBlue;
			this.btnAutoSyncNo.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnAutoSyncNo.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.btnAutoSyncNo.Location = new System.Drawing.Point(138, 42);
			this.btnAutoSyncNo.Name = "btnAutoSyncNo";
			this.btnAutoSyncNo.Size = new System.Drawing.Size(46, 20);
			this.btnAutoSyncNo.TabIndex = 3;
			this.btnAutoSyncNo.TabStop = false;
			this.btnAutoSyncNo.Text = "しない";
			this.btnAutoSyncNo.UseVisualStyleBackColor = false;
			this.btnAutoSyncNo.Click += new System.EventHandler(this.btnAutoSyncNo_Click);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(6, 47);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(122, 12);
			this.label2.TabIndex = 2;
			this.label2.Text = "起動時に自動同期実行";
			this.label2.Click += new System.EventHandler(this.label2_Click);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(6, 18);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(127, 12);
			this.label1.TabIndex = 1;
			this.label1.Text = "同期実行間隔(1～10秒)";
			// 
			// trackTime
			// 
			this.trackTime.LargeChange = 1;
			this.trackTime.Location = new System.Drawing.Point(134, 8);
			this.trackTime.Minimum = 1;
			this.trackTime.Name = "trackTime";
			this.trackTime.Size = new System.Drawing.Size(108, 42);
			this.trackTime.TabIndex = 0;
			this.trackTime.Value = 1;
			// 
			// SyncSettingForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(477, 271);
			this.Controls.Add(this.groupToolSetting);
			this.Controls.Add(this.groupSyncThumbnailMethod);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnSetting);
			this.Controls.Add(this.groupExecSync);
			this.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SyncSettingForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "同期設定";
			this.Load += new System.EventHandler(this.SyncSetting_Load);
			this.groupExecSync.ResumeLayout(false);
			this.groupExecSync.PerformLayout();
			this.groupSyncThumbnailMethod.ResumeLayout(false);
			this.groupSyncThumbnailMethod.PerformLayout();
			this.groupToolSetting.ResumeLayout(false);
			this.groupToolSetting.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.trackTime)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
