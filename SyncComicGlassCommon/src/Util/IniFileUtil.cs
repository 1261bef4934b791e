/*
 * Gives typed read and write access to two INI files through IniFileHandler: SyncComicGlass.ini
 * next to the executing assembly, with SYNC and SERVER sections, and cgbackup.ini inside a backup
 * folder passed by the caller, with a BACKUP section. Each read names its own default, which is
 * returned when the file, section or key is missing; numeric reads go through GetPrivateProfileInt
 * and yield uint. Each write rewrites the whole file, creating it if absent. The two create
 * methods seed defaults only when the file does not yet exist, with one full read and rewrite per
 * key.
 */
using System;
using System.Text;
using System.IO;
using System.Reflection;
using SyncComicGlass.Const;

namespace SyncComicGlass.Util
{
    public class IniFileUtil
    {

        /// <summary>
        /// Computed once, when the class is first used, from the location of the assembly holding
        /// this code.
        /// </summary>
        public static string APP_PATH = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        /// <summary>
        /// Full path of the settings file shared by every SYNC and SERVER accessor.
        /// </summary>
        public static string SYNC_INI_NAME = APP_PATH + Path.DirectorySeparatorChar + "SyncComicGlass.ini";
        /// <summary>
        /// Only a file name; each backup accessor appends it to the folder it is given.
        /// </summary>
        public static string BACKUP_INI_NAME = "cgbackup.ini";

        /// <summary>
        /// Seeds the twelve SYNC keys below and returns true when the file is absent; otherwise it
        /// returns false without touching the file. The first write creates the file and each later
        /// write rereads and rewrites it. SERVER keys and LOOP_SLEEP_TIME, AUTO_SYNC_EXEC and
        /// AUTO_TASKTRAY are not written, so their reads fall back to their defaults.
        /// </summary>
        public static bool createIniSyncComicGlass()
        {

            if (!File.Exists(SYNC_INI_NAME))
            {
                // --- バックアップフォルダ ---
                writeIniSyncComicGlassBackupFolder("");

                // --- 同期フォルダ ---
                writeIniSyncComicGlassSyncFolder("");

                // --- 同期開始日付（下位） ---
                writeIniSyncComicGlassDateLow(0);

                // --- 同期開始日付（上位） ---
                writeIniSyncComicGlassDateHeigh(0);

                // --- 閲覧履歴 ---
                writeIniSyncComicGlassExecSyncHistory(1);

                // --- フォルダID ---
                writeIniSyncComicGlassExecSyncReadingStatus(1);

                // --- フォルダサムネイル情報 ---
                writeIniSyncComicGlassExecSyncFolderThumbs(1);

                // --- サムネイル情報 ---
                writeIniSyncComicGlassExecSyncThumbnail(1);

                // --- 表示設定 ---
                writeIniSyncComicGlassExecSyncBookSetting(1);

                // --- しおり ---
                writeIniSyncComicGlassExecSyncBookmark(1);

                // --- その他情報 ---
                writeIniSyncComicGlassExecSyncEtc(1);

                // --- サムネイル同期方法 ---
                writeIniSyncComicGlassSyncThumbnailMethod(SyncComicGlassConst.SYNC_THUMBNAIL_METHOD_ASPECTRATIO);

                return true;
            }
           return false;
        }

        /// <summary>
        /// Same pattern for the backup file in path: it writes NAME, DATE_LOW, DATE_HEIGH and
        /// DEVICE with empty or zero values and returns true only if cgbackup.ini was missing
        /// there.
        /// </summary>
        public static bool createIniBackup(string path)
        {

            if (!File.Exists(path + Path.DirectorySeparatorChar + BACKUP_INI_NAME))
            {
                // --- バックアップフォルダ名 ---
                writeIniBackupComicGlassName(path,"");

                // --- バックアップ日付（下位） ---
                writeIniBackupComicGlassDateLow(path,0);

                // --- バックアップ日付（上位） ---
                writeIniBackupComicGlassDateHeigh(path,0);

                // --- バックアップ端末 ---
                writeIniBackupComicGlassDevice(path,"");

                return true;
            }
            return false;
        }
        
