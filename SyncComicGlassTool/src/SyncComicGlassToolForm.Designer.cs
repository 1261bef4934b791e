namespace SyncComicGlassTool
{
    partial class SyncComicGlassToolForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SyncComicGlassToolForm));
            this.label1 = new System.Windows.Forms.Label();
            this.txtBackupFolder = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtSyncFolder = new System.Windows.Forms.TextBox();
            this.txtLog = new System.Windows.Forms.TextBox();
            this.btnStartStop = new System.Windows.Forms.Button();
            this.checkTimer = new System.Windows.Forms.Timer(this.components);
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.btnBackupFolderSelect = new System.Windows.Forms.Button();
            this.btnSyncFolderSelect = new System.Windows.Forms.Button();
            this.btnTask = new System.Windows.Forms.Button();
            this.tasktrayIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.tasctrayMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.radioMode0 = new System.Windows.Forms.RadioButton();
            this.radioMode1 = new System.Windows.Forms.RadioButton();
            this.radioMode2 = new System.Windows.Forms.RadioButton();
            this.modeToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.tsBtnSettingDeviceName = new System.Windows.Forms.ToolStripButton();
            this.tsBtnSettingSync = new System.Windows.Forms.ToolStripButton();
            this.tsBtnSettingServer = new System.Windows.Forms.ToolStripButton();
            this.lbLED = new System.Windows.Forms.Label();
            this.lbServerLED = new System.Windows.Forms.Label();
            this.btnServerStartStop = new System.Windows.Forms.Button();
            this.checkServerTimer = new System.Windows.Forms.Timer(this.components);
            this.txtServerBackupRootFolder = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tasctrayMenuStrip.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label1.Location = new System.Drawing.Point(15, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(155, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "ComicGlass バックアップフォルダ";
            this.label1.Click += new System.EventHandler(this.label1_Click);
            // 
            // txtBackupFolder
            // 
            this.txtBackupFolder.Location = new System.Drawing.Point(15, 24);
            this.txtBackupFolder.Name = "txtBackupFolder";
            this.txtBackupFolder.ReadOnly = true;
            this.txtBackupFolder.Size = new System.Drawing.Size(326, 19);
            this.txtBackupFolder.TabIndex = 2;
            this.txtBackupFolder.TabStop = false;
            this.txtBackupFolder.TextChanged += new System.EventHandler(this.txtBackupFolder_TextChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label2.Location = new System.Drawing.Point(15, 49);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(104, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "データ同期用フォルダ";
            // 
            // txtSyncFolder
            // 
            this.txtSyncFolder.Location = new System.Drawing.Point(15, 64);
            this.txtSyncFolder.Name = "txtSyncFolder";
            this.txtSyncFolder.ReadOnly = true;
            this.txtSyncFolder.Size = new System.Drawing.Size(326, 19);
            this.txtSyncFolder.TabIndex = 3;
            this.txtSyncFolder.TabStop = false;
            // 
            // txtLog
            // 
            this.txtLog.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.txtLog.Location = new System.Drawing.Point(15, 153);
            this.txtLog.Multiline = true;
            this.txtLog.Name = "txtLog";
            this.txtLog.ReadOnly = true;
            this.txtLog.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtLog.Size = new System.Drawing.Size(509, 189);
            this.txtLog.TabIndex = 4;
            this.txtLog.TabStop = false;
            this.txtLog.WordWrap = false;
            this.txtLog.TextChanged += new System.EventHandler(this.txtLog_TextChanged);
            // 
            // btnStartStop
            // 
            this.btnStartStop.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnStartStop.Location = new System.Drawing.Point(378, 6);
            this.btnStartStop.Name = "btnStartStop";
            this.btnStartStop.Size = new System.Drawing.Size(146, 45);
            this.btnStartStop.TabIndex = 1;
            this.btnStartStop.Text = "    データ同期処理";
            this.btnStartStop.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnStartStop.UseVisualStyleBackColor = true;
            this.btnStartStop.Click += new System.EventHandler(this.btnStartStop_Click);
            // 
            // checkTimer
            // 
            this.checkTimer.Interval = 200;
            this.checkTimer.Tick += new System.EventHandler(this.checkTimer_Tick);
            // 
            // btnBackupFolderSelect
            // 
            this.btnBackupFolderSelect.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnBackupFolderSelect.Location = new System.Drawing.Point(346, 22);
            this.btnBackupFolderSelect.Name = "btnBackupFolderSelect";
            this.btnBackupFolderSelect.Size = new System.Drawing.Size(23, 20);
            this.btnBackupFolderSelect.TabIndex = 5;
            this.btnBackupFolderSelect.Text = "...";
            this.btnBackupFolderSelect.UseVisualStyleBackColor = true;
            this.btnBackupFolderSelect.Click += new System.EventHandler(this.btnBackupFolderSelect_Click);
            // 
            // btnSyncFolderSelect
            // 
            this.btnSyncFolderSelect.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnSyncFolderSelect.Location = new System.Drawing.Point(346, 63);
            this.btnSyncFolderSelect.Name = "btnSyncFolderSelect";
            this.btnSyncFolderSelect.Size = new System.Drawing.Size(23, 20);
            this.btnSyncFolderSelect.TabIndex = 6;
            this.btnSyncFolderSelect.Text = "...";
            this.btnSyncFolderSelect.UseVisualStyleBackColor = true;
            this.btnSyncFolderSelect.Click += new System.EventHandler(this.btnSyncFolderSelect_Click);
            // 
            // btnTask
            // 
            this.btnTask.Location = new System.Drawing.Point(378, 114);
            this.btnTask.Name = "btnTask";
            this.btnTask.Size = new System.Drawing.Size(146, 33);
            this.btnTask.TabIndex = 7;
            this.btnTask.Text = "    Tray";
            this.btnTask.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnTask.UseVisualStyleBackColor = true;
            this.btnTask.Click += new System.EventHandler(this.btnTask_Click);
            // 
            // tasktrayIcon
            // 
            this.tasktrayIcon.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.tasktrayIcon.BalloonTipTitle = "SyncComicGlassTool";
            this.tasktrayIcon.ContextMenuStrip = this.tasctrayMenuStrip;
            this.tasktrayIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("tasktrayIcon.Icon")));
            this.tasktrayIcon.Text = "SyncComicGlassTool";
            this.tasktrayIcon.MouseClick += new System.Windows.Forms.MouseEventHandler(this.tasktrayIcon_MouseClick);
            // 
            // tasctrayMenuStrip
            // 
            this.tasctrayMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exitToolStripMenuItem});
            this.tasctrayMenuStrip.Name = "tasctrayMenuStrip";
            this.tasctrayMenuStrip.ShowImageMargin = false;
            this.tasctrayMenuStrip.Size = new System.Drawing.Size(66, 26);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(65, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // radioMode0
            // 
            this.radioMode0.AutoSize = true;
            this.radioMode0.Checked = true;
            this.radioMode0.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.radioMode0.Location = new System.Drawing.Point(22, 131);
            this.radioMode0.Name = "radioMode0";
            this.radioMode0.Size = new System.Drawing.Size(75, 16);
            this.radioMode0.TabIndex = 8;
            this.radioMode0.TabStop = true;
            this.radioMode0.Text = "通常モード";
            this.radioMode0.UseVisualStyleBackColor = true;
            this.radioMode0.CheckedChanged += new System.EventHandler(this.radioMode0_CheckedChanged);
            // 
            // radioMode1
            // 
            this.radioMode1.AutoSize = true;
            this.radioMode1.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.radioMode1.Location = new System.Drawing.Point(103, 131);
            this.radioMode1.Name = "radioMode1";
            this.radioMode1.Size = new System.Drawing.Size(128, 16);
            this.radioMode1.TabIndex = 9;
            this.radioMode1.TabStop = true;
            this.radioMode1.Text = "バックアップコピーモード";
            this.modeToolTip.SetToolTip(this.radioMode1, resources.GetString("radioMode1.ToolTip"));
            this.radioMode1.UseVisualStyleBackColor = true;
            this.radioMode1.CheckedChanged += new System.EventHandler(this.radioMode1_CheckedChanged);
            // 
            // radioMode2
            // 
            this.radioMode2.AutoSize = true;
            this.radioMode2.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.radioMode2.Location = new System.Drawing.Point(237, 131);
            this.radioMode2.Name = "radioMode2";
            this.radioMode2.Size = new System.Drawing.Size(99, 16);
            this.radioMode2.TabIndex = 10;
            this.radioMode2.Text = "強制同期モード";
            this.modeToolTip.SetToolTip(this.radioMode2, resources.GetString("radioMode2.ToolTip"));
            this.radioMode2.UseVisualStyleBackColor = true;
            this.radioMode2.CheckedChanged += new System.EventHandler(this.radioMode2_CheckedChanged);
            // 
            // modeToolTip
            // 
            this.modeToolTip.AutoPopDelay = 5000;
            this.modeToolTip.InitialDelay = 500;
            this.modeToolTip.ReshowDelay = 100;
            // 
            // toolStrip
            // 
            this.toolStrip.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsBtnSettingDeviceName,
            this.tsBtnSettingSync,
            this.tsBtnSettingServer});
            this.toolStrip.Location = new System.Drawing.Point(0, 345);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip.Size = new System.Drawing.Size(536, 25);
            this.toolStrip.TabIndex = 13;
            this.toolStrip.Text = "toolStrip";
            // 
            // tsBtnSettingDeviceName
            // 
            this.tsBtnSettingDeviceName.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsBtnSettingDeviceName.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.tsBtnSettingDeviceName.Image = ((System.Drawing.Image)(resources.GetObject("tsBtnSettingDeviceName.Image")));
            this.tsBtnSettingDeviceName.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnSettingDeviceName.Name = "tsBtnSettingDeviceName";
            this.tsBtnSettingDeviceName.Size = new System.Drawing.Size(83, 22);
            this.tsBtnSettingDeviceName.Text = "デバイス名設定";
            this.tsBtnSettingDeviceName.Click += new System.EventHandler(this.tsBtnSettingDeviceName_Click);
            // 
            // tsBtnSettingSync
            // 
            this.tsBtnSettingSync.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsBtnSettingSync.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.tsBtnSettingSync.Image = ((System.Drawing.Image)(resources.GetObject("tsBtnSettingSync.Image")));
            this.tsBtnSettingSync.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnSettingSync.Name = "tsBtnSettingSync";
            this.tsBtnSettingSync.Size = new System.Drawing.Size(57, 22);
            this.tsBtnSettingSync.Text = "同期設定";
            this.tsBtnSettingSync.Click += new System.EventHandler(this.tsBtnSettingSync_Click);
            // 
            // tsBtnSettingServer
            // 
            this.tsBtnSettingServer.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsBtnSettingServer.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.tsBtnSettingServer.Image = ((System.Drawing.Image)(resources.GetObject("tsBtnSettingServer.Image")));
            this.tsBtnSettingServer.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnSettingServer.Name = "tsBtnSettingServer";
            this.tsBtnSettingServer.Size = new System.Drawing.Size(63, 22);
            this.tsBtnSettingServer.Text = "サーバ設定";
            this.tsBtnSettingServer.Click += new System.EventHandler(this.tsBtnSettingServer_Click);
            // 
            // lbLED
            // 
            this.lbLED.AutoSize = true;
            this.lbLED.BackColor = System.Drawing.Color.DarkBlue;
            this.lbLED.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lbLED.Font = new System.Drawing.Font("MS UI Gothic", 5.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lbLED.Location = new System.Drawing.Point(384, 11);
            this.lbLED.Name = "lbLED";
            this.lbLED.Size = new System.Drawing.Size(8, 9);
            this.lbLED.TabIndex = 14;
            this.lbLED.Text = " ";
            // 
            // lbServerLED
            // 
            this.lbServerLED.AutoSize = true;
            this.lbServerLED.BackColor = System.Drawing.Color.DarkBlue;
            this.lbServerLED.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lbServerLED.Font = new System.Drawing.Font("MS UI Gothic", 5.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lbServerLED.Location = new System.Drawing.Point(384, 64);
            this.lbServerLED.Name = "lbServerLED";
            this.lbServerLED.Size = new System.Drawing.Size(8, 9);
            this.lbServerLED.TabIndex = 16;
            this.lbServerLED.Text = " ";
            // 
            // btnServerStartStop
            // 
            this.btnServerStartStop.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnServerStartStop.Location = new System.Drawing.Point(378, 58);
            this.btnServerStartStop.Name = "btnServerStartStop";
            this.btnServerStartStop.Size = new System.Drawing.Size(146, 46);
            this.btnServerStartStop.TabIndex = 15;
            this.btnServerStartStop.Text = "    同期用\r\n    バックアップサーバ";
            this.btnServerStartStop.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnServerStartStop.UseVisualStyleBackColor = true;
            this.btnServerStartStop.Click += new System.EventHandler(this.btnServerStartStop_Click);
            // 
            // checkServerTimer
            // 
            this.checkServerTimer.Interval = 200;
            this.checkServerTimer.Tick += new System.EventHandler(this.checkServerTimer_Tick);
            // 
            // txtServerBackupRootFolder
            // 
            this.txtServerBackupRootFolder.Location = new System.Drawing.Point(15, 105);
            this.txtServerBackupRootFolder.Name = "txtServerBackupRootFolder";
            this.txtServerBackupRootFolder.ReadOnly = true;
            this.txtServerBackupRootFolder.Size = new System.Drawing.Size(326, 19);
            this.txtServerBackupRootFolder.TabIndex = 18;
            this.txtServerBackupRootFolder.TabStop = false;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label3.Location = new System.Drawing.Point(15, 90);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(251, 12);
            this.label3.TabIndex = 17;
            this.label3.Text = "ComicGlass バックアップルートフォルダ(互換機能用)";
            // 
            // SyncComicGlassToolForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(536, 370);
            this.Controls.Add(this.txtServerBackupRootFolder);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.lbServerLED);
            this.Controls.Add(this.btnServerStartStop);
            this.Controls.Add(this.lbLED);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.radioMode2);
            this.Controls.Add(this.btnTask);
            this.Controls.Add(this.radioMode1);
            this.Controls.Add(this.radioMode0);
            this.Controls.Add(this.btnSyncFolderSelect);
            this.Controls.Add(this.btnBackupFolderSelect);
            this.Controls.Add(this.btnStartStop);
            this.Controls.Add(this.txtSyncFolder);
            this.Controls.Add(this.txtLog);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtBackupFolder);
            this.Controls.Add(this.toolStrip);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SyncComicGlassToolForm";
            this.Text = "SyncComicGlassTool";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SyncComicGlassToolForm_FormClosing);
            this.Load += new System.EventHandler(this.SyncComicGlassToolForm_Load);
            this.Shown += new System.EventHandler(this.SyncComicGlassToolForm_Shown);
            this.tasctrayMenuStrip.ResumeLayout(false);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtBackupFolder;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtSyncFolder;
        private System.Windows.Forms.TextBox txtLog;
        private System.Windows.Forms.Button btnStartStop;
        private System.Windows.Forms.Timer checkTimer;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
        private System.Windows.Forms.Button btnBackupFolderSelect;
        private System.Windows.Forms.Button btnSyncFolderSelect;
        private System.Windows.Forms.Button btnTask;
        private System.Windows.Forms.NotifyIcon tasktrayIcon;
        private System.Windows.Forms.RadioButton radioMode0;
        private System.Windows.Forms.RadioButton radioMode1;
        private System.Windows.Forms.RadioButton radioMode2;
        private System.Windows.Forms.ContextMenuStrip tasctrayMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolTip modeToolTip;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton tsBtnSettingDeviceName;
        private System.Windows.Forms.ToolStripButton tsBtnSettingSync;
        private System.Windows.Forms.Label lbLED;
        private System.Windows.Forms.ToolStripButton tsBtnSettingServer;
        private System.Windows.Forms.Label lbServerLED;
        private System.Windows.Forms.Button btnServerStartStop;
        private System.Windows.Forms.Timer checkServerTimer;
        private System.Windows.Forms.TextBox txtServerBackupRootFolder;
        private System.Windows.Forms.Label label3;
    }
}
