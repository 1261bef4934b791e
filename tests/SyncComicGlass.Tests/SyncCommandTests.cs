/*
 * Runs SyncComicGlass.exe as its own process over a backup folder and a sync folder, then checks
 * which copy of each file wins, what the INI records and the exit code. setUp writes cgbackup.ini
 * with a chosen backup date, plus the program's INI with a recorded DATE_LOW of 100, so a backup
 * dated 200 is newer and one dated 50 is older. The exit codes seen are 0 when nothing is done, 1
 * after a sync, 2 after a backup copy and 255 on errors. readingStatus, history and jpeg build the
 * file contents that the merge rules compare.
 */
using System.IO;
using Xunit;

namespace SyncComicGlass.Tests
{
	/// <summary>
	/// SyncComicGlass.exe run under mono in a folder of its own, on a backup folder and a sync folder.
	/// </summary>
	public class SyncCommandTests
	{
		/// <summary>
		/// Working folder of each run. The program reads SyncComicGlass.ini here, writes it on a
		/// first run and rewrites it after a sync.
		/// </summary>
		private readonly string dir = TestUtil.NewProgramFolder();

		private readonly string backup = TestUtil.NewFolder();

		/// <summary>
		/// SYNC_FOLDER. For each kind of file, the tests put different contents here and in backup.
		/// </summary>
		private readonly string sync = TestUtil.NewFolder();

		/// <summary>
		/// The INI's last sync is DATE_LOW=100; the backup's date is given.
		/// </summary>
		private void setUp(int backupDateLow, string syncIniLines)
		{
			// cgbackup.ini with only the date keys is refused in the first-run test. This one also
			// has NAME and DEVICE.
			TestUtil.Write(Path.Combine(backup, "cgbackup.ini"), "[BACKUP]\nNAME=test\nDATE_LOW=" + backupDateLow + "\nDATE_HEIGH=0\nDEVICE=dev1\n");
			// syncIniLines goes last, so each line in it must end with a newline.
			TestUtil.Write(Path.Combine(dir, "SyncComicGlass.ini"), "[SYNC]\nBACKUP_FOLDER=" + backup + "\nSYNC_FOLDER=" + sync + "\nDATE_LOW=100\nDATE_HEIGH=0\n" + syncIniLines);
		}

		private int run(string args, out string output)
		{
			return TestUtil.Run(dir, "SyncComicGlass.exe", args, out output);
		}

		private string read(string folder, string path)
		{
			return File.ReadAllText(Path.Combine(folder, path));
		}

		private void write(string folder, string path, string text)
		{
			TestUtil.Write(Path.Combine(folder, path), text);
		}

		private static string readingStatus(int page)
		{
			// The first integer is the current page. Of two statuses, the merge keeps the one with
			// the larger page.
			return TestUtil.Plist("<array><integer>" + page + "</integer><false/><integer>20</integer></array>");
		}

		private static string history(string bookFileName)
		{
			// A history naming one book. Below, book2.zip wins over book1.zip.
			return TestUtil.Plist("<array><string>" + bookFileName + "</string></array>");
		}

		/// <summary>
		/// Just the JPEG header that carries the size: SOI, then SOF0 with height and width.
		/// </summary>
		private static byte[] jpeg(int width, int height, int padding)
		{
			// Zero padding after the 11-byte header changes only the file size, which the FILESIZE
			// method compares.
			byte[] data = new byte[11 + padding];
			// Height and width follow as big-endian 16-bit values. For example, 400 is 0x01, 0x90.
			byte[] header = { 0xFF, 0xD8, 0xFF, 0xC0, 0x00, 0x11, 0x08, (byte)(height >> 8), (byte)height, (byte)(width >> 8), (byte)width };
			header.CopyTo(data, 0);
			return data;
		}

		[Fact]
		public void FirstRunWritesTheIniWithDefaultsAndBadSettingsAreRefused()
		{
			string output;
			// With no INI, the program writes one with defaults and exits 255, asking for it to be
			// set up.
			Assert.Equal(255, run("", out output));
			Assert.Contains("SyncComicGlass.iniを設定してください。", output);
			string ini = read(dir, "SyncComicGlass.ini");
			Assert.Contains("BACKUP_FOLDER=", ini);
			Assert.Contains("EXEC_SYNC_FLAG_HISTORY=1", ini);
			Assert.Contains("SYNC_THUMBNAIL_METHOD=ASPECTRATIO", ini);

			// A SYNC_FOLDER that does not exist is refused.
			write(dir, "SyncComicGlass.ini", "[SYNC]\nBACKUP_FOLDER=" + backup + "\nSYNC_FOLDER=" + Path.Combine(sync, "none") + "\n");
			Assert.Equal(255, run("", out output));
			Assert.Contains("SYNC_FOLDERを正しく設定してください。", output);

			write(dir, "SyncComicGlass.ini", "[SYNC]\nBACKUP_FOLDER=" + backup + "\nSYNC_FOLDER=" + sync + "\n");
			// A cgbackup.ini with only the date keys is refused.
			write(backup, "cgbackup.ini", "[BACKUP]\nDATE_LOW=500\nDATE_HEIGH=0\n");
			Assert.Equal(255, run("", out output));
			Assert.Contains("cgbackup.iniが不正です。", output);
		}