        public static bool isExistIniBackup(string path)
        {
            // Checks for cgbackup.ini directly inside path without creating anything.
            return File.Exists(path + Path.DirectorySeparatorChar + BACKUP_INI_NAME);
        }


        //--------------------
        // --- ビューワ共通 ---
        //--------------------

        // --- バックアップフォルダ ---
        public static string readIniSyncComicGlassBackupFolder()
        {

            // The capacity is passed as nSize, but the handler appends the whole value, so longer
            // values are not cut at 1024 characters.
            StringBuilder sbValue = new StringBuilder(1024);
            // The default is the empty string, which is also returned when the settings file has
            // not been created yet.
            IniFileHandler.GetPrivateProfileString("SYNC", "BACKUP_FOLDER", "", sbValue, (uint)sbValue.Capacity, SYNC_INI_NAME);

            return sbValue.ToString();
        }

        // --- 同期フォルダ ---
        public static string readIniSyncComicGlassSyncFolder()
        {

            StringBuilder sbValue = new StringBuilder(1024);
            // Same lookup for SYNC_FOLDER; an unset folder comes back as an empty string.
            IniFileHandler.GetPrivateProfileString("SYNC", "SYNC_FOLDER", "", sbValue, (uint)sbValue.Capacity, SYNC_INI_NAME);

            return sbValue.ToString();
        }

        // --- 同期開始日付（下位） ---
        public static uint readIniSyncComicGlassDateLow()
        {

            // 0 is returned for a missing or non-numeric DATE_LOW; signed text also fails uint
            // parsing and gives 0.
            uint value = IniFileHandler.GetPrivateProfileInt("SYNC", "DATE_LOW", 0, SYNC_INI_NAME);

            return value;
        }

        // --- 同期開始日付（上位） ---
        public static uint readIniSyncComicGlassDateHeigh()
        {

            // Read independently of DATE_LOW; the two halves are stored and returned as separate
            // keys.
            uint value = IniFileHandler.GetPrivateProfileInt("SYNC", "DATE_HEIGH", 0, SYNC_INI_NAME);

            return value;
        }

        // --- デバイス名 ---
        public static string readIniSyncComicGlassDeviceName(string device_id)
        {

            StringBuilder sbValue = new StringBuilder(1024);
            // The key name embeds the device id, so each device gets its own DEVICE_NAME_ entry;
            // an id of "7" reads DEVICE_NAME_7.
            IniFileHandler.GetPrivateProfileString("SYNC", "DEVICE_NAME_" + device_id, "", sbValue, (uint)sbValue.Capacity, SYNC_INI_NAME);

            return sbValue.ToString();
        }

        // --- 同期する（閲覧履歴） ---
        public static uint readIniSyncComicGlassExecSyncHistory()
        {

            // Default 1 matches the value seeded by createIniSyncComicGlass, so a missing key and
            // a fresh file agree.
            uint value = IniFileHandler.GetPrivateProfileInt("SYNC", "EXEC_SYNC_FLAG_HISTORY", 1, SYNC_INI_NAME);

            return value;
        }

        // --- 同期する（フォルダID） ---
        public static uint readIniSyncComicGlassExecSyncReadingStatus()
        {

            // Like the other EXEC_SYNC_FLAG_ reads, this defaults to 1; any text that does not
            // parse as uint, such as "yes", also yields 1.
            uint value = IniFileHandler.GetPrivateProfileInt("SYNC", "EXEC_SYNC_FLAG_READING_STATUS", 1, SYNC_INI_NAME);

            return value;
        }

        // --- 同期する（フォルダサムネイル情報） ---
        public static uint readIniSyncComicGlassExecSyncFolderThumbs()
        {

            // Default 1 when the key is absent or blank.
            uint value = IniFileHandler.GetPrivateProfileInt("SYNC", "EXEC_SYNC_FLAG_FOLDER_THUMBS", 1, SYNC_INI_NAME);

            return value;
        }

        // --- 同期する（サムネイル情報） ---
        public static uint readIniSyncComicGlassExecSyncThumbnail()
        {

            // Absent or unparsable values give 1.
            uint value = IniFileHandler.GetPrivateProfileInt("SYNC", "EXEC_SYNC_FLAG_THUMBNAIL", 1, SYNC_INI_NAME);

            return value;
        }

