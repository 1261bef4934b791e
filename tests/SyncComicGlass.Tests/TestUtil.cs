using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

// The tests share IniFileUtil.SYNC_INI_NAME and the current folder, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SyncComicGlass.Tests
{
	/// <summary>
	/// Temp folders holding copies of the built programs, started the way a user starts them.
	/// </summary>
	internal static class TestUtil
	{
		public static readonly string BinDir = findBinDir();

		private static string findBinDir()
		{
			string dir = AppDomain.CurrentDomain.BaseDirectory;
			while (!File.Exists(Path.Combine(dir, "SyncComicGlass.sln")))
			{
				dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
			}
			return Path.Combine(dir, "bin");
		}

		public static string NewFolder()
		{
			string dir = Path.Combine(Path.GetTempPath(), "scg-test-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			return dir;
		}

		/// <summary>
		/// A new folder with bin's two programs and the library, as they sit in bin/.
		/// </summary>
		public static string NewProgramFolder()
		{
			string dir = NewFolder();
			foreach (string name in new[] { "SyncComicGlass.exe", "SyncComicGlassServer.exe", "SyncComicGlassCommon.dll" })
			{
				File.Copy(Path.Combine(BinDir, name), Path.Combine(dir, name));
			}
			return dir;
		}

		public static void Write(string path, string text)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, text);
		}

		public static string Plist(string body)
		{
			return "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<plist version=\"1.0\">" + body + "</plist>\n";
		}

		public static int Run(string dir, string exe, string args, out string output)
		{
			using (ProgramProcess program = new ProgramProcess(dir, exe, args))
			{
				Assert.True(program.Process.WaitForExit(60000), exe + " " + args + " did not end");
				program.Process.WaitForExit();
				output = program.Output;
				return program.Process.ExitCode;
			}
		}

		public static int FreePort()
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}

		public static bool WaitUntil(Func<bool> condition, int timeoutMs = 20000)
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (!condition())
			{
				if (watch.ElapsedMilliseconds > timeoutMs)
				{
					return false;
				}
				Thread.Sleep(50);
			}
			return true;
		}
	}

	/// <summary>
	/// One of the programs started under mono, its standard output collected line by line.
	/// </summary>
	internal sealed class ProgramProcess : IDisposable
	{
		private readonly StringBuilder output = new StringBuilder();

		public readonly Process Process = new Process();

		public ProgramProcess(string dir, string exe, string args)
		{
			Process.StartInfo = new ProcessStartInfo("mono", exe + " " + args);
			Process.StartInfo.WorkingDirectory = dir;
			Process.StartInfo.UseShellExecute = false;
			Process.StartInfo.RedirectStandardOutput = true;
			Process.StartInfo.StandardOutputEncoding = Encoding.UTF8;
			Process.OutputDataReceived += (sender, e) =>
			{
				if (e.Data != null)
				{
					lock (output)
					{
						output.AppendLine(e.Data);
					}
				}
			};
			Process.Start();
			Process.BeginOutputReadLine();
		}

		public string Output
		{
			get
			{
				lock (output)
				{
					return output.ToString();
				}
			}
		}

		public void WaitFor(string text)
		{
			Assert.True(TestUtil.WaitUntil(() => Output.Contains(text)), "not printed: " + text + Environment.NewLine + Output);
		}

		public void Dispose()
		{
			if (!Process.HasExited)
			{
				Process.Kill();
			}
			Process.WaitForExit();
			Process.Dispose();
		}
	}

	/// <summary>
	/// The reader app's side of a server session: lines ending in CRLF, then raw file bytes.
	/// </summary>
	internal sealed class DeviceClient : IDisposable
	{
		private readonly TcpClient client = new TcpClient();

		private readonly NetworkStream stream;

		public DeviceClient(int port)
		{
			client.Connect(IPAddress.Loopback, port);
			stream = client.GetStream();
			stream.ReadTimeout = 20000;
		}

		public void Send(string line)
		{
			SendBytes(Encoding.UTF8.GetBytes(line + "\r\n"));
		}

		public void SendBytes(byte[] data)
		{
			stream.Write(data, 0, data.Length);
		}

		public string ReadLine()
		{
			List<byte> bytes = new List<byte>();
			while (bytes.Count < 2 || bytes[bytes.Count - 2] != '\r' || bytes[bytes.Count - 1] != '\n')
			{
				int b = stream.ReadByte();
				if (b < 0)
				{
					return null;
				}
				bytes.Add((byte)b);
			}
			return Encoding.UTF8.GetString(bytes.ToArray(), 0, bytes.Count - 2);
		}

		public byte[] ReadBytes(int count)
		{
			byte[] data = new byte[count];
			int read = 0;
			while (read < count)
			{
				int length = stream.Read(data, read, count - read);
				Assert.True(length > 0, "connection closed");
				read += length;
			}
			return data;
		}

		public string Ask(string line)
		{
			Send(line);
			return ReadLine();
		}

		/// <summary>
		/// The opening exchange every session starts with.
		/// </summary>
		public void Hello()
		{
			Send("CGSYNC/1.0");
			Assert.Equal("Recv.", ReadLine());
			Assert.Equal("", ReadLine());
			Assert.Equal("CGSYNC/1.0", ReadLine());
		}

		/// <summary>
		/// PUTFILE or PUTBOOK: size and time as low/high halves, then the bytes once the server says OK.
		/// </summary>
		public string Put(string command, string path, byte[] data, uint mtime)
		{
			string answer = Ask(command + " " + data.Length + " 0 " + mtime + " 0 " + path);
			if (answer == "OK")
			{
				SendBytes(data);
			}
			return answer;
		}

		/// <summary>
		/// Hangs up and waits until the server has closed its side, so the session is over.
		/// </summary>
		public void Dispose()
		{
			client.Client.Shutdown(SocketShutdown.Send);
			while (ReadLine() != null)
			{
			}
			client.Close();
		}
	}
}
