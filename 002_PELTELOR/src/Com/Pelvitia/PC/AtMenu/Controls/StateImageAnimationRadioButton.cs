/*
 * Slides a radio button's icon on hover by redrawing it from a worker thread. Entering the control
 * starts one worker, which twice waits 100 ms and then moves a shared position fraction from 0
 * toward 1 over 60 ms, marshalling a Refresh to the UI thread for each frame and ending each pass
 * at -1, before a final frame at 0. DrawIconImage reads that fraction to shift the icon. Leaving
 * the control or destroying its handle raises a stop flag, signals the cancel event and joins the
 * worker, so at most one worker exists at a time.
 */
using System;
using System.Windows.Forms;
using System.Threading;

namespace Com.Pelvitia.PC.AtMenu.Controls
{
    /// <summary>
    /// アニメーション付StateImageRadioButton
    /// </summary>
    public class StateImageAnimationRadioButton : StateImageRadioButton
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="doAnimation">アニメーションの有無 true：アニメーションあり false：アニメーションなし</param>
        public StateImageAnimationRadioButton(bool doAnimation)
            : base()
        {
            m_doAnimation = doAnimation;
            // StopAnimation signals this to cut the 100 ms waits short.
            m_intevalWaitCancelEvent = new AutoResetEvent(false);
            m_animationThreadSyncObject = new object();
        }

        /// <summary>
        /// プロパティ
        /// </summary>
        public bool DoAnimation
        {
            get
            {
                return m_doAnimation;
            }
            set
            {
                m_doAnimation = value;
            }
        }

        #region コントロールのイベント処理をオーバーライド

        /// <summary>
        /// コントロールにカーソルが乗った際の処理
        /// </summary>
        /// <param name="eventargs">イベント情報</param>
        protected override void OnMouseEnter(EventArgs eventargs)
        {
            if (m_doAnimation)
            {
                // アニメーション開始
                m_animationPos = 0;
                // Does nothing if a worker already exists; the position reset above still applies.
                StartAnimation();
            }

            base.OnMouseEnter(eventargs);
        }

        /// <summary>
        /// コントロール上からカーソルが外れた際の処理
        /// </summary>
        /// <param name="eventArg">イベント情報</param>
        protected override void OnMouseLeave(EventArgs eventArg)
        {
            if (m_doAnimation)
            {
                // アニメーションストップ
                StopAnimation();
                // Resets and repaints here because the worker may have stopped before drawing its
                // final position-0 frame.
                m_animationPos = 0;
                Refresh();
            }

            base.OnMouseLeave(eventArg);
        }

        /// <summary>
        /// ハンドル破棄時の処理
        /// </summary>
        /// <param name="e">イベント情報</param>
        protected override void OnHandleDestroyed(EventArgs e)
        {
            // アニメーションストップ
            StopAnimation();

            // The worker is joined before the handle goes, so it makes no further BeginInvoke
            // calls on a control without a handle.
            base.OnHandleDestroyed(e);
        }

        /// <summary>
        /// アイコンイメージを描画
        /// </summary>
        /// <param name="pGraph">描画先オブジェクト</param>
        protected override void DrawIconImage(System.Drawing.Graphics pGraph)
        {
            // 描画するイメージデータの取得
            System.Drawing.Image drawImage = Image;
            if (Checked && ImageOnChecked != null)
            {
                // 選択中ならば専用イメージ
                drawImage = ImageOnChecked;
            }
            // Row and column values are percentages of the client area, with a start below 100 and
            // a positive extent. After fitting, X is multiplied by the animation fraction: at 0
            // the icon sits at the left edge, at 0.5 a centred X of 40 becomes 20, and at -1 it
            // becomes -40, left of the control.
            if (drawImage != null && ImageRow1 < 100 && Column1 < 100 && ImageRow2 > 0 && Column2 > 0)
            {
                // アイコンイメージの表示
                System.Drawing.Rectangle destRect = new System.Drawing.Rectangle((int)(Column1 * ClientRectangle.Width / 100), (int)(ImageRow1 * ClientRectangle.Height / 100),
                    (int)(Column2 * ClientRectangle.Width / 100), (int)(ImageRow2 * ClientRectangle.Height / 100));
                // Example: a 200x80 client with Column1 10, ImageRow1 20, Column2 50 and ImageRow2
                // 50 gives a destination of (20,16,100,40).
                System.Drawing.Rectangle srcRect = new System.Drawing.Rectangle(0, 0, drawImage.Width, drawImage.Height);

                // 縦横比を維持
                double ratioWidth = (double)destRect.Width / (double)srcRect.Width;
                // The image is fitted inside the destination with its ratio kept and is centred
                // along the spare axis. Example: a 100x40 destination and a 40x40 image give
                // ratios 2.5 and 1.0, so the width becomes 40 and X moves right by 30.
                double ratioHeight = (double)destRect.Height / (double)srcRect.Height;
                if (ratioWidth < ratioHeight)
                {
                    int createHeight = (int)(srcRect.Height * ratioWidth);
                    destRect.Y += (destRect.Height - createHeight) / 2;
                    destRect.Height = createHeight;
                }
                else
                {
                    int createWidth = (int)(srcRect.Width * ratioHeight);
                    destRect.X += (destRect.Width - createWidth) / 2;
                    destRect.Width = createWidth;
                }

                // アニメーション状態に応じた表示位置に移動
                destRect.X = (int)(destRect.X * m_animationPos);

                // 画像を描画
                pGraph.DrawImage(
                    drawImage,
                    destRect,
                    srcRect,
                    System.Drawing.GraphicsUnit.Pixel);
            }
        }

