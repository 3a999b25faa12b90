/*
 * Starts the Windows Forms application on an STA thread with visual styles enabled, running Form1
 * as its main window.
 */
using System;
using System.Windows.Forms;


using BlackDotEraser.common;

namespace BlackDotEraser
{
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}
