/*
 * Tab page that carries optional appearance and behavior objects and turns the behavior's
 * ErrorDetected and ErrorResolved events into a blink cycle for the error icon. A detected error
 * starts a 250 ms timer that flips BlinkErrorProvider on each tick; every flip, detection and
 * resolution raises RefreshTabPage, which the hosting VerticalTabControl handles by repainting the
 * icon. Resolving stops the timer and clears the flag so the icon is erased.
 */
namespace PELTELOR.ElreVia.Controls.Controls {
	using System.Windows.Forms;
	using System.ComponentModel;

	/// <summary>
	/// TabPage is wrapping TabPage for the TabControl VerticaltabControl.
	/// </summary>
	public class VerticalTabPage : TabPage {
		private IVerticalTabPageAppearance	_verticalTabPageAppearance;
		private IVerticalTabPageBehavior	_verticalTabPageBehavior;
		private System.Windows.Forms.Timer	_errorProviderBlinkTimer;
		private bool						_bBlink;
		private int							_iBlinkCount;
		private System.ComponentModel.IContainer components;

		public VerticalTabPage() {
			InitializeComponent();
	
			_errorProviderBlinkTimer			= new System.Windows.Forms.Timer(components);
			_errorProviderBlinkTimer.Interval	= 250;
			_errorProviderBlinkTimer.Tick		+= new System.EventHandler(this.errorProviderBlinkTimer_Tick);
			_iBlinkCount						= 0;
		}

		public VerticalTabPage(IVerticalTabPageAppearance verticalTabPage) : this() {
			VerticalTabPageAppearance	= verticalTabPage;
		}

		public IVerticalTabPageAppearance VerticalTabPageAppearance {
			get {
				return _verticalTabPageAppearance;
			}
			set {
				_verticalTabPageAppearance		= value;
			}
		}

		/// <summary>
		/// Handlers move from the old behavior to the new one, so replacing or clearing it leaves
		/// neither a stale nor a doubled subscription.
		/// </summary>
		public IVerticalTabPageBehavior VerticalTabPageBehavior {
			get {
				return _verticalTabPageBehavior;
			}
			set {
				UnsubscribeEvents();
				_verticalTabPageBehavior = value;
				SubscribeEvents();
			}
		}

		public bool BlinkErrorProvider {
			get {
				return _bBlink;
			}
			set {
				_bBlink		= value;
			}
		}

		public event BehaviorEventHandler RefreshTabPage;

		/// <summary>
		/// Blinking starts with the icon shown; starting an already running timer leaves its count
		/// alone, so repeated detections do not lengthen the cycle.
		/// </summary>
		private void ErrorDetected(object sender, ErrorEventArgs e) {
			_errorProviderBlinkTimer.Start();
			_bBlink		= true;

			if (RefreshTabPage != null)
				RefreshTabPage(this, new BehaviorEventArgs());
		}

		private void ErrorResolved(object sender, ErrorEventArgs e) {
			_errorProviderBlinkTimer.Stop();
			_iBlinkCount	= 0;
			_bBlink		= false;

			if (RefreshTabPage != null)
				RefreshTabPage(this, new BehaviorEventArgs());
		}

		/// <summary>
		/// Ticks 1 to 6 alternate the icon hidden and shown; after the seventh the timer stops and
		/// the flag is forced true, ending about 1.75 s after the start with the icon visible.
		/// </summary>
		private void errorProviderBlinkTimer_Tick(object sender, System.EventArgs e) {
			_bBlink = !_bBlink;
			_iBlinkCount++;

			if (_iBlinkCount > 6) {
				_errorProviderBlinkTimer.Stop();
				_iBlinkCount				= 0;
				_bBlink						= true;
			}
			
			if (RefreshTabPage != null)
				RefreshTabPage(this, new BehaviorEventArgs());
		}
		
		private void UnsubscribeEvents() {
			if (_verticalTabPageBehavior != null) {
				_verticalTabPageBehavior.ErrorDetected		-= new ErrorEventHandler(ErrorDetected);
				_verticalTabPageBehavior.ErrorResolved		-= new ErrorEventHandler(ErrorResolved);
			}
		}

		private void SubscribeEvents() {
			if (_verticalTabPageBehavior != null) {
				_verticalTabPageBehavior.ErrorDetected		+= new ErrorEventHandler(ErrorDetected);
				_verticalTabPageBehavior.ErrorResolved		+= new ErrorEventHandler(ErrorResolved);
			}
		}

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Vom Windows.Forms Designer generierter Code
		private void InitializeComponent() {
			components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