        // --- 同期する（表示設定） ---
        public static uint readIniSyncComicGlassExecSyncBookSetting()
        {

            // Default 1; a stored "0" returns 0.
            uint value = IniFileHandler.GetPrivateProfileInt("SYNC", "EXEC_SYNC_FLAG_BOOK_SETTING", 1, SYNC_INI_NAME);

            return value;
        }

        // --- 同期する（しおり） ---
        public static uint readIniSyncComicGlassExecSyncBookmark()
        {

            // Default 1, matching the seeded value.
            uint value = IniFileHandler.GetPrivateProfileInt("SYNC", "EXEC_SYNC_FLAG_BOOKMARK", 1, SYNC_INI_NAME);

            return value;
        }

        // --- 同期する（その他情報） ---
        public static uint readIniSyncComicGlassExecSyncEtc()
        {

            // Default 1; the seven EXEC_SYNC_FLAG_ keys are all seeded to 1.
            uint value = IniFileHandler.GetPrivateProfileInt("SYNC", "EXEC_SYNC_FLAG_ETC", 1, SYNC_INI_NAME);

            return value;
        }

        // --- サムネイル同期方法 ---
        public static string readIniSyncComicGlassSyncThumbnailMethod()
        {

            StringBuilder sbValue = new StringBuilder(1024);
            // The default is the same constant createIniSyncComicGlass seeds, so a missing file
            // and a fresh one read alike.
            IniFileHandler.GetPrivateProfileString("SYNC", "SYNC_THUMBNAIL_METHOD", SyncComicGlassConst.SYNC_THUMBNAIL_METHOD_ASPECTRATIO, sbValue, (uint)sbValue.Capacity, SYNC_INI_NAME);

            return sbValue.ToString();
        }

        // --- ループ間のスリープ時間 ---
        public static uint readIniSyncComicGlassLoopSleepTime()
        {

            // Not seeded on creation, so this returns the 1000 default until something writes the
            // key.
            uint value = IniFileHandler.GetPrivateProfileInt("SYNC", "LOOP_SLEEP_TIME", 1000, SYNC_INI_NAME);

            return value;
        }

        // --- 起動時に同期機能を自動実行 ---
        public static uint readIniSyncComicGlassAutoSyncExec()
        {

            // Default 0; not seeded, so it stays 0 until writeIniSyncComicGlassAutoSyncExec stores
            // a value.
            uint value = IniFileHandler.GetPrivateProfileInt("SYNC", "AUTO_SYNC_EXEC", 0, SYNC_INI_NAME);

            return value;
        }

        // --- タスクトレイに最小化 ---
        public static uint readIniSyncComicGlassAutoTasktray()
        {

            // Default 0 under SYNC, like AUTO_SYNC_EXEC.
            uint value = IniFileHandler.GetPrivateProfileInt("SYNC", "AUTO_TASKTRAY", 0, SYNC_INI_NAME);

            return value;
        }

        // --- サーバ受信ポート ---
        public static uint readIniSyncComicGlassServerReceivePort()
        {

            // SERVER keys are never seeded, so the port comes from SERVER_RECEIVE_PORT_DEFAULT
            // until written. The constant is passed as an int and cast to uint when the stored
            // text does not parse.
            uint value = IniFileHandler.GetPrivateProfileInt("SERVER", "SERVER_RECEIVE_PORT", SyncComicGlassConst.SERVER_RECEIVE_PORT_DEFAULT, SYNC_INI_NAME);

            return value;
        }

        // --- サーバシャットダウン用ポート ---
        public static uint readIniSyncComicGlassServerShutdownPort()
        {

            // Same fallback, using SERVER_SHUTDOWN_PORT_DEFAULT.
            uint value = IniFileHandler.GetPrivateProfileInt("SERVER", "SERVER_SHUTDOWN_PORT", SyncComicGlassConst.SERVER_SHUTDOWN_PORT_DEFAULT, SYNC_INI_NAME);

            return value;
        }

        // --- サーバ同期バックアップ受信ポート ---
        public static uint readIniSyncComicGlassServerSyncBackupPort()
        {

            // Falls back to ComicGlassConst.TCP_ACCEPT_PORT, a constant from a different class
            // than the other two ports.
            uint value = IniFileHandler.GetPrivateProfileInt("SERVER", "SERVER_SYNC_BACKUP_PORT", ComicGlassConst.TCP_ACCEPT_PORT, SYNC_INI_NAME);

            return value;
        }

