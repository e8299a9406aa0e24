using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Com.Pelvitia.PC.AtMenu.Controls
{
    /// <summary>
    /// Windows 7 以降のタッチ入力 API。タッチ API の無い環境（Windows 以外、古い Windows）では何もしない。
    /// </summary>
    public static class MultiTouch
    {
        public const int WM_DESTROY = 0x0002;

        private static readonly bool s_isWindows = Environment.OSVersion.Platform == PlatformID.Win32NT;

        [StructLayout(LayoutKind.Sequential)]
        private struct TOUCHINPUT
        {
            public int x;
            public int y;
            public IntPtr hSource;
            public int dwID;
            public int dwFlags;
            public int dwMask;
            public int dwTime;
            public IntPtr dwExtraInfo;
            public int cxContact;
            public int cyContact;
        }

        [DllImport("user32.dll", EntryPoint = "RegisterTouchWindow")]
        private static extern bool NativeRegisterTouchWindow(IntPtr hWnd, uint ulFlags);

        [DllImport("user32.dll", EntryPoint = "UnregisterTouchWindow")]
        private static extern bool NativeUnregisterTouchWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern bool GetTouchInputInfo(IntPtr hTouchInput, int cInputs, [Out] TOUCHINPUT[] pInputs, int cbSize);

        [DllImport("user32.dll")]
        private static extern void CloseTouchInputHandle(IntPtr lParam);

        /// <summary>
        /// ウィンドウをタッチ入力対象に登録します。
        /// </summary>
        /// <returns>登録できた場合true。</returns>
        public static bool RegisterMultiTouchWindow(IntPtr hWnd)
        {
            if (!s_isWindows)
            {
                return false;
            }
            try
            {
                return NativeRegisterTouchWindow(hWnd, 0);
            }
            catch (EntryPointNotFoundException)
            {
                return false;
            }
        }

        /// <summary>
        /// タッチ入力の登録を解除します。
        /// </summary>
        public static bool UnregisterTouchWindow(IntPtr hWnd, ulong reserved)
        {
            if (!s_isWindows)
            {
                return false;
            }
            try
            {
                return NativeUnregisterTouchWindow(hWnd);
            }
            catch (EntryPointNotFoundException)
            {
                return false;
            }
        }

        /// <summary>
        /// WM_TOUCH を解読します。
        /// </summary>
        /// <returns>タッチ点の情報。解読できない場合null。</returns>
        public static RecvMultiTouchMessageEventArgs DecodeTouchInput(ref Message m)
        {
            int count = (int)(m.WParam.ToInt64() & 0xFFFF);
            if (!s_isWindows || count == 0)
            {
                return null;
            }
            TOUCHINPUT[] inputs = new TOUCHINPUT[count];
            try
            {
                if (!GetTouchInputInfo(m.LParam, count, inputs, Marshal.SizeOf(typeof(TOUCHINPUT))))
                {
                    return null;
                }
                CloseTouchInputHandle(m.LParam);
            }
            catch (EntryPointNotFoundException)
            {
                return null;
            }
            List<MultiTouchPoint> points = new List<MultiTouchPoint>(count);
            foreach (TOUCHINPUT input in inputs)
            {
                // TOUCHINPUT の座標は 1/100 ピクセル単位
                points.Add(new MultiTouchPoint(input.dwID, new Point(input.x / 100, input.y / 100), input.dwFlags));
            }
            return new RecvMultiTouchMessageEventArgs(points);
        }
    }
}