        #endregion

        #region アニメーションスレッドの処理

        /// <summary>
        /// アニメーション用のスレッドを開始
        /// </summary>
        private void StartAnimation()
        {
            lock (m_animationThreadSyncObject)
            {
                // Only StopAnimation clears this field, so a worker that has finished on its own
                // still blocks a new start until the cursor leaves.
                if (m_animationThread != null)
                {
                    return;
                }

                // Clears any signal left from an earlier Set so that the first interval wait is
                // not skipped.
                m_intevalWaitCancelEvent.Reset();
                Thread.VolatileWrite(ref m_stopAnimation, 0);
                m_animationThread = new Thread(new ThreadStart(AnimationThreadProc));
                m_animationThread.Start();
            }
        }

        /// <summary>
        /// アニメーション用のスレッドを停止
        /// </summary>
        private void StopAnimation()
        {
            lock (m_animationThreadSyncObject)
            {
                if (m_animationThread != null)
                {
                    Thread.VolatileWrite(ref m_stopAnimation, 1);
                    m_intevalWaitCancelEvent.Set();
                    // Join blocks the UI thread until the worker exits, which is why the worker
                    // never waits on a UI invoke without polling the stop flag.
                    m_animationThread.Join();
                    m_animationThread = null;
                }
            }
        }

        /// <summary>
        /// アニメーションスレッドのメインループ
        /// </summary>
        private void AnimationThreadProc()
        {
            MethodInvoker invokeMethod = InvokeAnimation;
            // Each pass is a cancellable 100 ms wait, then frames for 60 ms with the fraction at
            // elapsed/60 (30 ms gives 0.5), then one frame at -1.
            for (int loopCount = 0; loopCount < 2; loopCount++)
            {
                // 往復して２回表示する
                // 最初の一定のウェイト
                if (m_intevalWaitCancelEvent.WaitOne(s_animationInterval, false))
                {
                    // アニメーションストップイベントが発生したら終了
                    return;
                }

                // アニメーション１パス
                DateTime startDateTime = DateTime.Now;
                DateTime currentDateTime = startDateTime;
                TimeSpan aniTime = currentDateTime - startDateTime;
                while ((int)aniTime.TotalMilliseconds < s_animationDuration)
                {
                    Thread.VolatileWrite(ref m_animationPos, aniTime.TotalMilliseconds / s_animationDuration);
                    if (Thread.VolatileRead(ref m_stopAnimation) == 1)
                    {
                        // アニメーションストップイベントが発生したら終了
                        return;
                    }

                    // アニメーション
                    IAsyncResult changeResult = BeginInvoke(invokeMethod, null);
                    // Waits in 200 ms slices instead of calling EndInvoke at once. If
                    // StopAnimation is holding the UI thread in Join, the queued Refresh cannot
                    // run, and only this flag check lets the worker leave.
                    while (!(changeResult.AsyncWaitHandle.WaitOne(200, false)))
                    {
                        if (Thread.VolatileRead(ref m_stopAnimation) == 1)
                        {
                            // アニメーションストップイベントが発生したら終了
                            return;
                        }
                    }
                    EndInvoke(changeResult);

                    currentDateTime = DateTime.Now;
                    aniTime = currentDateTime - startDateTime;
                }

                // アニメーション後の状態
                Thread.VolatileWrite(ref m_animationPos, -1.0);
                IAsyncResult afterResult = BeginInvoke(invokeMethod, null);
                while (!(afterResult.AsyncWaitHandle.WaitOne(200, false)))
                {
                    if (Thread.VolatileRead(ref m_stopAnimation) == 1)
                    {
                        // アニメーションストップイベントが発生したら終了
                        return;
                    }
                }
                EndInvoke(afterResult);
            }

            // 最初の状態
            m_animationPos = 0.0;
            // The final frame after both passes puts the icon back at position 0.
            IAsyncResult firstResult = BeginInvoke(invokeMethod, null);
            while (!(firstResult.AsyncWaitHandle.WaitOne(200, false)))
            {
                if (Thread.VolatileRead(ref m_stopAnimation) == 1)
                {
                    // アニメーションストップイベントが発生したら終了
                    return;
                }
            }
            EndInvoke(firstResult);
        }

        /// <summary>
        /// UIスレッドのイベントハンドラでアニメーション画面変更を呼び出す
        /// </summary>
        private void InvokeAnimation()
        {
            // Delegates already queued when the stop was raised still run later on the UI thread;
            // this check keeps them from repainting.
            if (Thread.VolatileRead(ref m_stopAnimation) == 1)
            {
                // アニメーションストップイベントが発生した場合は何もしない
                return;
            }

            Refresh();
        }

        #endregion

        private bool m_doAnimation;
        private AutoResetEvent m_intevalWaitCancelEvent;
        /// <summary>
        /// Non-null from StartAnimation until StopAnimation joins the worker and clears it; changed
        /// only under the sync object.
        /// </summary>
        private Thread m_animationThread;
        private object m_animationThreadSyncObject;
        /// <summary>
        /// Set to 1 to stop; both threads read and write it with volatile access.
        /// </summary>
        private byte m_stopAnimation;
        /// <summary>
        /// Shift fraction written by the worker and read by DrawIconImage: it runs from 0 up to
        /// just under 1 during a pass and is -1 after it.
        /// </summary>
        private double m_animationPos;

        private static readonly int s_animationInterval = 100;     // アニメーションスレッドのアニメーション間隔(msec)
        private static readonly double s_animationDuration = 60.0;  // 画面移動のアニメーションの長さ(msec)
    }
}
