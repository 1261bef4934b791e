/*
 * Runs one server-side session of a line-based TCP protocol with a comic reader client, and also
 * the two short exchanges used to stop a running server. execute reads a CGSYNC/1.0 greeting and
 * then loops over text commands. LIST and SELECT choose a backup folder, GETLIST and GETFILE serve
 * stored files back, PUTBOOK and PUTFILE receive files into the Books or UserData subfolders,
 * COMMIT stamps and saves the backup, and QUIT or MODE/SYNC end the loop. Command lines pass
 * through readStreamString and writeStreamString as UTF-8 ending in CRLF, while file bodies move
 * as raw bytes through readStreamFile and writeStreamFile. Settings come from ini files, and
 * backupListCreateObj keeps per-file records across the commands of one session.
 */
using System;
using System.Text;
using System.Net.Sockets;
using System.IO;
using System.Collections;
using System.Linq;
using SyncComicGlass.Log;
using SyncComicGlass.Util;
using SyncComicGlass.Const;

namespace SyncComicGlassServer
{
    /// <summary>
    /// Each of execute, requestShutdown and executeShutdown closes the connection and sets client
    /// to null when it finishes, so one instance serves one exchange, and client must be assigned
    /// before that call.
    /// </summary>
    public class SyncComicGlassServerReciveClient
    {
        /// <summary>
        /// Only the values 0 and 1 are tested. In mode 0, backupFolder comes from the server ini,
        /// files are filtered by the sync flags and the device may be checked. In mode 1, each
        /// backup is its own subfolder of backupRootFolder chosen by SELECT, and every file is
        /// listed and transferred. Nothing here assigns it, so it stays 0 unless the caller sets
        /// it.
        /// </summary>
        public int backupMode;

        /// <summary>
        /// The folder every transfer command works in. It is loaded from the ini in the
        /// constructor, and in mode 1 it is reassigned by LIST for each folder it inspects and by
        /// SELECT for the chosen one. GETLIST, GETFILE, PUT and COMMIT therefore need SELECT first
        /// to act on the client's choice.
        /// </summary>
        public String backupFolder = "";
        /// <summary>
        /// Parent of the per-backup subfolders; it is only read when backupMode is 1.
        /// </summary>
        public String backupRootFolder = "";
        /// <summary>
        /// Compared in SELECT with SyncComicGlassConst.SERVER_DEVICEID_CHECK_ENABLE, and that check
        /// applies only in mode 0.
        /// </summary>
        public uint serverDeviceIDCheck = 0;
        /// <summary>
        /// These per-category flags are what isSyncTarget returns. Callers treat only the value 1
        /// as including a file, and they consult the flags only in mode 0.
        /// </summary>
        public uint server_sync_flag_book = 0;
        public uint server_sync_flag_history = 0;
        public uint server_sync_flag_reading_status = 0;
        public uint server_sync_flag_folder_thumbs = 0;
        public uint server_sync_flag_thumbnail = 0;
        public uint server_sync_flag_book_setting = 0;
        public uint server_sync_flag_bookmark = 0;
        public uint server_sync_flag_etc = 0;
        
        /// <summary>
        /// In mode 0 this decides how files are compared. With 0, GETLIST sends every sync-target
        /// file. With 1, GETLIST also skips files that pass checkMD5 or that checkFileDelete
        /// reports, and PUTBOOK/PUTFILE answer EXIST when checkExist matches.
        /// </summary>
        public uint server_file_comparison_medhod = 0;

        /// <summary>
        /// Holds the per-file bookkeeping for the session. SELECT calls init on it with the folder
        /// and device, PUT and GETFILE add entries, COMMIT writes the list file, and QUIT updates
        /// it after a restore.
        /// </summary>
        public SyncComicGlassServerBackupList backupListCreateObj = new SyncComicGlassServerBackupList();

        /// <summary>
        /// Date halves and labels of the current backup. readBackupIniFile fills them, and LIST
        /// echoes them.
        /// </summary>
        public uint backup_date_low = 0;
        public uint backup_date_heigh = 0;
        public String backup_device = "";
        public String backup_name = "";

        /// <summary>
        /// Captured once from the local clock when the object is created.
        /// </summary>
        public long checkSecond = CommonUtil.convertDateTimeJstToUnixTotalSecondUtc(System.DateTime.Now);

        public TcpClient client;
        /// <summary>
        /// Taken from client at the start of each exchange and shared by every read and write
        /// helper; close sets it to null.
        /// </summary>
        public NetworkStream clientStream;

        /// <summary>
        /// Used only to print the backup-start message once per session.
        /// </summary>
        private bool backupStartFlag = false;
        /// <summary>
        /// Set by the first GETFILE. QUIT calls updateBackupListFile only when this is true, that
        /// is, only after at least one file was served back.
        /// </summary>
        private bool restoreStartFlag = false;
        /// <summary>
        /// Set by the caller. When it is true, execute answers BUSY and disconnects without reading
        /// anything.
        /// </summary>
        public bool busyFlag = false;

        /// <summary>
        /// Becomes true once a valid greeting has been read, so the caller can tell a real session
        /// from a stray connection.
        /// </summary>
        public bool connectCommandReciveFlag = false;
        /// <summary>
        /// Device identifier taken from SELECT. It stays empty until SELECT runs, and COMMIT writes
        /// it to the backup ini.
        /// </summary>
        public String connect_device = "";

        /// <summary>
        /// Loads the server settings at construction, so each new session sees the ini as it is at
        /// that moment.
        /// </summary>
        public SyncComicGlassServerReciveClient()
        {
            readSyncComicGlassIniFile();
        }

