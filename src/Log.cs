using System;

namespace BlackDotEraser
{
    class Log
    {
        /// <summary>
        /// Does nothing, so every exception passed here is dropped.
        /// </summary>
        public static void write(String str)
        {

        }
    }
}