        // --- デバイスID検障 ---
        public static uint readIniSyncComicGlassServerDeviceIDCheck()
        {

            // Default 0; any stored value that parses as uint is returned as is, so callers decide
            // what non-zero means.
            uint value = IniFileHandler.GetPrivateProfileInt("SERVER", "SERVER_DEVICEID_CHECK", 0, SYNC_INI_NAME);

            return value;
        }

        // --- 同期フラグ（書籍） ---
        public static uint readIniSyncComicGlassServerSyncBook()
        {

            // Among the SERVER_SYNC_FLAG_ reads, only HISTORY and READING_STATUS default to 1;
            // BOOK and the rest default to 0.
            uint value = IniFileHandler.GetPrivateProfileInt("SERVER", "SERVER_SYNC_FLAG_BOOK", 0, SYNC_INI_NAME);

            return value;
        }

        // --- 同期フラグ（閲覧履歴） ---
        public static uint readIniSyncComicGlassServerSyncHistory()
        {

            // Default 1, unlike most server flags.
            uint value = IniFileHandler.GetPrivateProfileInt("SERVER", "SERVER_SYNC_FLAG_HISTORY", 1, SYNC_INI_NAME);

            return value;
        }

        // --- 同期フラグ（フォルダID） ---
        public static uint readIniSyncComicGlassServerSyncReadingStatus()
        {

            // Default 1 as well.
            uint value = IniFileHandler.GetPrivateProfileInt("SERVER", "SERVER_SYNC_FLAG_READING_STATUS", 1, SYNC_INI_NAME);

            return value;
        }

        // --- 同期フラグ（フォルダサムネイル情報） ---
        public static uint readIniSyncComicGlassServerSyncFolderThumbs()
        {

            uint value = IniFileHandler.GetPrivateProfileInt("SERVER", "SERVER_SYNC_FLAG_FOLDER_THUMBS", 0, SYNC_INI_NAME);

            return value;
        }

        // --- 同期フラグ（サムネイル情報） ---
        public static uint readIniSyncComicGlassServerSyncThumbnail()
        {

            uint value = IniFileHandler.GetPrivateProfileInt("SERVER", "SERVER_SYNC_FLAG_THUMBNAIL", 0, SYNC_INI_NAME);

            return value;
        }

        // --- 同期フラグ（表示設定） ---
        public static uint readIniSyncComicGlassServerSyncBookSetting()
        {

            uint value = IniFileHandler.GetPrivateProfileInt("SERVER", "SERVER_SYNC_FLAG_BOOK_SETTING", 0, SYNC_INI_NAME);

            return value;
        }

        // --- 同期フラグ（しおり） ---
        public static uint readIniSyncComicGlassServerSyncBookmark()
        {

            uint value = IniFileHandler.GetPrivateProfileInt("SERVER", "SERVER_SYNC_FLAG_BOOKMARK", 0, SYNC_INI_NAME);

            return value;
        }

        // --- 同期フラグ（その他情報） ---
        public static uint readIniSyncComicGlassServerSyncEtc()
        {

            uint value = IniFileHandler.GetPrivateProfileInt("SERVER", "SERVER_SYNC_FLAG_ETC", 0, SYNC_INI_NAME);

            return value;
        }

        // --- 起動時サーバー自動開始 ---
        public static uint readIniSyncComicGlassServerAutoStart()
        {

            uint value = IniFileHandler.GetPrivateProfileInt("SERVER", "SERVER_AUTO_START", 0, SYNC_INI_NAME);

            return value;
        }

        // --- ファイルの比較方法 ---
        public static uint readIniSyncComicGlassServerFileComparisonMedhod()
        {

            // Default 1 for the comparison method, read from the key
            // SERVER_FILE_COMPARISON_MEDHOD, which the writer uses too.
            uint value = IniFileHandler.GetPrivateProfileInt("SERVER", "SERVER_FILE_COMPARISON_MEDHOD", 1, SYNC_INI_NAME);

            return value;
        }

