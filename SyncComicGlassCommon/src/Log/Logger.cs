/*
 * Writes timestamped log lines through Trace to a file beside the executing assembly, using the
 * default trace listener. There is one shared instance. Calling getInstance with a name redirects
 * the file for every caller, and the static output and debug methods write to whatever file is
 * currently set.
 */
#region Using Directives

using System.Diagnostics;
using System.IO;
using System.Reflection;
using System;

#endregion

namespace SyncComicGlass.Log
{
	public class Logger
	{
		private static string APP_PATH = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

		private static string LOG_FILE_NAME = "SyncComicGlass.log";

		private static Logger instance = new Logger();

		// For singleton instance.
		private Logger()
		{
			// setting log filename
			DefaultTraceListener dtlDefault = (DefaultTraceListener)Trace.Listeners["Default"];

			dtlDefault.LogFileName = Path.Combine(APP_PATH, LOG_FILE_NAME);
		}

		// setting log filename
		private void setLogFileName(string logFileName)
		{
			DefaultTraceListener dtlDefault = (DefaultTraceListener)Trace.Listeners["Default"];

			dtlDefault.LogFileName = Path.Combine(APP_PATH, logFileName);
		}

		public static Logger getInstance()
		{
			return instance;
		}

		public static Logger getInstance(string logFileName)
		{
			instance.setLogFileName(logFileName);

			return instance;
		}

		private static void outputMessage(string message)
		{
			try
			{
				StackTrace stackTrace = new StackTrace(true);
				// Frame 0 is outputMessage and frame 1 is the public output or debug method, so
				// frame 2 names the method that called the logger.
				string log = string.Format("{0} [{1}#{2}] {3}", Util.CommonUtil.getTimestampString(), stackTrace.GetFrame(2).GetMethod().ReflectedType.FullName, stackTrace.GetFrame(2).GetMethod().Name, message);

				Trace.WriteLine(log);
				Trace.Flush();

			}
			catch
			{
				// If building the prefix fails, for example when no such frame exists, the bare
				// message is still written.
				Trace.WriteLine(message);
				Trace.Flush();
			}
		}

		public static void output(string message)
		{
			outputMessage(message);
		}

		/// <summary>
		/// Calls to debug are removed unless the calling code is compiled with the DEBUG symbol.
		/// </summary>
		[Conditional("DEBUG")]
		public static void debug(string message)
		{
			outputMessage("[debug]" + message);
		}

		public static void output(string message, Exception e)
		{
			string log = message + Environment.NewLine + "======>" + Environment.NewLine + e.ToString() + Environment.NewLine;
			outputMessage(log);
		}

	}
}
