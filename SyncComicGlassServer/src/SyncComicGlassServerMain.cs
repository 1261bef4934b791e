/*
 * Runs a console server process that either starts listening or asks a running instance to stop,
 * chosen by the -m option. Main reads the options, then startServer opens the TCP receive port, an
 * optional compatibility port, a loopback-only shutdown port and optionally a UDP discovery
 * responder, each served by its own background thread, and then blocks on the shutdown port.
 * Connections on both receive ports go to SyncComicGlassServerReciveClient, one running session at
 * a time under sessionLock. Every exit, normal or failed, goes through exitProcess, which ends the
 * process with Environment.Exit.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

using SyncComicGlass.Log;
using SyncComicGlass.Util;
using SyncComicGlass.Const;

namespace SyncComicGlassServer
{
    /// <summary>
    /// SyncComicGlassServer起動処理
    /// </summary>
    public class SyncComicGlassServerMain
    {
        /// <summary>
        /// Exit codes passed to exitProcess; only negative codes also write their messages to the
        /// log file.
        /// </summary>
        private const int EXIT_ERROR = -1;                              // 終了コード(異常)
        private const int EXIT_NORMAL = 0;                              // 終了コード(正常)

        /// <summary>
        /// Set by readOption from -d; makes exitProcess wait for a key before exiting.
        /// </summary>
        public bool   debug = false;                // デバッグモード
        /// <summary>
        /// Stays -1 until readOption sees a valid -m value; Main uses it to choose startServer or
        /// stopServer.
        /// </summary>
        public int    mode = -1;                    // 動作モード
        /// <summary>
        /// Set from -p; when present, startServer watches for this process and exits once it is
        /// gone.
        /// </summary>
        public String checkProcessName = null;      // 監視対象プロセス名

        /// <summary>
        /// Replaced from the INI in startServer; answerUdp reports this value to devices.
        /// </summary>
        private int receivePort = SyncComicGlassConst.SERVER_RECEIVE_PORT_DEFAULT;  // 受信ポート
        /// <summary>
        /// True while a non-busy session runs; read and written only under sessionLock.
        /// </summary>
        private bool sessionRunning = false;        // デバイス接続中フラグ
        private Object sessionLock = new Object();

        public SyncComicGlassServerMain()
        {
            // 処理なし
        }

        /// <summary>
        /// オプション情報読み込み
        /// </summary>
        /// <param name="args">起動時のオプション情報配列</param>
        public void readOption(string[] args)
        {
            try
            {
                // The arguments are walked once: -m and -p set a flag so the next argument is
                // taken as their value rather than as an option.
                bool isComMode = false;  // m オプションの直後の引数を探すフラグ
                bool isCheckProcessName = false;  // p オプションの直後の引数を探すフラグ
                IDictionary<string, string> optionSets = new Dictionary<string, string>();

                foreach (String argKey in args)
                {
                    if (isComMode)
                    {
                        // Anything after -m other than the start or stop value, including another
                        // option, is an error.
                        if (SyncComicGlassConst.OPTION_SERVER_START_MODE.Equals(argKey))
                        {
                            this.mode = SyncComicGlassConst.SERVER_START_MODE;
                        }
                        else if (SyncComicGlassConst.OPTION_SERVER_STOP_MODE.Equals(argKey))
                        {
                            this.mode = SyncComicGlassConst.SERVER_STOP_MODE;
                        }
                        else
                        {
                            throw new Exception("パラメタエラー[-m " + argKey + "]");
                        }
                        isComMode = false;
                    }
                    else if (isCheckProcessName)
                    {
                        this.checkProcessName = argKey;
                        isCheckProcessName = false;
                    }
                    else
                    {
                        // オプション一致チェック(重複指定チェック)
                        if (argKey.IndexOf("-") == 0 && optionSets.ContainsKey(argKey))
                        {
                            throw new Exception("パラメタエラー[重複指定 " + argKey + "]");
                        }
                        // Every non-value argument is recorded, and unknown options pass without
                        // error.
                        optionSets[argKey] = "";

                        if (argKey.Equals("-m"))
                        {
                            isComMode = true;
                        }
                        else if (argKey.Equals("-p"))
                        {
                            isCheckProcessName = true;
                        }
                        else if (argKey.Equals("-d"))
                        {
                            this.debug = true;
                        }
                    }
                }
                // An option still waiting for its value means the arguments ended right after -m
                // or -p.
                if (isComMode)
                {
                    throw new Exception("パラメタエラー[-m]");
                }
                if (isCheckProcessName)
                {
                    throw new Exception("パラメタエラー[-p]");
                }
                if (this.mode == -1)
                {
                    throw new Exception("パラメタエラー[-m start または -m stop を指定]");
                }
            }
            catch (Exception e)
            {
                // Errors thrown above are caught here so each one prints its message and ends the
                // process with code -1.
                exitProcess(EXIT_ERROR, e.Message);
            }
        }

        /// <summary>
        /// TCP待ち受け開始
        /// </summary>
        /// <param name="address">待ち受けアドレス</param>
        /// <param name="port">ポート番号</param>
        private TcpListener startListener(IPAddress address, uint port)
        {
            TcpListener listener = null;
            try
            {
                // The uint port is cast to int for TcpListener; a bind failure ends the process,
                // so callers never receive the null.
                listener = new TcpListener(address, (int)port);
                listener.Start();
            }
            catch (Exception e)
            {
                Logger.output("ポート[" + port + "]を開けませんでした。", e);
                this.exitProcess(EXIT_ERROR, "[ERROR] ポート[" + port + "]を開けませんでした。");
            }
            return listener;
        }

        /// <summary>
        /// スレッド起動
        /// </summary>
        private static void startThread(ThreadStart start)
        {
            Thread thread = new Thread(start);
            // Background threads do not keep the process alive, so Environment.Exit or the end of
            // Main stops them all.
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// デバイス接続受付(接続ごとにスレッドで処理、処理中の次の接続はBUSY)
        /// </summary>
        /// <param name="listener">待ち受け</param>
        /// <param name="backupMode">バックアップモード(0:通常 1:互換機能)</param>
        private void acceptClient(TcpListener listener, int backupMode)
        {
            while (true)
            {
                // A new client object per connection, so each session thread works on its own
                // state.
                SyncComicGlassServerReciveClient reciveClient = new SyncComicGlassServerReciveClient();
                reciveClient.client = listener.AcceptTcpClient();
                reciveClient.backupMode = backupMode;
                lock (this.sessionLock)
                {
                    // 直前のセッションの終了処理中の場合があるため、少し待ってからBUSYを判定する
                    if (this.sessionRunning)
                    {
                        // Monitor.Wait releases the lock and returns on PulseAll from a finishing
                        // session or after 1000 ms; if the session still runs by then, the new
                        // client is marked busy.
                        Monitor.Wait(this.sessionLock, 1000);
                    }
                    // sessionRunning is set true even for a busy client, but only a non-busy
                    // client's thread clears it, so a busy connection never releases the running
                    // session's claim.
                    reciveClient.busyFlag = this.sessionRunning;
                    this.sessionRunning = true;
                }
                startThread(() =>
                {
                    reciveClient.execute();
                    if (!reciveClient.busyFlag)
                    {
                        // Clearing under the lock and pulsing wakes an accept loop waiting above;
                        // both receive ports share sessionLock, so a session on either port blocks
                        // the other.
                        lock (this.sessionLock)
                        {
                            this.sessionRunning = false;
                            Monitor.PulseAll(this.sessionLock);
                        }
                    }
                });
            }
        }

        /// <summary>
        /// UDP応答(デバイスからのサーバ検索に応答)
        /// </summary>
        /// <param name="udpClient">UDP受信</param>
        private void answerUdp(UdpClient udpClient)
        {
            while (true)
            {
                IPEndPoint remote = null;
                // Receive blocks until any datagram arrives; its content is not checked, and only
                // the sender's address is used.
                udpClient.Receive(ref remote);
                // The reply names this host and the TCP receive port read from the INI, encoded as
                // UTF-8 and sent to the sender's address at the fixed response port, not the port
                // it came from.
                byte[] response = Encoding.UTF8.GetBytes("CGSYNC/1.0 " + Dns.GetHostName() + " " + this.receivePort + "\r\n");
                udpClient.Send(response, response.Length, new IPEndPoint(remote.Address, ComicGlassConst.UDP_RESPONSE_PORT));
            }
        }

        /// <summary>
        /// サーバ起動
        /// </summary>
        public void startServer()
        {
            // The port must be read before any listener or UDP reply uses it.
            this.receivePort = (int)IniFileUtil.readIniSyncComicGlassServerReceivePort();
            TcpListener receiveListener = this.startListener(IPAddress.Any, (uint)this.receivePort);
            // Backup mode 0 marks the normal receive port; the compatibility listener below passes
            // 1.
            startThread(() => this.acceptClient(receiveListener, 0));

            if (IniFileUtil.readIniSyncComicGlassServerSyncBackupActive() == 1)
            {
                uint syncBackupPort = IniFileUtil.readIniSyncComicGlassServerSyncBackupPort();
                TcpListener syncBackupListener = this.startListener(IPAddress.Any, syncBackupPort);
                startThread(() => this.acceptClient(syncBackupListener, 1));
                SyncComicGlassServerMain.printStdout("Sync&Backup Server互換機能有効(受信ポート：" + syncBackupPort + ")");
            }

            uint shutdownPort = IniFileUtil.readIniSyncComicGlassServerShutdownPort();
            // Bound to loopback only, so stop requests can come only from this machine, which is
            // where stopServer sends them.
            TcpListener shutdownListener = this.startListener(IPAddress.Loopback, shutdownPort);

            if (IniFileUtil.readIniSyncComicGlassServerUdpActive() == 1)
            {
                UdpClient udpClient = null;
                try
                {
                    // On failure exitProcess ends the process, so the thread below never gets a
                    // null client.
                    udpClient = new UdpClient(ComicGlassConst.UDP_RECIVE_PORT);
                }
                catch (Exception e)
                {
                    Logger.output("ポート[" + ComicGlassConst.UDP_RECIVE_PORT + "]を開けませんでした。", e);
                    this.exitProcess(EXIT_ERROR, "[ERROR] ポート[" + ComicGlassConst.UDP_RECIVE_PORT + "]を開けませんでした。");
                }
                startThread(() => this.answerUdp(udpClient));
                SyncComicGlassServerMain.printStdout("UDP応答有効(ポート：" + ComicGlassConst.UDP_RECIVE_PORT + ")");
            }

            if (this.checkProcessName != null)
            {
                SyncComicGlassServerMain.printStdout("呼び出し元プロセス：" + this.checkProcessName);
                // Checks once a second; checkExecProcess ends the whole process when the watched
                // process is gone.
                startThread(() =>
                {
                    while (true)
                    {
                        Thread.Sleep(1000);
                        this.checkExecProcess();
                    }
                });
            }

            SyncComicGlassServerMain.printStdout("サーバ起動(受信ポート：" + this.receivePort + ")");

            // 停止要求を受けるまで待機
            while (true)
            {
                SyncComicGlassServerReciveClient shutdownClient = new SyncComicGlassServerReciveClient();
                // The main thread stays here; a connection whose executeShutdown returns false is
                // left behind and the loop accepts the next one.
                shutdownClient.client = shutdownListener.AcceptTcpClient();
                if (shutdownClient.executeShutdown())
                {
                    break;
                }
            }
            shutdownListener.Stop();
            // exitProcess never returns, so the background threads end with the process.
            this.exitProcess(EXIT_NORMAL, "停止要求を受けたためサーバを終了します。");
        }

        /// <summary>
        /// サーバ停止(停止用ポートへ停止要求を送る)
        /// </summary>
        public void stopServer()
        {
            bool shutdown = false;
            try
            {
                SyncComicGlassServerReciveClient shutdownClient = new SyncComicGlassServerReciveClient();
                shutdownClient.client = new TcpClient();
                // The shutdown port comes from the same INI value that startServer binds, so both
                // processes must read the same INI.
                shutdownClient.client.Connect(IPAddress.Loopback, (int)IniFileUtil.readIniSyncComicGlassServerShutdownPort());
                shutdown = shutdownClient.requestShutdown();
            }
            catch (Exception e)
            {
                Logger.output("サーバへ接続できませんでした。", e);
            }
            // Because exitProcess ends the process, the error exit below runs only when the
            // request failed or could not be sent.
            if (shutdown)
            {
                this.exitProcess(EXIT_NORMAL, "サーバを停止しました。");
            }
            this.exitProcess(EXIT_ERROR, "[ERROR] サーバを停止できませんでした。");
        }

        /// <summary>
        /// 実行中プロセスをチェックし起動していなければ終了する
        /// </summary>
        public void checkExecProcess()
        {
            // GetProcessesByName takes the name without path or extension; an empty result ends
            // the server with code -1.
            Process[] processArray = Process.GetProcessesByName(this.checkProcessName);
            if (0 == processArray.Length)
            {
                Logger.output("-p オプションで指定された[" + this.checkProcessName + "]プロセスが起動していないため処理を終了します。");
                this.exitProcess(EXIT_ERROR, "[ERROR] -p オプションで指定された[" + this.checkProcessName + "]プロセスが起動していないため処理を終了します。");
            }
        }

        /// <summary>
        /// プロセスを終了する
        /// </summary>
        /// <param name="exitcode">終了コード</param>
        /// <param name="messages">メッセージ配列</param>
        public void exitProcess(int exitcode, params string[] messages)
        {
            // Each message goes to stdout; only error exits also send it to the log.
            foreach (string message in messages)
            {
                SyncComicGlassServerMain.printStdout(message);
                // 異常な場合はログ出力する
                if (exitcode < 0)
                {
                    Logger.output(message);
                }
            }
            // In debug mode the console stays open until a key is pressed, so the messages can be
            // read.
            if (this.debug)
            {
                Console.WriteLine("デバッグモードです。何かキーを押してください。");
                Console.ReadKey();
            }
            // Environment.Exit ends the process from any thread, which is how the process watcher
            // and startListener failures stop the server.
            Environment.Exit(exitcode);
        }

        /// <summary>
        /// メッセージを標準出力に出力を行う
        /// </summary>
        /// <param name="messages">メッセージ</param>
        public static void printStdout(string messages)
        {
            // Every line is prefixed with the server name so its output can be told apart from
            // other programs.
            CommonUtil.printStdout("[SyncComicGlassServer] " + messages);
        }

        /// <summary>
        /// 起動処理
        /// </summary>
        /// <param name="args">起動パラメタ</param>
        static void Main(string[] args)
        {
            // 共通ログファイルのインスタンス化チェック
            Logger.getInstance("SyncComicGlassServer.log");

            // デバッグログファイルのインスタンス化チェック
            DebugLogger.getInstance();

            try
            {
                // Logger.getInstance above runs first so that every later log call has the
                // server's log file name.
                DebugLogger.output("開始");

                SyncComicGlassServerMain serverMain = new SyncComicGlassServerMain();

                // 起動時パラメタ情報読み込み
                serverMain.readOption(args);

                // Any mode other than stop starts the server; readOption has already exited if no
                // valid mode was given.
                if (serverMain.mode == SyncComicGlassConst.SERVER_STOP_MODE)
                {
                    serverMain.stopServer();
                }
                else
                {
                    serverMain.startServer();
                }
            }
            catch (Exception e)
            {
                // Reached only by exceptions escaping readOption, startServer or stopServer;
                // returning from Main afterwards ends the process with code 0.
                SyncComicGlassServerMain.printStdout("原因不明のエラー(Main)");
                Logger.output("原因不明のエラー(Main)", e);
            }
        }
    }
}