        // --- UDP発信 ---
        public static uint readIniSyncComicGlassServerUdpActive()
        {

            // Default 0 when the key has not been written.
            uint value = IniFileHandler.GetPrivateProfileInt("SERVER", "SERVER_UDP_ACTIVE", 0, SYNC_INI_NAME);

            return value;
        }

        // --- バックアップルートフォルダ ---
        public static string readIniSyncComicGlassServerBackupRootFolder()
        {

            StringBuilder sbValue = new StringBuilder(1024);
            // Empty string when no root folder has been stored.
            IniFileHandler.GetPrivateProfileString("SERVER", "SERVER_BACKUP_ROOT_FOLDER", "", sbValue, (uint)sbValue.Capacity, SYNC_INI_NAME);

            return sbValue.ToString();
        }

        // --- 同期バックアップ受信 ---
        public static uint readIniSyncComicGlassServerSyncBackupActive()
        {

            // Default 0; like the other SERVER reads, it never sees a seeded value.
            uint value = IniFileHandler.GetPrivateProfileInt("SERVER", "SERVER_SYNC_BACKUP_ACTIVE", 0, SYNC_INI_NAME);

            return value;
        }


        //------------------------
        // --- iniファイルキー取得 ---
        //------------------------

        // --- 同期（全キーの取得） ---
        public static string[] readIniSyncComicGlassKeys()
        {

            // 10240 bytes bounds the key list; a longer list is cut and ends in NUL with length
            // 10240.
            byte[] byValue = new byte[10240];
            // The handler does not read the null key or the "default" text; it returns the byte
            // count including the last key's NUL.
            uint uiValueLen = IniFileHandler.GetPrivateProfileStringByByteArray("SYNC", null, "default", byValue, (uint)byValue.Length, SYNC_INI_NAME);

            // Subtracting 1 drops the final NUL before decoding with the same Encoding.Default the
            // handler used: "A\0B\0" (length 4) decodes 3 bytes to "A\0B".
            string strValue = System.Text.Encoding.Default.GetString(byValue, 0, (int)uiValueLen - 1);
            // That splits into {"A", "B"}; an empty section returns length 1, decodes zero bytes
            // and yields one empty string.
            string[] strKeys = strValue.Split('\0');

            return strKeys;
        }


        //--------------------
        // --- ビューワ共通 ---
        //--------------------

        // --- バックアップフォルダ ---
        public static void writeIniSyncComicGlassBackupFolder(string param)
        {
            // An empty param stores "BACKUP_FOLDER=", which reads back as the empty string.
            IniFileHandler.WritePrivateProfileString("SYNC", "BACKUP_FOLDER", param, SYNC_INI_NAME);
        }

        // --- 同期フォルダ ---
        public static void writeIniSyncComicGlassSyncFolder(string param)
        {
            IniFileHandler.WritePrivateProfileString("SYNC", "SYNC_FOLDER", param, SYNC_INI_NAME);
        }

        // --- 同期開始日付（下位） ---
        public static void writeIniSyncComicGlassDateLow(uint param)
        {
            // The uint is stored as decimal text, which GetPrivateProfileInt parses back
            // unchanged.
            IniFileHandler.WritePrivateProfileString("SYNC", "DATE_LOW", param.ToString(), SYNC_INI_NAME);
        }

        // --- 同期開始日付（上位） ---
        public static void writeIniSyncComicGlassDateHeigh(uint param)
        {
            // Counterpart of DATE_LOW, written by createIniSyncComicGlass as 0.
            IniFileHandler.WritePrivateProfileString("SYNC", "DATE_HEIGH", param.ToString(), SYNC_INI_NAME);
        }

        // --- デバイス名 ---
        public static void writeIniSyncComicGlassDeviceName(string device_id, string param)
        {
            // Adds or replaces DEVICE_NAME_ followed by device_id, the key read by
            // readIniSyncComicGlassDeviceName.
            IniFileHandler.WritePrivateProfileString("SYNC", "DEVICE_NAME_" + device_id, param, SYNC_INI_NAME);
        }

        // --- 同期する（閲覧履歴） ---
        public static void writeIniSyncComicGlassExecSyncHistory(uint param)
        {
            // Each write rereads and rewrites the whole settings file, creating it if needed.
            IniFileHandler.WritePrivateProfileString("SYNC", "EXEC_SYNC_FLAG_HISTORY", param.ToString(), SYNC_INI_NAME);
        }

