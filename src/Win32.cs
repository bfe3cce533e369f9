/*
 * Declares the Win32 AnimateWindow function and its flag values, so a window can be shown or
 * hidden with an animation. Flags are combined with bitwise OR, and dwTime is in milliseconds.
 */
using System;
using System.Runtime.InteropServices;

namespace Mitavel.Zenderel.PMR
{
    public class Win32
    {
        //AnimateWindow 译：动画窗口
        [DllImport("user32.dll", CharSet=CharSet.Auto)]
        public static extern bool AnimateWindow(IntPtr hwnd, int dwTime, int dwFlags);


        public const int AW_HOR_POSITIVE = 0X00000001;

        public const int AW_HOR_NEGATIVE = 0X00000002;

        public const int AW_VER_POSITIVE = 0X00000004;

        public const int AW_VER_NEGATIVE = 0X00000008;

        public const int AW_CENTER = 0X00000010;

        /// <summary>
        /// AW_HIDE hides the window instead of showing it, and is combined with an effect flag.
        /// </summary>
        public const int AW_HIDE = 0X00010000;

        public const int AW_ACTIVATE = 0X00020000;

        public const int AW_SLIDE = 0X00040000;

        public const int AW_BLEND = 0X00080000;
    }
}
