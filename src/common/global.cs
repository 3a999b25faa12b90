/*
 * Holds one static integer counter, fixedNum, starting at zero.
 */
namespace BlackDotEraser.common
{
    internal class global
    {
        public static int fixedNum = 0;
    }
}
