/*
 * Shows a named status light whose image comes from an image list indexed by LED_Colors, with an
 * optional balloon tooltip on the name. State picks the OnColor or OffColor image, and Blink
 * starts a timer whose ticks swap the on image with image 0 while State is true. Changing OnColor
 * or OffColor arms a flag that makes the next State assignment repaint even if the value is
 * unchanged, so colors set before State take effect on the first State set.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace Vendor.DriveServiceTool.Controls
{
    /// <summary>
    /// A usercontrol that is composed of an LED label and an optional Text label that
    /// becide each other.  The LED can show three states: Off, Green, Red.  Setting the
    /// State property of the control to true will display the LED in its first state,
    /// or onColor state.  Setting the color or state values to true or false will set
    /// the LED state when the control is displayed.
    /// </summary>
    public partial class LabeledLED : UserControl
    {
        /// <summary>
        /// Initialize a labeled LED control as Off.
        /// </summary>
        public LabeledLED()
        {
            this.InitializeComponent();
            // Because firstInit starts true, this assignment is never skipped and paints the
            // OffColor image, index 0 by default.
            this.State = false;
            this.toolTip1.ToolTipIcon = ToolTipIcon.Info;
            this.toolTip1.ToolTipTitle = "";
        }

        ~LabeledLED()
        {
            this.Blink = false;
        }


        #region Properties Exposed To C1GridControl

        #region Blink

        /// <summary>
        /// Property recovers current blink property state and sets new one.
        /// This is not synchronized to the State property allowing for an initial 
        /// blink condition regardless of the State when it is first displayed.
        /// </summary>
        [DefaultValue( false )]
        [Browsable( true )]
        public bool Blink
        {
            get
            {
                // Blinking is just the timer running; its 1000 ms interval gives one image swap
                // per second.
                return this.Blink_timer.Enabled;
            }
            set
            {
                this.Blink_timer.Enabled = value;
                if ( ( value == false ) && ( this.state == true ) )
                {
                    this.blinker = false;
                    this.LED_label.ImageIndex = (int) OnColor;
                }
            }
        }

        #endregion Blink

        #region onColor

        /// <summary>
        /// LEDs can be set to off or one other color
        /// </summary>
        [DefaultValue( LED_Colors.Green )]
        [Browsable( true )]
        public LED_Colors OnColor
        {
            get
            {
                return this.onColor;
            }
            set
            {
                this.onColor = value;
                // Changing the color does not repaint at once; it only forces the next State
                // assignment to reapply the image, even if State keeps its value.
                this.firstInit = true;
            }
        }
        private LED_Colors onColor = LED_Colors.Green;

        #endregion onColor

        #region offColor

        /// <summary>
        /// LEDs can be set to off or one other color
        /// </summary>
        [DefaultValue( LED_Colors.Off )]
        [Browsable( true )]
        public LED_Colors OffColor
        {
            get
            {
                return this.offColor;
            }
            set
            {
                this.offColor = value;
                this.firstInit = true;
            }
        }
        /// <summary>
        /// The numeric value of each member is used directly as an image index into imageList_Led,
        /// so the order Off, Green, Red must match the order of the images there.
        /// </summary>
        public enum LED_Colors
        {
            Off,
            Green,
            Red
        }
        private LED_Colors offColor;

        #endregion offColor

        #region State - on or off

        /// <summary>
        /// Property sets/attains the bool state of the LabeledLED.
        /// </summary>
        [DefaultValue( false )]
        [Browsable( true )]
        public bool State
        {
            get
            {
                return this.state;
            }
            set
            {
                // Skips redundant sets, except right after construction or a color change, when
                // firstInit forces the image to be reapplied.
                if ( ( this.state == value ) && ( this.firstInit == false ) )
                {
                    return;
                }
                this.firstInit = false;
                this.state = value;
                // Resetting blinker restarts the blink cycle from the on phase: the first tick
                // after this keeps the on image and the second shows image 0.
                this.blinker = false;
                if ( this.state == true )
                {
                    this.LED_label.ImageIndex = (int) OnColor;
                }
                else
                {
                    this.LED_label.ImageIndex = (int) OffColor;
                }
            }
        }
        private bool firstInit = true;
        public bool state;

        #endregion State

        #region Text - of LED control (not the LabeledLED.Text)

        /// <summary>
        /// The Text of the control is the LED Label text.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Localizable(true)]
        [DefaultValue("")]
        [Browsable(true)]
        public override string Text
        {
            get
            {
                // Forwards to Name_label, so this is the caption shown beside the LED, and the
                // base control's Text is not set by this property.
                return this.Name_label.Text;
            }
            set
            {
                this.Name_label.Text = value;
            }
        }

        #endregion Text - a double wrapper for Name_label.Text

        #region ToolTip properties - for the control

        #region ToolTipText

        [DefaultValue( "" )]
        [Localizable( true )]
        [Browsable( true )]
        public string ToolTipText
        {
            get
            {
                return this.toolTipText;
            }
            set
            {
                // An empty string clears the stored text, deactivates the tooltip and returns early.
                if ( value == "" )
                {
                    this.toolTipText = value;
                    this.toolTip1.Active = false;
                    return;
                }
                else
                {
                    this.toolTip1.Active = true;
                }
                this.toolTipText = value;
                // The tooltip is attached only to Name_label, so hovering the LED image shows
                // nothing.
                this.toolTip1.SetToolTip( this.Name_label, toolTipText );
            }
        }
        private string toolTipText = "";

        #endregion ToolTipText

        #region ToolTipTitle

        [DefaultValue( "" )]
        [Localizable( true )]
        [Browsable( true )]
        public string ToolTipTitle
        {
            get
            {
                return this.toolTip1.ToolTipTitle;
            }
            set
            {
                this.toolTip1.ToolTipTitle = value;
            }
        }

        #endregion ToolTipTitle

        #region ToolTipIcon

        /// <summary>
        /// To use other than the info icon, the balloon icon must be set to true as
        /// well.
        /// </summary>
        [Browsable( true )]
        public ToolTipIcon ToolTipIcon
        {
            get
            {
                return this.toolTip1.ToolTipIcon;
            }
            set
            {
                this.toolTip1.ToolTipIcon = value;
            }
        }

        #endregion ToolTipIcon

        #endregion ToolTip properties - for the control

        #endregion Properties Exposed To C1GridControl

        #region -- Visual State Methods -----------------------------

        /// <summary>
        /// Responds to timer tick to cause the blinking of the LED.  LED alternates between
        /// LED color and the off image if it is on.  If LED is off, no action is taken.
        /// </summary>
        /// <param name="sender">not used</param>
        /// <param name="e">not used</param>
        private void Blink_timer_Tick( object sender, EventArgs e )
        {
            // Ticks while State is false change nothing, so the OffColor image set by State stays.
            // With State true the image alternates; for example, after State is set true, ticks at
            // 1 s, 2 s and 3 s show OnColor, image 0, then OnColor.
            if ( this.State == true )
            {
                if ( this.blinker == true )
                {
                    this.LED_label.ImageIndex = (int) LED_Colors.Off;
                }
                else
                {
                    this.LED_label.ImageIndex = (int) OnColor;
                }
                this.blinker = !this.blinker;
            }
        }
        /// <summary>
        /// True when the next tick should show image 0; toggled on every tick while State is true
        /// and cleared by the State setter.
        /// </summary>
        private bool blinker;

        #endregion -- Visual State Methods ------------
    }
}
