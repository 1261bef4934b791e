/*
 * Exercises the plist readers and IniFileUtil directly under xUnit, each test working in its own
 * temporary folder. The first test writes small plist bodies, parses them with XMLUtil into a
 * reader object and checks what analyze derives; the second points IniFileUtil at a test INI and
 * checks defaults, section-aware reads and in-place rewrites.
 */
using System.IO;
using SyncComicGlass.Data;
using SyncComicGlass.Util;
using Xunit;

namespace SyncComicGlass.Tests
{
	/// <summary>
	/// The library's plist readers and INI reading and writing, called in process.
	/// </summary>
	public class CommonLibraryTests
	{
		/// <summary>
		/// xUnit builds a new class instance for each test, so each test gets a fresh folder.
		/// </summary>
		private readonly string folder = TestUtil.NewFolder();

		private T readPlist<T>(T info, string body) where T : IComicGlassInformation
		{
			// Every call overwrites the same file, so each reader sees only the body it was given.
			string path = Path.Combine(folder, "test.plist");
			File.WriteAllText(path, TestUtil.Plist(body));
			XMLUtil.readXMLData(path, info);
			return info;
		}

		private ComicGlassBookReadingInforation reading(string body)
		{
			ComicGlassBookReadingInforation info = readPlist(new ComicGlassBookReadingInforation(), "<array>" + body + "</array>");
			// analyze must run after parsing and before any getter is asserted.
			info.analyze();
			return info;
		}

		[Fact]
		public void PlistReadersGiveReadingStateBookNameAndSettings()
		{
			// With 20 as the third value, a first value of 0 is expected to read as unread and 18
			// as reading; 19 with a true flag is expected to read as complete.
			Assert.Equal(ComicGlassBookReadingInforation.READ_STATUS_UNREAD, reading("<integer>0</integer><false/><integer>20</integer>").getReadStatus());
			Assert.Equal(ComicGlassBookReadingInforation.READ_STATUS_READING, reading("<integer>18</integer><false/><integer>20</integer>").getReadStatus());
			ComicGlassBookReadingInforation last = reading("<integer>19</integer><true/><integer>20</integer>");
			Assert.Equal(ComicGlassBookReadingInforation.READ_STATUS_READ_COMPLETE, last.getReadStatus());
			Assert.True(last.getCurrentStatus());
			// the page before the last counts as read only in exit mode
			ComicGlassBookReadingInforation exitMode = reading("<integer>18</integer><false/><integer>20</integer><string>p/18.jpg</string><true/>");
			Assert.Equal(ComicGlassBookReadingInforation.READ_STATUS_READ_COMPLETE, exitMode.getReadStatus());
			Assert.Equal("p/18.jpg", exitMode.getCurrentPagePath());
			Assert.Equal(ComicGlassBookReadingInforation.READ_STATUS_READING, reading("<integer>18</integer><false/><integer>20</integer><string>p/18.jpg</string><false/>").getReadStatus());

			ComicGlassHistoryInformation history = readPlist(new ComicGlassHistoryInformation(), "<array><string>Books/a.zip</string><integer>3</integer></array>");
			history.analyze();
			Assert.Equal("Books/a.zip", history.getBookFileName());

			string settings = "<dict>";
			foreach (int value in new[] { 1, 0, 1, 0, 1, 6, 5, 1, 3, 2 })
			{
				// Each key uses the string's current length, so keys differ and carry no meaning;
				// the asserts then show values are taken by position: the first 1, the sixth 6,
				// the tenth 2.
				settings += "<key>k" + settings.Length + "</key><integer>" + value + "</integer>";
			}
			ComicGlassBookSettingInformation setting = readPlist(new ComicGlassBookSettingInformation(), settings + "</dict>");
			setting.analyze();
			Assert.Equal(1, setting.getPageDirection());
			Assert.Equal(6, setting.getImageFilter());
			Assert.Equal(2, setting.getTrimmingPdf());
			// The item functions turn stored codes into display labels.
			Assert.Equal("左へ", ComicGlassBookSettingInformation.getPageDirectionItem(setting.getPageDirection()));
			Assert.Equal("自動コントラスト補正", ComicGlassBookSettingInformation.getImageFilterItem(setting.getImageFilter()));
			Assert.Equal("15%", ComicGlassBookSettingInformation.getInnerMarginItem(setting.getInnerMargin()));
			Assert.Equal("なめらか", ComicGlassBookSettingInformation.getOptimizePdfItem(setting.getOptimizePdf()));
			// A reader never given data gives "-" for its trimming label.
			Assert.Equal("-", ComicGlassBookSettingInformation.getTrimmingPdfItem(new ComicGlassBookSettingInformation().getTrimmingPdf()));
		}

