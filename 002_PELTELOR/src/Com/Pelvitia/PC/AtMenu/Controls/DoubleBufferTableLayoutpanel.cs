/*
 * Extends the table layout panel with double-buffered painting and touch input. When the window
 * handle is created it registers the window for touch messages. The message loop then turns each
 * touch message into a RecvMultiTouchMessage event. On window destruction it unregisters, but only
 * if registration succeeded.
 */
using System;
using System.Windows.Forms;

namespace Com.Pelvitia.PC.AtMenu.Controls
{
    /// <summary>
    /// マルチタッチ機能に対応したTableLayoutpanel
    /// </summary>
    public class DoubleBufferTableLayoutPanel : TableLayoutPanel
    {
        public DoubleBufferTableLayoutPanel()
            : base()
        {
            // Painting everything in WM_PAINT through an off-screen buffer keeps cell redraws from
            // flickering.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            // Registration runs before the base handler so that touch messages can arrive from the
            // start; its result decides whether WM_DESTROY unregisters.
            m_canTouch = MultiTouch.RegisterMultiTouchWindow(Handle);
            base.OnHandleCreated(e);
        }

        protected override void WndProc(ref Message m)
        {
            const int WM_TOUCH = 0x0240;
            const int WM_DESTROY = 0x0002;
            const int WM_TABLET_QUERYSYSTEMGESTURESTATUS = 0x02CC;

            switch (m.Msg)
            {
                case WM_TOUCH:
                    // When decoding yields null no event fires, but the message is still consumed
                    // and never reaches the base handler.
                    RecvMultiTouchMessageEventArgs args = MultiTouch.DecodeTouchInput(ref m);
                    if (args != null)
                    {
                        OnRecvMultiTouchMessage(args);
                    }
                    return;
                case WM_DESTROY:
                    if (IsHandleCreated && m_canTouch)
                    {
                        MultiTouch.UnregisterTouchWindow(Handle, 0ul);
                    }
                    break;
                case WM_TABLET_QUERYSYSTEMGESTURESTATUS:
                    // Answers the gesture status query with a fixed result and skips default
                    // handling.
                    m.Result = new IntPtr(16842752);
                    return;
            }
            base.WndProc(ref m);
        }

        #region RecvMultiTouchMessageイベント
        /// <summary>
        /// マルチタッチメッセージ受信イベントの定義
        /// </summary>
        public event EventHandler<RecvMultiTouchMessageEventArgs> RecvMultiTouchMessage;

        /// <summary>
        /// マルチタッチメッセージ受信イベントの発生処理
        /// </summary>
        /// <param name="e">イベント引数</param>
        protected void OnRecvMultiTouchMessage(RecvMultiTouchMessageEventArgs e)
        {
            EventHandler<RecvMultiTouchMessageEventArgs> eventHandler;

            // Copying the delegate first means an unsubscribe between the null check and the call
            // cannot leave a null to invoke.
            eventHandler = RecvMultiTouchMessage;
            if (eventHandler != null)
            {
                eventHandler(this, e);
            }
        }
        #endregion

        private bool m_canTouch;    // マルチタッチ機能が使用することができるかどうか
    }
}