		[Fact]
		public void NewerBackupIsSyncedByKindAndRecordedThenNothingIsDoneUntilTheNextBackup()
		{
			// Bookmarks are switched off and the other kinds are left at their defaults. Backup
			// date 200 is newer than the recorded 100, so a sync runs.
			setUp(200, "EXEC_SYNC_FLAG_BOOKMARK=0\n");
			// A book on only one side is copied to the other.
			write(backup, "Books/a.zip", "backup book");
			write(sync, "Books/b.zip", "sync book");
			write(backup, "Books/a.cgsz", readingStatus(5));
			write(sync, "Books/a.cgsz", readingStatus(9));
			write(backup, "UserData/f/.history.cgs", history("book2.zip"));
			write(backup, "UserData/f/.thumbs.dat", "backup thumbs");
			write(sync, "UserData/f/.history.cgs", history("book1.zip"));
			write(sync, "UserData/f/.thumbs.dat", "sync thumbs");
			write(backup, "UserData/other.txt", "backup other");
			write(sync, "UserData/other.txt", "sync other");
			write(backup, "Books/bookmark.cgs", "1");
			write(sync, "Books/bookmark.cgs", "2");
			// booksettings.cgs exists only in backup and booksettings.dict only in sync.
			write(backup, "Books/d/booksettings.cgs", "old");
			write(sync, "Books/d/booksettings.dict", "new");

			string output;
			// Exit code 1 reports that a sync ran.
			Assert.Equal(1, run("", out output));
			Assert.Equal("backup book", read(sync, "Books/a.zip"));
			Assert.Equal("sync book", read(backup, "Books/b.zip"));
			// the larger current page wins
			Assert.Equal(readingStatus(9), read(backup, "Books/a.cgsz"));
			// the later book name wins and takes its folder thumbs along
			Assert.Equal(history("book2.zip"), read(sync, "UserData/f/.history.cgs"));
			Assert.Equal("backup thumbs", read(sync, "UserData/f/.thumbs.dat"));
			Assert.Equal("backup other", read(sync, "UserData/other.txt"));
			// a kind switched off is deleted on both sides
			Assert.False(File.Exists(Path.Combine(backup, "Books/bookmark.cgs")));
			Assert.False(File.Exists(Path.Combine(sync, "Books/bookmark.cgs")));
			// the old book settings give way to the dictionary
			Assert.False(File.Exists(Path.Combine(backup, "Books/d/booksettings.cgs")));
			Assert.False(File.Exists(Path.Combine(sync, "Books/d/booksettings.cgs")));
			Assert.Equal("new", read(backup, "Books/d/booksettings.dict"));
			string ini = read(dir, "SyncComicGlass.ini");
			// The backup's date replaces DATE_LOW, and dev1 gets a name entry that defaults to its
			// id.
			Assert.Contains("DATE_LOW=200", ini);
			Assert.Contains("DEVICE_NAME_dev1=dev1", ini);
			Assert.Contains("データ同期処理終了[プロセス終了]", output);

			write(sync, "UserData/other.txt", "changed in sync");
			// The backup date is the one already recorded, so the run exits 0 and neither side
			// changes, not even a file edited in sync.
			Assert.Equal(0, run("", out output));
			Assert.Equal("changed in sync", read(sync, "UserData/other.txt"));
			Assert.Equal("backup other", read(backup, "UserData/other.txt"));
		}

