/*
 * Loads the backup server's settings from an INI file through IniFileUtil, lets the user edit
 * them, and writes them back. On Load, eight backup-target flags, three port numbers, five two-way
 * options and a folder path are read into the controls. Each option goes through a set-by-value
 * helper that stores 0 or 1 in a field and highlights one of a pair of buttons. Button clicks
 * change only these fields and controls, so nothing reaches the file until the settings button is
 * pressed. That handler validates the ports and the folder, then writes every key and reports
 * success, or logs and reports any exception.
 */
#region

using System;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using SyncComicGlass.Log;
using SyncComicGlass.Util;

#endregion

namespace SyncComicGlassTool
{
    /// <summary>
    /// Settings dialog for the backup server. Every value is loaded from the INI file on Load and
    /// written back only when the settings button passes validation. The on/off options are held in
    /// uint fields as 0 or 1 and mirrored by pairs of highlighted buttons.
    /// </summary>
    public class ServerSettingForm : Form
    {
        #region デストラクタで破棄するオブジェクト呼び出し

        /// <summary>
        /// Disposes the designer container only on an explicit dispose, not during finalization,
        /// then lets the base form release its own handles.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so it can stay null, and this check
            // keeps Dispose from throwing in that case.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Called on both paths so the Form base can release its window handle and child
            // controls.
            base.Dispose(disposing);
        }

        #endregion

        #region 各種フィールド・コンポーネントメソッド

        /// <summary>
        /// One checkbox per backup data category. Each maps to its own INI key, read in
        /// ServerSetting_Load and written in btnSetting_Click, with checked meaning 1.
        /// </summary>
        private CheckBox cbServerSyncFlagBook;
        private CheckBox cbServerSyncFlagHistory;
        private CheckBox cbServerSyncFlagReadingStatus;
        private CheckBox cbServerSyncFlagFolderThumbs;
        private CheckBox cbServerSyncFlagBookSetting;
        private CheckBox cbServerSyncFlagThumbnail;
        private CheckBox cbServerSyncFlagBookmark;
        private CheckBox cbServerSyncFlagEtc;
        /// <summary>
        /// Each of these flags is 0 or 1 and must match the highlighted button. Only the
        /// setXxxYes/setXxxNo helpers change them, so the button colours and the saved value stay
        /// in step.
        /// </summary>
        private uint autoServerStart = 0;
        private uint deviceIDCheck = 0;
        /// <summary>
        /// 0 means 従来 (normal comparison) and 1 means 差分 (diff comparison).
        /// </summary>
        private uint fileComparisonMedhod = 0;
        private uint udpActive = 0;
        /// <summary>
        /// When this is 1, btnSetting_Click will not save until a backup root folder is set.
        /// </summary>
        private uint syncBackupActive = 0;
        private Button btnAutoStartNo;
        private Button btnAutoStartYes;
        private Button btnCancel;
        private Button btnDeviceIDCheckNo;
        private Button btnDeviceIDCheckYes;
        private Button btnFileComparisonMedhodDiff;
        private Button btnFileComparisonMedhodNormal;
        private Button btnSetting;
        private Button btnUdpActiveNo;
        private Button btnUdpActiveYes;
        /// <summary>
        /// Only Dispose reads this, and nothing in this class adds components to it.
        /// </summary>
        private IContainer components;
        private GroupBox groupExecSync;
        private GroupBox groupSyncThumbnailMethod;
        private GroupBox groupToolSetting;
        private Label label1;
        private Label label13;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private Label label6;
        private Label label7;
        /// <summary>
        /// The port text boxes hold raw text. Their designer MaxLength of 5 limits typed input to
        /// five characters, so a typed value stays at or below 99999 before checkPortNumber narrows
        /// it to 65535.
        /// </summary>
        private TextBox txtServerReceivePort;
        /// <summary>
        /// The designer marks this box read-only, so the shutdown port that is shown and saved is
        /// the one loaded from the INI file.
        /// </summary>
        private TextBox txtServerShutdownPort;
        /// <summary>
        /// One dialog instance is reused on every folder-button click, and
        /// btnBackupFolderSelect_Click resets its options each time.
        /// </summary>
        private FolderBrowserDialog folderBrowserDialog;
        private TextBox txtServerSyncBackupPort;
        private GroupBox groupBackupRootFolder;
        private Button btnSyncBackupActiveYes;
        private Button btnSyncBackupActiveNo;
        private Button btnBackupFolderSelect;
        /// <summary>
        /// Read-only. It is filled from the INI file on Load or from folderBrowserDialog, and from
        /// nowhere else.
        /// </summary>
        private TextBox txtBackupRootFolder;
        private Label label8;
        private Label label9;
        private Label label10;
        private Label label11;
        private Label label12;

        #endregion

        #region フォーム初期化処理

        /// <summary>
        /// The backup-target checkboxes are only ever switched on here. Any stored value other than
        /// 1 leaves the designer default, which is unchecked.
        /// </summary>
        private void ServerSetting_Load(object sender, EventArgs e)
        {
            // データバックアップ対象設定値取得
            if (IniFileUtil.readIniSyncComicGlassServerSyncBook() == 1)
            {
                // Example: a stored 1 checks the box, while a stored 0 or 2 leaves it unchecked. A
                // later save writes 0 for that 2, because btnSetting_Click maps unchecked to 0.
                cbServerSyncFlagBook.Checked = true;
            }
            if (IniFileUtil.readIniSyncComicGlassServerSyncHistory() == 1)
            {
                cbServerSyncFlagHistory.Checked = true;
            }
            if (IniFileUtil.readIniSyncComicGlassServerSyncReadingStatus() == 1)
            {
                cbServerSyncFlagReadingStatus.Checked = true;
            }
            if (IniFileUtil.readIniSyncComicGlassServerSyncFolderThumbs() == 1)
            {
                cbServerSyncFlagFolderThumbs.Checked = true;
            }
            if (IniFileUtil.readIniSyncComicGlassServerSyncThumbnail() == 1)
            {
                cbServerSyncFlagThumbnail.Checked = true;
            }
            if (IniFileUtil.readIniSyncComicGlassServerSyncBookSetting() == 1)
            {
                cbServerSyncFlagBookSetting.Checked = true;
            }
            if (IniFileUtil.readIniSyncComicGlassServerSyncBookmark() == 1)
            {
                cbServerSyncFlagBookmark.Checked = true;
            }
            if (IniFileUtil.readIniSyncComicGlassServerSyncEtc() == 1)
            {
                cbServerSyncFlagEtc.Checked = true;
            }

            // Port values are shown as text without range checks. A bad stored value appears as
            // loaded and is caught only when the user saves.
            txtServerReceivePort.Text = IniFileUtil.readIniSyncComicGlassServerReceivePort().ToString();
            txtServerShutdownPort.Text = IniFileUtil.readIniSyncComicGlassServerShutdownPort().ToString();
            txtServerSyncBackupPort.Text = IniFileUtil.readIniSyncComicGlassServerSyncBackupPort().ToString();

            // デバイスIDチェック設定
            deviceIDCheck = IniFileUtil.readIniSyncComicGlassServerDeviceIDCheck();
            // The setter maps any nonzero stored value to 1. A stored 2 shows as "yes" and is
            // saved back as 1 the next time settings are saved.
            setDeviceIDCheck(deviceIDCheck);

            // 起動直後にサーバ起動設定
            autoServerStart = IniFileUtil.readIniSyncComicGlassServerAutoStart();
            // As with the device ID check, the field is first set from the file. The setter then
            // normalizes it to 0 or 1 and restyles the buttons.
            setAutoStart(autoServerStart);

            // バックアップファイル比較方式
            fileComparisonMedhod = IniFileUtil.readIniSyncComicGlassServerFileComparisonMedhod();
            // Example: a stored 0 highlights 従来. A stored 1, or any other nonzero value,
            // highlights 差分 and sets the field to 1.
            setFileComparisonMedhod(fileComparisonMedhod);

            // UDP有効化
            udpActive = IniFileUtil.readIniSyncComicGlassServerUdpActive();
            // Going through setUdpActive instead of the click handler means that loading a stored
            // "on" value shows no warning box.
            setUdpActive(udpActive);

            // シンクバックアップ互換機能有効化
            syncBackupActive = IniFileUtil.readIniSyncComicGlassServerSyncBackupActive();
            // Here too the warning appears only on a user click. This value also decides whether
            // the folder check in btnSetting_Click applies.
            setSyncBackupActive(syncBackupActive);

            // バックアップルートフォルダ
            txtBackupRootFolder.Text = IniFileUtil.readIniSyncComicGlassServerBackupRootFolder();
        }

