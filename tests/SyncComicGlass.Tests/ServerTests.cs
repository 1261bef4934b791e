/*
 * Runs SyncComicGlassServer.exe as its own process for each test and plays the device over TCP,
 * checking each answer line and then the files and INI the server leaves in the backup folder.
 * Each test instance gets its own program folder, backup folder and three loopback ports from the
 * field initializers. writeIni builds the INI, start launches the server and waits for its start
 * message, and DeviceClient opens the sessions, usually through connect. Dispose kills the server
 * when xUnit disposes the instance.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Xunit;

namespace SyncComicGlass.Tests
{
	/// <summary>
	/// SyncComicGlassServer.exe started under mono on free loopback ports, the device played over TCP.
	/// </summary>
	public class ServerTests : IDisposable
	{
		/// <summary>
		/// The server runs with this folder as its working folder, so writeIni puts
		/// SyncComicGlass.ini here.
		/// </summary>
		private readonly string dir = TestUtil.NewProgramFolder();

		/// <summary>
		/// Written as BACKUP_FOLDER. The tests read the stored files and cgbackup.ini back from
		/// here.
		/// </summary>
		private readonly string backup = TestUtil.NewFolder();

		/// <summary>
		/// FreePort binds port 0, reads the port it was given and stops at once, so the server can
		/// bind that port for SERVER_RECEIVE_PORT.
		/// </summary>
		private readonly int receivePort = TestUtil.FreePort();

		private readonly int shutdownPort = TestUtil.FreePort();

		/// <summary>
		/// Only the test that sets SERVER_SYNC_BACKUP_ACTIVE=1 connects to this port.
		/// </summary>
		private readonly int syncBackupPort = TestUtil.FreePort();

		/// <summary>
		/// Stays null until start runs. Dispose checks for that.
		/// </summary>
		private ProgramProcess server;

		private void writeIni(string serverLines, string syncLines)
		{
			// syncLines and serverLines are appended as they are, so each must end in a newline to
			// keep the next key on its own line.
			TestUtil.Write(Path.Combine(dir, "SyncComicGlass.ini"), "[SYNC]\nBACKUP_FOLDER=" + backup + "\n" + syncLines
				+ "[SERVER]\nSERVER_RECEIVE_PORT=" + receivePort + "\nSERVER_SHUTDOWN_PORT=" + shutdownPort + "\nSERVER_SYNC_BACKUP_PORT=" + syncBackupPort + "\n" + serverLines);
		}

		private ProgramProcess start(string serverLines, string syncLines = "", string args = "-m start")
		{
			writeIni(serverLines, syncLines);
			// Assigned before the wait, so Dispose still kills the process if the start message
			// never shows.
			server = new ProgramProcess(dir, "SyncComicGlassServer.exe", args);
			// Blocks until the start message is printed, so the ports are listening before any
			// client connects. After the WaitUntil limit it fails and shows the output so far.
			server.WaitFor("サーバ起動");
			return server;
		}

		/// <summary>
		/// Returns the client only after a WELCOME answer. Tests that expect a refused SELECT build
		/// their DeviceClient directly.
		/// </summary>
		private DeviceClient connect(int port, string select)
		{
			DeviceClient device = new DeviceClient(port);
			device.Hello();
			Assert.Equal("WELCOME", device.Ask(select));
			return device;
		}

		public void Dispose()
		{
			if (server != null)
			{
				server.Dispose();
			}
		}

		[Fact]
		public void BackupSessionStoresTheFilesAndCommitDatesTheBackup()
		{
			// The book flag is on so that the PUTBOOK below is stored.
			start("SERVER_FILE_COMPARISON_MEDHOD=0\nSERVER_SYNC_FLAG_BOOK=1\n");
			using (DeviceClient device = new DeviceClient(receivePort))
			{
				device.Hello();
				// LIST gives one line for the server's own backup, then a lone "." to end the
				// list.
				Assert.Equal("00000000-0000-0000-0000-000000000000 FFFFFFFF-FFFF-FFFF-FFFF-FFFFFFFFFFFF 0 0 SyncComicGlass同期用バックアップサーバ", device.Ask("LIST"));
				Assert.Equal(".", device.ReadLine());
				Assert.Equal("WELCOME", device.Ask("SELECT/00000000-0000-0000-0000-000000000000 dev1 My iPad"));
				Assert.Equal("OK", device.Ask("MODE/BACKUP"));
				// PUTFILE files end up under UserData/ and PUTBOOK files under Books/, each
				// keeping its relative path.
				Assert.Equal("OK", device.Put("PUTFILE", "f/a.cgsz", Encoding.UTF8.GetBytes("status"), 1000));
				Assert.Equal("OK", device.Put("PUTBOOK", "f/a.zip", Encoding.UTF8.GetBytes("book data"), 1000));
				// The test expects COMMIT to date the backup: afterwards cgbackup.ini names dev1
				// and has a nonzero DATE_LOW.
				Assert.Equal("OK", device.Ask("COMMIT"));
				Assert.Equal("BYE", device.Ask("QUIT"));
			}
			// These checks come after the using block, whose Dispose waits for the server to close
			// its side, so the session's writes are finished.
			Assert.Equal("status", File.ReadAllText(Path.Combine(backup, "UserData/f/a.cgsz")));
			Assert.Equal("book data", File.ReadAllText(Path.Combine(backup, "Books/f/a.zip")));
			string ini = File.ReadAllText(Path.Combine(backup, "cgbackup.ini"));
			Assert.Contains("DEVICE=dev1", ini);
			Assert.Matches("DATE_LOW=[1-9][0-9]*", ini);
		}

		[Fact]
		public void RestoreSendsTheStoredFilesBackAndNothingOutsideTheBackup()
		{
			TestUtil.Write(Path.Combine(backup, "UserData/f/a.cgsz"), "status");
			TestUtil.Write(Path.Combine(backup, "Books/b.zip"), "book data");
			// A file in the program folder, outside the backup, that GETFILE must not reach
			// through "..".
			TestUtil.Write(Path.Combine(dir, "secret.txt"), "secret");
			start("SERVER_FILE_COMPARISON_MEDHOD=0\nSERVER_SYNC_FLAG_BOOK=1\n");
			using (DeviceClient device = connect(receivePort, "SELECT/x dev1 My iPad"))
			{
				// After WAIT, each list line starts with the size and a 0 and ends with the path
				// after a slash. Here the book line comes before the user-data line, then ".".
				Assert.Equal("WAIT", device.Ask("GETLIST"));
				string books = device.ReadLine();
				string userData = device.ReadLine();
				Assert.Equal(".", device.ReadLine());
				Assert.StartsWith("9 0 ", books);
				Assert.EndsWith(" /b.zip", books);
				Assert.StartsWith("6 0 ", userData);
				Assert.EndsWith(" /f/a.cgsz", userData);

				// GETFILE takes the path without its leading slash and answers OK with the size.
				// Exactly that many raw bytes follow, so they are read with ReadBytes, not
				// ReadLine.
				Assert.Equal("OK 6 0 0 0", device.Ask("GETFILE f/a.cgsz"));
				Assert.Equal("status", Encoding.UTF8.GetString(device.ReadBytes(6)));
				Assert.Equal("OK 9 0 0 0", device.Ask("GETFILE b.zip"));
				Assert.Equal("book data", Encoding.UTF8.GetString(device.ReadBytes(9)));
				// From Books/ or UserData/, two ".." steps reach the temp folder, and from there
				// the path goes into the program folder. The server answers as if the file did not
				// exist.
				Assert.Equal("ERROR/File not found.", device.Ask("GETFILE ../../" + Path.GetFileName(dir) + "/secret.txt"));
				Assert.Equal("ERROR/File not found.", device.Ask("GETFILE none.zip"));
				Assert.Equal("BYE", device.Ask("QUIT"));
			}
		}

		[Fact]
		public void DiffComparisonAnswersExistForUnchangedFilesAndKeepsTheBackupList()
		{
			// Method 1 compares each PUTFILE against the device's backup list. A repeat with the
			// same size and time is answered EXIST, and Put then sends no bytes.
			start("SERVER_FILE_COMPARISON_MEDHOD=1\n");
			byte[] data = Encoding.UTF8.GetBytes("status");
			using (DeviceClient device = connect(receivePort, "SELECT/x dev1 My iPad"))
			{
				Assert.Equal("OK", device.Put("PUTFILE", "a.cgsz", data, 1000));
				Assert.Equal("EXIST", device.Put("PUTFILE", "a.cgsz", data, 1000));
				Assert.Equal("OK", device.Ask("COMMIT"));
			}
			string list = File.ReadAllText(Path.Combine(backup, "backupList_dev1.txt"));
			// Tab-separated: path, size 6, 0, time 1000, 0, 32 hex digits, then 1.
			Assert.Matches("a\\.cgsz\t6\t0\t1000\t0\t[0-9a-f]{32}\t1", list);

			// next session: same size and time is still known
			using (DeviceClient device = connect(receivePort, "SELECT/x dev1 My iPad"))
			{
				Assert.Equal("EXIST", device.Put("PUTFILE", "a.cgsz", data, 1000));
				// Same size and bytes, but time 2000 no longer matches the list entry, so the
				// server asks for the file again.
				Assert.Equal("OK", device.Put("PUTFILE", "a.cgsz", data, 2000));
			}
		}

		[Fact]
		public void DeviceCheckLetsInOnlyNamedDevices()
		{
			// The device check is on, and only dev1 is named, through DEVICE_NAME_dev1 in [SYNC].
			start("SERVER_DEVICEID_CHECK=1\n", "DEVICE_NAME_dev1=iPad\n");
			using (DeviceClient device = new DeviceClient(receivePort))
			{
				device.Hello();
				Assert.Equal("ERROR/Is not allowed to connect.", device.Ask("SELECT/x unknown Phone"));
			}
			// A second session with the named device still gets WELCOME after the refusal.
			using (DeviceClient device = connect(receivePort, "SELECT/x dev1 iPad"))
			{
				Assert.Equal("BYE", device.Ask("QUIT"));
			}
		}

		[Fact]
		public void CompatibilityServerKeepsBackupFoldersUnderTheRoot()
		{
			string root = TestUtil.NewFolder();
			// A file from before the session that the session never sends. It is gone after
			// COMMIT.
			TestUtil.Write(Path.Combine(root, "bk1/UserData/old/gone.txt"), "old");
			start("SERVER_SYNC_BACKUP_ACTIVE=1\nSERVER_BACKUP_ROOT_FOLDER=" + root + "\n");
			// On the backup port, SELECT/bk1 works in the root's bk1 subfolder.
			using (DeviceClient device = connect(syncBackupPort, "SELECT/bk1 dev1 My Backup"))
			{
				// cgbackup.ini is already there right after SELECT, before any COMMIT.
				Assert.True(File.Exists(Path.Combine(root, "bk1/cgbackup.ini")));
				Assert.Equal("OK", device.Ask("MODE/BACKUP"));
				Assert.Equal("OK", device.Put("PUTFILE", "new.txt", Encoding.UTF8.GetBytes("new"), 1000));
				Assert.Equal("OK", device.Ask("COMMIT"));
			}
			Assert.Equal("new", File.ReadAllText(Path.Combine(root, "bk1/UserData/new.txt")));
			Assert.False(Directory.Exists(Path.Combine(root, "bk1/UserData/old")));

			using (DeviceClient device = new DeviceClient(syncBackupPort))
			{
				device.Hello();
				// LIST on this port gives the folder name, the device, two numbers and the name
				// given at SELECT.
				Assert.Matches("^bk1 dev1 [0-9]+ [0-9]+ My Backup$", device.Ask("LIST"));
				Assert.Equal(".", device.ReadLine());
			}
		}

		[Fact]
		public void StopEndsARunningServerAndFailsWithoutOne()
		{
			start("");
			string output;
			// A second process with -m stop runs in the same folder with the same INI. It ends the
			// running server and exits 0.
			Assert.Equal(0, TestUtil.Run(dir, "SyncComicGlassServer.exe", "-m stop", out output));
			Assert.Contains("サーバを停止しました。", output);
			Assert.True(server.Process.WaitForExit(10000));
			Assert.Equal(0, server.Process.ExitCode);

			// With no server left, -m stop exits 255.
			Assert.Equal(255, TestUtil.Run(dir, "SyncComicGlassServer.exe", "-m stop", out output));
			Assert.Contains("サーバを停止できませんでした。", output);
		}

		[Fact]
		public void UdpQueryIsAnsweredWithTheReceivePort()
		{
			// The INI sets no UDP ports. The test sends to 53178 and listens on 53179.
			start("SERVER_UDP_ACTIVE=1\n");
			using (UdpClient answer = new UdpClient(new IPEndPoint(IPAddress.Loopback, 53179)))
			using (UdpClient query = new UdpClient())
			{
				// Without this timeout, Receive would block for good if no answer came.
				answer.Client.ReceiveTimeout = 10000;
				query.Send(new byte[] { 1 }, 1, new IPEndPoint(IPAddress.Loopback, 53178));
				IPEndPoint from = null;
				string line = Encoding.UTF8.GetString(answer.Receive(ref from));
				// The answer is the protocol, the host name and the TCP receive port, ended by
				// CRLF.
				Assert.Equal("CGSYNC/1.0 " + Dns.GetHostName() + " " + receivePort + "\r\n", line);
			}
		}

		[Fact]
		public void ServerEndsWhenTheWatchedProcessIsGone()
		{
			// -p names a process that does not exist, so the server ends by itself with 255.
			start("", "", "-m start -p NoSuchProcessForSyncComicGlass");
			Assert.True(server.Process.WaitForExit(10000));
			Assert.Equal(255, server.Process.ExitCode);
			// Polled rather than read once, because the output may come in after the exit is seen.
			server.WaitFor("[NoSuchProcessForSyncComicGlass]プロセスが起動していないため処理を終了します。");
		}

		[Fact]
		public void MistakesAreRefused()
		{
			start("");
			using (DeviceClient device = connect(receivePort, "SELECT/x dev1 My iPad"))
			{
				Assert.Equal("ERROR/Command not found.", device.Ask("HELLO"));
				// A path that climbs out with ".." is answered SKIP, so no bytes follow and
				// nothing is written next to the backup folder.
				Assert.Equal("SKIP/Bad command.", device.Put("PUTFILE", "../../escape.cgsz", new byte[] { 1 }, 1));
				Assert.False(File.Exists(Path.Combine(Path.GetDirectoryName(backup), "escape.cgsz")));

				// While the first session is open, a new connection is answered BUSY at once,
				// before any Hello.
				using (DeviceClient second = new DeviceClient(receivePort))
				{
					Assert.Equal("BUSY", second.ReadLine());
				}
				Assert.Equal("BYE", device.Ask("QUIT"));
			}

			string output;
			// restart is not accepted as a mode, and -p without a name is not accepted either.
			// Both exit 255 with a parameter error.
			Assert.Equal(255, TestUtil.Run(dir, "SyncComicGlassServer.exe", "-m restart", out output));
			Assert.Contains("パラメタエラー[-m restart]", output);
			Assert.Equal(255, TestUtil.Run(dir, "SyncComicGlassServer.exe", "-p", out output));
			Assert.Contains("パラメタエラー[-p]", output);
		}
	}
}
