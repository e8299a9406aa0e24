/*
 * Shows the progress of a lengthy operation as a task label, a progress bar, an item label and an
 * abort link. A caller shows it with StartLengthyOperation, calls NextTask for each task and
 * TaskProgress for each item, polls Aborting between items, and calls Finish to hide it and raise
 * Finished. TaskProgress pumps the message queue, and that is what lets a click on the abort link
 * set the flag during the work. Only Reset clears the abort flag.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.Controls.Controls
{
	public class ProgressControl : System.Windows.Forms.UserControl
	{
        private System.Windows.Forms.Label _lblTask;
        private System.Windows.Forms.ProgressBar _progressBar;
        private System.Windows.Forms.LinkLabel _linkLabelAbort;
        private System.Windows.Forms.Label _lblElement;
        private bool _bAborting = false;
        private System.ComponentModel.Container components = null;
        private string _stUnit = null;

        public ProgressControl()
		{
			InitializeComponent();			
		}

        public void Reset()
        {
            _bAborting = false;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool bDisposing)
        {
            if (bDisposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(bDisposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProgressControl));
            this._lblTask = new System.Windows.Forms.Label();
            this._progressBar = new System.Windows.Forms.ProgressBar();
            this._linkLabelAbort = new System.Windows.Forms.LinkLabel();
            this._lblElement = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // _lblTask
            // 
            resources.ApplyResources(this._lblTask, "_lblTask");
            this._lblTask.Name = "_lblTask";
            // 
            // _progressBar
            // 
            resources.ApplyResources(this._progressBar, "_progressBar");
            this._progressBar.Name = "_progressBar";
            // 
            // _linkLabelAbort
            // 
            resources.ApplyResources(this._linkLabelAbort, "_linkLabelAbort");
            this._linkLabelAbort.Name = "_linkLabelAbort";
            this._linkLabelAbort.TabStop = true;
            this._linkLabelAbort.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this._linkLabelAbort_LinkClicked);
            // 
            // _lblElement
            // 
            resources.ApplyResources(this._lblElement, "_lblElement");
            this._lblElement.Name = "_lblElement";
            // 
            // ProgressControl
            // 
            this.Controls.Add(this._lblElement);
            this.Controls.Add(this._linkLabelAbort);
            this.Controls.Add(this._progressBar);
            this.Controls.Add(this._lblTask);
            this.Name = "ProgressControl";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
        }

        public void StartLengthyOperation()
        {
            Visible = true;
        }

        /// <summary>
        /// In Marquee style the bar's range and value are left alone; otherwise the bar restarts at
        /// 0 of nItemsTotal. Update repaints the labels at once, before the caller goes on with its
        /// work.
        /// </summary>
        public void NextTask(string stTask, int nItemsTotal, string stItemsUnit)
        {
            if (stTask == null) { throw new ArgumentNullException("stTask"); }

            _lblTask.Text = stTask;
            if (_progressBar.Style != ProgressBarStyle.Marquee)
            {
                _progressBar.Maximum = nItemsTotal;
                _progressBar.Minimum = 0;
                _progressBar.Value = 0;
            }
            _stUnit = stItemsUnit;
            Update();
        }

        public void Finish()
        {
            Visible = false;
            _lblTask.Text = _lblElement.Text = string.Empty;
            RaiseFinished();
        }

        /// <summary>
        /// Builds the item label from the item name plus, outside Marquee style, a count and an
        /// optional unit. Value 3, increment 1, Maximum 10 and unit "files" give "name (4/10
        /// files)". The count shows the unclamped sum, while the bar itself is capped at Maximum
        /// and no longer advances once it gets there.
        /// </summary>
        public void TaskProgress(string stItem, int nItemsCompletedIncrement)
        {
            string stElement = string.Empty;            

            if (stItem != null && 0 < stItem.Length)
            {
                stElement = stItem;
            }

            if (_progressBar.Style != ProgressBarStyle.Marquee)
            {
                stElement += string.Format(" ({0}/{1}", _progressBar.Value + nItemsCompletedIncrement, _progressBar.Maximum);
                if (_stUnit != null && 0 < _stUnit.Length)
                {
                    stElement += string.Format(" {0}", _stUnit);
                }
                stElement += ")";
            }
            _lblElement.Text = stElement;

            if (_progressBar.Style != ProgressBarStyle.Marquee
                && _progressBar.Minimum <= _progressBar.Value
                && _progressBar.Value < _progressBar.Maximum)
            {
                _progressBar.Value = Math.Min(_progressBar.Value + nItemsCompletedIncrement, _progressBar.Maximum);
            }
            // DoEvents processes pending messages, so repaints and the abort link click are
            // handled while the caller's loop keeps the UI thread busy.
            Application.DoEvents();
        }

        public void TaskProgress(string stItem)
        {
            TaskProgress(stItem, 1);
        }

        public bool Aborting
        {
            get { return _bAborting; }
        }

        [Browsable(true)]
        public event System.EventHandler Finished;

        private void _linkLabelAbort_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            _bAborting = true;
        }

        [Browsable(true)]
        public bool Abortable
        {
            get { return _linkLabelAbort.Visible; }
            set { _linkLabelAbort.Visible = value; }
        }

        [Browsable(true)]
        public ProgressBarStyle Style
        {
            get { return _progressBar.Style; }
            set { _progressBar.Style = value; }
        }

        private void RaiseFinished()
        {
            if (Finished != null) { Finished(this, EventArgs.Empty); }
        }
    }
}