        #endregion

        #region ハンドラメソッド

        /// <summary>
        /// Validation runs in order: receive port, shutdown port, compatibility port, distinct
        /// ports, then the backup folder. The first failure shows a message and returns before
        /// anything is written. Only then are all keys written in one pass.
        /// </summary>
        private void btnSetting_Click(object sender, EventArgs e)
        {
            // Any exception, including one from a later write, lands in the catch and is reported
            // as an INI write failure. Keys written before the exception stay written.
            try
            {
                // ポート番号チェック
                if (!checkPortNumber(txtServerReceivePort.Text))
                {
                    // Each failure message names its field. When several fields are bad, the order
                    // of these checks decides which single message the user sees.
                    MessageBox.Show("受信用ポート番号が不正です。", "", MessageBoxButtons.OK,
                                    MessageBoxIcon.Exclamation);
                    // Focus goes back to the field that failed so the user can correct it
                    // directly.
                    txtServerReceivePort.Focus();
                    return;
                }
                // This check runs even though the field is read-only, so an invalid value loaded
                // from the INI file also blocks saving.
                if (!checkPortNumber(txtServerShutdownPort.Text))
                {
                    MessageBox.Show("停止用ポート番号が不正です。", "", MessageBoxButtons.OK,
                                    MessageBoxIcon.Exclamation);
                    txtServerShutdownPort.Focus();
                    return;
                }
                if (!checkPortNumber(txtServerSyncBackupPort.Text))
                {
                    MessageBox.Show("Sync&Backup Server互換機能ポート番号が不正です。", "", MessageBoxButtons.OK,
                                    MessageBoxIcon.Exclamation);
                    txtServerSyncBackupPort.Focus();
                    return;
                }
                // Ports are compared as numbers, after all three have passed the digit and range
                // checks. Each pair is checked, so any two equal values are rejected.
                if (int.Parse(txtServerReceivePort.Text) == int.Parse(txtServerShutdownPort.Text)
                    || int.Parse(txtServerReceivePort.Text) == int.Parse(txtServerSyncBackupPort.Text)
                    || int.Parse(txtServerShutdownPort.Text) == int.Parse(txtServerSyncBackupPort.Text))
                {
                    // No field gets focus here, because the duplicate could be in any pair.
                    // Example: 8080, 8081, 8080 fails on the receive and compatibility pair.
                    MessageBox.Show("ポート番号には異なる値を入力してください。", "", MessageBoxButtons.OK,
                                    MessageBoxIcon.Exclamation);
                    return;
                }
                // ポート番号チェック(ここまで)

                // Sync&Backup Server互換機能
                if (syncBackupActive == 1 && txtBackupRootFolder.Text.Equals(""))
                {
                    // Only emptiness is checked, not whether the path exists. With the option off,
                    // an empty folder passes.
                    MessageBox.Show("Sync&Backup Server互換機能を有効にする場合はバックアップルートフォルダを指定してください。", "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }

                // Each checkbox becomes 1 when checked and 0 otherwise, matching the values the
                // Load handler treats as "on".
                uint serverSyncBook = 0;
                if (cbServerSyncFlagBook.Checked)
                {
                    serverSyncBook = 1;
                }
                uint serverSyncHistory = 0;
                if (cbServerSyncFlagHistory.Checked)
                {
                    serverSyncHistory = 1;
                }
                uint serverSyncReadingStatus = 0;
                if (cbServerSyncFlagReadingStatus.Checked)
                {
                    serverSyncReadingStatus = 1;
                }
                uint serverSyncFolderThumbs = 0;
                if (cbServerSyncFlagFolderThumbs.Checked)
                {
                    serverSyncFolderThumbs = 1;
                }
                uint serverSyncThumbnail = 0;
                if (cbServerSyncFlagThumbnail.Checked)
                {
                    serverSyncThumbnail = 1;
                }
                uint serverSyncBookSetting = 0;
                if (cbServerSyncFlagBookSetting.Checked)
                {
                    serverSyncBookSetting = 1;
                }
                uint serverSyncBookmark = 0;
                if (cbServerSyncFlagBookmark.Checked)
                {
                    serverSyncBookmark = 1;
                }
                uint serverSyncEtc = 0;
                if (cbServerSyncFlagEtc.Checked)
                {
                    serverSyncEtc = 1;
                }
                // The eight flags are written first, then the ports, the options and the folder.
                // If a write throws partway, this order decides what stays in the file.
                IniFileUtil.writeIniSyncComicGlassServerSyncBook(serverSyncBook);
                IniFileUtil.writeIniSyncComicGlassServerSyncHistory(serverSyncHistory);
                IniFileUtil.writeIniSyncComicGlassServerSyncReadingStatus(serverSyncReadingStatus);
                IniFileUtil.writeIniSyncComicGlassServerSyncFolderThumbs(serverSyncFolderThumbs);
                IniFileUtil.writeIniSyncComicGlassServerSyncThumbnail(serverSyncThumbnail);
                IniFileUtil.writeIniSyncComicGlassServerSyncBookSetting(serverSyncBookSetting);
                IniFileUtil.writeIniSyncComicGlassServerSyncBookmark(serverSyncBookmark);
                IniFileUtil.writeIniSyncComicGlassServerSyncEtc(serverSyncEtc);

                // uint.Parse cannot hit a format error here, because checkPortNumber has already
                // accepted the text as digits in the range 0 to 65535.
                IniFileUtil.writeIniSyncComicGlassServerReceivePort(uint.Parse(txtServerReceivePort.Text));
                // Because the shutdown box is read-only, this normally writes back the value
                // loaded on Load.
                IniFileUtil.writeIniSyncComicGlassServerShutdownPort(uint.Parse(txtServerShutdownPort.Text));
                IniFileUtil.writeIniSyncComicGlassServerSyncBackupPort(uint.Parse(txtServerSyncBackupPort.Text));
                // These five fields are already 0 or 1, kept so by the set helpers, so they are
                // written without conversion.
                IniFileUtil.writeIniSyncComicGlassServerDeviceIDCheck(deviceIDCheck);
                IniFileUtil.writeIniSyncComicGlassServerAutoStart(autoServerStart);
                IniFileUtil.writeIniSyncComicGlassServerFileComparisonMedhod(fileComparisonMedhod);
                IniFileUtil.writeIniSyncComicGlassServerUdpActive(udpActive);
                IniFileUtil.writeIniSyncComicGlassServerSyncBackupActive(syncBackupActive);
                // The folder text is written even when the compatibility function is off, so a
                // previously chosen path is kept.
                IniFileUtil.writeIniSyncComicGlassServerBackupRootFolder(txtBackupRootFolder.Text);

                // Reached only after every write has returned. The form stays open afterwards, and
                // the user closes it with 閉じる.
                MessageBox.Show("設定しました。", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            catch (Exception ex)
            {
                // Logging comes first so the exception detail is kept. The message then asks the
                // user to press 設定 again, which reruns validation and rewrites every key.
                Logger.output("iniファイルの書き込みに失敗しました。", ex);
                MessageBox.Show("iniファイルの書き込みに失敗しました。" + Environment.NewLine
                                + "別プロセスがiniファイルにアクセスしていたと思われます。" + Environment.NewLine
                                + "もう一度、「設定」を押してください。", "ERROR", MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Accepts only an all-digit string whose value lies between 0 and ushort.MaxValue (65535).
        /// For example, "8080" passes, while "65536", "-1" and "" fail.
        /// </summary>
        public bool checkPortNumber(string port)
        {
            // Rejecting non-digits first keeps the int.Parse calls below from throwing a
            // FormatException.
            if (!checkNumeric(port))
            {
                return false;
            }
            // The lower bound can never trigger after checkNumeric, since no sign is allowed. The
            // upper bound rejects values above the 16-bit port range.
            if ((int.Parse(port) < 0) || (int.Parse(port) > ushort.MaxValue))
            {
                return false;
            }
            // Example: "0" passes, so port 0 is accepted. "65535" passes, while "70000" fails the
            // upper bound.
            return true;
        }

        /// <summary>
        /// Returns true only for a non-empty string made entirely of ASCII digits 0-9. Spaces,
        /// signs and decimal points all fail.
        /// </summary>
        public bool checkNumeric(string data)
        {
            // Null and empty input are rejected before the regex runs, so the caller gets false
            // rather than an exception.
            if ((data == null) || data.Equals(""))
            {
                return false;
            }
            // The ^ and $ anchors force the whole string to match, so "80a" and " 80" are
            // rejected.
            var m = Regex.Match(data, "^[0-9]+$");
            // [0-9] is used rather than \d, which in .NET also matches other Unicode digits.
            // Full-width digits such as ８０ therefore fail.
            return m.Success;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Closes without writing. Any changes made with the buttons or text boxes since Load
            // are lost, because only btnSetting_Click saves them.
            Close();
        }

        /// <summary>
        /// Places the dialog 20 px right of and below the given point. For example, (100, 50)
        /// becomes (120, 70). This has effect because StartPosition is Manual.
        /// </summary>
        public void setLocation(Point location)
        {
            var p = new Point(location.X + 20, location.Y + 20);
            Location = p;
        }

        /// <summary>
        /// Zero selects "no" and every other value selects "yes". The same rule applies to the
        /// other set-by-value helpers below.
        /// </summary>
        private void setDeviceIDCheck(uint yesno)
        {
            if (yesno == 0)
            {
                setDeviceIDCheckNo();
            }
            else
            {
                setDeviceIDCheckYes();
            }
        }

        /// <summary>
        /// Sets the field before restyling. The selected button is shown blue and bold, the other
        /// pale yellow and regular. A new Font is built from the button's current font, changing
        /// only the style.
        /// </summary>
        private void setDeviceIDCheckYes()
        {
            deviceIDCheck = 1;
            btnDeviceIDCheckYes.BackColor = Color.CornflowerBlue;
            btnDeviceIDCheckYes.Font = new Font(btnDeviceIDCheckYes.Font, FontStyle.Bold);
            btnDeviceIDCheckNo.BackColor = Color.LightGoldenrodYellow;
            btnDeviceIDCheckNo.Font = new Font(btnDeviceIDCheckNo.Font, FontStyle.Regular);
        }

        /// <summary>
        /// The click handlers only call the helper, and the value reaches the INI file only when
        /// settings are saved.
        /// </summary>
        private void btnDeviceIDCheckYes_Click(object sender, EventArgs e)
        {
            setDeviceIDCheckYes();
        }

        /// <summary>
        /// Mirror image of setDeviceIDCheckYes. It stores 0 and swaps which button is highlighted.
        /// </summary>
        private void setDeviceIDCheckNo()
        {
            deviceIDCheck = 0;
            btnDeviceIDCheckNo.BackColor = Color.CornflowerBlue;
            btnDeviceIDCheckNo.Font = new Font(btnDeviceIDCheckNo.Font, FontStyle.Bold);
            btnDeviceIDCheckYes.BackColor = Color.LightGoldenrodYellow;
            btnDeviceIDCheckYes.Font = new Font(btnDeviceIDCheckYes.Font, FontStyle.Regular);
        }

        private void btnDeviceIDCheckNo_Click(object sender, EventArgs e)
        {
            setDeviceIDCheckNo();
        }

        /// <summary>
        /// Any nonzero value turns auto start on, and it is stored back as 1.
        /// </summary>
        private void setAutoStart(uint yesno)
        {
            if (yesno == 0)
            {
                setAutoStartNo();
            }
            else
            {
                setAutoStartYes();
            }
        }

        /// <summary>
        /// Same pattern as the device ID helpers: the field is set first, then Yes is highlighted
        /// and No is dimmed.
        /// </summary>
        private void setAutoStartYes()
        {
            autoServerStart = 1;
            btnAutoStartYes.BackColor = Color.CornflowerBlue;
            btnAutoStartYes.Font = new Font(btnAutoStartYes.Font, FontStyle.Bold);
            btnAutoStartNo.BackColor = Color.LightGoldenrodYellow;
            btnAutoStartNo.Font = new Font(btnAutoStartNo.Font, FontStyle.Regular);
        }

        private void btnAutoStartYes_Click(object sender, EventArgs e)
        {
            setAutoStartYes();
        }

        private void setAutoStartNo()
        {
            autoServerStart = 0;
            btnAutoStartNo.BackColor = Color.CornflowerBlue;
            btnAutoStartNo.Font = new Font(btnAutoStartNo.Font, FontStyle.Bold);
            btnAutoStartYes.BackColor = Color.LightGoldenrodYellow;
            btnAutoStartYes.Font = new Font(btnAutoStartYes.Font, FontStyle.Regular);
        }

        private void btnAutoStartNo_Click(object sender, EventArgs e)
        {
            setAutoStartNo();
        }

        private void btnFileComparisonMedhodNormal_Click(object sender, EventArgs e)
        {
            setFileComparisonMedhodNormal();
        }

        private void btnFileComparisonMedhodDiff_Click(object sender, EventArgs e)
        {
            setFileComparisonMedhodDiff();
        }

        /// <summary>
        /// 0 selects the normal comparison and any other value selects the diff comparison. The
        /// saved value is only ever 0 or 1.
        /// </summary>
        private void setFileComparisonMedhod(uint method)
        {
            if (method == 0)
            {
                setFileComparisonMedhodNormal();
            }
            else
            {
                setFileComparisonMedhodDiff();
            }
        }

        /// <summary>
        /// The normal method stores 0 and the diff method stores 1. These are the only two values
        /// written for the comparison method.
        /// </summary>
        private void setFileComparisonMedhodNormal()
        {
            fileComparisonMedhod = 0;
            btnFileComparisonMedhodNormal.BackColor = Color.CornflowerBlue;
            btnFileComparisonMedhodNormal.Font = new Font(btnFileComparisonMedhodNormal.Font, FontStyle.Bold);
            btnFileComparisonMedhodDiff.BackColor = Color.LightGoldenrodYellow;
            btnFileComparisonMedhodDiff.Font = new Font(btnFileComparisonMedhodDiff.Font, FontStyle.Regular);
        }

        private void setFileComparisonMedhodDiff()
        {
            fileComparisonMedhod = 1;
            btnFileComparisonMedhodDiff.BackColor = Color.CornflowerBlue;
            btnFileComparisonMedhodDiff.Font = new Font(btnFileComparisonMedhodDiff.Font, FontStyle.Bold);
            btnFileComparisonMedhodNormal.BackColor = Color.LightGoldenrodYellow;
            btnFileComparisonMedhodNormal.Font = new Font(btnFileComparisonMedhodNormal.Font, FontStyle.Regular);
        }

        /// <summary>
        /// Same zero/nonzero rule as the other set-by-value helpers. Because Load calls this
        /// directly, no warning is shown.
        /// </summary>
        private void setUdpActive(uint method)
        {
            if (method == 0)
            {
                setUdpActiveNo();
            }
            else
            {
                setUdpActiveYes();
            }
        }

        private void setUdpActiveNo()
        {
            udpActive = 0;
            btnUdpActiveNo.BackColor = Color.CornflowerBlue;
            btnUdpActiveNo.Font = new Font(btnUdpActiveNo.Font, FontStyle.Bold);
            btnUdpActiveYes.BackColor = Color.LightGoldenrodYellow;
            btnUdpActiveYes.Font = new Font(btnUdpActiveYes.Font, FontStyle.Regular);
        }

        private void setUdpActiveYes()
        {
            udpActive = 1;
            btnUdpActiveYes.BackColor = Color.CornflowerBlue;
            btnUdpActiveYes.Font = new Font(btnUdpActiveYes.Font, FontStyle.Bold);
            btnUdpActiveNo.BackColor = Color.LightGoldenrodYellow;
            btnUdpActiveNo.Font = new Font(btnUdpActiveNo.Font, FontStyle.Regular);
        }

        private void btnUdpActiveNo_Click(object sender, EventArgs e)
        {
            setUdpActiveNo();
        }

        /// <summary>
        /// The warning is shown every time "yes" is pressed, even if UDP is already on. The choice
        /// takes effect in the INI file only when settings are saved.
        /// </summary>
        private void btnUdpActiveYes_Click(object sender, EventArgs e)
        {
            MessageBox.Show("UDP機能を利用する場合は、ComicGlass Sync&Backup Serverを停止してください。", "注意", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            setUdpActiveYes();
        }

        /// <summary>
        /// The dialog opens at the current path, and creating new folders is turned off. If the
        /// dialog is cancelled, the existing path is left unchanged. The text box is read-only, so
        /// this button is the only way to change the path.
        /// </summary>
        private void btnBackupFolderSelect_Click(object sender, EventArgs e)
        {
            // The options are reset on every click because the dialog object is shared.
            folderBrowserDialog.Description = "Backup Folder";
            folderBrowserDialog.SelectedPath = txtBackupRootFolder.Text;
            folderBrowserDialog.ShowNewFolderButton = false;
            // ShowDialog blocks until the user closes the folder picker, so the text box is
            // updated only after that.
            if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                txtBackupRootFolder.Text = folderBrowserDialog.SelectedPath;
            }
        }

        /// <summary>
        /// A nonzero value enables the compatibility function. Once enabled, btnSetting_Click
        /// requires a backup root folder before saving.
        /// </summary>
        private void setSyncBackupActive(uint method)
        {
            if (method == 0)
            {
                setSyncBackupActiveNo();
            }
            else
            {
                setSyncBackupActiveYes();
            }
        }

        /// <summary>
        /// Turning the option off keeps the folder text, which btnSetting_Click still writes.
        /// </summary>
        private void setSyncBackupActiveNo()
        {
            syncBackupActive = 0;
            btnSyncBackupActiveNo.BackColor = Color.CornflowerBlue;
            btnSyncBackupActiveNo.Font = new Font(btnSyncBackupActiveNo.Font, FontStyle.Bold);
            btnSyncBackupActiveYes.BackColor = Color.LightGoldenrodYellow;
            btnSyncBackupActiveYes.Font = new Font(btnSyncBackupActiveYes.Font, FontStyle.Regular);
        }

        private void setSyncBackupActiveYes()
        {
            syncBackupActive = 1;
            btnSyncBackupActiveYes.BackColor = Color.CornflowerBlue;
            btnSyncBackupActiveYes.Font = new Font(btnSyncBackupActiveYes.Font, FontStyle.Bold);
            btnSyncBackupActiveNo.BackColor = Color.LightGoldenrodYellow;
            btnSyncBackupActiveNo.Font = new Font(btnSyncBackupActiveNo.Font, FontStyle.Regular);
        }

        private void btnSyncBackupActiveNo_Click(object sender, EventArgs e)
        {
            setSyncBackupActiveNo();
        }

        /// <summary>
        /// The warning comes before the state change, and the choice is not persisted until
        /// settings are saved.
        /// </summary>
        private void btnSyncBackupActiveYes_Click(object sender, EventArgs e)
        {
            // Like the UDP warning, this one appears on every press, even when the option is
            // already on.
            MessageBox.Show("Sync&Backup Server互換機能を利用する場合は、ComicGlass Sync&Backup Serverを停止してください。", "注意", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            setSyncBackupActiveYes();
        }
        #endregion    
    
        // UI関連
        // 生成コード : InitializeComponent()
        private void InitializeComponent()
        {
            this.groupExecSync = new System.Windows.Forms.GroupBox();
            this.cbServerSyncFlagEtc = new System.Windows.Forms.CheckBox();
            this.cbServerSyncFlagBook = new System.Windows.Forms.CheckBox();
            this.cbServerSyncFlagBookmark = new System.Windows.Forms.CheckBox();
            this.cbServerSyncFlagBookSetting = new System.Windows.Forms.CheckBox();
            this.cbServerSyncFlagThumbnail = new System.Windows.Forms.CheckBox();
            this.cbServerSyncFlagFolderThumbs = new System.Windows.Forms.CheckBox();
            this.cbServerSyncFlagReadingStatus = new System.Windows.Forms.CheckBox();
            this.cbServerSyncFlagHistory = new System.Windows.Forms.CheckBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnSetting = new System.Windows.Forms.Button();
            this.groupSyncThumbnailMethod = new System.Windows.Forms.GroupBox();
            this.txtServerShutdownPort = new System.Windows.Forms.TextBox();
            this.txtServerReceivePort = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.groupToolSetting = new System.Windows.Forms.GroupBox();
            this.label13 = new System.Windows.Forms.Label();
            this.btnUdpActiveYes = new System.Windows.Forms.Button();
            this.btnUdpActiveNo = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.btnFileComparisonMedhodDiff = new System.Windows.Forms.Button();
            this.btnFileComparisonMedhodNormal = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.btnAutoStartYes = new System.Windows.Forms.Button();
            this.btnAutoStartNo = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.btnDeviceIDCheckYes = new System.Windows.Forms.Button();
            this.btnDeviceIDCheckNo = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.btnSyncBackupActiveYes = new System.Windows.Forms.Button();
            this.btnSyncBackupActiveNo = new System.Windows.Forms.Button();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.txtServerSyncBackupPort = new System.Windows.Forms.TextBox();
            this.groupBackupRootFolder = new System.Windows.Forms.GroupBox();
            this.btnBackupFolderSelect = new System.Windows.Forms.Button();
            this.txtBackupRootFolder = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.groupExecSync.SuspendLayout();
            this.groupSyncThumbnailMethod.SuspendLayout();
            this.groupToolSetting.SuspendLayout();
            this.groupBackupRootFolder.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupExecSync
            // 
            this.groupExecSync.Controls.Add(this.cbServerSyncFlagEtc);
            this.groupExecSync.Controls.Add(this.cbServerSyncFlagBook);
            this.groupExecSync.Controls.Add(this.cbServerSyncFlagBookmark);
            this.groupExecSync.Controls.Add(this.cbServerSyncFlagBookSetting);
            this.groupExecSync.Controls.Add(this.cbServerSyncFlagThumbnail);
            this.groupExecSync.Controls.Add(this.cbServerSyncFlagFolderThumbs);
            this.groupExecSync.Controls.Add(this.cbServerSyncFlagReadingStatus);
            this.groupExecSync.Controls.Add(this.cbServerSyncFlagHistory);
            this.groupExecSync.Location = new System.Drawing.Point(19, 13);
            this.groupExecSync.Name = "groupExecSync";
            this.groupExecSync.Size = new System.Drawing.Size(184, 211);
            this.groupExecSync.TabIndex = 0;
            this.groupExecSync.TabStop = false;
            this.groupExecSync.Text = "データ別バックアップ対象設定";
            // 
            // cbServerSyncFlagEtc
            // 
            this.cbServerSyncFlagEtc.AutoSize = true;
            this.cbServerSyncFlagEtc.Location = new System.Drawing.Point(15, 172);
            this.cbServerSyncFlagEtc.Name = "cbServerSyncFlagEtc";
            this.cbServerSyncFlagEtc.Size = new System.Drawing.Size(89, 16);
            this.cbServerSyncFlagEtc.TabIndex = 7;
            this.cbServerSyncFlagEtc.Text = "その他ファイル";
            this.cbServerSyncFlagEtc.UseVisualStyleBackColor = true;
            // 
            // cbServerSyncFlagBook
            // 
            this.cbServerSyncFlagBook.AutoSize = true;
            this.cbServerSyncFlagBook.Location = new System.Drawing.Point(15, 19);
            this.cbServerSyncFlagBook.Name = "cbServerSyncFlagBook";
            this.cbServerSyncFlagBook.Size = new System.Drawing.Size(82, 16);
            this.cbServerSyncFlagBook.TabIndex = 6;
            this.cbServerSyncFlagBook.Text = "ブックファイル";
            this.cbServerSyncFlagBook.UseVisualStyleBackColor = true;
            // 
            // cbServerSyncFlagBookmark
            // 
            this.cbServerSyncFlagBookmark.AutoSize = true;
            this.cbServerSyncFlagBookmark.Location = new System.Drawing.Point(15, 151);
            this.cbServerSyncFlagBookmark.Name = "cbServerSyncFlagBookmark";
            this.cbServerSyncFlagBookmark.Size = new System.Drawing.Size(75, 16);
            this.cbServerSyncFlagBookmark.TabIndex = 5;
            this.cbServerSyncFlagBookmark.Text = "ブックマーク";
            this.cbServerSyncFlagBookmark.UseVisualStyleBackColor = true;
            // 
            // cbServerSyncFlagBookSetting
            // 
            this.cbServerSyncFlagBookSetting.AutoSize = true;
            this.cbServerSyncFlagBookSetting.Location = new System.Drawing.Point(15, 128);
            this.cbServerSyncFlagBookSetting.Name = "cbServerSyncFlagBookSetting";
            this.cbServerSyncFlagBookSetting.Size = new System.Drawing.Size(72, 16);
            this.cbServerSyncFlagBookSetting.TabIndex = 4;
            this.cbServerSyncFlagBookSetting.Text = "ブック設定";
            this.cbServerSyncFlagBookSetting.UseVisualStyleBackColor = true;
            // 
            // cbServerSyncFlagThumbnail
            // 
            this.cbServerSyncFlagThumbnail.AutoSize = true;
            this.cbServerSyncFlagThumbnail.Location = new System.Drawing.Point(15, 106);
            this.cbServerSyncFlagThumbnail.Name = "cbServerSyncFlagThumbnail";
            this.cbServerSyncFlagThumbnail.Size = new System.Drawing.Size(105, 16);
            this.cbServerSyncFlagThumbnail.TabIndex = 3;
            this.cbServerSyncFlagThumbnail.Text = "サムネイル(表紙)";
            this.cbServerSyncFlagThumbnail.UseVisualStyleBackColor = true;
            // 
            // cbServerSyncFlagFolderThumbs
            // 
            this.cbServerSyncFlagFolderThumbs.AutoSize = true;
            this.cbServerSyncFlagFolderThumbs.Location = new System.Drawing.Point(15, 84);
            this.cbServerSyncFlagFolderThumbs.Name = "cbServerSyncFlagFolderThumbs";
            this.cbServerSyncFlagFolderThumbs.Size = new System.Drawing.Size(129, 16);
            this.cbServerSyncFlagFolderThumbs.TabIndex = 2;
            this.cbServerSyncFlagFolderThumbs.Text = "本棚サムネイル(表紙)";
            this.cbServerSyncFlagFolderThumbs.UseVisualStyleBackColor = true;
            // 
            // cbServerSyncFlagReadingStatus
            // 
            this.cbServerSyncFlagReadingStatus.AutoSize = true;
            this.cbServerSyncFlagReadingStatus.Location = new System.Drawing.Point(15, 62);
            this.cbServerSyncFlagReadingStatus.Name = "cbServerSyncFlagReadingStatus";
            this.cbServerSyncFlagReadingStatus.Size = new System.Drawing.Size(72, 16);
            this.cbServerSyncFlagReadingStatus.TabIndex = 1;
            this.cbServerSyncFlagReadingStatus.Text = "既読情報";
            this.cbServerSyncFlagReadingStatus.UseVisualStyleBackColor = true;
            // 
            // cbServerSyncFlagHistory
            // 
            this.cbServerSyncFlagHistory.AutoSize = true;
            this.cbServerSyncFlagHistory.Location = new System.Drawing.Point(15, 40);
            this.cbServerSyncFlagHistory.Name = "cbServerSyncFlagHistory";
            this.cbServerSyncFlagHistory.Size = new System.Drawing.Size(107, 16);
            this.cbServerSyncFlagHistory.TabIndex = 0;
            this.cbServerSyncFlagHistory.Text = "履歴設定(しおり)";
            this.cbServerSyncFlagHistory.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(366, 365);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(96, 31);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "閉じる";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnSetting
            // 
            this.btnSetting.Location = new System.Drawing.Point(264, 365);
            this.btnSetting.Name = "btnSetting";
            this.btnSetting.Size = new System.Drawing.Size(96, 31);
            this.btnSetting.TabIndex = 4;
            this.btnSetting.Text = "設定";
            this.btnSetting.UseVisualStyleBackColor = true;
            this.btnSetting.Click += new System.EventHandler(this.btnSetting_Click);
            // 
            // groupSyncThumbnailMethod
            // 
            this.groupSyncThumbnailMethod.Controls.Add(this.txtServerShutdownPort);
            this.groupSyncThumbnailMethod.Controls.Add(this.txtServerReceivePort);
            this.groupSyncThumbnailMethod.Controls.Add(this.label6);
            this.groupSyncThumbnailMethod.Controls.Add(this.label5);
            this.groupSyncThumbnailMethod.Location = new System.Drawing.Point(217, 12);
            this.groupSyncThumbnailMethod.Name = "groupSyncThumbnailMethod";
            this.groupSyncThumbnailMethod.Size = new System.Drawing.Size(248, 67);
            this.groupSyncThumbnailMethod.TabIndex = 6;
            this.groupSyncThumbnailMethod.TabStop = false;
            this.groupSyncThumbnailMethod.Text = "ポート番号";
            // 
            // txtServerShutdownPort
            // 
            this.txtServerShutdownPort.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.txtServerShutdownPort.Location = new System.Drawing.Point(122, 36);
            this.txtServerShutdownPort.MaxLength = 5;
            this.txtServerShutdownPort.Name = "txtServerShutdownPort";
            this.txtServerShutdownPort.ReadOnly = true;
            this.txtServerShutdownPort.Size = new System.Drawing.Size(114, 19);
            this.txtServerShutdownPort.TabIndex = 12;
            // 
            // txtServerReceivePort
            // 
            this.txtServerReceivePort.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.txtServerReceivePort.Location = new System.Drawing.Point(122, 12);
            this.txtServerReceivePort.MaxLength = 5;
            this.txtServerReceivePort.Name = "txtServerReceivePort";
            this.txtServerReceivePort.Size = new System.Drawing.Size(114, 19);
            this.txtServerReceivePort.TabIndex = 11;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(10, 39);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(93, 12);
            this.label6.TabIndex = 10;
            this.label6.Text = "停止用ポート番号";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(9, 15);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(93, 12);
            this.label5.TabIndex = 9;
            this.label5.Text = "受信用ポート番号";
            // 
            // groupToolSetting
            // 
            this.groupToolSetting.Controls.Add(this.label13);
            this.groupToolSetting.Controls.Add(this.btnUdpActiveYes);
            this.groupToolSetting.Controls.Add(this.btnUdpActiveNo);
            this.groupToolSetting.Controls.Add(this.label4);
            this.groupToolSetting.Controls.Add(this.btnFileComparisonMedhodDiff);
            this.groupToolSetting.Controls.Add(this.btnFileComparisonMedhodNormal);
            this.groupToolSetting.Controls.Add(this.label3);
            this.groupToolSetting.Controls.Add(this.btnAutoStartYes);
            this.groupToolSetting.Controls.Add(this.btnAutoStartNo);
            this.groupToolSetting.Controls.Add(this.label1);
            this.groupToolSetting.Controls.Add(this.btnDeviceIDCheckYes);
            this.groupToolSetting.Controls.Add(this.btnDeviceIDCheckNo);
            this.groupToolSetting.Controls.Add(this.label2);
            this.groupToolSetting.Location = new System.Drawing.Point(217, 83);
            this.groupToolSetting.Name = "groupToolSetting";
            this.groupToolSetting.Size = new System.Drawing.Size(248, 140);
            this.groupToolSetting.TabIndex = 7;
            this.groupToolSetting.TabStop = false;
            this.groupToolSetting.Text = "その他設定";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(22, 106);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(213, 24);
            this.label13.TabIndex = 14;
            this.label13.Text = "UDP有効化はComicGlass Sync&&Backup \r\nServerと同時に使用できません。";
            // 
            // btnUdpActiveYes
            // 
            this.btnUdpActiveYes.BackColor = System.Drawing.Color.LightGoldenrodYellow;
            this.btnUdpActiveYes.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnUdpActiveYes.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnUdpActiveYes.Location = new System.Drawing.Point(195, 81);
            this.btnUdpActiveYes.Name = "btnUdpActiveYes";
            this.btnUdpActiveYes.Size = new System.Drawing.Size(46, 20);
            this.btnUdpActiveYes.TabIndex = 13;
            this.btnUdpActiveYes.TabStop = false;
            this.btnUdpActiveYes.Text = "する";
            this.btnUdpActiveYes.UseVisualStyleBackColor = false;
            this.btnUdpActiveYes.Click += new System.EventHandler(this.btnUdpActiveYes_Click);
            // 
            // btnUdpActiveNo
            // 
            this.btnUdpActiveNo.BackColor = System.Drawing.Color.CornflowerBlue;
            this.btnUdpActiveNo.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnUdpActiveNo.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnUdpActiveNo.Location = new System.Drawing.Point(148, 81);
            this.btnUdpActiveNo.Name = "btnUdpActiveNo";
            this.btnUdpActiveNo.Size = new System.Drawing.Size(46, 20);
            this.btnUdpActiveNo.TabIndex = 12;
            this.btnUdpActiveNo.TabStop = false;
            this.btnUdpActiveNo.Text = "しない";
            this.btnUdpActiveNo.UseVisualStyleBackColor = false;
            this.btnUdpActiveNo.Click += new System.EventHandler(this.btnUdpActiveNo_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 86);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(64, 12);
            this.label4.TabIndex = 11;
            this.label4.Text = "UDP有効化";
            // 
            // btnFileComparisonMedhodDiff
            // 
            this.btnFileComparisonMedhodDiff.BackColor = System.Drawing.Color.LightGoldenrodYellow;
            this.btnFileComparisonMedhodDiff.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnFileComparisonMedhodDiff.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnFileComparisonMedhodDiff.Location = new System.Drawing.Point(195, 59);
            this.btnFileComparisonMedhodDiff.Name = "btnFileComparisonMedhodDiff";
            this.btnFileComparisonMedhodDiff.Size = new System.Drawing.Size(46, 20);
            this.btnFileComparisonMedhodDiff.TabIndex = 10;
            this.btnFileComparisonMedhodDiff.TabStop = false;
            this.btnFileComparisonMedhodDiff.Text = "差分";
            this.btnFileComparisonMedhodDiff.UseVisualStyleBackColor = false;
            this.btnFileComparisonMedhodDiff.Click += new System.EventHandler(this.btnFileComparisonMedhodDiff_Click);
            // 
            // btnFileComparisonMedhodNormal
            // 
            this.btnFileComparisonMedhodNormal.BackColor = System.Drawing.Color.CornflowerBlue;
            this.btnFileComparisonMedhodNormal.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnFileComparisonMedhodNormal.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnFileComparisonMedhodNormal.Location = new System.Drawing.Point(148, 59);
            this.btnFileComparisonMedhodNormal.Name = "btnFileComparisonMedhodNormal";
            this.btnFileComparisonMedhodNormal.Size = new System.Drawing.Size(46, 20);
            this.btnFileComparisonMedhodNormal.TabIndex = 9;
            this.btnFileComparisonMedhodNormal.TabStop = false;
            this.btnFileComparisonMedhodNormal.Text = "従来";
            this.btnFileComparisonMedhodNormal.UseVisualStyleBackColor = false;
            this.btnFileComparisonMedhodNormal.Click += new System.EventHandler(this.btnFileComparisonMedhodNormal_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 64);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(137, 12);
            this.label3.TabIndex = 8;
            this.label3.Text = "バックアップファイル比較方式";
            // 
            // btnAutoStartYes
            // 
            this.btnAutoStartYes.BackColor = System.Drawing.Color.LightGoldenrodYellow;
            this.btnAutoStartYes.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAutoStartYes.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnAutoStartYes.Location = new System.Drawing.Point(195, 37);
            this.btnAutoStartYes.Name = "btnAutoStartYes";
            this.btnAutoStartYes.Size = new System.Drawing.Size(46, 20);
            this.btnAutoStartYes.TabIndex = 7;
            this.btnAutoStartYes.TabStop = false;
            this.btnAutoStartYes.Text = "する";
            this.btnAutoStartYes.UseVisualStyleBackColor = false;
            this.btnAutoStartYes.Click += new System.EventHandler(this.btnAutoStartYes_Click);
            // 
            // btnAutoStartNo
            // 
            this.btnAutoStartNo.BackColor = System.Drawing.Color.CornflowerBlue;
            this.btnAutoStartNo.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnAutoStartNo.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnAutoStartNo.Location = new System.Drawing.Point(148, 37);
            this.btnAutoStartNo.Name = "btnAutoStartNo";
            this.btnAutoStartNo.Size = new System.Drawing.Size(46, 20);
            this.btnAutoStartNo.TabIndex = 6;
            this.btnAutoStartNo.TabStop = false;
            this.btnAutoStartNo.Text = "しない";
            this.btnAutoStartNo.UseVisualStyleBackColor = false;
            this.btnAutoStartNo.Click += new System.EventHandler(this.btnAutoStartNo_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 43);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(104, 12);
            this.label1.TabIndex = 5;
            this.label1.Text = "起動時にサーバ起動";
            // 
            // btnDeviceIDCheckYes
            // 
            this.btnDeviceIDCheckYes.BackColor = System.Drawing.Color.LightGoldenrodYellow;
            this.btnDeviceIDCheckYes.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDeviceIDCheckYes.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnDeviceIDCheckYes.Location = new System.Drawing.Point(195, 15);
            this.btnDeviceIDCheckYes.Name = "btnDeviceIDCheckYes";
            this.btnDeviceIDCheckYes.Size = new System.Drawing.Size(46, 20);
            this.btnDeviceIDCheckYes.TabIndex = 4;
            this.btnDeviceIDCheckYes.TabStop = false;
            this.btnDeviceIDCheckYes.Text = "する";
            this.btnDeviceIDCheckYes.UseVisualStyleBackColor = false;
            this.btnDeviceIDCheckYes.Click += new System.EventHandler(this.btnDeviceIDCheckYes_Click);
            // 
            // btnDeviceIDCheckNo
            // 
            this.btnDeviceIDCheckNo.BackColor = System.Drawing.Color.CornflowerBlue;
            this.btnDeviceIDCheckNo.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnDeviceIDCheckNo.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnDeviceIDCheckNo.Location = new System.Drawing.Point(148, 15);
            this.btnDeviceIDCheckNo.Name = "btnDeviceIDCheckNo";
            this.btnDeviceIDCheckNo.Size = new System.Drawing.Size(46, 20);
            this.btnDeviceIDCheckNo.TabIndex = 3;
            this.btnDeviceIDCheckNo.TabStop = false;
            this.btnDeviceIDCheckNo.Text = "しない";
            this.btnDeviceIDCheckNo.UseVisualStyleBackColor = false;
            this.btnDeviceIDCheckNo.Click += new System.EventHandler(this.btnDeviceIDCheckNo_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 20);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(85, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "デバイスIDチェック";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label7.ForeColor = System.Drawing.Color.Red;
            this.label7.Location = new System.Drawing.Point(21, 365);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(232, 24);
            this.label7.TabIndex = 8;
            this.label7.Text = "※設定変更後は同期用バックアップサーバを\r\n\u3000再起動してください。";
            // 
            // btnSyncBackupActiveYes
            // 
            this.btnSyncBackupActiveYes.BackColor = System.Drawing.Color.LightGoldenrodYellow;
            this.btnSyncBackupActiveYes.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSyncBackupActiveYes.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnSyncBackupActiveYes.Location = new System.Drawing.Point(148, 19);
            this.btnSyncBackupActiveYes.Name = "btnSyncBackupActiveYes";
            this.btnSyncBackupActiveYes.Size = new System.Drawing.Size(46, 20);
            this.btnSyncBackupActiveYes.TabIndex = 16;
            this.btnSyncBackupActiveYes.TabStop = false;
            this.btnSyncBackupActiveYes.Text = "する";
            this.btnSyncBackupActiveYes.UseVisualStyleBackColor = false;
            this.btnSyncBackupActiveYes.Click += new System.EventHandler(this.btnSyncBackupActiveYes_Click);
            // 
            // btnSyncBackupActiveNo
            // 
            this.btnSyncBackupActiveNo.BackColor = System.Drawing.Color.CornflowerBlue;
            this.btnSyncBackupActiveNo.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnSyncBackupActiveNo.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnSyncBackupActiveNo.Location = new System.Drawing.Point(101, 19);
            this.btnSyncBackupActiveNo.Name = "btnSyncBackupActiveNo";
            this.btnSyncBackupActiveNo.Size = new System.Drawing.Size(46, 20);
            this.btnSyncBackupActiveNo.TabIndex = 15;
            this.btnSyncBackupActiveNo.TabStop = false;
            this.btnSyncBackupActiveNo.Text = "しない";
            this.btnSyncBackupActiveNo.UseVisualStyleBackColor = false;
            this.btnSyncBackupActiveNo.Click += new System.EventHandler(this.btnSyncBackupActiveNo_Click);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(12, 92);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(422, 24);
            this.label8.TabIndex = 14;
            this.label8.Text = "ComicGlass Sync&&Backup Serverを利用せず、本ツールのみでバックアップを行う場合は\r\n互換機能を有効化してフォルダを設定してください。";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label9.Location = new System.Drawing.Point(208, 22);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(105, 12);
            this.label9.TabIndex = 13;
            this.label9.Text = "互換機能ポート番号";
            // 
            // txtServerSyncBackupPort
            // 
            this.txtServerSyncBackupPort.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.txtServerSyncBackupPort.Location = new System.Drawing.Point(320, 19);
            this.txtServerSyncBackupPort.MaxLength = 5;
            this.txtServerSyncBackupPort.Name = "txtServerSyncBackupPort";
            this.txtServerSyncBackupPort.Size = new System.Drawing.Size(114, 19);
            this.txtServerSyncBackupPort.TabIndex = 14;
            // 
            // groupBackupRootFolder
            // 
            this.groupBackupRootFolder.Controls.Add(this.label12);
            this.groupBackupRootFolder.Controls.Add(this.txtServerSyncBackupPort);
            this.groupBackupRootFolder.Controls.Add(this.label10);
            this.groupBackupRootFolder.Controls.Add(this.label9);
            this.groupBackupRootFolder.Controls.Add(this.label11);
            this.groupBackupRootFolder.Controls.Add(this.btnSyncBackupActiveYes);
            this.groupBackupRootFolder.Controls.Add(this.label8);
            this.groupBackupRootFolder.Controls.Add(this.btnSyncBackupActiveNo);
            this.groupBackupRootFolder.Controls.Add(this.btnBackupFolderSelect);
            this.groupBackupRootFolder.Controls.Add(this.txtBackupRootFolder);
            this.groupBackupRootFolder.Location = new System.Drawing.Point(19, 229);
            this.groupBackupRootFolder.Name = "groupBackupRootFolder";
            this.groupBackupRootFolder.Size = new System.Drawing.Size(446, 127);
            this.groupBackupRootFolder.TabIndex = 12;
            this.groupBackupRootFolder.TabStop = false;
            this.groupBackupRootFolder.Text = "Sync&&Backup Server互換機能設定";
            // 
            // btnBackupFolderSelect
            // 
            this.btnBackupFolderSelect.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnBackupFolderSelect.Location = new System.Drawing.Point(416, 67);
            this.btnBackupFolderSelect.Name = "btnBackupFolderSelect";
            this.btnBackupFolderSelect.Size = new System.Drawing.Size(23, 20);
            this.btnBackupFolderSelect.TabIndex = 13;
            this.btnBackupFolderSelect.Text = "...";
            this.btnBackupFolderSelect.UseVisualStyleBackColor = true;
            this.btnBackupFolderSelect.Click += new System.EventHandler(this.btnBackupFolderSelect_Click);
            // 
            // txtBackupRootFolder
            // 
            this.txtBackupRootFolder.Location = new System.Drawing.Point(6, 69);
            this.txtBackupRootFolder.Name = "txtBackupRootFolder";
            this.txtBackupRootFolder.ReadOnly = true;
            this.txtBackupRootFolder.Size = new System.Drawing.Size(402, 19);
            this.txtBackupRootFolder.TabIndex = 12;
            this.txtBackupRootFolder.TabStop = false;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label10.Location = new System.Drawing.Point(8, 22);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(89, 12);
            this.label10.TabIndex = 17;
            this.label10.Text = "互換機能有効化";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(6, 55);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(183, 12);
            this.label11.TabIndex = 15;
            this.label11.Text = "ComicGlass バックアップルートフォルダ";
            // 
            // label12
            // 
            this.label12.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label12.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label12.Location = new System.Drawing.Point(6, 46);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(433, 2);
            this.label12.TabIndex = 18;
            // 
            // ServerSettingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(477, 403);
            this.Controls.Add(this.groupBackupRootFolder);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.groupToolSetting);
            this.Controls.Add(this.groupSyncThumbnailMethod);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSetting);
            this.Controls.Add(this.groupExecSync);
            this.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ServerSettingForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "同期用バックアップサーバ設定";
            this.Load += new System.EventHandler(this.ServerSetting_Load);
            this.groupExecSync.ResumeLayout(false);
            this.groupExecSync.PerformLayout();
            this.groupSyncThumbnailMethod.ResumeLayout(false);
            this.groupSyncThumbnailMethod.PerformLayout();
            this.groupToolSetting.ResumeLayout(false);
            this.groupToolSetting.PerformLayout();
            this.groupBackupRootFolder.ResumeLayout(false);
            this.groupBackupRootFolder.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// All controls exist only after InitializeComponent. Values are loaded later, in the Load
        /// handler.
        /// </summary>
        public ServerSettingForm()
        {
            // The designer highlights every "no" button and 従来 as selected, which matches the
            // fields' initial 0 values. Load then restyles the buttons from the INI file.
            InitializeComponent();
        }
    }
}