        // --- 同期する（フォルダID） ---
        public static void writeIniSyncComicGlassExecSyncReadingStatus(uint param)
        {
            IniFileHandler.WritePrivateProfileString("SYNC", "EXEC_SYNC_FLAG_READING_STATUS", param.ToString(), SYNC_INI_NAME);
        }

        // --- 同期する（フォルダサムネイル情報） ---
        public static void writeIniSyncComicGlassExecSyncFolderThumbs(uint param)
        {
            IniFileHandler.WritePrivateProfileString("SYNC", "EXEC_SYNC_FLAG_FOLDER_THUMBS", param.ToString(), SYNC_INI_NAME);
        }

        // --- 同期する（サムネイル情報） ---
        public static void writeIniSyncComicGlassExecSyncThumbnail(uint param)
        {
            IniFileHandler.WritePrivateProfileString("SYNC", "EXEC_SYNC_FLAG_THUMBNAIL", param.ToString(), SYNC_INI_NAME);
        }

        // --- 同期する（表示設定） ---
        public static void writeIniSyncComicGlassExecSyncBookSetting(uint param)
        {
            // Passing 0 stores "EXEC_SYNC_FLAG_BOOK_SETTING=0", replacing the first existing line
            // with that key.
            IniFileHandler.WritePrivateProfileString("SYNC", "EXEC_SYNC_FLAG_BOOK_SETTING", param.ToString(), SYNC_INI_NAME);
        }

        // --- 同期する（しおり） ---
        public static void writeIniSyncComicGlassExecSyncBookmark(uint param)
        {
            IniFileHandler.WritePrivateProfileString("SYNC", "EXEC_SYNC_FLAG_BOOKMARK", param.ToString(), SYNC_INI_NAME);
        }

        // --- 同期する（その他情報） ---
        public static void writeIniSyncComicGlassExecSyncEtc(uint param)
        {
            IniFileHandler.WritePrivateProfileString("SYNC", "EXEC_SYNC_FLAG_ETC", param.ToString(), SYNC_INI_NAME);
        }

        // --- サムネイル同期方法 ---
        public static void writeIniSyncComicGlassSyncThumbnailMethod(string param)
        {
            // Stored as given, and the read returns it unchanged, leading and trailing blanks
            // included.
            IniFileHandler.WritePrivateProfileString("SYNC", "SYNC_THUMBNAIL_METHOD", param, SYNC_INI_NAME);
        }

        // --- ループ間のスリープ時間 ---
        public static void writeIniSyncComicGlassLoopSleepTime(uint param)
        {
            // Sets the value that the read replaces with 1000 when absent.
            IniFileHandler.WritePrivateProfileString("SYNC", "LOOP_SLEEP_TIME", param.ToString(), SYNC_INI_NAME);
        }

        // --- 起動時に同期機能を自動実行 ---
        public static void writeIniSyncComicGlassAutoSyncExec(uint param)
        {
            IniFileHandler.WritePrivateProfileString("SYNC", "AUTO_SYNC_EXEC", param.ToString(), SYNC_INI_NAME);
        }

        // --- タスクトレイに最小化 ---
        public static void writeIniSyncComicGlassAutoTasktray(uint param)
        {
            IniFileHandler.WritePrivateProfileString("SYNC", "AUTO_TASKTRAY", param.ToString(), SYNC_INI_NAME);
        }

        // --- サーバ受信ポート ---
        public static void writeIniSyncComicGlassServerReceivePort(uint param)
        {
            // The first SERVER write adds a [SERVER] section to the file if none exists.
            IniFileHandler.WritePrivateProfileString("SERVER", "SERVER_RECEIVE_PORT", param.ToString(), SYNC_INI_NAME);
        }

        // --- サーバシャットダウン用ポート ---
        public static void writeIniSyncComicGlassServerShutdownPort(uint param)
        {
            IniFileHandler.WritePrivateProfileString("SERVER", "SERVER_SHUTDOWN_PORT", param.ToString(), SYNC_INI_NAME);
        }

