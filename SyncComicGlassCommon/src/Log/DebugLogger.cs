/*
 * Passes debug text on to Logger.debug, either as given or followed by a line break, an arrow
 * marker line and the exception's full ToString text. Both output methods are static, so the
 * single instance carries no state.
 */
#region Using Directives

using System;

#endregion

namespace SyncComicGlass.Log
{
	/// <summary>
	/// デバッグ用ログ出力のシングルトン。
	/// 出力はLogger.debugへ渡すため、DEBUGビルドのみログファイルに出力される。
	/// </summary>
	public class DebugLogger
	{
		private static DebugLogger instance = new DebugLogger();

		// For singleton instance.
		private DebugLogger()
		{

		}

		public static DebugLogger getInstance()
		{
			return instance;
		}

		public static void output(string message)
		{
			Logger.debug(message);
		}

		public static void output(string message, Exception e)
		{
			Logger.debug(message + Environment.NewLine + "======>" + Environment.NewLine + e.ToString() + Environment.NewLine);
		}
	}
}
