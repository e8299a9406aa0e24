/*
 * Puts an image button and a text label side by side in one control and lays them out from
 * percentage rows and columns whenever the control is resized. When animation is on, hovering the
 * image button starts a background thread that nudges the button a few pixels right and back,
 * sending each move to the UI thread with BeginInvoke. The thread and the UI share the stop flag,
 * the cancel event and the animation position. StartAnimation and StopAnimation create and tear
 * down the thread under a lock, and leaving the button stops the thread before the saved position
 * is restored.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace Com.Pelvitia.PC.AtMenu.Controls
{
    public class StateImageTextButton : UserControl
    {
        /// <summary>
        /// Pause in milliseconds before each nudge; because the thread waits on the cancel event
        /// for this time, StopAnimation can end the pause at once.
        /// </summary>
        private static readonly int s_animationInterval = 100;
        /// <summary>
        /// Length in milliseconds of one nudge, during which the position runs from 0 toward 1.
        /// </summary>
        private static readonly double s_animationDuration = 60;

        /// <summary>
        /// Layout values are percentages of the client size; the setters cap them at 100 but set no
        /// lower bound.
        /// </summary>
        private float m_imageRow1;
        private float m_imageRow2;
        private float m_imageRow3;

        private float m_textRow1;
        private float m_textRow2;
        private float m_textRow3;

        private float m_column1;
        private float m_column2;
        private float m_column3;
        private float m_column4;
        private float m_column5;

        // To manage button state
        private Rectangle m_buttonRectangle;
        /// <summary>
        /// Whether hovering starts the animation; it is checked on each mouse enter and leave.
        /// </summary>
        private bool m_doAnimation;
        /// <summary>
        /// StopAnimation sets this to wake the thread from its pause, so the thread exits without
        /// waiting out the interval.
        /// </summary>
        private System.Threading.AutoResetEvent m_intevalWaitCancelEvent;
        private System.Threading.Thread m_animationThread;
        private Object m_animationThreadSyncObject;
        /// <summary>
        /// A value of 1 tells the animation thread and any queued update to stop; it is read and
        /// written with VolatileRead and VolatileWrite because two threads use it.
        /// </summary>
        private byte m_stopAnimation;
        /// <summary>
        /// Fraction of the current nudge, from 0 at rest to just below 1; the animation thread
        /// writes it and InvokeAnimation reads it on the UI thread.
        /// </summary>
        private double m_animationPos;

        #region Designer generated code
        private System.ComponentModel.IContainer components;
        private StateImageButton ImageButton;
        private VariableFontLabel FontLabel;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                StopAnimation();
                m_intevalWaitCancelEvent.Close();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.FontLabel = new Com.Pelvitia.PC.AtMenu.Controls.VariableFontLabel();
            this.ImageButton = new Com.Pelvitia.PC.AtMenu.Controls.StateImageButton();
            this.SuspendLayout();
            // 
            // FontLabel
            // 
            this.FontLabel.Column1 = 0F;
            this.FontLabel.Column2 = 100F;
            this.FontLabel.Column3 = 0F;
            this.FontLabel.Location = new System.Drawing.Point(48, 0);
            this.FontLabel.Name = "FontLabel";
            this.FontLabel.Size = new System.Drawing.Size(148, 48);
            this.FontLabel.TabIndex = 1;
            this.FontLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.FontLabel.TextRow1 = 0F;
            this.FontLabel.TextRow2 = 100F;
            this.FontLabel.TextRow3 = 0F;
            // 
            // ImageButton
            // 
            this.ImageButton.Column1 = 5F;
            this.ImageButton.Column2 = 90F;
            this.ImageButton.Column3 = 5F;
            this.ImageButton.Column4 = 0F;
            this.ImageButton.Column5 = 0F;
            this.ImageButton.FocusedImage = global::Com.Pelvitia.PC.AtMenu.Controls.Properties.Resources.pict_sw_ON;
            this.ImageButton.ImageRow1 = 5F;
            this.ImageButton.ImageRow2 = 90F;
            this.ImageButton.ImageRow3 = 5F;
            this.ImageButton.Location = new System.Drawing.Point(0, 0);
            this.ImageButton.Name = "ImageButton";
            this.ImageButton.NormalImage = global::Com.Pelvitia.PC.AtMenu.Controls.Properties.Resources.pict_sw_n;
            this.ImageButton.PushImage = global::Com.Pelvitia.PC.AtMenu.Controls.Properties.Resources.pict_sw_p;
            this.ImageButton.Size = new System.Drawing.Size(48, 48);
            this.ImageButton.TabIndex = 0;
            this.ImageButton.Text = "stateImageButton";
            this.ImageButton.TextRow1 = 0F;
            this.ImageButton.TextRow2 = 0F;
            this.ImageButton.TextRow3 = 0F;
            this.ImageButton.UseVisualStyleBackColor = true;
            this.ImageButton.MouseLeave += new System.EventHandler(ImageButton_MouseLeave);
            this.ImageButton.MouseEnter += new System.EventHandler(ImageButton_MouseEnter);
            // 
            // StateImageTextButton
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.FontLabel);
            this.Controls.Add(this.ImageButton);
            this.DoubleBuffered = true;
            this.Name = "StateImageTextButton";
            this.Size = new System.Drawing.Size(196, 48);
            this.ResumeLayout(false);
        }
        
        #endregion

        public StateImageTextButton()
        {
            // The layout values are set first: InitializeComponent's Size lays out the children.
            InitializeMember();
            InitializeComponent();
            m_doAnimation = false;
        }

        public StateImageTextButton(bool doAnimation)
        {
            // The layout values are set first: InitializeComponent's Size lays out the children.
            InitializeMember();
            InitializeComponent();
            m_doAnimation = doAnimation;
        }

        /// <summary>
        /// Sets the default layout percentages and creates the synchronization objects; both
        /// constructors call it before InitializeComponent.
        /// </summary>
        private void InitializeMember()
        {
            m_imageRow1 = 0;
            m_imageRow2 = 100;
            m_imageRow3 = 0;
            m_textRow1 = 10;
            m_textRow2 = 80;
            m_textRow3 = 10;
            m_column1 = 0;
            m_column2 = 20;
            m_column3 = 5;
            m_column4 = 70;
            m_column5 = 5;

            m_intevalWaitCancelEvent = new System.Threading.AutoResetEvent(false);
            m_animationThreadSyncObject = new object();
        }

        public StateImageButton Button
        {
            get
            {
                return(this.ImageButton);
            }
        }

        public VariableFontLabel Label
        {
            get
            {
                return(this.FontLabel);
            }
        }

        /// <summary>
        /// The setters only store the value; nothing here lays out the children again, so a new
        /// value takes effect on the next size change.
        /// </summary>
        [DefaultValue(typeof(float), "0")]
        public float ImageRow1
        {
            get 
            {
                return (m_imageRow1);
            }
            set
            {
                m_imageRow1 = Math.Min(100, value);
            }
        }

        [DefaultValue(typeof(float), "100")]
        public float ImageRow2
        {
            get
            {
                return (m_imageRow2);
            }
            set
            {
                m_imageRow2 = Math.Min(100, value);
            }
        }

        [DefaultValue(typeof(float), "0")]
        public float ImageRow3
        {
            get
            {
                return (m_imageRow3);
            }
            set
            {
                m_imageRow3 = Math.Min(100, value);
            }
        }

        [DefaultValue(typeof(float), "10")]
        public float TextRow1
        {
            get
            {
                return (m_textRow1);
            }
            set
            {
                m_textRow1 = Math.Min(100, value);
            }
        }

        [DefaultValue(typeof(float), "80")]
        public float TextRow2
        {
            get
            {
                return (m_textRow2);
            }
            set
            {
                m_textRow2 = Math.Min(100, value);
            }
        }

        [DefaultValue(typeof(float), "10")]
        public float TextRow3
        {
            get
            {
                return (m_textRow3);
            }
            set
            {
                m_textRow3 = Math.Min(100, value);
            }
        }

        [DefaultValue(typeof(float), "0")]
        public float Column1
        {
            get
            {
                return (m_column1);
            }

            set
            {
                m_column1 = Math.Min(100, value);
            }
        }

        [DefaultValue(typeof(float), "20")]
        public float Column2
        {
            get
            {
                return (m_column2);
            }

            set
            {
                m_column2 = Math.Min(100, value);
            }
        }

        [DefaultValue(typeof(float), "5")]
        public float Column3
        {
            get
            {
                return (m_column3);
            }

            set
            {
                m_column3 = Math.Min(100, value);
            }
        }

        [DefaultValue(typeof(float), "70")]
        public float Column4
        {
            get
            {
                return (m_column4);
            }

            set
            {
                m_column4 = Math.Min(100, value);
            }
        }

        [DefaultValue(typeof(float), "5")]
        public float Column5
        {
            get
            {
                return (m_column5);
            }

            set
            {
                m_column5 = Math.Min(100, value);
            }
        }

        public bool DoAnimation
        {
            get
            {
                return (m_doAnimation);
            }

            set
            {
                m_doAnimation = value;
            }
        }

        /// <summary>
        /// Places the image button in columns 1 and 2, and the label after columns 1 to 3 with the
        /// width of column 4, converting percentages to pixels and truncating. With a 196×48 client
        /// and the defaults, the button sits at (0,0) sized 39×48 and the label at (49,4) sized
        /// 137×38.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            this.ImageButton.Location = new System.Drawing.Point((int)(m_column1 * this.ClientRectangle.Width / 100f), (int)(m_imageRow1 * this.ClientRectangle.Height / 100f));
            this.ImageButton.Size = new System.Drawing.Size((int)(m_column2 * this.ClientRectangle.Width / 100f), (int)(m_imageRow2 * this.ClientRectangle.Height / 100f));

            this.FontLabel.Location = new System.Drawing.Point((int)((m_column1 + m_column2 + m_column3) * this.ClientRectangle.Width / 100f), (int)(m_textRow1 * this.ClientRectangle.Height / 100f));
            this.FontLabel.Size = new System.Drawing.Size((int)(m_column4 * this.ClientRectangle.Width / 100f), (int)(m_textRow2 * this.ClientRectangle.Height / 100f));
            
            base.OnSizeChanged(e);
        }

        #region Animation

        /// <summary>
        /// The animation thread posts to this handle, so it is stopped before the handle goes away;
        /// the next mouse enter starts it again.
        /// </summary>
        protected override void OnHandleDestroyed(EventArgs e)
        {
            StopAnimation();
            base.OnHandleDestroyed(e);
        }

        /// <summary>
        /// Saves the resting position before the animation starts, so InvokeAnimation can offset
        /// from it and MouseLeave can put the button back.
        /// </summary>
        private void ImageButton_MouseEnter(object sender, EventArgs e)
        {
            if (m_doAnimation)
            {
                m_buttonRectangle = new Rectangle(this.ImageButton.Location, this.ImageButton.Size);
                m_animationPos = 0.0;
                StartAnimation();
            }
        }

        /// <summary>
        /// Stops the thread first, so no later update moves the button after it is restored to its
        /// saved position.
        /// </summary>
        private void ImageButton_MouseLeave(object sender, EventArgs e)
        {
            if (m_doAnimation)
            {
                StopAnimation();
                m_animationPos = 0.0;
                ImageButton.Location = new Point(m_buttonRectangle.X, m_buttonRectangle.Y);
                ImageButton.Update();
            }
        }

        /// <summary>
        /// Only one animation thread exists at a time. The reference stays set even after the
        /// thread finishes by itself, so a new animation starts only after StopAnimation has
        /// cleared it on mouse leave.
        /// </summary>
        private void StartAnimation()
        {
            lock (m_animationThreadSyncObject)
            {
                if (m_animationThread != null)
                {
                    // Already active.
                    return;
                }
                // The event and the flag are reset before the thread starts, so a stop left over
                // from an earlier run doesn't cancel the new one at once.
                m_intevalWaitCancelEvent.Reset();
                System.Threading.Thread.VolatileWrite(ref m_stopAnimation, 0);
                m_animationThread = new System.Threading.Thread(AnimationThreadProc);
                m_animationThread.Start();
            }
        }

        /// <summary>
        /// Sets the flag and the event before Join, so the thread leaves whichever wait it is in;
        /// Join runs on the UI thread, so the thread must never block on that thread without end.
        /// </summary>
        private void StopAnimation()
        {
            lock (m_animationThreadSyncObject)
            {
                if (m_animationThread != null)
                {
                    System.Threading.Thread.VolatileWrite(ref m_stopAnimation, 1);
                    m_intevalWaitCancelEvent.Set();
                    m_animationThread.Join();
                    m_animationThread = null;
                }
            }
        }

        /// <summary>
        /// Each cycle waits for the interval, then for s_animationDuration milliseconds repeatedly
        /// publishes elapsed/duration and has the UI thread move the button, then sends it back to
        /// rest. After the second cycle it sends one more rest update and exits.
        /// </summary>
        private void AnimationThreadProc()
        {
            MethodInvoker updateProc = InvokeAnimation;
            int repeatCount = 0;
            while (true)
            {
                if (m_intevalWaitCancelEvent.WaitOne(s_animationInterval, false))
                {
                    return; // cancelled.
                }
                DateTime startTime = DateTime.Now;
                TimeSpan elapse = TimeSpan.Zero;
                while (elapse.TotalMilliseconds < s_animationDuration)
                {
                    System.Threading.Thread.VolatileWrite(ref m_animationPos, elapse.TotalMilliseconds / s_animationDuration);
                    if (System.Threading.Thread.VolatileRead(ref m_stopAnimation) == 1)
                    {
                        return; // cancelled.
                    }

                    // Waits for the UI thread in 200 ms slices and checks the stop flag after each
                    // one; this avoids a deadlock when the UI thread is blocked in StopAnimation's
                    // Join and can't run the queued delegate.
                    IAsyncResult result = BeginInvoke(updateProc, null);
                    while (!result.AsyncWaitHandle.WaitOne(200, false))
                    {
                        if (System.Threading.Thread.VolatileRead(ref m_stopAnimation) == 1)
                        {
                            return; // cancelled.
                        }
                    }

                    EndInvoke(result);

                    elapse = DateTime.Now - startTime;
                    continue;
                }
                System.Threading.Thread.VolatileWrite(ref m_animationPos, 0.0);

                IAsyncResult lastResult = BeginInvoke(updateProc, null);
                while (!lastResult.AsyncWaitHandle.WaitOne(200, false))
                {
                    if (System.Threading.Thread.VolatileRead(ref m_stopAnimation) == 1)
                    {
                        return; // cancelled.
                    }
                }

                EndInvoke(lastResult);

                // Ends after two nudges, so one hover plays the animation twice.
                if (++repeatCount >= 2)
                {
                    m_animationPos = 0.0;
                    var waitResult = BeginInvoke(updateProc, null);
                    while (!waitResult.AsyncWaitHandle.WaitOne(200, false))
                    {
                        if (System.Threading.Thread.VolatileRead(ref m_stopAnimation) == 1)
                        {
                            return; // cancelled.
                        }
                    }
                    EndInvoke(waitResult);
                    break;
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread through BeginInvoke; a delegate still queued after a stop sees the
        /// flag and leaves the button where MouseLeave put it.
        /// </summary>
        private void InvokeAnimation()
        {
            if (System.Threading.Thread.VolatileRead(ref m_stopAnimation) == 1)
            {
                return; // cancelled.
            }

            // Moves the button at most 4 pixels right; for example, 30 ms into a nudge the
            // position is 0.5, so the button moves 2 pixels.
            var posX = (int)(m_buttonRectangle.X + m_animationPos * 4.0);

            ImageButton.Location = new Point(posX, m_buttonRectangle.Y);
            ImageButton.Update();
        }
        #endregion
    }
}