        // --- サーバ同期バックアップ受信ポート ---
        public static void writeIniSyncComicGlassServerSyncBackupPort(uint param)
        {
            IniFileHandler.WritePrivateProfileString("SERVER", "SERVER_SYNC_BACKUP_PORT", param.ToString(), SYNC_INI_NAME);
        }

        // --- デバイスID検障 ---
        public static void writeIniSyncComicGlassServerDeviceIDCheck(uint param)
        {
            IniFileHandler.WritePrivateProfileString("SERVER", "SERVER_DEVICEID_CHECK", param.ToString(), SYNC_INI_NAME);
        }

        // --- 同期フラグ（書籍） ---
        public static void writeIniSyncComicGlassServerSyncBook(uint param)
        {
            // Replaces only the first SERVER_SYNC_FLAG_BOOK line if the key appears more than
            // once.
            IniFileHandler.WritePrivateProfileString("SERVER", "SERVER_SYNC_FLAG_BOOK", param.ToString(), SYNC_INI_NAME);
        }

        // --- 同期フラグ（閲覧履歴） ---
        public static void writeIniSyncComicGlassServerSyncHistory(uint param)
        {
            IniFileHandler.WritePrivateProfileString("SERVER", "SERVER_SYNC_FLAG_HISTORY", param.ToString(), SYNC_INI_NAME);
        }

        // --- 同期フラグ（フォルダID） ---
        public static void writeIniSyncComicGlassServerSyncReadingStatus(uint param)
        {
            IniFileHandler.WritePrivateProfileString("SERVER", "SERVER_SYNC_FLAG_READING_STATUS", param.ToString(), SYNC_INI_NAME);
        }

        // --- 同期フラグ（フォルダサムネイル情報） ---
        public static void writeIniSyncComicGlassServerSyncFolderThumbs(uint param)
        {
            IniFileHandler.WritePrivateProfileString("SERVER", "SERVER_SYNC_FLAG_FOLDER_THUMBS", param.ToString(), SYNC_INI_NAME);
        }

        // --- 同期フラグ（サムネイル情報） ---
        public static void writeIniSyncComicGlassServerSyncThumbnail(uint param)
        {
            IniFileHandler.WritePrivateProfileString("SERVER", "SERVER_SYNC_FLAG_THUMBNAIL", param.ToString(), SYNC_INI_NAME);
        }

        // --- 同期フラグ（表示設定） ---
        public static void writeIniSyncComicGlassServerSyncBookSetting(uint param)
        {
            IniFileHandler.WritePrivateProfileString("SERVER", "SERVER_SYNC_FLAG_BOOK_SETTING", param.ToString(), SYNC_INI_NAME);
        }

        // --- 同期フラグ（しおり） ---
        public static void writeIniSyncComicGlassServerSyncBookmark(uint param)
        {
            IniFileHandler.WritePrivateProfileString("SERVER", "SERVER_SYNC_FLAG_BOOKMARK", param.ToString(), SYNC_INI_NAME);
        }

        // --- 同期フラグ（その他情報） ---
        public static void writeIniSyncComicGlassServerSyncEtc(uint param)
        {
            IniFileHandler.WritePrivateProfileString("SERVER", "SERVER_SYNC_FLAG_ETC", param.ToString(), SYNC_INI_NAME);
        }

        // --- 起動時サーバー自動開始 ---
        public static void writeIniSyncComicGlassServerAutoStart(uint param)
        {
            IniFileHandler.WritePrivateProfileString("SERVER", "SERVER_AUTO_START", param.ToString(), SYNC_INI_NAME);
        }

        // --- ファイルの比較方法 ---
        public static void writeIniSyncComicGlassServerFileComparisonMedhod(uint param)
        {
            // Uses the same SERVER_FILE_COMPARISON_MEDHOD key as the read.
            IniFileHandler.WritePrivateProfileString("SERVER", "SERVER_FILE_COMPARISON_MEDHOD", param.ToString(), SYNC_INI_NAME);
        }

        // --- UDP発信 ---
        public static void writeIniSyncComicGlassServerUdpActive(uint param)
        {
            // The read defaults to 0; writing 1 stores "SERVER_UDP_ACTIVE=1".
            IniFileHandler.WritePrivateProfileString("SERVER", "SERVER_UDP_ACTIVE", param.ToString(), SYNC_INI_NAME);
        }