		[Fact]
		public void DifferingThumbnailsFollowTheThumbnailMethod()
		{
			// ASPECTRATIO: height over width nearest 4:3 wins (300x400 over 400x300)
			setUp(200, "");
			// Worked example: backup's 400 wide by 300 high gives 300/400 = 0.75, while sync's 300
			// by 400 gives 400/300 ≈ 1.33, exactly 4:3, so sync's copy goes to backup.
			File.WriteAllBytes(Path.Combine(backup, "thumbnail_1x.jpg"), jpeg(400, 300, 0));
			File.WriteAllBytes(Path.Combine(sync, "thumbnail_1x.jpg"), jpeg(300, 400, 0));
			string output;
			Assert.Equal(1, run("", out output));
			Assert.Equal(jpeg(300, 400, 0), File.ReadAllBytes(Path.Combine(backup, "thumbnail_1x.jpg")));

			// FILESIZE: the larger file wins
			setUp(300, "SYNC_THUMBNAIL_METHOD=FILESIZE\n");
			// After the first run both sides hold the 11-byte 300x400 file. Backup's new file is
			// 21 bytes, so it goes to sync even though its aspect ratio would lose.
			File.WriteAllBytes(Path.Combine(backup, "thumbnail_1x.jpg"), jpeg(400, 300, 10));
			Assert.Equal(1, run("", out output));
			Assert.Equal(jpeg(400, 300, 10), File.ReadAllBytes(Path.Combine(sync, "thumbnail_1x.jpg")));
		}

		[Fact]
		public void BackupCopyMakesTheSyncFolderACopyOfTheBackup()
		{
			setUp(200, "");
			write(backup, "Books/a.zip", "backup book");
			// Files and folders found only in sync are deleted, not copied to backup.
			write(sync, "Books/only.zip", "sync book");
			write(sync, "Books/onlySync/sub/x.txt", "x");
			// the reading status rule would take SYNC's later page; here BACKUP still wins
			write(backup, "Books/a.cgsz", readingStatus(5));
			write(sync, "Books/a.cgsz", readingStatus(9));

			string output;
			// Exit code 2 reports a backup copy.
			Assert.Equal(2, run("-m backupcopy", out output));
			Assert.Equal("backup book", read(sync, "Books/a.zip"));
			Assert.Equal(readingStatus(5), read(sync, "Books/a.cgsz"));
			Assert.Equal(readingStatus(5), read(backup, "Books/a.cgsz"));
			Assert.False(File.Exists(Path.Combine(sync, "Books/only.zip")));
			Assert.False(Directory.Exists(Path.Combine(sync, "Books/onlySync")));
			Assert.False(File.Exists(Path.Combine(backup, "Books/only.zip")));
		}

		[Fact]
		public void ForcedSyncRunsOnAnOldBackupAndDropsResident()
		{
			// Backup date 50 is older than the recorded 100, so only the forced mode syncs it.
			setUp(50, "");
			write(backup, "Books/a.zip", "backup book");

			string output;
			// -r is dropped with a notice, so the run ends after one pass instead of staying
			// resident.
			Assert.Equal(1, run("-m syncforced -r", out output));
			Assert.Contains("強制バックアップを指定しているため、-r指定は無視します。", output);
			Assert.Equal("backup book", read(sync, "Books/a.zip"));
		}

		[Fact]
		public void ResidentRunEndsWhenTheWatchedProcessIsGone()
		{
			setUp(200, "");
			write(backup, "Books/a.zip", "backup book");

			string output;
			// 1000 ms is the smallest interval accepted. The sync still happens, then the missing
			// watched process ends the run with 255.
			Assert.Equal(255, run("-r -l 1000 -p NoSuchProcessForSyncComicGlass", out output));
			Assert.Contains("データ同期処理プロセス常駐[1000ms間隔実行]", output);
			Assert.Contains("データ同期処理終了", output);
			Assert.Contains("[NoSuchProcessForSyncComicGlass]プロセスが起動していないため処理を終了します。", output);
			Assert.Equal("backup book", read(sync, "Books/a.zip"));
		}

		[Fact]
		public void OptionMistakesEndWithAParameterError()
		{
			// Each pair is the arguments and the expected message: an unknown mode, -l below 1000
			// or not a number, a repeated -r, and -p without a name.
			string[][] cases =
			{
				new[] { "-m other", "パラメタエラー[-m other]" },
				new[] { "-l 999", "パラメタエラー[-l 999](1000以上を指定)" },
				new[] { "-l abc", "パラメタエラー[-l abc](1000以上を指定)" },
				new[] { "-r -l 2000 -r", "パラメタエラー[重複指定 -r]" },
				new[] { "-r -p", "パラメタエラー[-p]" },
			};
			foreach (string[] mistake in cases)
			{
				string output;
				Assert.Equal(255, run(mistake[0], out output));
				Assert.Contains(mistake[1], output);
			}
			// Parameter errors end the run before any INI is written, unlike the first-run case.
			Assert.False(File.Exists(Path.Combine(dir, "SyncComicGlass.ini")));
		}
	}
}
