/*
 * Synchronizes two ComicGlass data folders, a backup folder and a sync folder, both read from
 * SyncComicGlass.ini. It deletes excluded files, removes superseded book setting files and copies
 * each file in the direction its kind's rule picks. Main parses the command line with readOption
 * and then runs loopProcess, which repeats mainProcess, checkExecProcess and sleepProcess. Each
 * mainProcess starts with initProcess, which reloads the ini settings and skips the pass when the
 * backup's stored date is not newer than the date recorded after the last sync. Passes end through
 * exitProcess, which calls Environment.Exit, so the loop repeats only with -r: in normal mode
 * after every pass, and in backup copy mode only while there is nothing new to copy. The instance
 * fields carry settings, folders and dates from the ini reads to every later step, and the file
 * lists built in mainProcess are trimmed in place by the delete steps before the copy steps read
 * them.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Collections;
using System.Diagnostics;
using System.Threading;

using SyncComicGlass.Log;
using SyncComicGlass.Util;
using SyncComicGlass.Const;
using SyncComicGlass.Data;

namespace SyncComicGlass
{
    /// <summary>
    /// SyncComicGlass起動処理
    /// </summary>
    public class SyncComicGlassMain
    {
        /// <summary>
        /// Chosen by -m. The default, normal mode, applies the date check and syncs both
        /// directions. Backup copy mode lets the backup side win and deletes sync-only files and
        /// folders. Forced mode skips the date check.
        /// </summary>
        private const int MODE_CHECK = 0;            // 動作モード(通常)
        private const int MODE_BACKUP_COPY = 1;      // 動作モード(バックアップコピー)
        private const int MODE_FORCED = 2;           // 動作モード(強制同期)

        /// <summary>
        /// Values of the exec_sync_flag_* fields. isSyncTarget returns one of them, and
        /// deleteSyncTargetOutFile deletes only on SYNC_OFF, so any other value read from the ini
        /// counts as synced.
        /// </summary>
        private const uint SYNC_OFF = 0;             // 同期しない
        private const uint SYNC_ON = 1;              // 同期する

        /// <summary>
        /// Exit codes passed to exitProcess; with a negative code its messages also go to Logger. 0
        /// is used when the dates show nothing new, 1 ends a non-resident normal or forced pass,
        /// and 2 ends a backup copy pass.
        /// </summary>
        private const int EXIT_ERROR = -1;                              // 終了コード(異常)
        private const int EXIT_NORMAL = 0;                              // 終了コード(正常)
        private const int EXIT_NORMAL_NO_RESIDENT = 1;                  // 終了コード(正常・常駐なし)
        private const int EXIT_NORMAL_NO_RESIDENT_BACKUP_COPY = 2;      // 終了コード(正常・常駐なし・バックアップコピー)

        /// <summary>
        /// Set by -d; exitProcess then waits for a key press before ending the process.
        /// </summary>
        public bool   debug = false;         // デバッグモード
        public int    mode = 0;              // 動作モード
        public bool   resident = false;      // 常駐フラグ
        /// <summary>
        /// Set by -p and passed to Process.GetProcessesByName after each pass; null, the value
        /// without -p, turns the check off.
        /// </summary>
        public String checkProcessName = null;   // 監視対象プロセス名

        /// <summary>
        /// Set by -l; readOption rejects values below 1000, so passes run at most once per second.
        /// </summary>
        public int    loopSleepTime = 1000; // ループウェイト(ミリ秒）
        public String backupFolder = "";    // バックアップデータフォルダ
        public String syncFolder = "";      // 同期対象データフォルダ
        /// <summary>
        /// Each date is split into two 32-bit halves that initProcess compares as one value, high
        /// half first. The sync halves come from SyncComicGlass.ini and are overwritten with the
        /// backup halves after each completed pass.
        /// </summary>
        public uint sync_date_low = 0;            // 同期対象データフォルダ日付情報(下位4byte)
        public uint sync_date_heigh = 0;          // 同期対象データフォルダ日付情報(上位4byte)
        public uint backup_date_low = 0;          // バックアップデータフォルダ日付情報(下位4byte)
        public uint backup_date_heigh = 0;        // バックアップデータフォルダ日付情報(上位4byte)

        /// <summary>
        /// Read from the device directory named in cgbackup.ini, falling back to that directory
        /// name; it is used only in the start message.
        /// </summary>
        private String device_name = "";    // デバイス名
        /// <summary>
        /// Per-kind switches returned by isSyncTarget. All except the book flag are reloaded from
        /// the ini on each pass; the book flag keeps this initial SYNC_ON.
        /// </summary>
        public uint exec_sync_flag_book = SYNC_ON;             // 同期実施フラグ(書籍)
        public uint exec_sync_flag_history = SYNC_ON;          // 同期実施フラグ(書籍履歴関連)
        public uint exec_sync_flag_reading_status = SYNC_ON;   // 同期実施フラグ(書籍読み込み状態)
        public uint exec_sync_flag_folder_thumbs = SYNC_ON;    // 同期実施フラグ(フォルダ内ファイル一覧)
        public uint exec_sync_flag_thumbnail = SYNC_ON;        // 同期実施フラグ(サムネイル)
        public uint exec_sync_flag_book_setting = SYNC_ON;     // 同期実施フラグ(書籍設定情報)
        public uint exec_sync_flag_bookmark = SYNC_ON;         // 同期実施フラグ(ブックマーク設定情報)
        public uint exec_sync_flag_etc = SYNC_ON;              // 同期実施フラグ(その他)

        /// <summary>
        /// Compared against the aspect ratio and file size method constants in syncThumbnail; any
        /// other value leaves differing thumbnails untouched.
        /// </summary>
        public String sync_thumbnail_method = "";              // 同期方法(サムネイル)

        public SyncComicGlassMain()
        {
            // 処理なし
        }

        /// <summary>
        /// オプション情報読み込み
        /// </summary>
        /// <param name="args">起動時のオプション情報配列</param>
        public void readOption(string[] args)
        {
            // Any parse error ends the process through exitProcess with EXIT_ERROR and the
            // exception message, so the caller never continues with half-read options.
            try {
                bool isComMode = false;  // m オプションの直後の引数を探すフラグ
                bool isComSleepTime = false;  // l オプションの直後の引数を探すフラグ
                bool isCheckProcessName = false;  // p オプションの直後の引数を探すフラグ
                IDictionary<string, string> optionSets =  new Dictionary<string, string>();

                // A value-taking option (-m, -l, -p) sets its flag so the next argument is
                // consumed as its value. Example: "-l 5000 -r" sets loopSleepTime to 5000 on the
                // second argument and resident on the third.
                foreach (String argKey in args) {
                    // オプション一致チェック(重複指定チェック)
                    if (isComMode) {
                        // Only the two mode constants are accepted after -m; anything else,
                        // including another option such as "-r", is a parameter error.
                        if (SyncComicGlassConst.OPTION_BACKUP_COPY_MODE.Equals(argKey)) {
                            this.mode = MODE_BACKUP_COPY;
                        } else if (SyncComicGlassConst.OPTION_SYNC_FORCED_MODE.Equals(argKey)) {
                            this.mode = MODE_FORCED;
                        } else {
                            throw new Exception("パラメタエラー[-m " + argKey + "]");
                        }
                        isComMode = false;
                    } else if (isComSleepTime) {
                        // int.Parse throws on non-numeric text or values outside the int range;
                        // both get the same message as a value that is too small.
                        try {
                            this.loopSleepTime = int.Parse(argKey);
                        } catch (Exception) {
                            throw new Exception("パラメタエラー[-l " + argKey + "](1000以上を指定)");
                        }
                        if (this.loopSleepTime <= 999) {
                            throw new Exception("パラメタエラー[-l " + argKey + "](1000以上を指定)");
                        }
                        isComSleepTime = false;
                    } else if (isCheckProcessName) {
                        this.checkProcessName = argKey;
                        isCheckProcessName = false;
                    } else {
                        // Duplicate detection covers only arguments starting with "-". Values
                        // consumed by the branches above never reach optionSets, and unknown
                        // arguments are stored but otherwise ignored.
                        if (argKey.IndexOf("-") == 0 && optionSets.ContainsKey(argKey)) {
                            throw new Exception("パラメタエラー[重複指定 " + argKey + "]");
                        }
                        optionSets[argKey] = "";
                        
                        if (argKey.Equals("-m")) {
                            isComMode = true;
                        } else if (argKey.Equals("-l")) {
                            isComSleepTime = true;
                        } else if (argKey.Equals("-r")) {
                            this.resident = true;
                        } else if (argKey.Equals("-p")) {
                            isCheckProcessName = true;
                        } else if (argKey.Equals("-d")) {
                            this.debug = true;
                        }
                    }
                }
                // An option at the end of the argument list with no value after it leaves its flag
                // set and is rejected here.
                if (isComMode) {
                    throw new Exception("パラメタエラー[-m]");
                }
                if (isComSleepTime) {
                    throw new Exception("パラメタエラー[-l]");
                }
                if (isCheckProcessName) {
                    throw new Exception("パラメタエラー[-p]");
                }

                // Forced mode turns resident off, so a forced run always makes a single pass and
                // exits with its own exit code.
                if (this.mode == MODE_FORCED && this.resident) {
                    SyncComicGlassMain.printStdout("強制バックアップを指定しているため、-r指定は無視します。");
                    this.resident = false;
                }
            } catch (Exception e) {
                exitProcess(EXIT_ERROR, e.Message);
            }
        }

        /// <summary>
        /// プロセスをスリープ
        /// </summary>
        public void sleepProcess()
        {
            // Blocks the only thread for loopSleepTime milliseconds; the loop has no other wait.
            Thread.Sleep(this.loopSleepTime);
        }

        /// <summary>
        /// 実行中プロセスをチェックし起動していなければ終了する
        /// </summary>
        public void checkExecProcess()
        {
            // Runs after each pass. GetProcessesByName matches the process name without its .exe
            // extension, so -p must be given that way. An empty result ends the resident loop with
            // EXIT_ERROR.
            if (this.checkProcessName != null) {
                Process[] processArray = System.Diagnostics.Process.GetProcessesByName(this.checkProcessName);
                if (0 == processArray.Length) {
                    Logger.output("-p オプションで指定された[" + this.checkProcessName + "]プロセスが起動していないため処理を終了します。");
                    this.exitProcess(EXIT_ERROR, "[ERROR] -p オプションで指定された[" + this.checkProcessName + "]プロセスが起動していないため処理を終了します。");
                }
            }
        }

        /// <summary>
        /// 処理を繰り返す
        /// </summary>
        public void loopProcess()
        {
            // The resident banner is printed once, before the first pass.
            DebugLogger.output("ループ開始");
            if (this.resident) {
                SyncComicGlassMain.printStdout("データ同期処理プロセス常駐[" + this.loopSleepTime + "ms間隔実行]");
                if (this.checkProcessName != null) {
                    SyncComicGlassMain.printStdout("呼び出し元プロセス：" + this.checkProcessName);
                }
            }
            
            // Only the Environment.Exit call inside exitProcess leaves this loop. mainProcess
            // returns here only in resident mode, when there is nothing new or a normal-mode pass
            // has finished.
            while (true) {
                // メイン処理
                this.mainProcess();

                // 実行中プロセスをチェック
                this.checkExecProcess();

                // プロセスをスリープ
                this.sleepProcess();
            }
        }

        /// <summary>
        /// 初期化処理
        /// </summary>
        public bool initProcess()
        {
            // SyncComicGlass.ini読み込み処理
            this.readSyncComicGlassIniFile();

            // cgbackup.ini読み込み処理
            this.backup_date_low = IniFileUtil.readIniBackupComicGlassDateLow(this.backupFolder);
            // The backup date halves come from cgbackup.ini in the backup folder and are read
            // fresh on every pass, like the ini settings above.
            this.backup_date_heigh = IniFileUtil.readIniBackupComicGlassDateHeigh(this.backupFolder);
            
            // デバイスINIファイル読み込み
            String backupDeviceDir = IniFileUtil.readIniBackupComicGlassDevice(this.backupFolder);
            // An empty device directory from cgbackup.ini ends the process with EXIT_ERROR before
            // any file is touched.
            if (backupDeviceDir.Equals("")) {
                this.exitProcess(EXIT_ERROR, "[ERROR] cgbackup.iniが不正です。");
            }
            this.device_name = IniFileUtil.readIniSyncComicGlassDeviceName(backupDeviceDir);
            // When the device INI has no name, the directory name is written as the name, so later
            // passes read it back.
            if (this.device_name.Equals("")) {
                // なければ書き込む
                IniFileUtil.writeIniSyncComicGlassDeviceName(backupDeviceDir, backupDeviceDir);
                this.device_name = backupDeviceDir;
            }
            
            // 処理開始
            if (this.mode != MODE_FORCED) {
                // Skips the pass when the backup date is not newer than the last synced date.
                // Example: backup (high 7, low 20) against sync (7, 20) is equal and skipped;
                // backup (7, 21) proceeds; backup (6, 999) against sync (7, 0) is skipped because
                // its high half is smaller.
                if ((this.backup_date_heigh < this.sync_date_heigh)
                        || (this.backup_date_heigh == this.sync_date_heigh && this.backup_date_low <= this.sync_date_low)) {
                    // A resident process returns false and waits for the next pass; otherwise
                    // nothing is left to do and the process exits with EXIT_NORMAL.
                    if (this.resident) {
                        return false;
                    }
                    this.exitProcess(EXIT_NORMAL);
                }
            }
            // Reached only when this pass will actually sync, including every forced run.
            SyncComicGlassMain.printStdout("データ同期処理開始");
            SyncComicGlassMain.printStdout(device_name + " のバックアップデータを同期します。");
            if (this.mode == MODE_FORCED) {
                SyncComicGlassMain.printStdout("処理モード:強制同期");
            } else if (this.mode == MODE_BACKUP_COPY) {
                SyncComicGlassMain.printStdout("処理モード:バックアップコピー");
            } else {
                SyncComicGlassMain.printStdout("処理モード:通常");
            }

            return true;
        }
        
        /// <summary>
        /// 主処理
        /// </summary>
        public void mainProcess()
        {
            // initProcess either returns true, returns false (resident with nothing new), or ends
            // the process itself. Exceptions from the ini utilities are turned into EXIT_ERROR
            // here.
            try {
                bool retInit = this.initProcess();
                if (!retInit) {
                    // プロセスはそのままにして終了
                    return;
                }
            } catch (Exception e) {
                Logger.output("初期化処理でエラー発生", e);
                this.exitProcess(EXIT_ERROR, "[ERROR] 初期化処理でエラーが発生したため終了します。");
            }

            // The lists start null. Every catch below exits the process, so later steps run only
            // after the earlier ones have filled them.
            ArrayList backupFileList = null;
            ArrayList backupFolderList = null;
            ArrayList syncFileList = null;
            ArrayList syncFolderList = null;            
            try {
                // 同期対象フォルダからファイルリスト読み込み
                ArrayList[] syncFileFolderList = FileUtil.searchBaseSubFolderFile(this.syncFolder);
                syncFileList = syncFileFolderList[FileUtil.LIST_TYPE_FILE];
                syncFolderList = syncFileFolderList[FileUtil.LIST_TYPE_FOLDER];
                
                ArrayList[] backupFileFolderList = FileUtil.searchBaseSubFolderFile(this.backupFolder);
                backupFileList = backupFileFolderList[FileUtil.LIST_TYPE_FILE];
                backupFolderList = backupFileFolderList[FileUtil.LIST_TYPE_FOLDER];
            } catch (Exception e) {
                Logger.output("ファイル・フォルダリスト取得処理でエラー発生", e);
                this.exitProcess(EXIT_ERROR, "[ERROR] ファイル・フォルダリスト取得処理でエラーが発生したため終了します。");
            }
            
            // As used here, getOnlyFiles(a, b) yields the entries of a that are not in b.
            // backupOnlyFiles are copied out of the backup folder and syncOnlyFiles out of the
            // sync folder, while existFiles holds paths present on both sides and goes to content
            // comparison.
            ArrayList backupOnlyFiles = null;
            ArrayList syncOnlyFiles = null;
            ArrayList existFiles = null;
            try {
                // バックアップ専用ファイルリスト取得
                backupOnlyFiles = FileUtil.getOnlyFiles(backupFileList, syncFileList);
                // 同期対象専用ファイルリスト取得
                syncOnlyFiles = FileUtil.getOnlyFiles(syncFileList, backupFileList);
                // 存在ファイルリスト取得
                existFiles = FileUtil.getExistFiles(syncFileList, backupFileList);
            } catch (Exception e) {
                Logger.output("ファイル存在チェック処理でエラー発生", e);
                this.exitProcess(EXIT_ERROR, "[ERROR] ファイル存在チェック処理でエラーが発生したため終了します。");
            }
            
            ArrayList onlyFolders = null;
            // Folders are compared only in backup copy mode, where sync-side folders missing from
            // the backup are deleted later.
            if (this.mode == MODE_BACKUP_COPY) {
                // 同期元専用フォルダリスト取得
                try {
                    onlyFolders = FileUtil.getOnlyFiles(syncFolderList, backupFolderList);
                } catch (Exception e) {
                    Logger.output("フォルダ存在チェック処理でエラー発生", e);
                    this.exitProcess(EXIT_ERROR, "[ERROR] フォルダ存在チェック処理でエラーが発生したため終了します。");
                }
            }
            
            // 同期対象外ファイル削除(BACKUP)
            // 同期対象外ファイル削除(SYNC)
            try {
                // Must run before any copy. It deletes excluded files on disk and also removes
                // their entries from the three lists, so the copy and compare steps below never
                // touch them.
                deleteSyncTargetOutFileProcess(backupOnlyFiles, syncOnlyFiles, existFiles);
            } catch (Exception e) {
                Logger.output("同期対象外ファイルの削除処理でエラー発生", e);
                this.exitProcess(EXIT_ERROR, "[ERROR] 同期対象外ファイルの削除処理でエラー発生したため終了します。");
            }

            // Runs before copying, so a superseded setting file is deleted on both sides and
            // dropped from the lists instead of being copied across again.
            try {
                // 最新の書籍設定辞書ファイルがきている場合は旧フォーマットの
                // ブック設定ファイルは削除する。
                deleteOldBookSettingInfomationFileProcess(backupOnlyFiles, syncOnlyFiles, existFiles);
            } catch (Exception e) {
                Logger.output("ブック設定ファイルの旧フォーマットファイル削除処理でエラー発生", e);
                this.exitProcess(EXIT_ERROR, "[ERROR] ブック設定ファイルの旧フォーマットファイル削除処理でエラー発生したため終了します。");
            }
            
            // Backup-only files are copied to the sync side in every mode.
            try {
                // 専用ファイルコピー(BACKUP->SYNC)
                copyOnlyFile(backupOnlyFiles, this.backupFolder, this.syncFolder, "BACKUP⇒SYNC");
            } catch (Exception e) {
                Logger.output("ファイルコピー(BACKUP⇒SYNC)処理でエラー発生", e);
                this.exitProcess(EXIT_ERROR, "[ERROR] ファイルコピー(BACKUP⇒SYNC)処理でエラーが発生したため終了します。");
            }
            
            // In backup copy mode the sync side is made to match the backup by deleting sync-only
            // files and folders. In the other modes, sync-only files are copied into the backup
            // instead.
            if (this.mode == MODE_BACKUP_COPY) {
                try {
                    // 強制BACKUPの場合、BACKUP側にないファイル・フォルダはSYNC削除
                    deleteFiles(syncOnlyFiles, this.syncFolder, "SYNC");
                    // Folders are deleted only after the sync-only files have been removed.
                    deleteFolders(onlyFolders, this.syncFolder, "SYNC");
                } catch (Exception e) {
                    Logger.output("ファイル・フォルダ削除(SYNC)処理でエラー発生", e);
                    this.exitProcess(EXIT_ERROR, "[ERROR] ファイル・フォルダ削除(SYNC)処理でエラーが発生したため終了します。");
                }
            } else {
                try {
                    // 専用ファイルコピー(SYNC->BACKUP)
                    copyOnlyFile(syncOnlyFiles, this.syncFolder, this.backupFolder, "SYNC⇒BACKUP");
                } catch (Exception e) {
                    Logger.output("ファイルコピー(SYNC⇒BACKUP)処理でエラー発生", e);
                    this.exitProcess(EXIT_ERROR, "[ERROR] ファイルコピー(SYNC⇒BACKUP)処理でエラーが発生したため終了します。");
                }
            }
            
            // existFiles has already been trimmed by both delete steps, so only paths kept on both
            // sides are compared here.
            try {
                // 存在ファイル比較・コピー
                for (int m = 0; m < existFiles.Count; m++) {
                    String filepath = (String)existFiles[m];
                    
                    // The same relative path is appended to each base folder to address the two
                    // copies of one file.
                    String backupFilePath = this.backupFolder + filepath;
                    String syncFilePath = this.syncFolder + filepath;
                    
                    // 比較
                    bool compResult = FileUtil.compareFile(backupFilePath, syncFilePath);
                    if (!compResult) {
                        // Only files whose contents differ reach here. In backup copy mode BACKUP
                        // always wins; otherwise each kind of file has its own rule for which side wins.
                        if (this.mode == MODE_BACKUP_COPY) {
                            copyFile(backupFilePath, syncFilePath, "BACKUP⇒SYNC");
                        } else if (ComicGlassDataUtil.isHistoryFile(filepath)) {
                            // 履歴情報の比較
                            this.syncHistory(backupFilePath, syncFilePath);
                        } else if (ComicGlassDataUtil.isReadingStatusFile(filepath)) {
                            // 読み込み状態比較
                            SyncComicGlassMain.syncBookReadingStatus(backupFilePath, syncFilePath);
                        } else if (ComicGlassDataUtil.isFolderThumbsfile(filepath)) {
                            // フォルダ一覧情報のコピーは履歴情報でコピーするため処理なし
                        } else if (ComicGlassDataUtil.isThumbnailFile(filepath)) {
                            // サムネイル
                            this.syncThumbnail(backupFilePath, syncFilePath);
                        } else {
                            // 履歴情報以外はファイル比較・コピー
                            copyFile(backupFilePath, syncFilePath, "BACKUP⇒SYNC");
                        }
                    }
                }
            } catch (Exception e) {
                // A failure on any file stops the whole pass and the process. Files already copied
                // stay copied, and the ini dates are not updated, so the next run repeats the
                // pass.
                Logger.output("ファイル比較反映処理でエラー発生", e);
                this.exitProcess(EXIT_ERROR, "[ERROR] ファイル比較反映処理でエラーが発生したため終了します。");
            }

            // プロセス定義情報（.ini）のデータバックアッフフォルダの日付情報書き換え
            IniFileUtil.writeIniSyncComicGlassDateLow(this.backup_date_low);
            // Recording the backup dates marks this backup as synced. The next initProcess sees
            // equal dates and skips until cgbackup.ini carries a newer date. Forced runs write
            // these dates as well.
            IniFileUtil.writeIniSyncComicGlassDateHeigh(this.backup_date_heigh);
            
            // Exit code 2 reports a backup copy run; 1 covers normal and forced runs.
            int exitCode = EXIT_NORMAL_NO_RESIDENT;
            if (this.mode == MODE_BACKUP_COPY) {
                exitCode = EXIT_NORMAL_NO_RESIDENT_BACKUP_COPY;
            }
            
            // Only resident normal mode returns to loopProcess. Resident backup copy mode still
            // exits below after a pass that synced.
            if (this.resident && MODE_CHECK == this.mode) {
                // 常駐の場合はループさせる
                SyncComicGlassMain.printStdout("データ同期処理終了");
                return;
            }
            
            // All other passes end the process here with the code chosen above.
            this.exitProcess(exitCode, "データ同期処理終了[プロセス終了]");
        }

        /// <summary>
        /// サムネイル同期
        /// </summary>
        /// <param name="backupFilePath">バックアップ側ファイルパス</param>
        /// <param name="syncFilePath">同期側ファイルパス</param>
        private void syncThumbnail(String backupFilePath, String syncFilePath)
        {
            // The thumbnail whose height/width is nearer 4/3 wins. Example: backup 300 wide by 400
            // high gives 1.333, distance 0; sync 400 by 300 gives 0.75, distance 0.583, so backup
            // is copied to sync. On equal distance the else branch copies sync to backup.
            if (SyncComicGlassConst.SYNC_THUMBNAIL_METHOD_ASPECTRATIO.Equals(this.sync_thumbnail_method)) {
                // アスペクト比
                ImageSize backupJpegSize  = ImageFileUtil.getJpegSize(backupFilePath);
                ImageSize syncJpegSize = ImageFileUtil.getJpegSize(syncFilePath);
                
                double aspectRatioHope = (4.0/3.0);
                double aspectRatioBackup = ((double)backupJpegSize.Height / backupJpegSize.Width);
                double aspectRatioSync = ((double)syncJpegSize.Height / syncJpegSize.Width);
                if (Math.Abs(aspectRatioHope - aspectRatioBackup) < Math.Abs(aspectRatioHope - aspectRatioSync)) {
                    copyFile(backupFilePath, syncFilePath, "BACKUP⇒SYNC");
                } else {
                    copyFile(syncFilePath, backupFilePath, "SYNC⇒BACKUP");
                }
            } else if (SyncComicGlassConst.SYNC_THUMBNAIL_METHOD_FILESIZE.Equals(this.sync_thumbnail_method)) {
                // サイズ大
                int comSize = FileUtil.compareFileSize(backupFilePath, syncFilePath);
                // The sign of compareFileSize makes the larger file the source. Equal sizes copy
                // nothing, even though the contents differ.
                if (comSize > 0) {
                    copyFile(backupFilePath, syncFilePath, "BACKUP⇒SYNC");
                } else if (comSize < 0) {
                    copyFile(syncFilePath, backupFilePath, "SYNC⇒BACKUP");
                }
            } else {
                // 処理なし
            }
        }

        /// <summary>
        /// 書籍読み込み状態同期
        /// </summary>
        /// <param name="backupFilePath">バックアップ側ファイルパス</param>
        /// <param name="syncFilePath">同期側ファイルパス</param>
        private static void syncBookReadingStatus(String backupFilePath, String syncFilePath)
        {
            // Both XML files are read and analyzed before their current pages are compared.
            ComicGlassBookReadingInforation backupComicGlassBookReadingInfo = new ComicGlassBookReadingInforation();
            XMLUtil.readXMLData(backupFilePath, backupComicGlassBookReadingInfo);
            backupComicGlassBookReadingInfo.analyze();
         
            ComicGlassBookReadingInforation syncComicGlassBookReadingInfo = new ComicGlassBookReadingInforation();
            XMLUtil.readXMLData(syncFilePath, syncComicGlassBookReadingInfo);
        	syncComicGlassBookReadingInfo.analyze();
            
        	// バックアップ側と同期対象側を比較
            int backupPage = backupComicGlassBookReadingInfo.getCurrentPage();
            int syncPage = syncComicGlassBookReadingInfo.getCurrentPage();
            // The higher current page wins. On a tie the backup side is copied; for example,
            // backup page 12 and sync page 12 copy backup to sync.
            if (backupPage >= syncPage) {
                // バックアップ最新
                copyFile(backupFilePath, syncFilePath, "BACKUP⇒SYNC");
            } else if (backupPage < syncPage) {
                // 同期対象最新
                copyFile(syncFilePath, backupFilePath, "SYNC⇒BACKUP");
            }
        }
        
        /// <summary>
        /// 履歴情報同期
        /// </summary>
        /// <param name="backupFilePath">バックアップ側ファイルパス</param>
        /// <param name="syncFilePath">同期側ファイルパス</param>
        private void syncHistory(String backupFilePath, String syncFilePath)
        {
            // Each history file is read and analyzed; the book file name recorded in it decides
            // the direction.
            ComicGlassHistoryInformation backupComicGlassHistoryInfo = new ComicGlassHistoryInformation();
            XMLUtil.readXMLData(backupFilePath, backupComicGlassHistoryInfo);
            backupComicGlassHistoryInfo.analyze();
         
            ComicGlassHistoryInformation syncComicGlassHistoryInfo = new ComicGlassHistoryInformation();
            XMLUtil.readXMLData(syncFilePath, syncComicGlassHistoryInfo);
        	syncComicGlassHistoryInfo.analyze();
            
        	// バックアップ側と同期対象側を比較
            String backupBookFileName = backupComicGlassHistoryInfo.getBookFileName();
            String syncBookFileName = syncComicGlassHistoryInfo.getBookFileName();
            // The side whose book file name sorts later under the culture-sensitive
            // String.CompareTo wins, and its folder list files go with it. Equal names copy
            // nothing.
            if (backupBookFileName.CompareTo(syncBookFileName) > 0) {
                // バックアップ最新
                copyFile(backupFilePath, syncFilePath, "BACKUP⇒SYNC");
                // Folder list files are copied here rather than in the compare loop of
                // mainProcess, which skips them.
                copyFolderThumbsfile(backupFilePath, syncFilePath, "BACKUP⇒SYNC");
            } else if (backupBookFileName.CompareTo(syncBookFileName) < 0) {
                // 同期対象最新
                copyFile(syncFilePath, backupFilePath, "SYNC⇒BACKUP");
                copyFolderThumbsfile(syncFilePath, backupFilePath, "SYNC⇒BACKUP");
            } else {
                // 同じの場合は比較処理は処理なしのためここへは来ない。
            }
           
        }
        
        /// <summary>
        /// フォルダ一覧情報を同期フォルダから抽出して、履歴もの情報に該当書籍があれば履歴情報ファイルと共にフォルダ一覧情報をコピーする
        /// </summary>
        /// <param name="fromHistoryFilePath">コピー元履歴情報ファイルパス</param>
        /// <param name="toHistoryFilePath">コピー先履歴情報ファイルパス</param>
        /// <param name="message">コピー関係であることのメッセージ</param>
        public void copyFolderThumbsfile(String fromHistoryFilePath, String toHistoryFilePath, String message)
        {
            // For each name in COMICGLASS_FOLDER_THUMBS_FILES, the path is built in the same
            // folder as each history file. A name missing on the source side is skipped.
            foreach (String folderThumbsFile in ComicGlassConst.COMICGLASS_FOLDER_THUMBS_FILES) {
                // 同期フォルダ一覧情報有り
                String fromFolderThumbsFile = FileUtil.getFolder(fromHistoryFilePath) + Path.DirectorySeparatorChar + folderThumbsFile;
                String toFolderThumbsFile = FileUtil.getFolder(toHistoryFilePath) + Path.DirectorySeparatorChar + folderThumbsFile;
                
                if (FileUtil.isFile(fromFolderThumbsFile)) {
                    copyFile(fromFolderThumbsFile, toFolderThumbsFile, message);
                }
            }
        }
        
        /// <summary>
        /// 同期対象に限定されないファイルを削除する(BACKUPとSYNC両方にディレクトリに存在するファイル)
        /// </summary>
        /// <param name="backupOnlyFiles">BACKUP専用ファイルリスト</param>
        /// <param name="syncOnlyFiles">SYNC専用ファイルリスト</param>
        /// <param name="existFiles">存在ファイルリスト</param>
        private void deleteSyncTargetOutFileProcess(ArrayList backupOnlyFiles, ArrayList syncOnlyFiles, ArrayList existFiles)
        {
            // Each one-sided list is filtered against its own folder; the common list is filtered
            // against both folders.
            deleteSyncTargetOutFile(backupOnlyFiles, this.backupFolder, "BACKUP");
            deleteSyncTargetOutFile(syncOnlyFiles, this.syncFolder, "SYNC");
            
            // The clone is needed because the BACKUP pass removes excluded entries from the list
            // it scans; without it the SYNC pass would find none and leave the sync-side copies on
            // disk. The check depends only on the path, so both lists lose the same entries, and
            // existFiles ends up filtered for the caller.
            ArrayList existFiles2 = (ArrayList)existFiles.Clone();
            deleteSyncTargetOutFile(existFiles, this.backupFolder, "BACKUP");
            deleteSyncTargetOutFile(existFiles2, this.syncFolder, "SYNC");            
        }
        
        /// <summary>
        /// 同期対象に限定されないファイルを削除する
        /// </summary>
        /// <param name="checkFiles">チェック対象ファイルリスト</param>
        /// <param name="folder">フォルダ</param>
        /// <param name="message">表示メッセージ</param>
        private void deleteSyncTargetOutFile(ArrayList checkFiles, String folder, String message)
        {
            // Entries are removed while iterating, and m-- after RemoveAt keeps the next entry
            // from being skipped. Example: [a, b, c] with b excluded: at m=1 b is removed, m drops
            // to 0, then returns to 1, which now holds c.
            for (int m = 0; m < checkFiles.Count; m++) {
                String filepath = (String)checkFiles[m];
                // The entry leaves the list whether or not the file deletion succeeded, so an
                // excluded file is never copied afterwards.
                if (isSyncTarget(filepath) == SYNC_OFF) {
                    String deleteFile = folder + Path.DirectorySeparatorChar + filepath;
                    // The message shows only the parent folder name and the file name, not the
                    // full path.
                    String deleteFileFolderName = FileUtil.getFileName(FileUtil.getFolder(deleteFile));
                    if (FileUtil.deleteFile(deleteFile)) {
                        SyncComicGlassMain.printStdout("非同期ファイル削除[" + message + "]:" + deleteFileFolderName + "/" + FileUtil.getFileName(deleteFile));
                    }
                    // 存在ファイルリストから削除
                    checkFiles.RemoveAt(m);
                    m--;
                }
            }
        }
        
        /// <summary>
        /// 旧フォーマットのブック設定ファイルを削除する(BACKUPとSYNC両方にディレクトリに存在するファイル)
        /// </summary>
        /// <param name="backupOnlyFiles">BACKUP専用ファイルリスト</param>
        /// <param name="syncOnlyFiles">SYNC専用ファイルリスト</param>
        /// <param name="existFiles">存在ファイルリスト</param>
        private void deleteOldBookSettingInfomationFileProcess(ArrayList backupOnlyFiles, ArrayList syncOnlyFiles, ArrayList existFiles)
        {
            // allFiles is the union of all three lists, taken before any deletion here. A
            // dictionary file on either side therefore counts for both sides.
            ArrayList allFiles = new ArrayList();
            foreach (string backupOnlyFile in backupOnlyFiles) {
                allFiles.Add(backupOnlyFile);
            }
            foreach (string syncOnlyFile in syncOnlyFiles) {
                allFiles.Add(syncOnlyFile);
            }
            foreach (string existFile in existFiles) {
                allFiles.Add(existFile);
            }
            
            deleteOldBookSettingInfomationFile(allFiles, backupOnlyFiles, this.backupFolder, "BACKUP");
            deleteOldBookSettingInfomationFile(allFiles, syncOnlyFiles, this.syncFolder, "SYNC");
            
            // Cloned for the same reason as in deleteSyncTargetOutFileProcess: the BACKUP pass
            // removes entries from the list it scans.
            ArrayList existFiles2 = (ArrayList)existFiles.Clone();
            deleteOldBookSettingInfomationFile(allFiles, existFiles, this.backupFolder, "BACKUP");
            deleteOldBookSettingInfomationFile(allFiles, existFiles2, this.syncFolder, "SYNC");            
        }
        
        /// <summary>
        /// 旧フォーマットのブック設定ファイルを削除する
        /// </summary>
        /// <param name="allFiles">チェック対象ファイルリスト</param>
        /// <param name="checkFiles">チェック対象ファイルリスト</param>
        /// <param name="folder">フォルダ</param>
        /// <param name="message">表示メッセージ</param>
        private void deleteOldBookSettingInfomationFile(ArrayList allFiles, ArrayList checkFiles, String folder, String message)
        {
            for (int m = 0; m < checkFiles.Count; m++) {
                String filepath = (String)checkFiles[m];
                // A book setting file is deleted only if COMICGLASS_BOOK_SETTING_DICT_FILE exists
                // in the same folder on either side. The lookup is an exact string match of the
                // built path against the list entries.
                if (ComicGlassDataUtil.isBookSettingFile(filepath)) {
                    String deleteFilePath = FileUtil.getFolder(filepath) + Path.DirectorySeparatorChar + ComicGlassConst.COMICGLASS_BOOK_SETTING_DICT_FILE;
                    if (allFiles.Contains(deleteFilePath)) {
                        // ブック設定辞書ファイルがあるので旧フォーマットのブック設定ファイルは削除する。
                        String deleteFile = folder + Path.DirectorySeparatorChar + filepath;
                        String deleteFileFolderName = FileUtil.getFileName(FileUtil.getFolder(deleteFile));
                        if (FileUtil.deleteFile(deleteFile)) {
                            SyncComicGlassMain.printStdout("ブック設定旧フォーマットファイル削除[" + message + "]:" + deleteFileFolderName + "/" + FileUtil.getFileName(deleteFile));
                        }
                        // 存在ファイルリストから削除
                        checkFiles.RemoveAt(m);
                        m--;
                    }
                }
            }
        }
        
        /// <summary>
        /// 指定ファイルが同期対象かどうかのチェックを行います。
        /// </summary>
        /// <param name="filepath">チェックファイルパス</param>
        /// <returns>チェック結果（ 0:対象外 1:対象。）</returns>
        private uint isSyncTarget(String filepath)
        {
            // The checks run in order and the first matching kind decides, so a path that matches
            // several checks takes the earliest one's flag.
            if (ComicGlassDataUtil.isBookFile(filepath)) {
                return this.exec_sync_flag_book;
            } else if (ComicGlassDataUtil.isHistoryFile(filepath)) {
                return this.exec_sync_flag_history;
            } else if (ComicGlassDataUtil.isReadingStatusFile(filepath)) {
                return this.exec_sync_flag_reading_status;
            } else if (ComicGlassDataUtil.isFolderThumbsfile(filepath)) {
                // Folder list files travel with history files in syncHistory, so turning history
                // off also excludes them, whatever their own flag says.
                if (this.exec_sync_flag_history == SYNC_OFF) {
                    return SYNC_OFF;
                } else {
                    return this.exec_sync_flag_folder_thumbs;
                }
            } else if (ComicGlassDataUtil.isThumbnailFile(filepath)) {
                return this.exec_sync_flag_thumbnail;
            } else if (ComicGlassDataUtil.isBookSettingFile(filepath) || ComicGlassDataUtil.isBookSettingDictFile(filepath)) {
                return this.exec_sync_flag_book_setting;
            } else if (ComicGlassDataUtil.isBookmarkFile(filepath) || ComicGlassDataUtil.isBookmarkImageFile(filepath)) {
                return this.exec_sync_flag_bookmark;
            } else {
                // Any path that matches no known kind uses the etc flag.
                return this.exec_sync_flag_etc;
            }
        }

        /// <summary>
        /// ファイル削除
        /// </summary>
        /// <param name="deleteFiles">削除ファイルリスト</param>
        /// <param name="folder">削除対象フォルダ</param>
        /// <param name="message">削除メッセージ</param>
        public void deleteFiles(ArrayList deleteFiles, String folder, String message)
        {
            // Each path is joined to folder with a separator. A message is printed only when
            // FileUtil.deleteFile returns true, and the loop goes on either way.
            foreach (String deleteFilePath in deleteFiles) {
                String deleteFile = folder + Path.DirectorySeparatorChar + deleteFilePath;
                String deleteFileFolderName = FileUtil.getFileName(FileUtil.getFolder(deleteFile));
                if (FileUtil.deleteFile(deleteFile)) {
                    SyncComicGlassMain.printStdout("ファイル削除[" + message + "]:" + deleteFileFolderName + "/" + FileUtil.getFileName(deleteFile));
                }
            }
        }
        
        /// <summary>
        /// フォルダ削除
        /// </summary>
        /// <param name="deleteFolders">削除フォルダリスト</param>
        /// <param name="folder">削除対象フォルダ</param>
        /// <param name="message">削除メッセージ</param>
        public void deleteFolders(ArrayList deleteFolders, String folder, String message)
        {
            // 子フォルダから削除する。
            for (int m = deleteFolders.Count - 1; m >= 0; m--) {
                // The list is walked from last to first; with parents listed before their
                // subfolders, subfolders are removed first.
                String deleteFile = folder + Path.DirectorySeparatorChar + deleteFolders[m];
                String deleteFileFolderName = FileUtil.getFileName(FileUtil.getFolder(deleteFile));
                if (FileUtil.deleteFolder(deleteFile)) {
                    SyncComicGlassMain.printStdout("フォルダ削除[" + message + "]:" + deleteFileFolderName + "/" + FileUtil.getFileName(deleteFile));
                }
            }
        }
        
        /// <summary>
        /// 指定ファイル一覧をフォルダからフォルダへ同じファイルパスでコピーを行う
        /// </summary>
        /// <param name="onlyFiles">ファイルパス一覧</param>
        /// <param name="fromFolder">コピー元ベースフォルダ</param>
        /// <param name="toFolder">コピー先ベースフォルダ</param>
        /// <param name="message">コピー関係であることのメッセージ</param>
        public void copyOnlyFile(ArrayList onlyFiles, String fromFolder, String toFolder, String message)
        {
            // Each path is appended to both base folders, so the file lands at the same relative
            // location on the target side.
            for (int i = 0; i < onlyFiles.Count; i++) {
                String path = (String)onlyFiles[i];
                String fromFilePath = fromFolder + path;
                String toFilePath = toFolder + path;
                copyFile(fromFilePath, toFilePath, message);
            }
        }
        
        /// <summary>
        /// ファイルをコピーを行う
        /// </summary>
        /// <param name="fromFilePath">コピー元ファイルパス</param>
        /// <param name="toFilePath">コピー先ファイルパス</param>
        /// <param name="message">コピー関係であることのメッセージ</param>
        private static void copyFile(String fromFilePath, String toFilePath, String message)
        {
            // コピー
            FileUtil.copyFile(fromFilePath, toFilePath);
            
            // ログ出力
            String syncFileFolderName = FileUtil.getFileName(FileUtil.getFolder(fromFilePath));
            // Logs the source's parent folder and file name with the direction text. It runs only
            // after FileUtil.copyFile returns, so a copy that throws logs nothing here.
            SyncComicGlassMain.printStdout("ファイルコピー[" + message + "]:" + syncFileFolderName + "/" + FileUtil.getFileName(fromFilePath));
        }
        
        /// <summary>
        /// SyncComicGlass.ini読み込み
        /// </summary>
        public void readSyncComicGlassIniFile() {
            // 初期化ファイル読み込み
            if (IniFileUtil.createIniSyncComicGlass()) {
                // When createIniSyncComicGlass returns true, the process stops and asks for the
                // ini to be set before any folder is read.
                exitProcess(EXIT_ERROR,  "[ERROR] " + IniFileUtil.SYNC_INI_NAME + "を設定してください。");
                return;
            }
            this.backupFolder = IniFileUtil.readIniSyncComicGlassBackupFolder();
            // Both folders must exist; otherwise the process exits before any list is built.
            if (!FileUtil.isFolder(this.backupFolder)) {
                exitProcess(EXIT_ERROR,  "[ERROR] " + IniFileUtil.SYNC_INI_NAME + "のBACKUP_FOLDERを正しく設定してください。");
                return;
            }
            
            this.syncFolder = IniFileUtil.readIniSyncComicGlassSyncFolder();
            if (!FileUtil.isFolder(this.syncFolder)) {
                exitProcess(EXIT_ERROR,  "[ERROR] " + IniFileUtil.SYNC_INI_NAME + "のSYNC_FOLDERを正しく設定してください。");
                return;
            }

            // These are the last synced date halves, compared against cgbackup.ini in initProcess.
            this.sync_date_low = IniFileUtil.readIniSyncComicGlassDateLow();
            this.sync_date_heigh = IniFileUtil.readIniSyncComicGlassDateHeigh();
            
            // The flags are re-read on every pass, so ini edits take effect at the next loop
            // without a restart. exec_sync_flag_book is not read here.
            this.exec_sync_flag_history = IniFileUtil.readIniSyncComicGlassExecSyncHistory();
            this.exec_sync_flag_reading_status = IniFileUtil.readIniSyncComicGlassExecSyncReadingStatus();
            this.exec_sync_flag_folder_thumbs = IniFileUtil.readIniSyncComicGlassExecSyncFolderThumbs();
            this.exec_sync_flag_thumbnail = IniFileUtil.readIniSyncComicGlassExecSyncThumbnail();
            this.exec_sync_flag_book_setting = IniFileUtil.readIniSyncComicGlassExecSyncBookSetting();
            this.exec_sync_flag_bookmark = IniFileUtil.readIniSyncComicGlassExecSyncBookmark();
            this.exec_sync_flag_etc = IniFileUtil.readIniSyncComicGlassExecSyncEtc();
            
            this.sync_thumbnail_method = IniFileUtil.readIniSyncComicGlassSyncThumbnailMethod();
        }
        
        /// <summary>
        /// プロセスを終了する
        /// </summary>
        /// <param name="exitcode">終了コード</param>
        public void exitProcess(int exitcode)
        {
            // Passing a null array prints and logs nothing before the exit.
            this.exitProcess(exitcode, (string [])null);
        }
        
        /// <summary>
        /// プロセスを終了する
        /// </summary>
        /// <param name="exitcode">終了コード</param>
        /// <param name="messages">メッセージ配列</param>
        public void exitProcess(int exitcode, params string [] messages)
        {
            // Messages are always printed, and are also logged when the exit code is negative.
            if (null != messages) {
                foreach (string message in messages) {
                    SyncComicGlassMain.printStdout(message);
                    // 異常な場合はログ出力する
                    if (exitcode < 0) {
                        Logger.output(message);
                    }
                }
            }
            // In debug mode the console waits for a key before the process ends.
            if (this.debug) {
                Console.WriteLine("デバッグモードです。何かキーを押してください。");
                Console.ReadKey();
            }
            // Environment.Exit ends the process from any caller, including the catch blocks of
            // mainProcess and the endless loop.
            Environment.Exit(exitcode);
        }

        /// <summary>
        /// メッセージを標準出力に出力を行う
        /// </summary>
        /// <param name="messages">メッセージ配列</param>
        public static void printStdout(string messages)
        {
            // Every console message gets the same prefix through CommonUtil.
            CommonUtil.printStdout("[SyncComicGlass] " + messages);
        }

        /// <summary>
        /// 起動処理
        /// </summary>
        /// <param name="args">起動パラメタ</param>
        static void Main(string[] args)
        {
            // 共通ログファイルのインスタンス化チェック
            Logger.getInstance();
            
            // デバッグログファイルのインスタンス化チェック
            DebugLogger.getInstance();
            
            // Both loggers are set up before this try, so errors here can be logged. readOption
            // and loopProcess end the process themselves, so this catch sees only exceptions they
            // do not handle.
            try {
                DebugLogger.output("開始");
                
                // SyncComicGlassメインクラスをインスタンス化
                SyncComicGlassMain proMain = new SyncComicGlassMain();
                
                // 起動時パラメタ情報読み込み
                proMain.readOption(args);
                
                // メインループ
                proMain.loopProcess();
            } catch (Exception e) {
                // After logging, Main returns normally.
                SyncComicGlassMain.printStdout("原因不明のエラー(Main)");
                Logger.output("原因不明のエラー(Main)", e);
            }
        }
    }
}