		[Fact]
		public void IniFilesAreReadBySectionAndRewrittenInPlace()
		{
			// Points the static INI path at the test folder; it stays changed for any later code
			// in this process.
			IniFileUtil.SYNC_INI_NAME = Path.Combine(folder, "SyncComicGlass.ini");

			// no file: every read gives its default
			Assert.Equal(1000u, IniFileUtil.readIniSyncComicGlassLoopSleepTime());
			Assert.Equal(49732u, IniFileUtil.readIniSyncComicGlassServerReceivePort());
			Assert.Equal("ASPECTRATIO", IniFileUtil.readIniSyncComicGlassSyncThumbnailMethod());
			// With no file the key list is a single empty string, not an empty array.
			Assert.Equal(new[] { "" }, IniFileUtil.readIniSyncComicGlassKeys());

			// The sample holds a comment line, a value containing '=', blank values, spaces around
			// '=', and a second section holding DATE_LOW.
			File.WriteAllText(IniFileUtil.SYNC_INI_NAME, "; comment\n[SYNC]\nSYNC_FOLDER=/a=b\nBACKUP_FOLDER=\n  LOOP_SLEEP_TIME = 3000\nEXEC_SYNC_FLAG_ETC=\n[OTHER]\nDATE_LOW=9\n");
			// False here because the file already exists; it leaves the file as written.
			Assert.False(IniFileUtil.createIniSyncComicGlass());
			Assert.Equal("/a=b", IniFileUtil.readIniSyncComicGlassSyncFolder());
			Assert.Equal("", IniFileUtil.readIniSyncComicGlassBackupFolder());
			Assert.Equal(3000u, IniFileUtil.readIniSyncComicGlassLoopSleepTime());
			// a blank number gives its default
			Assert.Equal(1u, IniFileUtil.readIniSyncComicGlassExecSyncEtc());
			// a key of another section is not seen
			Assert.Equal(0u, IniFileUtil.readIniSyncComicGlassDateLow());

			IniFileUtil.writeIniSyncComicGlassSyncFolder("/new");
			IniFileUtil.writeIniSyncComicGlassDeviceName("dev1", "iPad");
			IniFileUtil.writeIniSyncComicGlassServerUdpActive(1);
			string[] lines = File.ReadAllLines(IniFileUtil.SYNC_INI_NAME);
			// Writes replace only the value of an existing line, append a new key at the end of
			// its section before the next header, and add a missing section at the end of the
			// file; other lines keep their spacing.
			Assert.Equal(new[] { "; comment", "[SYNC]", "SYNC_FOLDER=/new", "BACKUP_FOLDER=", "LOOP_SLEEP_TIME = 3000", "EXEC_SYNC_FLAG_ETC=", "DEVICE_NAME_dev1=iPad", "[OTHER]", "DATE_LOW=9", "[SERVER]", "SERVER_UDP_ACTIVE=1" }, lines);
			// Keys come back in file order, trimmed, and from the SYNC section only.
			Assert.Equal(new[] { "SYNC_FOLDER", "BACKUP_FOLDER", "LOOP_SLEEP_TIME", "EXEC_SYNC_FLAG_ETC", "DEVICE_NAME_dev1" }, IniFileUtil.readIniSyncComicGlassKeys());
			Assert.Equal("iPad", IniFileUtil.readIniSyncComicGlassDeviceName("dev1"));

			Assert.True(IniFileUtil.createIniBackup(folder));
			// The second call gives false once the backup INI already exists.
			Assert.False(IniFileUtil.createIniBackup(folder));
			IniFileUtil.writeIniBackupComicGlassDevice(folder, "dev1");
			Assert.Equal("dev1", IniFileUtil.readIniBackupComicGlassDevice(folder));
			// A key never written reads as 0.
			Assert.Equal(0u, IniFileUtil.readIniBackupComicGlassDateHeigh(folder));
		}
	}
}