        public void readSyncComicGlassIniFile()
        {
            // Trim strips surrounding whitespace, because these paths are later joined directly
            // with separators and subfolder names.
            this.backupFolder = IniFileUtil.readIniSyncComicGlassBackupFolder().Trim();
            this.backupRootFolder = IniFileUtil.readIniSyncComicGlassServerBackupRootFolder().Trim();
            this.serverDeviceIDCheck = IniFileUtil.readIniSyncComicGlassServerDeviceIDCheck();
            this.server_sync_flag_book = IniFileUtil.readIniSyncComicGlassServerSyncBook();
            this.server_sync_flag_history = IniFileUtil.readIniSyncComicGlassServerSyncHistory();
            this.server_sync_flag_reading_status = IniFileUtil.readIniSyncComicGlassServerSyncReadingStatus();
            this.server_sync_flag_folder_thumbs = IniFileUtil.readIniSyncComicGlassServerSyncFolderThumbs();
            this.server_sync_flag_thumbnail = IniFileUtil.readIniSyncComicGlassServerSyncThumbnail();
            this.server_sync_flag_book_setting = IniFileUtil.readIniSyncComicGlassServerSyncBookSetting();
            this.server_sync_flag_bookmark = IniFileUtil.readIniSyncComicGlassServerSyncBookmark();
            this.server_sync_flag_etc = IniFileUtil.readIniSyncComicGlassServerSyncEtc();
            
            this.server_file_comparison_medhod = IniFileUtil.readIniSyncComicGlassServerFileComparisonMedhod();
        }

        /// <summary>
        /// Loads the date halves, device and name stored for backupFolder. When backupFolder is
        /// empty nothing is read, and the fields keep their earlier values, which start as zero and
        /// empty strings.
        /// </summary>
        public void readBackupIniFile()
        {
            if (!this.backupFolder.Equals(""))
            {
                this.backup_date_low = IniFileUtil.readIniBackupComicGlassDateLow(this.backupFolder);
                this.backup_date_heigh = IniFileUtil.readIniBackupComicGlassDateHeigh(this.backupFolder);
                this.backup_device = IniFileUtil.readIniBackupComicGlassDevice(this.backupFolder);
                this.backup_name = IniFileUtil.readIniBackupComicGlassName(this.backupFolder);
            }
        }

        /// <summary>
        /// Acts as the requesting side of the stop exchange against a running server. It sends the
        /// greeting, then SHUTDOWN, and returns true only when the second reply starts with OK.
        /// Errors are logged and yield false, and the connection is closed in every case.
        /// </summary>
        public bool requestShutdown()
        {
            String dataString = "";
            bool shutdown = false;
            
            try
            {
                // Each read waits at most five seconds, so an unresponsive peer causes an
                // exception and a false result instead of a hang.
                client.ReceiveTimeout = 5000;
                this.clientStream = client.GetStream();
                this.writeStreamString("CGSYNC/1.0");
                dataString = this.readStreamString();
                // EndsWith accepts a greeting with text in front of the version, such as the one
                // execute sends, as well as the bare version that executeShutdown sends.
                if (dataString.EndsWith("CGSYNC/1.0"))
                {
                    this.writeStreamString("SHUTDOWN");
                    dataString = this.readStreamString();
                    if (dataString.StartsWith("OK"))
                    {
                        shutdown = true;
                    }
                }
            }
            catch (Exception e)
            {
                SyncComicGlassServerMain.printStdout("データ送受信中にエラーが発生しました。");
                Logger.output("データ送受信中にエラーが発生しました。", e);
            }
            finally
            {
                close();
            }
           
            return shutdown;
        }


        /// <summary>
        /// Answering side of requestShutdown. It expects the greeting, echoes the version, and on
        /// SHUTDOWN replies OK and returns true so the caller can stop serving. Any other line, or
        /// any error, returns false, and the connection is closed either way.
        /// </summary>
        public bool executeShutdown()
        {
            String dataString = "";
            bool shutdown = false;

            try
            {
                client.ReceiveTimeout = 5000;
                this.clientStream = client.GetStream();
                dataString = this.readStreamString();
                if (dataString.StartsWith("CGSYNC/1.0"))
                {
                    this.writeStreamString("CGSYNC/1.0");
                    dataString = this.readStreamString();
                    if (dataString.StartsWith("SHUTDOWN"))
                    {
                        this.writeStreamString("OK");
                        shutdown = true;
                    }
                }
            }
            catch (Exception e)
            {
                SyncComicGlassServerMain.printStdout("データ送受信中にエラーが発生しました。");
                Logger.output("データ送受信中にエラーが発生しました。", e);
            }
            finally
            {
                close();
            }

            return shutdown;
        }

