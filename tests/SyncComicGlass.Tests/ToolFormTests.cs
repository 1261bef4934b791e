/*
 * Drives the SyncComicGlassTool windows inside this test process. Each test runs on a fresh STA
 * thread through onUiThread, opens a form with show, and reaches its private controls and fields
 * by reflection. The constructor points IniFileUtil.SYNC_INI_NAME and the current folder at this
 * instance's program folder, so the window reads and writes the test INI and starts the copied
 * programs from there. show starts a timer that answers each modal box it finds with OK and
 * records the box's caption in answered for the tests to compare. Waits go through pumpUntil,
 * which keeps messages flowing so timers and process output reach the form.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Timer = System.Windows.Forms.Timer;
using System.Windows.Forms;
using SyncComicGlass.Util;
using SyncComicGlassTool;
using Xunit;

namespace SyncComicGlass.Tests
{
	/// <summary>
	/// The window and its dialogs, run in process on a UI thread of their own (under Xvfb),
	/// with IniFileUtil.SYNC_INI_NAME pointed at a test folder.
	/// </summary>
	public class ToolFormTests
	{
		/// <summary>
		/// Holds the copied programs the window starts and the INI it uses.
		/// </summary>
		private readonly string dir = TestUtil.NewProgramFolder();

		private readonly string backup = TestUtil.NewFolder();

		private readonly string sync = TestUtil.NewFolder();

		/// <summary>
		/// Captions of the message boxes (and any other modal box) the tests answered with OK.
		/// </summary>
		private readonly List<string> answered = new List<string>();

		private string iniPath
		{
			// This path is set into IniFileUtil.SYNC_INI_NAME.
			get { return Path.Combine(dir, "SyncComicGlass.ini"); }
		}

		private string ini
		{
			// Read fresh on each access, so each assert sees the file as last written.
			get { return File.ReadAllText(iniPath); }
		}

		public ToolFormTests()
		{
			// A static shared by every test, so the tests cannot run side by side.
			IniFileUtil.SYNC_INI_NAME = iniPath;
			// the window starts the programs by name from the current folder
			Environment.CurrentDirectory = dir;
			// Makes both copied programs executable, since the window starts them by name.
			Process.Start("chmod", "+x SyncComicGlass.exe SyncComicGlassServer.exe").WaitForExit();
		}

		private void writeIni(string text)
		{
			TestUtil.Write(iniPath, text);
		}

		private string folderIni(string syncLines, string serverLines)
		{
			// Fresh free ports on each call. A recorded DATE_LOW of 100 makes a cgbackup.ini dated
			// 200 newer and one dated 50 older.
			return "[SYNC]\nBACKUP_FOLDER=" + backup + "\nSYNC_FOLDER=" + sync + "\nDATE_LOW=100\nDATE_HEIGH=0\n" + syncLines
				+ "[SERVER]\nSERVER_RECEIVE_PORT=" + TestUtil.FreePort() + "\nSERVER_SHUTDOWN_PORT=" + TestUtil.FreePort() + "\n" + serverLines;
		}

		/// <summary>
		/// WinForms needs an STA thread. The action runs there, and its exception is rethrown,
		/// wrapped, on the test thread, so a failed assert inside it fails the test.
		/// </summary>
		private static void onUiThread(Action action)
		{
			Exception error = null;
			Thread thread = new Thread(() =>
			{
				try
				{
					action();
				}
				catch (Exception e)
				{
					// Caught here because an exception escaping the thread would end the whole
					// process instead of failing the test.
					error = e;
				}
			});
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
			thread.Join();
			if (error != null)
			{
				throw new Exception("on the UI thread", error);
			}
		}

		/// <summary>
		/// Pumps messages between checks so timers, clicks and process output reach the form while
		/// the test waits. After 30 seconds the assert fails, showing the form's log when a form is
		/// given.
		/// </summary>
		private static void pumpUntil(Func<bool> condition, string what, Form form = null)
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (!condition())
			{
				Assert.True(watch.ElapsedMilliseconds < 30000, "timed out waiting for " + what + (form == null ? "" : Environment.NewLine + form.Controls["txtLog"].Text));
				Application.DoEvents();
				Thread.Sleep(20);
			}
		}

		private static T field<T>(object form, string name)
		{
			// Reads a private instance field by its name. A wrong name gives no FieldInfo, and the
			// call throws.
			return (T)form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
		}

		/// <summary>
		/// Shows the form and lets its Load and Shown run; every modal box it opens later is answered OK.
		/// </summary>
		private T show<T>(T form) where T : Form
		{
			// A WinForms timer ticks on this thread whenever messages are pumped, including inside
			// a modal loop, so it can close a box the form opened.
			Timer answer = new Timer();
			answer.Interval = 100;
			answer.Tick += (sender, e) =>
			{
				foreach (Form open in Application.OpenForms.Cast<Form>().ToList())
				{
					if (open.Modal)
					{
						answered.Add(open.Text);
						// Setting DialogResult on a modal form ends its modal loop, so the call
						// that opened it goes on as if OK was pressed.
						open.DialogResult = DialogResult.OK;
					}
				}
			};
			answer.Start();
			// Disposed along with the form, so it stops answering boxes once the form is closed.
			form.FormClosed += (sender, e) => answer.Dispose();
			form.Show();
			// Ten rounds of pumping let Load and Shown run before the test looks at the form.
			for (int i = 0; i < 10; i++)
			{
				Application.DoEvents();
			}
			return form;
		}

		private static void click(object form, string button)
		{
			field<Button>(form, button).PerformClick();
		}

		private static string log(SyncComicGlassToolForm form)
		{
			return field<TextBox>(form, "txtLog").Text;
		}

		[Fact]
		public void WindowOpensWithTheIniFoldersAndWritesTheIniOnFirstStart()
		{
			onUiThread(() =>
			{
				// With no INI yet, opening the window writes one, SYNC_FOLDER among its keys.
				SyncComicGlassToolForm form = show(new SyncComicGlassToolForm());
				Assert.Contains("SyncComicGlassTool起動", log(form));
				Assert.Contains("SYNC_FOLDER=", ini);
				form.Close();

				// With the folders in the INI, the window fills its folder boxes from them and
				// logs that the sync program is stopped.
				writeIni(folderIni("", ""));
				form = show(new SyncComicGlassToolForm());
				Assert.Equal(backup, field<TextBox>(form, "txtBackupFolder").Text);
				Assert.Equal(sync, field<TextBox>(form, "txtSyncFolder").Text);
				Assert.Contains("データ同期処理(SyncComicGlass.exe)[停止中]", log(form));
				form.Close();
			});
		}

		[Fact]
		public void SyncButtonRunsTheCommandInTheChosenModeAndStopsIt()
		{
			writeIni(folderIni("", ""));
			// Backup dated 200 against the recorded 100, so the runs below have a newer backup to
			// work with.
			TestUtil.Write(Path.Combine(backup, "cgbackup.ini"), "[BACKUP]\nDATE_LOW=200\nDATE_HEIGH=0\nDEVICE=dev1\n");
			TestUtil.Write(Path.Combine(backup, "Books/a.zip"), "backup book");
			TestUtil.Write(Path.Combine(sync, "Books/only.zip"), "sync book");
			onUiThread(() =>
			{
				SyncComicGlassToolForm form = show(new SyncComicGlassToolForm());
				Timer timer = field<Timer>(form, "checkTimer");

				// backup copy, confirmed; afterwards the mode is normal again
				field<RadioButton>(form, "radioMode1").Checked = true;
				// Checking the radio button sets the private mode field straight away.
				Assert.Equal(1, field<int>(form, "mode"));
				click(form, "btnStartStop");
				// The command counts as done once the window has switched back to normal mode and
				// stopped checkTimer.
				pumpUntil(() => field<RadioButton>(form, "radioMode0").Checked && !timer.Enabled, "the backup copy", form);
				Assert.Equal(0, field<int>(form, "mode"));
				Assert.Equal("backup book", File.ReadAllText(Path.Combine(sync, "Books/a.zip")));
				Assert.False(File.Exists(Path.Combine(sync, "Books/only.zip")));

				// normal mode stays resident until the button stops it
				field<TextBox>(form, "txtLog").Text = "";
				click(form, "btnStartStop");
				pumpUntil(() => log(form).Contains("データ同期処理プロセス常駐[1000ms間隔実行]"), "the resident command", form);
				click(form, "btnStartStop");
				// The stop is done when the log shows it and the process field has been set back
				// to null.
				pumpUntil(() => log(form).Contains("プロセスを停止しました。") && field<Process>(form, "cuiProcess") == null, "the stop", form);
				Assert.False(timer.Enabled);

				// an unset folder is refused
				answered.Clear();
				// With the folder box empty, starting is refused with one box captioned Error, and
				// no timer starts.
				field<TextBox>(form, "txtSyncFolder").Text = "";
				click(form, "btnStartStop");
				Assert.Equal(new[] { "Error" }, answered);
				Assert.False(timer.Enabled);
				form.Close();
			});
		}

		[Fact]
		public void FolderButtonsAreRefusedWhileAProgramRuns()
		{
			writeIni(folderIni("", ""));
			// Backup dated 50, older than the recorded 100, so the command stays resident with
			// nothing to sync.
			TestUtil.Write(Path.Combine(backup, "cgbackup.ini"), "[BACKUP]\nDATE_LOW=50\nDATE_HEIGH=0\nDEVICE=dev1\n");
			onUiThread(() =>
			{
				SyncComicGlassToolForm form = show(new SyncComicGlassToolForm());
				click(form, "btnStartStop");
				pumpUntil(() => log(form).Contains("常駐"), "the resident command", form);
				click(form, "btnBackupFolderSelect");
				click(form, "btnSyncFolderSelect");
				// While the command runs, each folder button is refused with a box captioned 注意.
				Assert.Equal(new[] { "注意", "注意" }, answered);
				form.Close();
			});
			// The INI still has the folder it started with.
			Assert.Contains("BACKUP_FOLDER=" + backup, ini);
		}

		[Fact]
		public void ServerButtonStartsAndStopsTheServer()
		{
			writeIni(folderIni("", ""));
			onUiThread(() =>
			{
				SyncComicGlassToolForm form = show(new SyncComicGlassToolForm());
				click(form, "btnServerStartStop");
				pumpUntil(() => log(form).Contains("[SyncComicGlassServer] サーバ起動"), "the server start");
				click(form, "btnServerStartStop");
				// The server stop counts as done only once checkServerTimer is off. serverProcess
				// is null afterwards.
				pumpUntil(() => log(form).Contains("[SyncComicGlassServer] サーバを停止しました。") && !field<Timer>(form, "checkServerTimer").Enabled, "the server stop");
				Assert.Null(field<Process>(form, "serverProcess"));
				form.Close();
			});
		}

		[Fact]
		public void StartSettingsTrayAndExitEndBothPrograms()
		{
			// Tray, sync and server auto-start are set, so showing the window starts both programs
			// and hides the window to the tray.
			writeIni(folderIni("AUTO_TASKTRAY=1\nAUTO_SYNC_EXEC=1\n", "SERVER_AUTO_START=1\n"));
			TestUtil.Write(Path.Combine(backup, "cgbackup.ini"), "[BACKUP]\nDATE_LOW=200\nDATE_HEIGH=0\nDEVICE=dev1\n");
			onUiThread(() =>
			{
				SyncComicGlassToolForm form = show(new SyncComicGlassToolForm());
				NotifyIcon tray = field<NotifyIcon>(form, "tasktrayIcon");
				pumpUntil(() => log(form).Contains("[SyncComicGlassServer] サーバ起動") && log(form).Contains("常駐"), "both programs");
				Assert.False(form.Visible);
				Assert.True(tray.Visible);

				// The tray click handler is private, so it is called through reflection with a
				// left-button event. It shows the window and hides the tray icon.
				MethodInfo trayClick = form.GetType().GetMethod("tasktrayIcon_MouseClick", BindingFlags.Instance | BindingFlags.NonPublic);
				trayClick.Invoke(form, new object[] { tray, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0) });
				Assert.True(form.Visible);
				Assert.False(tray.Visible);
				click(form, "btnTask");
				Assert.False(form.Visible);
				trayClick.Invoke(form, new object[] { tray, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0) });
				Assert.True(form.Visible);

				Process command = field<Process>(form, "cuiProcess");
				Process server = field<Process>(form, "serverProcess");
				// Ids are read before Exit, so the processes can still be looked for after the
				// window lets go of them.
				int[] ids = { command.Id, server.Id };
				ToolStripMenuItem exit = field<ToolStripMenuItem>(form, "exitToolStripMenuItem");
				// Exit is expected to end both child processes before it returns, so no process
				// with either id is left.
				exit.PerformClick();
				Assert.True(form.IsDisposed || !form.Visible);
				foreach (int id in ids)
				{
					Assert.DoesNotContain(Process.GetProcesses(), process => process.Id == id);
				}
			});
		}

		[Fact]
		public void SyncSettingDialogLoadsAndSavesTheSyncKeys()
		{
			// EXEC_SYNC_FLAG_FOLDER_THUMBS is not in this INI, yet its box opens checked.
			writeIni("[SYNC]\nEXEC_SYNC_FLAG_HISTORY=1\nEXEC_SYNC_FLAG_READING_STATUS=0\nSYNC_THUMBNAIL_METHOD=FILESIZE\nLOOP_SLEEP_TIME=3500\nAUTO_SYNC_EXEC=1\n");
			onUiThread(() =>
			{
				SyncSettingForm form = show(new SyncSettingForm());
				Assert.True(field<CheckBox>(form, "cbExecSyncFlagHistory").Checked);
				Assert.True(field<CheckBox>(form, "cbExecSyncFlagFolderThumbs").Checked);
				Assert.False(field<CheckBox>(form, "cbExecSyncFlagReadingStatus").Checked);
				Assert.True(field<RadioButton>(form, "radioSyncThumbnailMethodFileSize").Checked);
				// A LOOP_SLEEP_TIME of 3500 shows as 3 and is saved back as 3000.
				Assert.Equal(3, field<TrackBar>(form, "trackTime").Value);

				// without history the folder thumbnails go off too
				field<CheckBox>(form, "cbExecSyncFlagHistory").Checked = false;
				// The Yes button turns AUTO_TASKTRAY on. btnSetting then writes every sync key,
				// including EXEC_SYNC_FLAG_ETC, which the INI did not have.
				click(form, "btnAutoTaskTrayYes");
				click(form, "btnSetting");
				form.Close();
			});
			Assert.Contains("EXEC_SYNC_FLAG_HISTORY=0", ini);
			Assert.Contains("EXEC_SYNC_FLAG_FOLDER_THUMBS=0", ini);
			Assert.Contains("EXEC_SYNC_FLAG_READING_STATUS=0", ini);
			Assert.Contains("EXEC_SYNC_FLAG_ETC=1", ini);
			Assert.Contains("SYNC_THUMBNAIL_METHOD=FILESIZE", ini);
			Assert.Contains("LOOP_SLEEP_TIME=3000", ini);
			Assert.Contains("AUTO_SYNC_EXEC=1", ini);
			Assert.Contains("AUTO_TASKTRAY=1", ini);
		}

		[Fact]
		public void ServerSettingDialogChecksThePortsBeforeSaving()
		{
			// The INI holds only ports and the device check. The form just reads them, and nothing
			// binds to them.
			writeIni("[SERVER]\nSERVER_RECEIVE_PORT=50001\nSERVER_SHUTDOWN_PORT=50002\nSERVER_SYNC_BACKUP_PORT=50003\nSERVER_DEVICEID_CHECK=1\n");
			onUiThread(() =>
			{
				ServerSettingForm form = show(new ServerSettingForm());
				Assert.Equal("50001", field<TextBox>(form, "txtServerReceivePort").Text);
				Assert.Equal("50003", field<TextBox>(form, "txtServerSyncBackupPort").Text);
				Assert.Equal(1u, field<uint>(form, "deviceIDCheck"));

				// 0 and 65535 pass. Out-of-range, negative, padded, decimal, empty and null values
				// all fail.
				Assert.True(form.checkPortNumber("0"));
				Assert.True(form.checkPortNumber("65535"));
				foreach (string bad in new[] { "65536", "-1", "", null, "80a", " 80", "8.0" })
				{
					Assert.False(form.checkPortNumber(bad), "accepted: " + bad);
				}

				// a repeated port is refused and nothing is written
				field<TextBox>(form, "txtServerShutdownPort").Text = "50001";
				click(form, "btnSetting");
				Assert.Contains("SERVER_SHUTDOWN_PORT=50002", ini);
				Assert.DoesNotContain("SERVER_SYNC_FLAG_BOOK", ini);

				field<TextBox>(form, "txtServerShutdownPort").Text = "50004";
				click(form, "btnSetting");
				form.Close();
			});
			// Two boxes in all, one of them for the refused save.
			Assert.Equal(2, answered.Count);
			Assert.Contains("SERVER_SHUTDOWN_PORT=50004", ini);
			Assert.Contains("SERVER_DEVICEID_CHECK=1", ini);
			Assert.Contains("SERVER_SYNC_FLAG_HISTORY=1", ini);
			// Keys missing from the INI before are written with their values on save.
			Assert.Contains("SERVER_SYNC_FLAG_BOOK=0", ini);
		}

		[Fact]
		public void DeviceNameDialogListsTheDevicesAndSavesAChangedName()
		{
			// The dialog lists devices from the DEVICE_NAME_ keys in [SYNC], each as id and name.
			writeIni("[SYNC]\nBACKUP_FOLDER=" + backup + "\nDEVICE_NAME_dev1=iPad\nDEVICE_NAME_dev2=dev2\n");
			onUiThread(() =>
			{
				DeviceNameSettingForm form = show(new DeviceNameSettingForm());
				ListView devices = field<ListView>(form, "lvDevice");
				Assert.Equal(new[] { "dev1 iPad", "dev2 dev2" }, devices.Items.Cast<ListViewItem>().Select(item => item.Text + " " + item.SubItems[1].Text));
				// The first device is selected on opening, so its name fills the box.
				Assert.Equal("iPad", field<TextBox>(form, "txtDeviceName").Text);

				devices.Items[1].Selected = true;
				// A name that is only a space is refused, and dev2 keeps its old name in the INI.
				field<TextBox>(form, "txtDeviceName").Text = " ";
				click(form, "btnSetting");
				Assert.Contains("DEVICE_NAME_dev2=dev2", ini);

				field<TextBox>(form, "txtDeviceName").Text = "iPhone";
				click(form, "btnSetting");
				// The new name shows in the list row at once.
				Assert.Equal("iPhone", devices.Items[1].SubItems[1].Text);
				form.Close();
			});
			// Two boxes: one for the refused blank name, one for the save.
			Assert.Equal(2, answered.Count);
			Assert.Contains("DEVICE_NAME_dev1=iPad", ini);
			Assert.Contains("DEVICE_NAME_dev2=iPhone", ini);
		}
	}
}
