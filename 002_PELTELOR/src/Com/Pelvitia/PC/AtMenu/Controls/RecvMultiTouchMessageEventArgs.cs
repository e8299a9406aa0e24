using System;
using System.Collections.Generic;
using System.Drawing;

namespace Com.Pelvitia.PC.AtMenu.Controls
{
    /// <summary>
    /// WM_TOUCH一回分のタッチ点。
    /// </summary>
    public struct MultiTouchPoint
    {
        public MultiTouchPoint(int id, Point location, int flags)
        {
            Id = id;
            Location = location;
            Flags = flags;
        }

        /// <summary>タッチ点の識別子。</summary>
        public int Id { get; private set; }

        /// <summary>画面座標（ピクセル）。</summary>
        public Point Location { get; private set; }

        /// <summary>TOUCHEVENTF_* の組み合わせ（MOVE 0x1, DOWN 0x2, UP 0x4）。</summary>
        public int Flags { get; private set; }
    }

    /// <summary>
    /// タッチメッセージ受信イベントの情報。
    /// </summary>
    public class RecvMultiTouchMessageEventArgs : EventArgs
    {
        public RecvMultiTouchMessageEventArgs(IList<MultiTouchPoint> points)
        {
            Points = points;
        }

        /// <summary>受信したタッチ点。</summary>
        public IList<MultiTouchPoint> Points { get; private set; }
    }
}