        /// <summary>
        /// Runs a full session. After the greeting, the loop handles one command per line and
        /// replies before reading the next, so the client has to wait for each reply. The loop ends
        /// on MODE/SYNC, on QUIT, or on the error breaks in SELECT and GETLIST. Errors in GETFILE
        /// and PUT are answered and the loop continues. Any exception, including a read timeout or
        /// a dropped peer, lands in the outer catch, and finally always closes the connection.
        /// </summary>
        public void execute()
        {
            String dataString = "";
            try
            {
                SyncComicGlassServerMain.printStdout("デバイス接続 (バックアップモード：" + backupMode +")");
                // The busy reply is sent without any handshake, so the client gets BUSY as the
                // first line instead of a greeting.
                if (this.busyFlag)
                {
                    SyncComicGlassServerMain.printStdout("Busy");
                    this.clientStream = client.GetStream();
                    this.writeStreamString("BUSY");
                    SyncComicGlassServerMain.printStdout("デバイス切断");
                    close();
                    return;
                }

                // Each read waits up to 60 seconds. A client that stays silent longer between
                // commands raises an exception that ends the session.
                client.ReceiveTimeout = 60000;
                this.clientStream = client.GetStream();
                dataString = this.readStreamString();
                // When the first line is not the greeting, nothing is sent back, and the
                // connection is simply closed in finally.
                if (dataString.StartsWith("CGSYNC/1.0"))
                {
                    this.connectCommandReciveFlag = true;
                    SyncComicGlassServerMain.printStdout("バージョン：CGSYNC/1.0");
                    // Loads the backup ini before any command, so that a mode 0 LIST can report
                    // the stored dates.
                    this.readBackupIniFile();
                    this.writeStreamString("Recv.\r\n\r\nCGSYNC/1.0");

                    while (true)
                    {
                        dataString = this.readStreamString();
                        // Sync mode is refused with NO_SYNC_SETTINGS, and the session ends right
                        // after.
                        if (dataString.StartsWith("MODE/SYNC"))
                        {
                            SyncComicGlassServerMain.printStdout("モード：SYNC");
                            this.writeStreamString("NO_SYNC_SETTINGS");
                            break;
                        }
                        else if (dataString.StartsWith("LIST"))
                        {
                            String listVersion = "";
                            String retBackupFolder = "";
                            
                            // The LIST reply in either mode is zero or more entry lines, each
                            // holding folder, device or version, date low, date high and name
                            // separated by spaces, followed by a single "." line.
                            SyncComicGlassServerMain.printStdout("LIST：バックアップリスト取得要求");
                            
                            if (this.backupMode==0) 
                            {
                                // Mode 0 offers exactly one entry, built from these constants, the
                                // dates loaded from the ini and a fixed label.
                                listVersion = "FFFFFFFF-FFFF-FFFF-FFFF-FFFFFFFFFFFF";
                                retBackupFolder = "00000000-0000-0000-0000-000000000000";
                                this.writeStreamString(retBackupFolder + " " + listVersion + " " + backup_date_low + " " + backup_date_heigh + " SyncComicGlass同期用バックアップサーバ");
                            }
                            else
                            {
                                // Each subfolder with a backup ini is loaded through
                                // readBackupIniFile. Only subfolders whose device reads back
                                // non-empty are listed. As a side effect, backupFolder and the
                                // backup_* fields are left pointing at the last subfolder that had
                                // an ini.
                                ArrayList backupFolderList = FileUtil.searchBaseFolder(backupRootFolder);
                                foreach (String folder in backupFolderList)
                                {
                                    if (IniFileUtil.isExistIniBackup(backupRootFolder + folder))
                                    {
                                        this.backupFolder = backupRootFolder + folder;
                                        this.readBackupIniFile();
                                        if (!this.backup_device.Equals(""))
                                        {
                                            // The list entry is appended directly to
                                            // backupRootFolder above, but it is sent to the client
                                            // without its first character.
                                            retBackupFolder = folder.Substring(1);
                                            this.writeStreamString(retBackupFolder + " " + this.backup_device + " " + backup_date_low + " " + backup_date_heigh + " " + this.backup_name);
                                        }
                                    }
                                }
                            }
                            // Terminates the list, even when no entry was sent.
                            this.writeStreamString(".");
                        }
                        else if (dataString.StartsWith("QUIT"))
                        {
                            SyncComicGlassServerMain.printStdout("QUIT：終了要求");
                            // Only a session that served at least one GETFILE updates the backup
                            // list file before saying BYE.
                            if (this.restoreStartFlag)
                            {
                                backupListCreateObj.updateBackupListFile();
                            }
                            this.writeStreamString("BYE");
                            break;
                        }
                        else if (dataString.StartsWith("SELECT/"))
                        {
                            SyncComicGlassServerMain.printStdout("SELECT：バックアップの選択要求");
                            // The limit counts UTF-8 bytes of the line including the CRLF, so
                            // multi-byte names reach it with fewer characters.
                            byte[] bs = Encoding.UTF8.GetBytes(dataString+"\r\n");
                            if (bs.Length > 207)
                            {
                                SyncComicGlassServerMain.printStdout("⇒コマンドが長すぎます。(詳細はログ参照)");
                                Logger.output("コマンドが長すぎます。" + Environment.NewLine + "⇒" + dataString);
                                this.writeStreamString("ERROR/Command is too long.");
                            }
                            else
                            {
                                // The format is SELECT/folder device name, and the name may
                                // contain spaces. For example, "SELECT/abc dev1 My Backup" gives
                                // slash at 6, so "SELECT"; index 7 with space at 10 gives "abc";
                                // index 11 with space at 15 gives "dev1"; and the rest from 16 is
                                // "My Backup".
                                String[] split = new String[4];
                                int index = 0;
                                try
                                {
                                    split[0] = dataString.Substring(index, dataString.IndexOf("/", index));
                                    index = dataString.IndexOf("/", index) + 1;
                                    split[1] = dataString.Substring(index, dataString.IndexOf(" ", index) - index);
                                    index = dataString.IndexOf(" ", index) + 1;
                                    split[2] = dataString.Substring(index, dataString.IndexOf(" ", index) - index);
                                    index = dataString.IndexOf(" ", index) + 1;
                                    split[3] = dataString.Substring(index);
                                }
                                catch
                                {
                                    // A missing slash or space makes IndexOf return -1. The
                                    // resulting negative length makes Substring throw, and after
                                    // the error reply the break ends the whole session.
                                    SyncComicGlassServerMain.printStdout("⇒コマンドが不正です。(詳細はログ参照)");
                                    Logger.output("コマンドが不正です。" + Environment.NewLine + "⇒" + dataString);
                                    this.writeStreamString("ERROR/Bad command.");
                                    break;
                                }

                                String retBackupFolder = split[1];
                                this.connect_device = split[2];
                                String backupName = split[3];

                                // In mode 1 the chosen subfolder and its ini are created when
                                // missing. The device and name are then written, so the backup
                                // appears in the next LIST even before COMMIT.
                                if (this.backupMode == 1)
                                {
                                    // Comparing full paths rejects folder names such as "..\other"
                                    // or absolute paths that resolve outside backupRootFolder.
                                    if (!this.isInsideFolder(this.backupRootFolder + Path.DirectorySeparatorChar, this.backupRootFolder + Path.DirectorySeparatorChar + retBackupFolder))
                                    {
                                        SyncComicGlassServerMain.printStdout("⇒コマンドが不正です。(詳細はログ参照)");
                                        Logger.output("コマンドが不正です。" + Environment.NewLine + "⇒" + dataString);
                                        this.writeStreamString("ERROR/Bad command.");
                                        break;
                                    }
                                    this.backupFolder = this.backupRootFolder + Path.DirectorySeparatorChar + retBackupFolder;
                                    if (!FileUtil.isFolder(this.backupFolder))
                                    {
                                        FileUtil.createFolder(this.backupFolder);
                                    }
                                    if (!IniFileUtil.isExistIniBackup(this.backupFolder))
                                    {
                                        IniFileUtil.createIniBackup(this.backupFolder);
                                    }
                                    IniFileUtil.writeIniBackupComicGlassDevice(this.backupFolder, this.connect_device);
                                    IniFileUtil.writeIniBackupComicGlassName(this.backupFolder, backupName);
                                }

                                // init runs before the device check, so the bookkeeping object is
                                // prepared even when the check then refuses the device.
                                backupListCreateObj.init(this.backupFolder,this.connect_device);
                                // In mode 0 with checking enabled, a device with no name in the
                                // server ini is refused, and the session ends.
                                if (this.backupMode == 0 && this.serverDeviceIDCheck == SyncComicGlassConst.SERVER_DEVICEID_CHECK_ENABLE)
                                {
                                    String deviceName = IniFileUtil.readIniSyncComicGlassDeviceName(this.connect_device);
                                    if (deviceName == null || deviceName.Equals(""))
                                    {
                                        SyncComicGlassServerMain.printStdout("[WARNING]不正なデバイスの接続");
                                        Logger.output("[WARNING]不正なデバイスの接続(deviceID=" + this.connect_device + ", local=" + this.client.Client.LocalEndPoint.ToString() + ")");
                                        this.writeStreamString("ERROR/Is not allowed to connect.");
                                        break;
                                    }
                                }

                                // WELCOME is the only reply that tells the client the selection
                                // succeeded.
                                this.writeStreamString("WELCOME");
                            }
                        }
                        else if (dataString.StartsWith("MODE/BACKUP"))
                        {
                            // Backup mode is only acknowledged, and no state changes here.
                            SyncComicGlassServerMain.printStdout("モード：BACKUP");
                            this.writeStreamString("OK");
                        }
                        else if (dataString.StartsWith("GETLIST"))
                        {
                            SyncComicGlassServerMain.printStdout("GETLIST：ファイルリスト取得要求");

                            // WAIT goes out before the folder scan, then one line per file, then a
                            // "." line.
                            this.writeStreamString("WAIT");

                            ArrayList booksFileList = null;
                            ArrayList userDataFileList = null;
                            try
                            {
                                // Any failure scanning either subfolder is reported as an error,
                                // and the break ends the session.
                                ArrayList[] fileList = FileUtil.searchBaseSubFolderFile(this.backupFolder + Path.DirectorySeparatorChar + "Books");
                                booksFileList = fileList[FileUtil.LIST_TYPE_FILE];
                                fileList = FileUtil.searchBaseSubFolderFile(this.backupFolder + Path.DirectorySeparatorChar + "UserData");
                                userDataFileList = fileList[FileUtil.LIST_TYPE_FILE];
                            }
                            catch(Exception e)
                            {
                                Logger.output("ファイルリスト取得処理でエラー発生", e);
                                this.writeStreamString("ERROR/File can not access.");
                                break;
                            }

                            // In mode 1 every file under Books is listed. In mode 0, only files
                            // whose category flag in isSyncTarget is 1 are considered, and the
                            // comparison method then filters them further.
                            foreach(String path in booksFileList){
                                if (this.backupMode == 1 || this.isSyncTarget(path) == 1)
                                {
                                    // This turns the scanned relative path into the client's form
                                    // by dropping its first character and using '/' separators.
                                    // With a backslash separator, \foo\bar.zip becomes
                                    // foo/bar.zip.
                                    String comigGlassFile = path.Substring(1).Replace(Path.DirectorySeparatorChar, '/');
                                    String backupServerFile = this.backupFolder + Path.DirectorySeparatorChar + "Books" + path;
                                    // A file is sent when in mode 1, with method 0, or when
                                    // checkMD5 reports a mismatch for the stored file.
                                    if (this.backupMode == 1 || this.server_file_comparison_medhod == 0 || !this.backupListCreateObj.checkMD5(comigGlassFile, backupServerFile))
                                    {
                                        // With method 1, files that backupListCreateObj reports as
                                        // deleted on the client are left out of the list.
                                        if (this.server_file_comparison_medhod == 1 && this.backupListCreateObj.checkFileDelete(comigGlassFile))
                                        {
                                            SyncComicGlassServerMain.printStdout("ComigGlassで削除されたファイル：" + comigGlassFile);
                                            continue;
                                        }
                                        else
                                        {
                                            System.IO.FileInfo fi = new System.IO.FileInfo(this.backupFolder + Path.DirectorySeparatorChar + "Books" + path);
                                            uint[] saveMTime = CommonUtil.convertDateTimeJstToUnixTotalSecondUtcHighLowValue(fi.LastWriteTime);
                                            uint[] sizeHighLow = CommonUtil.convertLongToHighLowValue(fi.Length);
                                            // Each line is size pair, modification time pair, then
                                            // the path as scanned, so it keeps the server's
                                            // separators and leading character.
                                            this.writeStreamString(sizeHighLow[0] + " " + sizeHighLow[1] + " " + saveMTime[0] + " " + saveMTime[1] + " " + path);
                                        }
                                    }
                                }
                            }

                            // UserData files go through the same filters and line format as Books.
                            foreach (String path in userDataFileList)
                            {
                                if (this.backupMode == 1 || this.isSyncTarget(path) == 1)
                                {
                                    String comigGlassFile = path.Substring(1).Replace(Path.DirectorySeparatorChar, '/');
                                    String backupServerFile = this.backupFolder + Path.DirectorySeparatorChar + "UserData" + path;
                                    if (this.backupMode == 1 || this.server_file_comparison_medhod == 0 || !this.backupListCreateObj.checkMD5(comigGlassFile, backupServerFile))
                                    {
                                        if (this.server_file_comparison_medhod == 1 && this.backupListCreateObj.checkFileDelete(comigGlassFile))
                                        {
                                            SyncComicGlassServerMain.printStdout("ComigGlassで削除されたファイル：" + comigGlassFile);
                                            continue;
                                        }
                                        else
                                        {
                                            System.IO.FileInfo fi = new System.IO.FileInfo(this.backupFolder + Path.DirectorySeparatorChar + "UserData" + path);
                                            uint[] saveMTime = CommonUtil.convertDateTimeJstToUnixTotalSecondUtcHighLowValue(fi.LastWriteTime);
                                            uint[] sizeHighLow = CommonUtil.convertLongToHighLowValue(fi.Length);
                                            this.writeStreamString(sizeHighLow[0] + " " + sizeHighLow[1] + " " + saveMTime[0] + " " + saveMTime[1] + " " + path);
                                        }
                                    }
                                }
                            }
                            // Terminates the file list; an empty list is just this line after
                            // WAIT.
                            this.writeStreamString(".");

                        }
                        else if (dataString.StartsWith("GETFILE "))
                        {
                            // The first GETFILE marks the session as a restore, so QUIT will later
                            // update the backup list file.
                            if (!this.restoreStartFlag)
                            {
                                SyncComicGlassServerMain.printStdout("バックアップの復元開始");
                                this.restoreStartFlag = true;
                            }

                            // The line is split at its first space only. For example, "GETFILE a
                            // b/c.jpg" gives command "GETFILE" and path "a b/c.jpg".
                            String[] split = new String[2];
                            int index = 0;
                            split[0] = dataString.Substring(index, dataString.IndexOf(" ", index));
                            index = dataString.IndexOf(" ", index) + 1;
                            split[1] = dataString.Substring(index);

                            String command = split[0];
                            String filepath = split[1].Replace("/", Path.DirectorySeparatorChar + "");
                            String comigGlassfilepath = split[1];

                            // This limit counts characters of the converted path. Unlike SELECT,
                            // the error reply is followed by continue, so the session goes on.
                            if (filepath.Length > 300)
                            {
                                SyncComicGlassServerMain.printStdout("⇒ファイル名が長すぎます。(詳細はログ参照)");
                                Logger.output("ファイル名が長すぎます。" + Environment.NewLine + "⇒" + dataString);
                                this.writeStreamString("ERROR/File name too long.");
                                continue;
                            }

                            String userDataFolder = this.backupFolder + Path.DirectorySeparatorChar + "UserData";
                            String booksFolder = this.backupFolder + Path.DirectorySeparatorChar + "Books";
                            // The path must resolve inside both UserData and Books, because either
                            // folder may be served below. A path that climbs out of either one is
                            // refused.
                            if (!this.isInsideFolder(userDataFolder, userDataFolder + Path.DirectorySeparatorChar + filepath)
                                || !this.isInsideFolder(booksFolder, booksFolder + Path.DirectorySeparatorChar + filepath))
                            {
                                SyncComicGlassServerMain.printStdout("⇒ファイル名が不正です。(詳細はログ参照)");
                                Logger.output("ファイル名が不正です。" + Environment.NewLine + "⇒" + dataString);
                                this.writeStreamString("ERROR/File not found.");
                                continue;
                            }
                            
                            // UserData is tried first, so a name present in both subfolders is
                            // served from UserData.
                            String targetFile = this.backupFolder + Path.DirectorySeparatorChar + "UserData" + Path.DirectorySeparatorChar + filepath;
                            if (!FileUtil.isFile(targetFile))
                            {
                                targetFile = this.backupFolder + Path.DirectorySeparatorChar + "Books" + Path.DirectorySeparatorChar + filepath;
                            }
                            if (!FileUtil.isFile(targetFile))
                            {
                                this.writeStreamString("ERROR/File not found.");
                                continue;

                            }

                            SyncComicGlassServerMain.printStdout(command+"："+filepath);

                            // writeStreamFile sends an OK header line with the byte count, then
                            // the raw bytes. It returns false only when the file cannot be opened,
                            // before anything was sent.
                            bool sendRet = this.writeStreamFile(targetFile);
                            if (!sendRet)
                            {
                                SyncComicGlassServerMain.printStdout("⇒ファイルを開けませんでした。(詳細はログ参照)");
                                Logger.output("ファイルを開けませんでした。" + Environment.NewLine + "⇒" + dataString);
                                this.writeStreamString("ERROR/File can not open.");
                                continue;
                            }

                            // The MD5 is recorded only after a successful send, under the client's
                            // '/'-separated path.
                            backupListCreateObj.setMD5(comigGlassfilepath, targetFile);
                        }
                        else if (dataString.StartsWith("PUTBOOK ") || dataString.StartsWith("PUTFILE "))
                        {
                            if (!this.backupStartFlag)
                            {
                                SyncComicGlassServerMain.printStdout("バックアップ開始");
                                this.backupStartFlag = true;
                            }

                            // The format is command sizeLow sizeHigh mtimeLow mtimeHigh path, and
                            // only the path may contain spaces. For example, "PUTBOOK 1024 0 500 0
                            // a/b c.zip" splits into PUTBOOK, 1024, 0, 500, 0 and "a/b c.zip".
                            String[] split = new String[6];
                            int index = 0;
                            try
                            {
                                for (int i = 0; i < split.Length - 1; i++)
                                {
                                    split[i] = dataString.Substring(index, dataString.IndexOf(" ", index) - index);
                                    index = dataString.IndexOf(" ", index) + 1;
                                }
                                split[5] = dataString.Substring(index);
                            }
                            catch
                            {
                                SyncComicGlassServerMain.printStdout("⇒コマンドが不正です。(詳細はログ参照)");
                                Logger.output("コマンドが不正です。" + Environment.NewLine + "⇒" + dataString);
                                this.writeStreamString("SKIP/Bad command.");
                                continue;
                            }
                            
                            String command=split[0];
                            String comigGlassfilepath = split[5];
                            uint sizeLow = UInt32.Parse(split[1]);
                            uint sizeHigh = UInt32.Parse(split[2]);
                            uint mtimeLow = UInt32.Parse(split[3]);
                            uint mtimeHigh = UInt32.Parse(split[4]);
                            // This combined value is the exact number of bytes readStreamFile will
                            // read from the stream after its OK.
                            long receiveDataSize = CommonUtil.convertHighLowValueToLong(sizeLow, sizeHigh);
                            String filepath = split[5].Replace("/", Path.DirectorySeparatorChar + "");
                            String backupServerfilepath = "";
                            // PUTBOOK files go under Books, and PUTFILE and any other matching
                            // command go under UserData.
                            if (command.Equals("PUTBOOK"))
                            {
                                backupServerfilepath = this.backupFolder + Path.DirectorySeparatorChar + "Books" + Path.DirectorySeparatorChar + filepath;
                            }
                            else
                            {
                                backupServerfilepath = this.backupFolder + Path.DirectorySeparatorChar + "UserData" + Path.DirectorySeparatorChar + filepath;
                            }
                            // A path that is too long is recorded with the final flag true and
                            // answered SKIP, so the client sends no data for it.
                            if (filepath.Length > 300)
                            {
                                SyncComicGlassServerMain.printStdout("⇒ファイル名が長すぎます。(詳細はログ参照)");
                                Logger.output("ファイル名が長すぎます。" + Environment.NewLine + "⇒" + dataString);
                                this.writeStreamString("SKIP/File name too long.");
                                backupListCreateObj.setBackupFileInfo(comigGlassfilepath, backupServerfilepath, sizeLow, sizeHigh, mtimeLow, mtimeHigh, true);
                                continue;
                            }
                            String putBaseFolder = this.backupFolder + Path.DirectorySeparatorChar + (command.Equals("PUTBOOK") ? "Books" : "UserData");
                            // A path resolving outside the target subfolder is answered SKIP and
                            // is not recorded at all.
                            if (!this.isInsideFolder(putBaseFolder, backupServerfilepath))
                            {
                                SyncComicGlassServerMain.printStdout("⇒ファイル名が不正です。(詳細はログ参照)");
                                Logger.output("ファイル名が不正です。" + Environment.NewLine + "⇒" + dataString);
                                this.writeStreamString("SKIP/Bad command.");
                                continue;
                            }
                            // Every accepted path is added to the book or file list and marked as
                            // existing, even when the sync flags exclude it below.
                            if (command.Equals("PUTBOOK"))
                            {
                                backupListCreateObj.setBackupBookList(comigGlassfilepath);
                            }
                            else
                            {
                                backupListCreateObj.setBackupFileList(comigGlassfilepath);
                            }

                            backupListCreateObj.setFileFlagExist(comigGlassfilepath);

                            // Transfer is decided only for mode 1 or sync-target files. Other
                            // files are answered EXIST at the end of this branch.
                            if (this.backupMode == 1 || this.isSyncTarget(filepath) == 1)
                            {
                                // With method 1 in mode 0, a match reported by checkExist for this
                                // path and these size and time values skips the transfer.
                                if (this.backupMode == 0 && this.server_file_comparison_medhod == 1 && backupListCreateObj.checkExist(comigGlassfilepath, backupServerfilepath, sizeLow, sizeHigh, mtimeLow, mtimeHigh))
                                {
                                    backupListCreateObj.setBackupFileInfo(comigGlassfilepath, backupServerfilepath, sizeLow, sizeHigh, mtimeLow, mtimeHigh, true);
                                    this.writeStreamString("EXIST");
                                    continue;
                                }
                                // The existing size is read only for book files already on disk.
                                // For any other file it stays 0, so only a zero-length upload of
                                // such a file is answered EXIST.
                                long exsitsFileSize = 0;
                                if (ComicGlassDataUtil.isBookFile(backupServerfilepath) && FileUtil.isFile(backupServerfilepath))
                                {
                                    try
                                    {
                                        exsitsFileSize = FileUtil.getFileSize(backupServerfilepath);
                                    }
                                    catch (Exception e)
                                    {
                                        Logger.output("ファイルサイズチェックでエラーが発生しました。(" + backupServerfilepath + ")", e);
                                        exsitsFileSize = -1;
                                    }

                                    if (exsitsFileSize == -1)
                                    {
                                        SyncComicGlassServerMain.printStdout("⇒ファイルを開けませんでした。(詳細はログ参照)");
                                        Logger.output("ファイルを開けませんでした。" + Environment.NewLine + "⇒" + dataString);
                                        backupListCreateObj.setBackupFileInfo(comigGlassfilepath, backupServerfilepath, sizeLow, sizeHigh, mtimeLow, mtimeHigh, true);
                                        this.writeStreamString("SKIP/File can not open.");
                                        continue;
                                    }
                                }

                                // The comparison is by size alone. An existing 5000-byte book
                                // receives EXIST for a declared size of 5000, and the bytes are
                                // received again for 5001.
                                if (exsitsFileSize == receiveDataSize)
                                {
                                    backupListCreateObj.setBackupFileInfo(comigGlassfilepath, backupServerfilepath, sizeLow, sizeHigh, mtimeLow, mtimeHigh, true);
                                    this.writeStreamString("EXIST");
                                }
                                else
                                {
                                    SyncComicGlassServerMain.printStdout(command + "：" + filepath);
                                    // On success no reply follows the data, because the OK was
                                    // already sent before the bytes. The next line read is the
                                    // client's next command.
                                    bool sendRet = this.readStreamFile(receiveDataSize, backupServerfilepath);
                                    if (sendRet)
                                    {
                                        // This is the only call that passes false as the last
                                        // argument. Every skipped, refused or EXIST path passes
                                        // true.
                                        backupListCreateObj.setBackupFileInfo(comigGlassfilepath, backupServerfilepath, sizeLow, sizeHigh, mtimeLow, mtimeHigh, false);
                                    }
                                    else
                                    {
                                        SyncComicGlassServerMain.printStdout("⇒ファイルを開けませんでした。(詳細はログ参照)");
                                        Logger.output("ファイルを開けませんでした。" + Environment.NewLine + "⇒" + dataString);
                                        backupListCreateObj.setBackupFileInfo(comigGlassfilepath, backupServerfilepath, sizeLow, sizeHigh, mtimeLow, mtimeHigh, true);
                                        this.writeStreamString("SKIP/File can not open.");
                                    }
                                }
                            }
                            else
                            {
                                // Files excluded by the sync flags are answered EXIST, so the
                                // client does not send their bytes.
                                backupListCreateObj.setBackupFileInfo(comigGlassfilepath, backupServerfilepath, sizeLow, sizeHigh, mtimeLow, mtimeHigh, true);
                                this.writeStreamString("EXIST");
                            }
                        }
                        else if (dataString.StartsWith("COMMIT"))
                        {
                            SyncComicGlassServerMain.printStdout("COMMIT：バックアップの確定要求");
                            if (this.backupMode == 1)
                            {
                                // Only mode 1 calls deleteFileFolder on the selected backup folder
                                // before stamping it.
                                backupListCreateObj.deleteFileFolder(this.backupFolder);
                            }

                            // Stamps the backup with the current time split into two halves. These
                            // are the values LIST reports afterwards.
                            uint[] checkNowDate = CommonUtil.convertDateTimeJstToUnixTotalSecondUtcHighLowValue(System.DateTime.Now);
                            IniFileUtil.writeIniBackupComicGlassDateLow(this.backupFolder,checkNowDate[0]);
                            IniFileUtil.writeIniBackupComicGlassDateHeigh(this.backupFolder, checkNowDate[1]);
                            IniFileUtil.writeIniBackupComicGlassDevice(this.backupFolder, this.connect_device);
                            // The list file is written before OK, so the client's confirmation
                            // comes after the bookkeeping is saved.
                            backupListCreateObj.writeBackupListFile();
                            this.writeStreamString("OK");
                        }
                        else
                        {
                            // Unknown commands are answered and logged, and the loop keeps
                            // reading.
                            this.writeStreamString("ERROR/Command not found.");
                            SyncComicGlassServerMain.printStdout("不明なコマンド：ログ参照");
                            Logger.output("不明なコマンド：" + dataString);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                SyncComicGlassServerMain.printStdout("データ送受信中にエラーが発生しました。");
                Logger.output("データ送受信中にエラーが発生しました。", e);
            }
            finally
            {
                SyncComicGlassServerMain.printStdout("デバイス切断");
                close();
            }
        }

        /// <summary>
        /// Reads one CRLF-terminated line and returns it without the CRLF. It keeps reading
        /// 1024-byte chunks until the decoded text ends with CRLF, so the peer is expected to send
        /// one line and then wait.
        /// </summary>
        public String readStreamString()
        {
            byte[] readData = new byte[1024];
            byte[] readBytes = new byte[0];
            byte[] endOfLineBefor = new byte[0];
            int readDataLengtht = 0;
            String dataString = "";
            do
            {
                readDataLengtht = this.clientStream.Read(readData, 0, readData.Length);
                if (readDataLengtht == 0)
                {
                    // A zero-byte read means the peer closed the connection. The exception ends
                    // whatever exchange is reading.
                    throw new IOException("接続が切断されました。");
                }
                Array.Resize(ref readBytes, readDataLengtht);
                Array.Copy(readData, readBytes, readDataLengtht);
                // All bytes received so far are decoded again on each pass, so a multi-byte
                // character split across two reads decodes correctly once its remaining bytes
                // arrive.
                endOfLineBefor = Enumerable.ToArray(Enumerable.Concat(endOfLineBefor, readBytes));
                dataString = Encoding.UTF8.GetString(endOfLineBefor, 0, endOfLineBefor.Length);

            } while (!dataString.EndsWith("\r\n"));

            // NFC normalization composes decomposed characters, so names from the client compare
            // equal to composed forms on the server side.
            dataString = dataString.Normalize(NormalizationForm.FormC);
            dataString = dataString.Substring(0, dataString.Length - 2);

            DebugLogger.output("受信：" + dataString);

            return dataString;
        }

        /// <summary>
        /// Receives exactly fileSize raw bytes into filePath, creating its folder first. It returns
        /// false only when the file cannot be opened, in which case no OK is sent. Errors after OK
        /// propagate to the caller, and the file is still closed.
        /// </summary>
        public bool readStreamFile(long fileSize,String filePath)
        {
            byte[] readData = new byte[1024 * 10];
            int readDataLengtht = 0;

            long recvSize = 0;
            FileStream fsWrite = null;
            try
            {
                FileUtil.createFolder(FileUtil.getFolder(filePath));
                // FileMode.Create replaces any existing file, so the new upload fully overwrites
                // an older copy.
                fsWrite = new FileStream(filePath, System.IO.FileMode.Create, System.IO.FileAccess.Write);
            }
            catch (Exception e)
            {
                Logger.output("ファイルを開けませんでした。(" + filePath + ")", e);
                return false;
            }


            try
            {
                // OK tells the client to start sending the body.
                this.writeStreamString("OK");

                do
                {
                    // Never asks for more than remains, so bytes of the next command are not
                    // consumed. For fileSize 25000 the reads request 10240, 10240 and 4520.
                    int readSize = (fileSize - recvSize) < readData.Length ? (int)(fileSize - recvSize) : readData.Length;
                    readDataLengtht = this.clientStream.Read(readData, 0, readSize);
                    // For fileSize 0, readSize is 0 and the loop ends after one empty pass,
                    // leaving an empty file.
                    if (readDataLengtht == 0 && readSize > 0)
                    {
                        throw new IOException("接続が切断されました。");
                    }
                    fsWrite.Write(readData, 0, readDataLengtht);
                    recvSize += readDataLengtht;
                } while (recvSize < fileSize);
            }
            finally
            {
                fsWrite.Close();
            }
            return true;
        }

        /// <summary>
        /// Every message gets a CRLF appended and is UTF-8 encoded. The flush pushes it out before
        /// the caller waits for a reply.
        /// </summary>
        public void writeStreamString(String sendData)
        {
            byte[] sendBytes = Encoding.UTF8.GetBytes(sendData + "\r\n");

            this.clientStream.Write(sendBytes, 0, sendBytes.Length);
            DebugLogger.output("送信：" + sendData);
            this.clientStream.Flush();
        }

        /// <summary>
        /// Sends a file as an OK header line followed by its raw bytes. It returns false only when
        /// opening fails, before anything is sent, so the caller can still send an error line.
        /// </summary>
        public bool writeStreamFile(String filePath)
        {
            FileStream fsRead = null;
            try
            {
                fsRead = new FileStream(filePath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            }
            catch (Exception e)
            {
                Logger.output("ファイルを開けませんでした。(" + filePath + ")", e);
                return false;
            }

            try
            {
                // The header carries the file length as one decimal value followed by three zero
                // fields.
                writeStreamString("OK " + fsRead.Length + " 0 0 0");

                byte[] buffer;
                int sendDataLengtht;
                while (true)
                {
                    buffer = new byte[1024 * 10];
                    sendDataLengtht = fsRead.Read(buffer, 0, buffer.Length);

                    // Reading 0 bytes marks the end of the file, so exactly fsRead.Length bytes
                    // follow the header.
                    if (sendDataLengtht == 0)
                    {
                        break;
                    }

                    this.clientStream.Write(buffer, 0, sendDataLengtht);
                }
            }
            finally
            {
                fsRead.Close();
            }
            this.clientStream.Flush();
            return true;
        }

        /// <summary>
        /// Closes the stream and then the client, logging errors from either, and sets both to null
        /// so a repeated call does nothing.
        /// </summary>
        public void close()
        {
            if (this.clientStream != null)
            {
                try
                {
                    this.clientStream.Close();
                }
                catch(Exception e)
                {
                    DebugLogger.output("エラー", e);
                }
                this.clientStream = null;
            }

            if (this.client != null)
            {
                try
                {
                    // The client is closed only while still connected, though the reference is
                    // cleared in either case.
                    if (this.client.Connected)
                    {
                        this.client.Close();
                    }
                }
                catch (Exception e)
                {
                    DebugLogger.output("エラー", e);
                }
                this.client = null;
            }
        }        
        
        /// <summary>
        /// ファイルのサーバ同期フラグ取得
        /// </summary>
        /// <param name="filepath">対象ファイル</param>
        /// <returns>サーバ同期フラグ</returns>
        private uint isSyncTarget(String filepath)
        {
            // Categories are tested in this order, and the first match decides. A path matching
            // none gets the etc flag.
            if (ComicGlassDataUtil.isBookFile(filepath))
            {
                //書庫
                return server_sync_flag_book;
            }
            if (ComicGlassDataUtil.isHistoryFile(filepath))
            {
                //履歴
                return server_sync_flag_history;
            }
            if (ComicGlassDataUtil.isReadingStatusFile(filepath))
            {
                //読了履歴
                return server_sync_flag_reading_status;
            }
            if (ComicGlassDataUtil.isFolderThumbsfile(filepath))
            {
                //フォルダサムネイル
                return server_sync_flag_folder_thumbs;
            }
            if (ComicGlassDataUtil.isThumbnailFile(filepath))
            {
                //サムネイル
                return server_sync_flag_thumbnail;
            }
            if (ComicGlassDataUtil.isBookSettingFile(filepath) || ComicGlassDataUtil.isBookSettingDictFile(filepath))
            {
                //本棚設定
                return server_sync_flag_book_setting;
            }
            if (ComicGlassDataUtil.isBookmarkFile(filepath) || ComicGlassDataUtil.isBookmarkImageFile(filepath))
            {
                //ブックマーク
                return server_sync_flag_bookmark;
            }
            //その他
            return server_sync_flag_etc;
        }

        /// <summary>
        /// パスが基準フォルダ配下にあるか判定
        /// </summary>
        /// <param name="baseFolder">基準フォルダ</param>
        /// <param name="path">対象パス</param>
        /// <returns>配下にあればtrue</returns>
        private bool isInsideFolder(String baseFolder, String path)
        {
            try
            {
                // Both paths are made absolute, so ".." segments are resolved. The base always
                // ends in exactly one separator, so a sibling like "Books2" does not count as
                // inside "Books". The comparison ignores case, and any path error counts as
                // outside.
                String fullBase = Path.GetFullPath(baseFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                String fullPath = Path.GetFullPath(path);
                return fullPath.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception e)
            {
                DebugLogger.output("エラー", e);
                return false;
            }
        }
    }
}
