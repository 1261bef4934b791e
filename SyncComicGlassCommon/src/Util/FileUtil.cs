/*
 * Static helpers for the sync code's file work: recursive listing of files and folders as relative
 * paths, set-style comparison of two path lists, path splitting, creating, copying and deleting, a
 * byte comparison of two files, and an MD5 string. The listings feed getOnlyFiles and
 * getExistFiles, which match paths by exact string equality, so both lists must be built the same
 * way. No method keeps state between calls.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

#endregion

namespace SyncComicGlass.Util
{
	/// <summary>
	/// ファイル・フォルダ操作の共通処理。
	/// 一覧のパスは基準フォルダからの相対パスで、先頭に区切り文字が付く("/Books/a.zip")。
	/// </summary>
	public class FileUtil
	{
		/// <summary>
		/// Index of the file list in the two-element array from searchBaseSubFolderFile;
		/// LIST_TYPE_FOLDER is the index of the folder list.
		/// </summary>
		public const int LIST_TYPE_FILE = 0;

		public const int LIST_TYPE_FOLDER = 1;

		private static readonly char[] SEPARATORS = { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };

		/// <summary>
		/// 配下の全ファイルと全フォルダを取得する(フォルダは親が子より先、フォルダがなければ空)
		/// </summary>
		public static ArrayList[] searchBaseSubFolderFile(string folder)
		{
			ArrayList[] list = new ArrayList[] { new ArrayList(), new ArrayList() };
			if (Directory.Exists(folder))
			{
				// Starting from an empty relative part makes each listed path begin with the
				// platform separator: a base holding Books with a.zip gives folder "\Books" and
				// file "\Books\a.zip".
				searchSubFolderFile(folder, "", list);
			}
			return list;
		}

		private static void searchSubFolderFile(string baseFolder, string subFolder, ArrayList[] list)
		{
			// Files of a folder are added before its subfolders are walked; baseFolder + subFolder
			// joins correctly only because subFolder is either empty or starts with a separator.
			foreach (string file in Directory.GetFiles(baseFolder + subFolder))
			{
				list[LIST_TYPE_FILE].Add(subFolder + Path.DirectorySeparatorChar + Path.GetFileName(file));
			}
			foreach (string folder in Directory.GetDirectories(baseFolder + subFolder))
			{
				string path = subFolder + Path.DirectorySeparatorChar + Path.GetFileName(folder);
				// Adding before recursing puts a parent ahead of its children, e.g. "\Books"
				// before "\Books\Vol1", so creating folders in list order never meets a missing
				// parent.
				list[LIST_TYPE_FOLDER].Add(path);
				searchSubFolderFile(baseFolder, path, list);
			}
		}

		/// <summary>
		/// 直下のフォルダを取得する
		/// </summary>
		public static ArrayList searchBaseFolder(string folder)
		{
			ArrayList list = new ArrayList();
			foreach (string subFolder in Directory.GetDirectories(folder))
			{
				// Only one level is listed, with the same leading separator as the recursive
				// listing so the results compare with it.
				list.Add(Path.DirectorySeparatorChar + Path.GetFileName(subFolder));
			}
			return list;
		}

		/// <summary>
		/// listにだけ存在するパスを取得する
		/// </summary>
		public static ArrayList getOnlyFiles(ArrayList list, ArrayList compareList)
		{
			return selectFiles(list, compareList, false);
		}

		/// <summary>
		/// 両方に存在するパスを取得する
		/// </summary>
		public static ArrayList getExistFiles(ArrayList list, ArrayList compareList)
		{
			return selectFiles(list, compareList, true);
		}

		/// <summary>
		/// compareListにある(exist=true)/ない(exist=false)listのパスを取得する
		/// </summary>
		private static ArrayList selectFiles(ArrayList list, ArrayList compareList, bool exist)
		{
			// The set makes each lookup constant time instead of a scan of compareList; elements
			// compare with their own Equals, which for strings is exact and case-sensitive, and
			// duplicates in list are all kept.
			HashSet<object> compareSet = new HashSet<object>(compareList.ToArray());
			ArrayList files = new ArrayList();
			foreach (object path in list)
			{
				// One loop serves both callers: an item is kept when its presence in compareList
				// equals the requested flag.
				if (compareSet.Contains(path) == exist)
				{
					files.Add(path);
				}
			}
			return files;
		}

		public static string getFileName(string path)
		{
			// Both separator kinds count; with none, LastIndexOfAny gives -1 and Substring(0)
			// returns the whole string, while "\Books\a.zip" gives "a.zip".
			return path.Substring(path.LastIndexOfAny(SEPARATORS) + 1);
		}

		/// <summary>
		/// フォルダ部分を取得する(末尾に区切り文字なし、"/a.zip"は"")
		/// </summary>
		public static string getFolder(string path)
		{
			int index = path.LastIndexOfAny(SEPARATORS);
			// "\Books\a.zip" gives "\Books", and a bare "a.zip" with no separator also gives "".
			return index < 0 ? "" : path.Substring(0, index);
		}

		public static bool isFile(string path)
		{
			return File.Exists(path);
		}

		public static bool isFolder(string path)
		{
			return Directory.Exists(path);
		}

		/// <summary>
		/// フォルダ配下にファイルが1つでもあるか
		/// </summary>
		public static bool isExistFileFolder(string folder)
		{
			// Files are searched through all nested folders, so a tree of empty subfolders counts
			// as having no file; a missing folder gives false rather than an exception.
			return Directory.Exists(folder) && Directory.GetFiles(folder, "*", SearchOption.AllDirectories).Length > 0;
		}

		public static void createFile(string path)
		{
			// File.Create returns an open stream; closing it at once leaves an empty file with no
			// handle held.
			File.Create(path).Close();
		}

		public static void createFolder(string path)
		{
			Directory.CreateDirectory(path);
		}

		/// <summary>
		/// ファイルを上書きコピーする(コピー先フォルダがなければ作成)
		/// </summary>
		public static void copyFile(string fromPath, string toPath)
		{
			// The destination folder is created first because File.Copy does not create folders;
			// CreateDirectory does nothing when the folder already exists.
			createFolder(getFolder(toPath));
			File.Copy(fromPath, toPath, true);
		}

		public static bool deleteFile(string path)
		{
			if (!File.Exists(path))
			{
				return false;
			}
			File.Delete(path);
			// Returns true only if the file is gone after deletion, and false without trying when
			// it did not exist.
			return !File.Exists(path);
		}

		public static bool deleteFolder(string path)
		{
			if (!Directory.Exists(path))
			{
				return false;
			}
			// The recursive flag removes the contents too; without it a non-empty folder would
			// throw.
			Directory.Delete(path, true);
			return !Directory.Exists(path);
		}

		/// <summary>
		/// 内容が同じならtrue
		/// </summary>
		public static bool compareFile(string path1, string path2)
		{
			// Different sizes decide at once without opening either file; equal sizes fall through
			// to a chunked byte comparison.
			if (getFileSize(path1) != getFileSize(path2))
			{
				return false;
			}
			using (FileStream stream1 = File.OpenRead(path1), stream2 = File.OpenRead(path2))
			{
				byte[] buffer1 = new byte[65536];
				byte[] buffer2 = new byte[65536];
				int length;
				while ((length = stream1.Read(buffer1, 0, buffer1.Length)) > 0)
				{
					// Each chunk read from the first file is matched by a read of the same length
					// from the second; a shorter read counts as a difference.
					if (stream2.Read(buffer2, 0, length) != length)
					{
						return false;
					}
					for (int i = 0; i < length; i++)
					{
						if (buffer1[i] != buffer2[i])
						{
							return false;
						}
					}
				}
			}
			return true;
		}

		/// <summary>
		/// path1が大きければ正、小さければ負、同じなら0
		/// </summary>
		public static int compareFileSize(string path1, string path2)
		{
			// Uses long.CompareTo, so the sign follows the size difference; 10 bytes against 20
			// bytes gives a negative value.
			return getFileSize(path1).CompareTo(getFileSize(path2));
		}

		public static long getFileSize(string path)
		{
			return new FileInfo(path).Length;
		}

		/// <summary>
		/// 拡張子・ファイル名で終わるか(大文字小文字は区別しない)
		/// </summary>
		public static bool checkTargetFile(string filepath, string ending)
		{
			// A plain suffix test, so ".zip" matches "A.ZIP" and also any name that merely ends in
			// those characters.
			return filepath.EndsWith(ending, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// INIファイルの読み書きで共通の文字コード
		/// </summary>
		public static Encoding getTxtFileEncoding()
		{
			// Encoding.Default is the process's default encoding; every INI reader and writer
			// takes it from here so they agree.
			return Encoding.Default;
		}

		/// <summary>
		/// ファイルのMD5(小文字16進)、ファイルがなければ"00"
		/// </summary>
		public static string getPlistFileMD5(string path)
		{
			if (!isFile(path))
			{
				return "00";
			}
			using (MD5 md5 = MD5.Create())
			using (FileStream stream = File.OpenRead(path))
			{
				// BitConverter writes bytes as "AB-CD-..."; removing the dashes and lowering gives
				// 32 hex digits, so the "00" above can never equal a real hash.
				return BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", "").ToLower();
			}
		}
	}
}
