/*
 * Appends lines of time, category and message to a file for each local day under the Log folder
 * beside the program.
 */
using System;
using System.IO;

namespace HH.Project.Utils.Log
{
    /// <summary>
    /// 日志：每天一个文件，放在程序目录的 Log 下
    /// </summary>
    public static class LogHelper
    {
        private static readonly object Gate = new object();

        /// <summary>
        /// 追加一行：时间、类别、内容
        /// </summary>
        public static void WriteLog(string msg, string type)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Log");
            // The lock keeps concurrent calls in this process from writing to the file at once.
            // The folder is created on each call, so it is recreated if it is deleted.
            lock (Gate)
            {
                Directory.CreateDirectory(dir);
                File.AppendAllText(Path.Combine(dir, DateTime.Now.ToString("yyyy-MM-dd") + ".log"),
                    DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " [" + type + "] " + msg + Environment.NewLine);
            }
        }
    }
}
