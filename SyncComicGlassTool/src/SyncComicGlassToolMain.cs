/*
 * Keeps the tool to one running instance with a named system mutex, then sets up logging, kills
 * any SyncComicGlass processes and runs the main form, logging any exception that escapes and
 * releasing the mutex once the form's loop ends.
 */
using System;


using System.Windows.Forms;

using System.Threading;


namespace SyncComicGlassTool
{
    class SyncComicGlassToolMain
    {
        [STAThread]
        static void Main()
        {
            // GUI側にMutex用の固定値（"SyncComicGlassTool"）を定義。

            Mutex mutex = new Mutex(false, "SyncComicGlassTool");  // コンストラクタ：Mutex(bool initiallyOwned, string name)
            // A zero timeout only tests the mutex without blocking; false means another process
            // already holds it.
            if (!mutex.WaitOne(0, false))
            {
                MessageBox.Show("既にSyncComicGlassToolが起動されています。", "注意", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                // Returning here skips logging setup and never releases a mutex this process does
                // not own.
                return; 
            }

            SyncComicGlass.Log.Logger.getInstance("SyncComicGlassTool.log");

            try
            {

                exitCuiInvalidProcess();



                // ここから既定のコード↓

                Application.EnableVisualStyles();

                Application.SetCompatibleTextRenderingDefault(false);

                Application.Run(new SyncComicGlassToolForm());
            }
            catch (Exception e)
            {
                // Errors that escape Application.Run end up here, so execution still reaches the
                // mutex release below.
                SyncComicGlass.Log.Logger.output("原因不明のエラー(Main)", e);
            }

            // Mutexを解放する
            mutex.ReleaseMutex();

        }


        /// <summary>
        /// SyncComicGlassの不要なプロセスを全部殺す。
        /// </summary>
        private static void exitCuiInvalidProcess()
        {
            // This matches every process named SyncComicGlass; one that has already ended or
            // cannot be killed is logged and skipped, so the form still starts.
            System.Diagnostics.Process[] ps =
        System.Diagnostics.Process.GetProcessesByName("SyncComicGlass");
            foreach (System.Diagnostics.Process p in ps)
            {
                try
                {
                    p.Kill();
                }
                catch (Exception e)
                {
                    SyncComicGlass.Log.Logger.output("プロセスを終了できませんでした。", e);
                }
            }
        }

    }
}
