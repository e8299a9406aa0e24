using System;
using System.Windows.Forms;
using Vendor.DriveServiceTool.IFrame;
using Vendor.DriveServiceTool.Interfaces;

namespace Vendor.DriveServiceTool.Abstracts
{
    /// <summary>
    /// The tool's one service: the open project, the user level, messages, wait messages and the
    /// timers of the views.
    /// </summary>
    public class BService
    {
        private static BService instance;

        public static BService Instance
        {
            get
            {
                if (instance == null)
                    instance = new BService();
                return instance;
            }
        }

        private readonly MessageCollection messages = new MessageCollection();

        /// <summary> Level of the signed-in user; objects above it are not shown. </summary>
        public uint GlobalUserLevel { get; set; }

        /// <summary> While true, the views' timers drop their ticks. </summary>
        public bool HaltTimers { get; set; }

        /// <summary> The open project. </summary>
        public IProject Project { get; set; }

        public MessageCollection MessageCollection
        {
            get { return messages; }
        }

        /// <summary> A new wait message; the caller shows it and closes it. </summary>
        public IWaitMessage WaitMessage
        {
            get { return new WaitMessage(); }
        }

        /// <summary> Logs the exception and shows it to the user above the given control. </summary>
        public void ShowException(Exception e, Control owner)
        {
            messages.AddError(e, owner);
            if (owner != null && !owner.IsDisposed)
                MessageBox.Show(owner, e.Message, e.GetType().Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
            else
                MessageBox.Show(e.Message, e.GetType().Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary> A controller for a timer that works for the given control. </summary>
        public ITimerController GetTimerController(Timer timer, Control owner)
        {
            return new TimerController(this, timer, owner);
        }

        private class TimerController : ITimerController
        {
            private readonly BService service;
            private readonly Timer timer;
            private readonly Control owner;
            private bool enabled;
            private bool closed;

            public TimerController(BService service, Timer timer, Control owner)
            {
                this.service = service;
                this.timer = timer;
                this.owner = owner;
            }

            public bool Enabled
            {
                get { return enabled && !closed; }
                set
                {
                    enabled = value;
                    timer.Enabled = value && !closed;
                }
            }

            public void Start()
            {
                if (Enabled)
                    timer.Start();
            }

            public bool Stop()
            {
                if (owner != null && owner.IsDisposed)
                    Close();
                if (!Enabled || service.HaltTimers)
                    return false;
                timer.Stop();
                return true;
            }

            public void Close()
            {
                closed = true;
                timer.Stop();
            }
        }
    }
}
