/*
 * Keeps a per-device record of backed-up files, loaded from and saved to a tab-separated list
 * file, and uses it to decide what has changed and what to delete. init must run first, because it
 * sets the list path that both writers use and fills the in-memory map. During a pass, callers
 * compare incoming size and time values with checkExist and checkMD5, store new values with
 * setBackupFileInfo or setMD5, and record the kept paths with setBackupFileList and
 * setBackupBookList. writeBackupListFile then saves the map and clears the exist flag of files
 * that were not kept, and deleteFileFolder removes stored files that are missing from those lists.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using SyncComicGlass.Util;

namespace SyncComicGlassServer
{
    public class SyncComicGlassServerBackupList
    {
        /// <summary>
        /// Maps a relative file name to its record, normally six tab-separated fields: size low,
        /// size high, time low, time high, MD5 ("00" when unknown) and an exist flag ("1" or "0").
        /// </summary>
        private Dictionary<string, string> backupFileInfoMap = new Dictionary<string, string>();
        /// <summary>
        /// Names kept in this pass for files under UserData/, compared in deleteFileFolder after
        /// that prefix is stripped.
        /// </summary>
        private ArrayList backupFileList = new ArrayList();
        /// <summary>
        /// Names kept in this pass for files under Books/, matched the same way as the UserData/
        /// names.
        /// </summary>
        private ArrayList backupBookList = new ArrayList();
        private ArrayList deleteFileList = new ArrayList();
        private string backupFileListFilePath;
        /// <summary>
        /// Caches one MD5 per file name, so each file is hashed at most once through getMD5.
        /// </summary>
        public Dictionary<string, string> md5Map = new Dictionary<string, string>();

        public SyncComicGlassServerBackupList ()
        {
        }

        public void init(string backupPath, string deviceID)
        {
            backupFileListFilePath = backupPath + System.IO.Path.DirectorySeparatorChar + "backupList_" + deviceID + ".txt";
            if (FileUtil.isFile(backupFileListFilePath))
            {
                using (StreamReader stream = new StreamReader(backupFileListFilePath, System.Text.Encoding.UTF8))
                {
                    string line = "";
                    while ((line = stream.ReadLine()) != null)
                    {
                        // Each line must contain a tab; otherwise IndexOf returns -1 and Substring
                        // throws.
                        int index = line.IndexOf("\t");
                        string file = line.Substring(0, index);
                        string backupInfo = line.Substring(index + 1, line.Length - (index + 1));
                        string[] backupInfoArray = backupInfo.Split('\t');
                        // Both tests use the field count from before any append, so a four-field
                        // record gains only "00" and ends with five fields.
                        if (backupInfoArray.Length < 5)
                        {
                            backupInfo += "\t00";
                        }
                        // A five-field record gains the default exist flag, for example
                        // "1\t0\t2\t0\tabc" becomes "1\t0\t2\t0\tabc\t1".
                        if (backupInfoArray.Length == 5)
                        {
                            backupInfo += "\t1";
                        }

                        backupFileInfoMap[file] = backupInfo;
                    }
                }
            }
        }

        /// <summary>
        /// A later call with the same name returns the cached hash, even if filePath differs.
        /// </summary>
        public string getMD5(string file, string filePath)
        {
            if (!md5Map.ContainsKey(file))
            {
                md5Map[file] = FileUtil.getPlistFileMD5(filePath);
            }
            return md5Map[file];
        }

        /// <summary>
        /// Returns true only if the file has a record, the current hash is not "00" and it equals
        /// the stored MD5; a record without six fields compares against "00" and so fails.
        /// </summary>
        public bool checkMD5(string file, string filePath)
        {
            if (backupFileInfoMap.ContainsKey(file)) {
                //文件MD5-服务器
                string serverMD5 = getMD5(file, filePath);

                string backupInfo = backupFileInfoMap[file];
                string[] backupInfoArray = backupInfo.Split('\t');
                string backupMD5 = "00";
                if (backupInfoArray.Length == 6)
                {
                    backupMD5 = backupInfoArray[4];
                }

                //文件是否不存在/MD5值已发生变化状态处理
                if (serverMD5.Equals("00") || !serverMD5.Equals(backupMD5))
                {
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true only for a six-field record whose exist flag is "0", meaning the last write
        /// marked it as not kept.
        /// </summary>
        public bool checkFileDelete(string file)
        {
            if (backupFileInfoMap.ContainsKey(file))
            {
                string backupInfo= backupFileInfoMap[file];
                string[] backupInfoArray = backupInfo.Split('\t');
                string serverFilexist = "1";
                if (backupInfoArray.Length == 6)
                {
                    serverFilexist = backupInfoArray[5];
                }
                if (serverFilexist.Equals("0"))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// The record needs at least five fields; fields 0 to 4 are kept and the flag becomes "1".
        /// </summary>
        public void setFileFlagExist(string file)
        {
            if (backupFileInfoMap.ContainsKey(file))
            {
                string backupInfo = backupFileInfoMap[file];
                string[] backupInfoArray = backupInfo.Split('\t');
                string newBackupInfo = backupInfoArray[0] + "\t" + backupInfoArray[1] + "\t" + backupInfoArray[2] + "\t" + backupInfoArray[3] + "\t" + backupInfoArray[4] + "\t1";
                backupFileInfoMap[file] = newBackupInfo;
            }
        }

        /// <summary>
        /// Replaces the MD5 field with the cached or newly computed hash and sets the flag to "1";
        /// the record needs at least four fields.
        /// </summary>
        public void setMD5(string file, string filePath)
        {
            if (backupFileInfoMap.ContainsKey(file))
            {
                //文件MD5-服务器
                string serverMD5 = getMD5(file, filePath);

                string backupInfo = backupFileInfoMap[file];
                string[] backupInfoArray = backupInfo.Split('\t');

                string newBackupInfo = backupInfoArray[0] + "\t" + backupInfoArray[1] + "\t" + backupInfoArray[2] + "\t" + backupInfoArray[3] + "\t" + serverMD5 + "\t1";
                backupFileInfoMap[file] = newBackupInfo;
            }
        }

        public void setBackupFileInfo(string file, string filePath, uint size_low, uint size_high, uint time_low, uint time_high, bool skipFlag)
        {
            // The trailing tab makes the prefix test exact, so size 12 does not match a stored
            // size of 123.
            string info = size_low + "\t" + size_high + "\t" + time_low + "\t" + time_high + "\t";
            string defaultInfo = 0 + "\t" + 0 + "\t" + 0 + "\t" + 0 + "\t00\t1"; //保存默认信息

            if (backupFileInfoMap.ContainsKey(file))
            {
                // With skipFlag set, an existing record stays as it is, whatever the new sizes and
                // times are.
                if (skipFlag) //skip为true不需要处理退出
                {
                    return;
                }
                string oldInfo = backupFileInfoMap[file];
                // Same size and time halves mean the stored MD5 is reused and not recomputed.
                if (oldInfo.StartsWith(info))
                {
                    return;
                }
                //MD5有变化需要修改backup.info
                string md5 = getMD5(file, filePath);
                backupFileInfoMap[file] = info + md5 + "\t1";
            }
            else
            {
                // A new file that is skipped gets all-zero sizes and times, MD5 "00" and flag "1".
                if (skipFlag)   //skip为true相当于MD5不存在跳过不需要写入文件
                {
                    backupFileInfoMap[file] = defaultInfo;
                    return;
                }

                // This path hashes directly and does not fill md5Map.
                string md5 = FileUtil.getPlistFileMD5(filePath);
                backupFileInfoMap[file] = info + md5 + "\t1";
            }
        }

        public void setBackupFileList(string file)
        {
            backupFileList.Add(file);
        }

        public void setBackupBookList(string file)
        {
            backupBookList.Add(file);
        }

        /// <summary>
        /// True only when the stored record starts with exactly these four values in this order.
        /// </summary>
        public bool checkExist(string file, string filePath, uint size_low, uint size_high, uint time_low, uint time_high)
        {
            string info = size_low + "\t" + size_high + "\t" + time_low + "\t" + time_high + "\t";
            //文件已存在检查文件信息
            if (backupFileInfoMap.ContainsKey(file))
            {
                string value = backupFileInfoMap[file];
                if (value.StartsWith(info))
                {
                    return true;
                }
                return false;
            }
            return false;
        }

        public void writeBackupListFile()
        {
            // If nothing was kept in this pass, the list file is left as it is, so flags are not
            // all reset to "0".
            if (backupFileList.Count == 0 && backupBookList.Count == 0)
            {
                return;
            }
            using (StreamWriter outputFilestream = new StreamWriter(backupFileListFilePath, false, System.Text.Encoding.UTF8))
            {
                foreach (string file in backupFileInfoMap.Keys)
                {
                    // ArrayList.Contains is a linear search, so this loop costs keys times list
                    // length.
                    if (backupFileList.Contains(file) || backupBookList.Contains(file))
                    {
                        string getLine = file + "\t" + backupFileInfoMap[file];
                        outputFilestream.WriteLine(getLine);
                    }
                    else  //清空备份过但此次未备份的文件标记位
                    {
                        // The record needs at least five fields; the MD5 is kept and only the flag
                        // becomes "0".
                        string[] backupInfoArray = backupFileInfoMap[file].Split('\t');
                        string getLine = file + "\t" + backupInfoArray[0] + "\t" + backupInfoArray[1] + "\t" + backupInfoArray[2] + "\t" + backupInfoArray[3] + "\t" + backupInfoArray[4] + "\t0";
                        outputFilestream.WriteLine(getLine);
                    }
                }
            }
        }


        /// <summary>
        /// Rewrites every record as it stands, flags untouched; an empty map gives an empty file.
        /// </summary>
        public void updateBackupListFile()
        {
            using (StreamWriter outputFilestream = new StreamWriter(backupFileListFilePath, false, System.Text.Encoding.UTF8))
            {
                foreach (string file in backupFileInfoMap.Keys)
                {
                    string getLine = file + "\t" + backupFileInfoMap[file];
                    outputFilestream.WriteLine(getLine);
                }
            }
        }
        

        public void deleteFileFolder(string folder)
        {
            // The result is indexed by the FileUtil list-type constants; entries are appended to
            // folder to form full paths.
            ArrayList[] searchList = FileUtil.searchBaseSubFolderFile(folder);

            //递归删除文件、文件夹
            foreach (string file in searchList[FileUtil.LIST_TYPE_FILE])
            {
                // The first character is dropped and separators become '/', so a path under Books/
                // can be compared with the stored names.
                string checkFile = file.Substring(1).Replace(System.IO.Path.DirectorySeparatorChar, '/');

                //backup删除的备份文件没有出现在backupList.txt中但实际依然存在需要删除
                if (checkFile.StartsWith("Books/"))
                {
                    // For example "Books/a/b.zip" is checked as "a/b.zip" against backupBookList.
                    checkFile = checkFile.Substring("Books/".Length);
                    if (!(backupBookList.Contains(checkFile)))
                    {
                        FileUtil.deleteFile(folder + file);
                    }

                }
                else if (checkFile.StartsWith("UserData/"))
                {
                    checkFile = checkFile.Substring("UserData/".Length);
                    if (!(backupFileList.Contains(checkFile)))
                    {
                        // Files outside Books/ and UserData/ are never deleted here.
                        FileUtil.deleteFile(folder + file);
                    }
                }
            }
            //删除文件、文件夹后不存在的文件夹归入需要删除列表
            for (int i = searchList[FileUtil.LIST_TYPE_FOLDER].Count - 1; i >= 0; i--)
            {
                string delFolder = (string)searchList[FileUtil.LIST_TYPE_FOLDER][i];
                if (!(FileUtil.isExistFileFolder(folder + delFolder)))
                {
                    FileUtil.deleteFolder(folder + delFolder);
                }
            }
        }

    }
}
