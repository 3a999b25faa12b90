/*
 * Appends each message as one timestamped line to log.txt in the program's base folder, creating
 * the file when needed.
 */
using System;
using System.IO;

namespace BlackDotEraser
{
    class Log
    {
        /// <summary>
        /// プログラムのフォルダの log.txt に、日時を付けて一行追記します。
        /// </summary>
        public static void write(String str)
        {
            File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log.txt"),
                DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + " " + str + Environment.NewLine);
        }
    }
}
