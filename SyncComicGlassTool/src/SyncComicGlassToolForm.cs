/*
 * Runs two helper programs, SyncComicGlass.exe for data sync and SyncComicGlassServer.exe as a
 * backup server, as hidden child processes, and shows their output in a log pane. Each helper is
 * driven by a WinForms timer: the start button only enables the timer, and the next tick launches
 * the process. A static busy flag keeps each timer from starting a second copy. Output and exit
 * events arrive on worker threads and are marshalled to the UI thread through delegate fields set
 * at each launch. The exit handler closes the process, disables the timer and clears the flags,
 * and only then can a new run start.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

using SyncComicGlass.Log;
using SyncComicGlass.Util;
using SyncComicGlass.Const;

namespace SyncComicGlassTool
{
    /// <summary>
    /// SyncComicGlassTool フォーム
    /// </summary>
    public partial class SyncComicGlassToolForm : Form
    {
        /// <summary>
        /// Five spaces put in front of each line of the two start buttons' text. In the designer
        /// the LED labels sit just inside the buttons' left edge, so this keeps the text clear of
        /// them.
        /// </summary>
        private const String BUTTON_MSG_INDENT = "     ";

        /// <summary>
        /// Not read anywhere in this file. The server root folder shown and checked is taken from
        /// txtServerBackupRootFolder instead.
        /// </summary>
        private String server_backup_root_folder = "";
        private int mode = SyncComicGlassConst.NORMAL_MODE;
        /// <summary>
        /// Interval in milliseconds passed to SyncComicGlass.exe as "-l". It is replaced at Load by
        /// the ini value, and the 1000 here applies only until then.
        /// </summary>
        private int syncLoopTime = 1000;
        /// <summary>
        /// A nonzero value means the ini enables the compatibility feature. When it is on, the
        /// server may start with an empty backup folder as long as a backup root folder is set.
        /// </summary>
        private uint server_sync_backup_active = 0;

        /// <summary>
        /// Cached result of checkProcessType: -1 means not yet found, 0 is Windows, 1 is Mono, 2 is
        /// unknown.
        /// </summary>
        private int processType = -1;

        /// <summary>
        /// True from the moment a launch begins until the matching exit handler or a failure path
        /// clears it. While it is set, timer ticks do not start another process. These flags are
        /// static, so every form instance shares them.
        /// </summary>
        private static Boolean execCheckCuiProcess = false;
        private static Boolean execCheckServerProcess = false;

        private Process cuiProcess = null;
        private Process serverProcess = null;

        /// <summary>
        /// Set when a stop has been asked for and cleared by the exit handler. While it is set, the
        /// start buttons refuse to restart a process that has not yet reported its exit.
        /// </summary>
        private Boolean cuiExitingFlag = false;
        private Boolean serverExitingFlag = false;

        /// <summary>
        /// These match DataReceivedEventHandler and EventHandler, so stored instances can be passed
        /// to Invoke or BeginInvoke to run the form-side handlers on the UI thread.
        /// </summary>
        public delegate void FormEventOutputDataReceivedHandler(object sender, DataReceivedEventArgs e);
        public delegate void FormEventExitedHandler(object sender, EventArgs e);

        public event FormEventOutputDataReceivedHandler formEventOutputDataReceivedCUI;
        public event FormEventOutputDataReceivedHandler formEventOutputDataReceivedServer;
        public event FormEventOutputDataReceivedHandler formEventOutputDataReceivedServerShutdown;
        public event FormEventExitedHandler formEventExitedCUI;
        public event FormEventExitedHandler formEventExitedServer;

        /// <summary>
        /// SyncComicGlassTool コンストラクタ
        /// </summary>
        public SyncComicGlassToolForm()
        {
            // Controls must exist before anything else runs, because the handlers below and all
            // later code use them.
            InitializeComponent();

            // 原因不明エラーのログ出力先を登録
            Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
            // ThreadException catches exceptions thrown on the UI message loop, and
            // UnhandledException catches those on other threads. Both are only written to the
            // Logger, not shown to the user.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
        }

        /// <summary>
        /// データ実行スタートボタン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnStartStop_Click(object sender, EventArgs e)
        {
            // Both folder checks run before the start/stop toggle. While either text box is empty
            // the button does nothing at all, not even stop.
            if ("".Equals(txtBackupFolder.Text))
            {
                MessageBox.Show("ComicGlassバックアップフォルダを選択してください.", "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if ("".Equals(txtSyncFolder.Text))
            {
                MessageBox.Show("データ同期用フォルダを選択してください.", "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // "Running" here means the timer is enabled. If a process is actually live it is
            // killed first. The timer is then disabled at once, and FormEventCUI_Exited later
            // closes the process and clears the flags when the exit event arrives.
            if (isExecSync())
            {
                if (execCheckCuiProcess)
                {
                    exitCuiProcess();
                }
                stopSyncComicGlass();
            }
            else
            {
                // cuiExitingFlag stays true from exitCuiProcess until FormEventCUI_Exited runs.
                // Without this check, a fast second click could enable the timer while the old
                // process is still shutting down.
                if (cuiExitingFlag)
                {
                    MessageBox.Show("プロセス停止処理中です！", "注意",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                startSyncComicGlass();
            }

        }

        /// <summary>
        /// データ実行スタートボタン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnServerStartStop_Click(object sender, EventArgs e)
        {
            // An empty backup folder is allowed only when the compatibility feature is on and a
            // root folder is set. For example, if server_sync_backup_active is 1 but the root
            // folder text is empty, the error is still shown.
            if ("".Equals(txtBackupFolder.Text))
            {
                if (server_sync_backup_active == 0 ||
                    "".Equals(txtServerBackupRootFolder.Text))
                {
                    MessageBox.Show("ComicGlassバックアップフォルダを選択してください。" + Environment.NewLine
                                    + "もしくは、サーバ設定でSync&&Backup Server互換機能を有効化し"
                                    + "ComicGlassバックアップルートフォルダを選択してください。", "Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }

            // Unlike the sync button, a live server is only asked to stop here. The timer stays
            // enabled until FormEventServer_Exited calls stopSyncComicGlassServer. When the timer
            // is on but no process has launched yet, the timer is simply disabled.
            if (isExecServer())
            {
                if (execCheckServerProcess)
                {
                    exitServerProcess();
                }
                else
                {
                    stopSyncComicGlassServer();
                }
            }
            else
            {
                if (serverExitingFlag)
                {
                    MessageBox.Show("プロセス停止処理中です！", "注意",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                startSyncComicGlassServer();
            }

        }

        /// <summary>
        /// データ実行ストップボタン(内部処理)
        /// </summary>
        private void stopSyncComicGlass()
        {
            // The guard makes repeat calls do nothing. The exit handler calls this again after the
            // button has already stopped the timer, and the log line and label are not written
            // twice.
            if (checkTimer.Enabled)
            {
                outputLog("データ同期処理(SyncComicGlass.exe)[停止中]");
                btnStartStop.Text = BUTTON_MSG_INDENT + "データ同期処理" + Environment.NewLine + BUTTON_MSG_INDENT + "[停止中]";
                btnStartStop.Refresh();
                checkTimer.Enabled = false;
            }
        }

        /// <summary>
        /// データ実行ストップボタン(内部処理)
        /// </summary>
        private void stopSyncComicGlassServer()
        {
            if (checkServerTimer.Enabled)
            {
                outputLog("同期用バックアップサーバ(SyncComicGlassServer.exe)[停止中]");
                btnServerStartStop.Text = BUTTON_MSG_INDENT + "同期用" + Environment.NewLine + BUTTON_MSG_INDENT + "バックアップサーバ" 
                                      + Environment.NewLine + BUTTON_MSG_INDENT + "[停止中]";
                btnServerStartStop.Refresh();
                checkServerTimer.Enabled = false;
            }
        }


        /// <summary>
        /// データ実行スタートボタン(内部処理)
        /// </summary>
        private void startSyncComicGlass()
        {
            // Enabling the timer does not start the process right away. The first tick does, after
            // the designer interval of 200 ms.
            if (!checkTimer.Enabled)
            {
                outputLog("データ同期処理(SyncComicGlass.exe)[開始](実行間隔" + syncLoopTime + "ms)");
                btnStartStop.Text = BUTTON_MSG_INDENT + "データ同期処理" + Environment.NewLine + BUTTON_MSG_INDENT + "[起動処理中…]";
                btnStartStop.Refresh();

                checkTimer.Enabled = true;
            }
        }

        /// <summary>
        /// データ実行スタートボタン(内部処理)
        /// </summary>
        private void startSyncComicGlassServer()
        {
            if (!checkServerTimer.Enabled)
            {
                outputLog("同期用バックアップサーバ(SyncComicGlassServer.exe)[開始]");
                btnServerStartStop.Text = BUTTON_MSG_INDENT + "同期用" + Environment.NewLine + BUTTON_MSG_INDENT + "バックアップサーバ" 
                                      + Environment.NewLine + BUTTON_MSG_INDENT + "[起動処理中…]";
                btnServerStartStop.Refresh();

                checkServerTimer.Enabled = true;
            }
        }

        /// <summary>
        /// タイマーTick
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void checkTimer_Tick(object sender, EventArgs e)
        {
            // Each tick tries a launch, but execCuiProcess returns early while its busy flag is
            // set. The exit handler also disables the timer, so each press of start gives at most
            // one process run.
            execCuiProcess();
        }

        /// <summary>
        /// タイマーTick
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void checkServerTimer_Tick(object sender, EventArgs e)
        {
            execServerProcess();
        }

        /// <summary>
        /// プロセスモード判定
        /// </summary>
        /// <returns></returns>
        private int checkProcessType()
        {
            // Detection runs only once, while the cache holds -1. On .NET under Windows a process
            // named SyncComicGlassTool is found and no Mono.Runtime type exists, so the result is
            // 0.
            if (processType == -1)
            {
                //プロセス名取得
                Process[] p1 = Process.GetProcessesByName("SyncComicGlassTool");
                // Mono上では自プロセスもアセンブリ名で見つかるため、Mono.Runtimeの有無でも判定する
                if (p1.Length > 0 && Type.GetType("Mono.Runtime") == null)
                {
                    //Windows
                    processType = 0;
                }
                else
                {
                    // If any process named "mono" exists, or the Mono runtime type is loaded, the
                    // result is 1. Otherwise it is 2, and callers treat that like Mono by not
                    // passing a process name.
                    Process[] p2 = Process.GetProcessesByName("mono");
                    if (p2.Length > 0 || Type.GetType("Mono.Runtime") != null)
                    {
                        //Linux
                        processType = 1;
                    }
                    else
                    {
                        processType = 2;
                    }
                }
            }
            return processType;
        }

        /// <summary>
        /// データ実行
        /// </summary>
        private void execCuiProcess()
        {
            // Because the flag is static and set before anything can fail, a tick that arrives
            // during this launch, for example one queued during the one-second sleep below, sees
            // true and skips.
            if (!execCheckCuiProcess)
            {
                try
                {
                    //連続起動防止用フラグ
                    execCheckCuiProcess = true;

                    //フォームイベント登録
                    this.formEventOutputDataReceivedCUI = new FormEventOutputDataReceivedHandler(
                                FormEvent_OutputDataReceived);
                    // Plain assignment replaces any delegate from an earlier run, so exactly one
                    // form handler is attached. It is set before Start so the first output line
                    // already has a target.
                    this.formEventExitedCUI = new FormEventExitedHandler(FormEventCUI_Exited);

                    //プロセス設定
                    String execProcess = "SyncComicGlass.exe";
                    String execParam = "";

                    // Arguments are built from the current mode. On Windows with a 1000 ms loop,
                    // normal mode gives "-r -l 1000 -p SyncComicGlassTool", backup copy gives "-m
                    // backupcopy -r -l 1000 -p SyncComicGlassTool", and forced sync gives "-m
                    // syncforced -p SyncComicGlassTool".
                    if (mode == SyncComicGlassConst.BACKUP_COPY_MODE)
                    {
                        execParam = "-m backupcopy -r -l " + syncLoopTime;
                    }
                    else if (mode == SyncComicGlassConst.SYNC_FORCED_MODE)
                    {
                        execParam = "-m syncforced";
                    }
                    else
                    {
                        execParam = "-r -l " + syncLoopTime;
                    }

                    Boolean debugFlag = false;
                    if (debugFlag)
                    {
                        outputLog("デバッグモードのためプロセス指定はしません。");
                    }
                    else
                    {
                        //Linux/Macはmonoからの起動になるため、プロセス指定をするとプロセスを誤殺してしまう
                        if (checkProcessType() == 1)
                        {
                            outputLog("mono起動のためプロセス指定はしません。");
                        }
                        else if (checkProcessType() == 2)
                        {
                            outputLog("起動方法不明のためプロセス指定はしません。");
                        }
                        else
                        {
                            // Only processType 0 adds the tool's own process name as the "-p"
                            // argument.
                            execParam += " -p SyncComicGlassTool";
                        }
                    }

                    //プロセスオブジェクト
                    cuiProcess = new Process();

                    // A bare file name is used. With UseShellExecute false, Start looks for it
                    // through the usual executable search, not relative to this source file.
                    cuiProcess.StartInfo.FileName = execProcess;    //プロセスの設定
                    cuiProcess.StartInfo.Arguments = execParam;

                    //表示設定
                    cuiProcess.StartInfo.CreateNoWindow = true;

                    //非同期処理
                    cuiProcess.StartInfo.UseShellExecute = false;
                    // Redirecting stdout and stderr requires UseShellExecute to be false, as set
                    // just above.
                    cuiProcess.StartInfo.RedirectStandardOutput = true;
                    cuiProcess.StartInfo.RedirectStandardError = true;
                    // Without EnableRaisingEvents the Exited event never fires, and
                    // FormEventCUI_Exited would never reset the busy flag.
                    cuiProcess.EnableRaisingEvents = true;
                    cuiProcess.Exited += new EventHandler(CUI_Exited);
                    cuiProcess.OutputDataReceived += new DataReceivedEventHandler(CUI_OutputDataReceived);
                    cuiProcess.ErrorDataReceived += new DataReceivedEventHandler(CUI_OutputErrorDataReceived);

                    //プロセス実行
                    cuiProcess.Start();
                    // Yellow marks a live process. FormEventCUI_Exited sets it back to DarkBlue.
                    lbLED.BackColor = Color.Yellow;
                    btnStartStop.Text = BUTTON_MSG_INDENT + "データ同期処理" + Environment.NewLine + BUTTON_MSG_INDENT + "[起動中]";
                    // stdout goes to the log pane and stderr to the log file, both read
                    // asynchronously so neither pipe fills and blocks the helper.
                    cuiProcess.BeginOutputReadLine();
                    cuiProcess.BeginErrorReadLine();

                    // This blocks the UI thread for one second after launch. Output lines posted
                    // by BeginInvoke wait in the queue until it ends.
                    System.Threading.Thread.Sleep(1000);
                }
                catch (Exception e)
                {
                    // Any failure during setup or Start comes here. The forced kill is called with
                    // false, so its own errors are not logged, for instance when the process never
                    // started. The busy flag is cleared last so a later start can try again.
                    exitCuiProcessForced(false);
                    MessageBox.Show("SyncComicGlass.exe実行時にエラーが発生しました。", "ERROR",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Logger.output("SyncComicGlass.exe実行時にエラーが発生しました。", e);
                    stopSyncComicGlass();
                    execCheckCuiProcess = false;
                }
            }
        }

        /// <summary>
        /// データ実行
        /// </summary>
        private void execServerProcess()
        {
            // Mirrors execCuiProcess for the server, with its own static flag, delegates and LED.
            if (!execCheckServerProcess)
            {
                try
                {
                    //連続起動防止用フラグ
                    execCheckServerProcess = true;

                    //フォームイベント登録
                    this.formEventOutputDataReceivedServer = new FormEventOutputDataReceivedHandler(
                                FormEvent_OutputDataReceived);
                    this.formEventExitedServer = new FormEventExitedHandler(FormEventServer_Exited);

                    //プロセス設定
                    String execProcess = "SyncComicGlassServer.exe";
                    // On Windows the final arguments are "-m start -p SyncComicGlassTool". Under
                    // Mono or an unknown host they are just "-m start".
                    String execParam = "-m start";

                    Boolean debugFlag = false;
                    if (debugFlag)
                    {
                        outputLog("デバッグモードのためプロセス指定はしません。");
                    }
                    else
                    {
                        //Linux/Macはmonoからの起動になるため、プロセス指定をするとプロセスを誤殺してしまう
                        if (checkProcessType() == 1)
                        {
                            outputLog("mono起動のためプロセス指定はしません。");
                        }
                        else if (checkProcessType() == 2)
                        {
                            outputLog("起動方法不明のためプロセス指定はしません。");
                        }
                        else
                        {
                            execParam += " -p SyncComicGlassTool";
                        }
                    }

                    //プロセスオブジェクト
                    serverProcess = new Process();

                    serverProcess.StartInfo.FileName = execProcess;    //プロセスの設定
                    serverProcess.StartInfo.Arguments = execParam;

                    //表示設定
                    serverProcess.StartInfo.CreateNoWindow = true;

                    //非同期処理
                    serverProcess.StartInfo.UseShellExecute = false;
                    serverProcess.StartInfo.RedirectStandardOutput = true;
                    serverProcess.StartInfo.RedirectStandardError = true;
                    serverProcess.EnableRaisingEvents = true;
                    serverProcess.Exited += new EventHandler(Server_Exited);
                    serverProcess.OutputDataReceived += new DataReceivedEventHandler(Server_OutputDataReceived);
                    serverProcess.ErrorDataReceived += new DataReceivedEventHandler(Server_OutputErrorDataReceived);

                    //プロセス実行
                    serverProcess.Start();
                    lbServerLED.BackColor = Color.Yellow;
                    btnServerStartStop.Text = BUTTON_MSG_INDENT + "同期用" + Environment.NewLine + BUTTON_MSG_INDENT + "バックアップサーバ" 
                                        + Environment.NewLine + BUTTON_MSG_INDENT + "[起動中]";
                    // As with the sync helper, stdout goes to the log pane through BeginInvoke and
                    // stderr goes only to the Logger.
                    serverProcess.BeginOutputReadLine();
                    serverProcess.BeginErrorReadLine();

                    System.Threading.Thread.Sleep(1000);
                }
                catch (Exception e)
                {
                    // Same recovery as the sync helper: kill without logging, report, stop the
                    // timer, and clear the flag so a retry is possible.
                    exitServerProcessForced(false);
                    MessageBox.Show("SyncComicGlassServer.exe実行時にエラーが発生しました。", "ERROR",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Logger.output("SyncComicGlassServer.exe実行時にエラーが発生しました。", e);
                    stopSyncComicGlassServer();
                    execCheckServerProcess = false;
                }
            }
        }

        /// <summary>
        /// フォーム表示用のイベント登録先
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void FormEvent_OutputDataReceived(object sender, DataReceivedEventArgs e)
        {
            // This runs on the UI thread, because the worker-thread receivers post it with
            // BeginInvoke. Each AppendText raises TextChanged, which scrolls the pane to the end.
            String line = e.Data;
            txtLog.AppendText(line);
            txtLog.AppendText(Environment.NewLine);
        }

        /// <summary>
        /// OutputDataReceived非同期受信用
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void CUI_OutputDataReceived(object sender, DataReceivedEventArgs e)
        {
            try
            {
                // A null Data marks the end of the redirected stream. It carries no line, so
                // nothing is posted.
                if (e.Data != null)
                {
                    // Output arrives on a thread-pool thread, so it is marshalled to the UI thread
                    // before touching txtLog; BeginInvoke does not wait, so the reader never blocks
                    // while the UI thread waits in WaitForExit at closing.
                    this.BeginInvoke(formEventOutputDataReceivedCUI, sender, e);
                }
            }
            catch (Exception e2)
            {
                // BeginInvoke throws if the form has no window handle, for example while it is
                // closing. Such errors are logged and the line is dropped.
                Logger.output("CUI_OutputDataReceivedでエラー", e2);
            }
        }

        /// <summary>
        /// OutputErrorDataReceived非同期受信用
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void CUI_OutputErrorDataReceived(object sender, DataReceivedEventArgs e)
        {
            //標準エラー送信の場合ログ出力
            try
            {
                // Standard error never reaches the log pane. Each line is written to the Logger
                // after a marker line.
                if (e.Data != null)
                {
                    Logger.output("[CUI標準エラー発生]");
                    Logger.output(e.Data);
                }
            }
            catch (Exception e2)
            {
                Logger.output("CUI_OutputErrorDataReceivedでエラー", e2);
            }
        }

        /// <summary>
        /// OutputDataReceived非同期受信用
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void Server_OutputDataReceived(object sender, DataReceivedEventArgs e)
        {
            try
            {
                if (e.Data != null)
                {
                    // This receiver is also attached to the "-m stop" helper process, so that
                    // helper's output appears in the log pane too.
                    this.BeginInvoke(formEventOutputDataReceivedServer, sender, e);
                }
            }
            catch (Exception e2)
            {
                Logger.output("Server_OutputDataReceivedでエラー", e2);
            }
        }

        /// <summary>
        /// OutputErrorDataReceived非同期受信用
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void Server_OutputErrorDataReceived(object sender, DataReceivedEventArgs e)
        {
            //標準エラー送信の場合ログ出力
            try
            {
                if (e.Data != null)
                {
                    Logger.output("[Server標準エラー発生]");
                    Logger.output(e.Data);
                }
            }
            catch (Exception e2)
            {
                Logger.output("Server_OutputDataReceivedでエラー", e2);
            }
        }

        /// <summary>
        /// SyncComicGlassプロセス終了のメイン時のイベント
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void FormEventCUI_Exited(object sender, EventArgs e)
        {
            // A false flag means FormClosing or another path has already reset the state. The exit
            // code is not read, and only the reference is dropped.
            if (!execCheckCuiProcess)
            {
                cuiProcess = null;
                return;
            }

            //プロセス終了状態
            int exitCode = cuiProcess.ExitCode;
            cuiProcess.Close();
            cuiProcess = null;

            //モード判定
            if (mode == SyncComicGlassConst.BACKUP_COPY_MODE &&
                exitCode == SyncComicGlassConst.EXIT_CODE_BACKUP_COPY_MODE)
            {
                //通常モードへ
                chengeMode0();
            }
            else if (mode == SyncComicGlassConst.SYNC_FORCED_MODE &&
                exitCode >= 0)
            {
                //通常モードへ
                chengeMode0();
            }

            //プロセス処理の終了
            stopSyncComicGlass();

            //Window上のログクリア(1MB以上のログはほぼファイルに保存されているためもう必要なし)
            if (txtLog.Text.Length > 1000000)
            {
                txtLog.Text = txtLog.Text.Substring(500000);
            }

            // The flags are cleared only after all cleanup above. The start button and the timer
            // guard therefore stay blocked until the form state is consistent again.
            execCheckCuiProcess = false;
            cuiExitingFlag = false;

            lbLED.BackColor = Color.DarkBlue;

        }

        /// <summary>
        /// SyncComicGlassプロセス終了のメイン時のイベント
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void FormEventServer_Exited(object sender, EventArgs e)
        {
            // Same early return as the sync handler. It is reached when FormClosing cleared the
            // flag before the exit event arrived.
            if (!execCheckServerProcess)
            {
                serverProcess = null;
                return;
            }

            //プロセス終了状態
            int exitCode = serverProcess.ExitCode;

            serverProcess.Close();
            serverProcess = null;

            //Window上のログクリア(1MB以上のログはほぼファイルに保存されているためもう必要なし)
            if (txtLog.Text.Length > 1000000)
            {
                txtLog.Text = txtLog.Text.Substring(500000);
            }

            //プロセス処理の終了
            stopSyncComicGlassServer();
            // Refresh repaints the LED at once instead of waiting for the next paint message.
            lbServerLED.BackColor = Color.DarkBlue;
            lbServerLED.Refresh();
            execCheckServerProcess = false;
            serverExitingFlag = false;
        }

        /// <summary>
        /// SyncComicGlassプロセス終了
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void CUI_Exited(object sender, EventArgs e)
        {
            // Invoke blocks the worker thread until the UI-side handler has finished. The exit
            // handling therefore completes in one pass before the event returns.
            this.Invoke(formEventExitedCUI, sender, e);
        }

        /// <summary>
        /// SyncComicGlassプロセス終了
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void Server_Exited(object sender, EventArgs e)
        {
            this.Invoke(formEventExitedServer, sender, e);
        }

        /// <summary>
        /// 画面表示完了時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SyncComicGlassToolForm_Shown(object sender, EventArgs e)
        {
            // Shown fires after Load, so any automatic sync or server start has already been
            // queued before the window goes to the tray.
            uint autoTasktray = IniFileUtil.readIniSyncComicGlassAutoTasktray();
            if (autoTasktray != 0)
            {
                showToggleTasktrayIcon();
                this.Hide();
            }
        }

        /// <summary>
        /// 画面ロード時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SyncComicGlassToolForm_Load(object sender, EventArgs e)
        {
            //iniファイル
            IniFileUtil.createIniSyncComicGlass();
            // The ini file is created first so the reads below find it. SelectionStart 0 scrolls a
            // long path to its start.
            txtBackupFolder.Text = IniFileUtil.readIniSyncComicGlassBackupFolder();
            txtBackupFolder.SelectionStart = 0;
            txtSyncFolder.Text = IniFileUtil.readIniSyncComicGlassSyncFolder();
            txtSyncFolder.SelectionStart = 0;
            // The ini value is read as an unsigned number and cast to int for the "-l" argument.
            syncLoopTime = (int)IniFileUtil.readIniSyncComicGlassLoopSleepTime();
            // Server settings are read before the auto-start below, so the server button's checks
            // and state use the stored values.
            readServerBackupSetting();

            outputLog("SyncComicGlassTool起動");

            //自動起動設定
            uint autoExec = IniFileUtil.readIniSyncComicGlassAutoSyncExec();
            // Zero means no automatic start, so only the stopped label is shown. Any other value
            // enables the timer and the first tick launches the sync helper.
            if (autoExec == 0)
            {
                outputLog("データ同期処理(SyncComicGlass.exe)[停止中]");
                btnStartStop.Text = BUTTON_MSG_INDENT + "データ同期処理" + Environment.NewLine + BUTTON_MSG_INDENT + "[停止中]";
                btnStartStop.Refresh();
            }
            else
            {
                startSyncComicGlass();
            }

            //serverモードの自動起動設定
            uint serverAutoStart = IniFileUtil.readIniSyncComicGlassServerAutoStart();
            if (serverAutoStart == 0)
            {
                outputLog("同期用バックアップサーバ(SyncComicGlassServer.exe)[停止中]");
                btnServerStartStop.Text = BUTTON_MSG_INDENT + "同期用" + Environment.NewLine + BUTTON_MSG_INDENT + "バックアップサーバ" 
                                            + Environment.NewLine + BUTTON_MSG_INDENT + "[停止中]";
                btnServerStartStop.Refresh();
            }
            else
            {
                startSyncComicGlassServer();
            }


            //初期フォーカス
            this.ActiveControl = btnStartStop;

        }

        /// <summary>
        /// serverモード設定ファイル読込
        /// </summary>
        public void readServerBackupSetting()
        {
            // This is called at Load and again after the server settings dialog closes, so the
            // text box and the flag always reflect the ini file.
            txtServerBackupRootFolder.Text = IniFileUtil.readIniSyncComicGlassServerBackupRootFolder();
            server_sync_backup_active = IniFileUtil.readIniSyncComicGlassServerSyncBackupActive();
        }

        /// <summary>
        /// 自動スクロール
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtLog_TextChanged(object sender, EventArgs e)
        {
            // Every change to the log moves the caret to the end and scrolls there, so the newest
            // line stays in view.
            txtLog.SelectionStart = txtLog.Text.Length;
            txtLog.ScrollToCaret();
        }

        /// <summary>
        /// フォルダ選択ボタン(ComicGlassバックアップフォルダ)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnBackupFolderSelect_Click(object sender, EventArgs e)
        {
            // The backup folder is locked while either helper runs. The sync folder below is
            // locked only while sync runs.
            if (isExecServer())
            {
                MessageBox.Show("同期用バックアップサーバ実行中はフォルダを変更できません！", "注意",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (isExecSync())
            {
                MessageBox.Show("同期実行中はフォルダを変更できません！", "注意",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            folderBrowserDialog.Description = "Backup Folder";
            // The dialog opens at the current folder. The ini file and the text box change only if
            // the user picks a different path and confirms; choosing the same path or pressing
            // cancel changes nothing.
            folderBrowserDialog.SelectedPath = txtBackupFolder.Text;
            folderBrowserDialog.ShowNewFolderButton = false;
            if (DialogResult.OK == folderBrowserDialog.ShowDialog())
            {
                if (!txtBackupFolder.Text.Equals(folderBrowserDialog.SelectedPath))
                {
                    DialogResult result = MessageBox.Show("ComicGlassバックアップフォルダを保存しますか？", "確認",
                       MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
                    if (result == DialogResult.OK)
                    {
                        txtBackupFolder.Text = folderBrowserDialog.SelectedPath;
                        IniFileUtil.writeIniSyncComicGlassBackupFolder(folderBrowserDialog.SelectedPath);
                    }
                }
            }
        }

        /// <summary>
        /// フォルダ選択ボタン(データ同期用フォルダ)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSyncFolderSelect_Click(object sender, EventArgs e)
        {
        
            if (isExecSync())
            {
                MessageBox.Show("同期実行中はフォルダを変更できません！", "注意",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            folderBrowserDialog.Description = "Sync Folder";
            folderBrowserDialog.SelectedPath = txtSyncFolder.Text;
            folderBrowserDialog.ShowNewFolderButton = false;
            if (DialogResult.OK == folderBrowserDialog.ShowDialog())
            {
                if (!txtSyncFolder.Text.Equals(folderBrowserDialog.SelectedPath))
                {
                    DialogResult result = MessageBox.Show("データ同期用フォルダを保存しますか？", "確認",
                       MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
                    if (result == DialogResult.OK)
                    {
                        txtSyncFolder.Text = folderBrowserDialog.SelectedPath;
                        IniFileUtil.writeIniSyncComicGlassSyncFolder(folderBrowserDialog.SelectedPath);
                    }
                }
            }
        }

        /// <summary>
        /// タスクトレイ表示切り替え
        /// </summary>
        private void showToggleTasktrayIcon()
        {
            // Hiding sends the window to the tray and shows a balloon whose text depends on
            // whether the sync timer is enabled. 500 is the balloon's timeout in milliseconds.
            if (!tasktrayIcon.Visible)
            {
                tasktrayIcon.Visible = true;
                this.Hide();
                if (isExecSync())
                {
                    tasktrayIcon.BalloonTipText = "SyncComicGlassToolはバックグラウンドで同期処理を実行しています。";
                }
                else
                {
                    tasktrayIcon.BalloonTipText = "SyncComicGlassToolはバックグラウンドで待機中です。";
                }
                tasktrayIcon.ShowBalloonTip(500);

            }
            else
            {
                tasktrayIcon.Visible = false;
                // When restored, the log is scrolled to its end again, since lines may have been
                // added while the window was hidden.
                this.Show();

                txtLog.SelectionStart = txtLog.Text.Length;
                txtLog.ScrollToCaret();
            }
        }

        /// <summary>
        /// タスクトレイボタン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnTask_Click(object sender, EventArgs e)
        {
            showToggleTasktrayIcon();
        }

        /// <summary>
        /// タスクトレイアイコンクリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tasktrayIcon_MouseClick(object sender, MouseEventArgs e)
        {
            // Only a left click toggles. Right clicks are left to the tray icon's context menu
            // with its Exit item.
            if (e.Button == MouseButtons.Left)
            {
                showToggleTasktrayIcon();
            }
        }

        /// <summary>
        /// モード変更(通常)
        /// </summary>
        private void radioMode0_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged fires both when a button is checked and when it is unchecked, so only
            // the checked side acts. This also runs when chengeMode0 checks this button, so every
            // return to normal writes a log line.
            if (radioMode0.Checked)
            {
                outputLog("モード変更:通常");
                mode = SyncComicGlassConst.NORMAL_MODE;
            }

        }

        /// <summary>
        /// モード変更(バックアップ)
        /// </summary>
        private void radioMode1_CheckedChanged(object sender, EventArgs e)
        {
            if (radioMode1.Checked)
            {
                // The test uses the live-process flag, not the timer. Mode can still change after
                // start is pressed but before the first tick launches the helper.
                if (execCheckCuiProcess)
                {
                    MessageBox.Show("同期実行中はモード変更できません！", "注意",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    chengeMode0();
                    return;
                }

                // The chosen mode is kept only after confirmation. Cancel puts the radio buttons
                // back to normal.
                DialogResult result = MessageBox.Show(
                        "バックアップフォルダのデータを同期用フォルダに" + Environment.NewLine
                        + "丸ごとコピーするモードです。" + Environment.NewLine
                        + "よろしいですか？"  + Environment.NewLine
                        + "(実行後は自動的に同期処理を終了し通常モードに切り替わります)", 
                    "確認",
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
                if (result == DialogResult.OK)
                {
                    outputLog("モード変更:バックアップコピー");
                    mode = SyncComicGlassConst.BACKUP_COPY_MODE;
                }
                else
                {
                    chengeMode0();
                }
            }
        }

        /// <summary>
        /// モード変更(強制同期モード)
        /// </summary>
        private void radioMode2_CheckedChanged(object sender, EventArgs e)
        {
            if (radioMode2.Checked)
            {
                if (execCheckCuiProcess)
                {
                    MessageBox.Show("同期実行中はモード変更できません！", "注意",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    chengeMode0();
                    return;
                }
                
                DialogResult result = MessageBox.Show(
                        "バックアップ実行に関係なく、現時点のバックアップフォルダのデータを" + Environment.NewLine
                        + "同期用フォルダに同期するモードです。" + Environment.NewLine
                        + "よろしいですか？"  + Environment.NewLine
                        + "(実行後は自動的に同期処理を終了し通常モードに切り替わります)", 
                    "確認",
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
                if (result == DialogResult.OK)
                {
                    outputLog("モード変更:強制同期");
                    mode = SyncComicGlassConst.SYNC_FORCED_MODE;
                }
                else
                {
                    chengeMode0();
                }
            }
        }

        /// <summary>
        /// cui系モードを通常に戻す
        /// </summary>
        private void chengeMode0()
        {
            // Checking radioMode0 raises its handler, which logs and sets mode. The explicit
            // assignment below covers the case where it is already checked and no event fires.
            radioMode0.Checked = true;
            mode = SyncComicGlassConst.NORMAL_MODE;
        }

        /// <summary>
        /// ログ出力
        /// </summary>
        /// <param name="message"></param>
        private void outputLog(String message)
        {
            // The whole text is rebuilt each time, which raises TextChanged and scrolls to the
            // end. The timestamp comes from CommonUtil.
            txtLog.Text = txtLog.Text + CommonUtil.getTimestampString() + " " + message + Environment.NewLine;
        }

        /// <summary>
        /// SyncComicGlassが実行中か？
        /// </summary>
        /// <returns></returns>
        private Boolean isExecSync()
        {
            // True from start until stop or the exit handler disables the timer. This is not a
            // check that a process is alive.
            return checkTimer.Enabled;
        }

        /// <summary>
        /// SyncComicGlassServerが実行中か？
        /// </summary>
        /// <returns></returns>
        private Boolean isExecServer()
        {
            return checkServerTimer.Enabled;
        }

        /// <summary>
        /// SyncComicGlassToolExit
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The tray icon is hidden before closing, so it does not stay in the notification area
            // after the app exits.
            tasktrayIcon.Visible = false;
            this.Close();
        }

        /// <summary>
        /// デバイス名設定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsBtnSettingDeviceName_Click(object sender, EventArgs e)
        {
            // A form shown with ShowDialog is not disposed when it closes, so it is disposed here
            // after the modal dialog returns.
            DeviceNameSettingForm form = new DeviceNameSettingForm();
            form.setLocation(this.Location);
            form.ShowDialog(this);
            form.Dispose();
        }

        /// <summary>
        /// CUIプロセス停止
        /// </summary>
        private void exitCuiProcess()
        {
            if (cuiProcess != null)
            {
                // The flag is set before the kill. FormEventCUI_Exited clears it when the exit
                // event arrives.
                cuiExitingFlag = true;
                try
                {
                    // Asynchronous stdout reading is cancelled before the kill. The Exited handler
                    // stays attached, so cleanup still runs through FormEventCUI_Exited.
                    cuiProcess.CancelOutputRead();
                    cuiProcess.Kill();
                    outputLog("データ同期処理(SyncComicGlass.exe)プロセスを停止しました。");
                }
                catch (Exception e)
                {
                    Logger.output("CUIプロセス終了エラー", e);
                }
            }
        }

        /// <summary>
        /// Serverプロセス停止
        /// </summary>
        private void exitServerProcess()
        {
            
            if (serverProcess != null)
            {
                serverExitingFlag = true;
                try
                {
                    // The server process itself is not killed here. Its own Exited event, raised
                    // when it ends after the stop request, runs FormEventServer_Exited.
                    btnServerStartStop.Text = BUTTON_MSG_INDENT + "同期用" + Environment.NewLine + BUTTON_MSG_INDENT + "バックアップサーバ" 
                                        + Environment.NewLine + BUTTON_MSG_INDENT + "[停止処理中…]";
                    btnServerStartStop.Refresh();

                    this.formEventOutputDataReceivedServerShutdown = new FormEventOutputDataReceivedHandler(
                                FormEvent_OutputDataReceived);

                    //Serverへ停止命令を送る
                    String execProcess = "SyncComicGlassServer.exe";
                    // A second short-lived run of the server program with "-m stop" sends the stop
                    // command.
                    String execParam = "-m stop";

                    // A separate short-lived process asks the server to stop; its output goes
                    // through the same UI handler, and it is closed once it has ended.
                    Process shutdownServerProcess = new Process();

                    shutdownServerProcess.StartInfo.FileName = execProcess;    //プロセスの設定
                    shutdownServerProcess.StartInfo.Arguments = execParam;

                    //表示設定
                    shutdownServerProcess.StartInfo.CreateNoWindow = true;

                    //非同期処理
                    shutdownServerProcess.StartInfo.UseShellExecute = false;
                    shutdownServerProcess.StartInfo.RedirectStandardOutput = true;
                    shutdownServerProcess.OutputDataReceived += new DataReceivedEventHandler(Server_OutputDataReceived);

                    //プロセス実行
                    shutdownServerProcess.Start();
                    shutdownServerProcess.BeginOutputReadLine();
                    // The sleep and WaitForExit, which has no timeout, both block the UI thread
                    // until the stop command process ends.
                    System.Threading.Thread.Sleep(1000);
                    shutdownServerProcess.WaitForExit();
                    shutdownServerProcess.Close();

                }
                catch (Exception e)
                {

                    Logger.output("サーバプロセス終了エラー", e);
                }
            }
        }

        /// <summary>
        /// CUIプロセス停止Forced
        /// </summary>
        private void exitCuiProcessForced(Boolean outLogFlag)
        {
            if (cuiProcess != null)
            {
                try
                {
                    // Removing the Exited handler keeps FormEventCUI_Exited from running for this
                    // kill. The caller resets timers and flags itself, then the process is waited
                    // for, closed and dropped.
                    cuiProcess.Exited -= new EventHandler(CUI_Exited);
                    cuiProcess.CancelOutputRead();
                    cuiProcess.Kill();
                    cuiProcess.WaitForExit();
                    cuiProcess.Close();
                    cuiProcess = null;
                    outputLog("データ同期処理(SyncComicGlass.exe)を強制停止しました。");
                }
                catch (Exception e)
                {
                    // Both callers in this file pass false, so errors here go unlogged, for
                    // example a kill on a process that never started.
                    if (outLogFlag)
                    {
                        Logger.output("CUIプロセス終了エラー", e);
                    }
                }
            }
        }

        /// <summary>
        /// serverプロセス停止Forced
        /// </summary>
        private void exitServerProcessForced(Boolean outLogFlag)
        {
            if (serverProcess != null)
            {
                try
                {
                    // Same forced sequence as for the sync helper. The server is killed directly
                    // instead of being sent "-m stop".
                    serverProcess.Exited -= new EventHandler(Server_Exited);
                    serverProcess.CancelOutputRead();
                    serverProcess.Kill();
                    serverProcess.WaitForExit();
                    serverProcess.Close();
                    serverProcess = null;
                    outputLog("同期用バックアップサーバ(SyncComicGlassServer.exe)を強制停止しました。");
                }
                catch (Exception e)
                {
                    if (outLogFlag)
                    {
                        Logger.output("サーバプロセス終了エラー", e);
                    }
                }
            }
        }

        /// <summary>
        /// 同期設定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsBtnSettingSync_Click(object sender, EventArgs e)
        {
            // A modal dialog placed relative to this form. It is disposed after it closes.
            SyncSettingForm form = new SyncSettingForm();
            form.setLocation(this.Location);
            form.ShowDialog(this);
            form.Dispose();
        }

        /// <summary>
        /// 原因不明エラー処理(ThreadException)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            Logger.output("原因不明のエラー(ThreadException)", e.Exception);
        }

        /// <summary>
        /// 原因不明エラー処理(UnhandledException)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Logger.output("原因不明のエラー(UnhandledException)", (Exception)e.ExceptionObject);
        }

        /// <summary>
        /// SyncComicGlassTool 終了処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SyncComicGlassToolForm_FormClosing(object sender, FormClosingEventArgs e)
        {

            // Timers go off first so no tick relaunches a helper. The flags are cleared so any
            // exit event that still arrives takes the early-return branch in the exit handlers.
            checkTimer.Enabled = false;
            checkServerTimer.Enabled = false;
            execCheckCuiProcess = false;
            execCheckServerProcess = false;

            //プロセス停止
            exitCuiProcessForced(false);
            // Both helpers are killed and waited for, so neither outlives the tool.
            exitServerProcessForced(false);

        }

        /// <summary>
        /// サーバ設定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsBtnSettingServer_Click(object sender, EventArgs e)
        {
            ServerSettingForm form = new ServerSettingForm();
            form.setLocation(this.Location);
            form.ShowDialog(this);

            // Settings are re-read after the dialog closes, so the server button's folder check
            // uses any newly saved values.
            readServerBackupSetting();

            form.Dispose();
        }

        /// <summary>
        /// txtBackupFolderTextChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtBackupFolder_TextChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// label1_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void label1_Click(object sender, EventArgs e)
        {

        }

    }
}