        // --- バックアップルートフォルダ ---
        public static void writeIniSyncComicGlassServerBackupRootFolder(string param)
        {
            IniFileHandler.WritePrivateProfileString("SERVER", "SERVER_BACKUP_ROOT_FOLDER", param, SYNC_INI_NAME);
        }

        // --- 同期バックアップ受信 ---
        public static void writeIniSyncComicGlassServerSyncBackupActive(uint param)
        {
            // Stored under SERVER, where the read defaults to 0.
            IniFileHandler.WritePrivateProfileString("SERVER", "SERVER_SYNC_BACKUP_ACTIVE", param.ToString(), SYNC_INI_NAME);
        }


        //--------------------
        // --- バックアップ共通 ---
        //--------------------

        // --- バックアップフォルダ名 ---
        public static string readIniBackupComicGlassName(string path)
        {

            StringBuilder sbValue = new StringBuilder(1024);
            // The backup file is path, a separator character and cgbackup.ini; a folder without
            // that file yields the empty default.
            IniFileHandler.GetPrivateProfileString("BACKUP", "NAME", "", sbValue, (uint)sbValue.Capacity, (path + Path.DirectorySeparatorChar + BACKUP_INI_NAME));

            return sbValue.ToString();
        }

        // --- バックアップ日付（下位） ---
        public static uint readIniBackupComicGlassDateLow(string path)
        {

            // Reads DATE_LOW from the BACKUP section of the backup file, not from SYNC in the
            // settings file.
            uint value = IniFileHandler.GetPrivateProfileInt("BACKUP", "DATE_LOW", 0, (path + Path.DirectorySeparatorChar + BACKUP_INI_NAME));

            return value;
        }

        // --- バックアップ日付（上位） ---
        public static uint readIniBackupComicGlassDateHeigh(string path)
        {

            // 0 when absent or not a uint, as for DATE_LOW.
            uint value = IniFileHandler.GetPrivateProfileInt("BACKUP", "DATE_HEIGH", 0, (path + Path.DirectorySeparatorChar + BACKUP_INI_NAME));

            return value;
        }

        // --- バックアップ端末 ---
        public static string readIniBackupComicGlassDevice(string path)
        {

            StringBuilder sbValue = new StringBuilder(1024);
            // Empty string when no device has been recorded for this backup.
            IniFileHandler.GetPrivateProfileString("BACKUP", "DEVICE", "", sbValue, (uint)sbValue.Capacity, (path + Path.DirectorySeparatorChar + BACKUP_INI_NAME));

            return sbValue.ToString();
        }

        //--------------------
        // --- バックアップ共通 ---
        //--------------------
        // --- バックアップフォルダ名 ---
        public static void writeIniBackupComicGlassName(string path, string param)
        {
            // Creates cgbackup.ini in path if it is missing, then adds or replaces NAME in
            // [BACKUP].
            IniFileHandler.WritePrivateProfileString("BACKUP", "NAME", param, path + Path.DirectorySeparatorChar + BACKUP_INI_NAME);
        }

        // --- バックアップ日付（下位） ---
        public static void writeIniBackupComicGlassDateLow(string path, uint param)
        {
            // Stores the uint as decimal text under BACKUP DATE_LOW.
            IniFileHandler.WritePrivateProfileString("BACKUP", "DATE_LOW", param.ToString(), path + Path.DirectorySeparatorChar + BACKUP_INI_NAME);
        }

        // --- バックアップ日付（上位） ---
        public static void writeIniBackupComicGlassDateHeigh(string path, uint param)
        {
            IniFileHandler.WritePrivateProfileString("BACKUP", "DATE_HEIGH", param.ToString(), path + Path.DirectorySeparatorChar + BACKUP_INI_NAME);
        }

        // --- バックアップ端末 ---
        public static void writeIniBackupComicGlassDevice(string path, string param)
        {
            // Leaves the other lines of the backup file in place, rewritten without their
            // indentation.
            IniFileHandler.WritePrivateProfileString("BACKUP", "DEVICE", param, path + Path.DirectorySeparatorChar + BACKUP_INI_NAME);
        }
    }
}
