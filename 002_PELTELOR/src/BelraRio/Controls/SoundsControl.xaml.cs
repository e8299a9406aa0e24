/*
 * A combo box of sound effects. The constructor builds one item per listed Sounds value, and the
 * item text comes from a string resource. The sounds dictionary maps each value to its item, so
 * the Sound setter can select it directly. SoundChanged fires only for changes that do not come
 * from that setter, because isSelfSet guards the selection handler.
 */
namespace BelraRio.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Resources;
    using System.Windows.Controls;

    /// <summary>
    /// SoundsControl.xaml 的交互逻辑
    /// </summary>
    public partial class SoundsControl : UserControl
    {
        public SoundsControl()
        {
            InitializeComponent();
            // The order of the AddSoundItem calls sets the order of the list. Adding the same
            // value twice would throw from Dictionary.Add.
            sounds = new Dictionary<Sounds, ComboBoxItem>();
            AddSoundItem(Sounds.None);
            AddSoundItem(Sounds.Explode);
            AddSoundItem(Sounds.Suction);
            AddSoundItem(Sounds.Hammer);
            AddSoundItem(Sounds.Type);
            AddSoundItem(Sounds.Click);
            AddSoundItem(Sounds.Voltage);
            AddSoundItem(Sounds.Chimes);
            AddSoundItem(Sounds.Wind);
            AddSoundItem(Sounds.Drumroll);
            AddSoundItem(Sounds.Applause);
            AddSoundItem(Sounds.Laser);
            AddSoundItem(Sounds.Whoosh);
            AddSoundItem(Sounds.Arrow);
            AddSoundItem(Sounds.POS);
            AddSoundItem(Sounds.Push);
            AddSoundItem(Sounds.Breeze);
            AddSoundItem(Sounds.Coin);
            AddSoundItem(Sounds.Bomb);
            AddSoundItem(Sounds.Camera);

            SoundsListControl.SelectionChanged += new SelectionChangedEventHandler(SoundsListControl_SelectionChanged);
            // Raises the drop-down height limit so that more of the list shows without scrolling.
            SoundsListControl.MaxDropDownHeight = 800;
        }

        public Sounds Sound
        {
            get
            {
                // Needs a selected item; the Tag holds the Sounds value itself.
                return (Sounds)((ComboBoxItem)SoundsListControl.SelectedItem).Tag;
            }
            set
            {
                isSelfSet = true;
                // Only values added in the constructor can be set; any other value throws
                // KeyNotFoundException.
                SoundsListControl.SelectedItem = sounds[value];
                isSelfSet = false;
            }
        }

        private Dictionary<Sounds, ComboBoxItem> sounds;
        private bool isSelfSet;

        public event EventHandler SoundChanged;

        /// <summary>
        /// The resource key is "Sounds." plus the enum name, so Sounds.Explode looks up
        /// "Sounds.Explode". A missing resource is passed on to Helper.Throw.
        /// </summary>
        private void AddSoundItem(Sounds sound)
        {
            string tag = null;
            try
            {
                tag = SR.Get(string.Format("Sounds.{0}", sound.ToString()));
            }
            catch (MissingManifestResourceException ex)
            {
                Helper.Throw(ex.Message);
            }

            // The item is kept in the dictionary and added to the combo box as the same instance,
            // which the Sound setter relies on.
            sounds.Add(sound, new ComboBoxItem() { Content = tag, Tag = sound });
            SoundsListControl.Items.Add(sounds[sound]);
        }

        private void SoundsListControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!isSelfSet)
            {
                OnSoundChanged(this, EventArgs.Empty);
            }
        }

        private void OnSoundChanged(object sender, EventArgs e)
        {
            if (SoundChanged != null)
            {
                SoundChanged(sender, e);
            }
        }
    }
}
