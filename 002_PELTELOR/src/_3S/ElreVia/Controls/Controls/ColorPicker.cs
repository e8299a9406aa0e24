using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using PELTELOR.ElreVia.Utilities;


namespace PELTELOR.ElreVia.Controls.Controls
{
	public class ColorPicker : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.ComboBox _comboBox;
		private System.ComponentModel.Container components;
		private IColorItem[] _explicitColors;
		private bool _bAllowEmptyColor;
		private bool _bAllowUnknownColor;
		private static readonly StringFormat STRING_FORMAT;
		private static readonly IColorItem[] COLORS;
		private WeakMulticastDelegate _ehSelectedColorChanged;
		private bool _bAllowAdditionalColors = true;
		private string _toolTip = string.Empty;
		private System.Windows.Forms.ToolTip _tt = new System.Windows.Forms.ToolTip();

		/// <summary>
		/// Erstellt einen ColorPicker mit Farben aus KnownColor
		/// </summary>
		public ColorPicker() : this(true)
		{}

		/// <summary>
		/// Erstellt einen ColorPicker mit Farben aus KnownColor
		/// </summary>
		/// <param name="bAllowAdditionalColors">
		/// Gibt an, ob weitere Farben verwendet werden können. Im Falle von true wird die selektierte
		/// Farbe der Liste hinzugefügt.
		/// </param>
		public ColorPicker(bool bAllowAdditionalColors) : this(bAllowAdditionalColors, false)
		{}

		/// <summary>
		/// Erstellt einen ColorPicker mit Farben aus KnownColor.
		/// </summary>
		/// <param name="bAllowAdditionalColors">
		/// Gibt an, ob weitere Farben verwendet werden können. Im Falle von true wird die selektierte
		/// Farbe der Liste hinzugefügt.
		/// </param>
		/// <param name="bAllowEmptyColor">
		/// Gibt an, ob die erste Zeile in der Liste eine leere Farbe ist
		/// </param>
		public ColorPicker(bool bAllowAdditionalColors , bool bAllowEmptyColor) : this(bAllowAdditionalColors, bAllowEmptyColor, false)
		{}

		/// <summary>
		/// Erstellt einen ColorPicker mit Farben aus KnownColor.
		/// </summary>
		/// <param name="bAllowAdditionalColors">
		/// Gibt an, ob weitere Farben verwendet werden können. Im Falle von true wird die
		/// selektierte Farbe der Liste hinzugefügt.
		/// </param>
		/// <param name="bAllowEmptyColor">
		/// Gibt an, ob die erste Zeile in der Liste eine leere Farbe ist
		/// </param>
		/// <param name="bAllowUnknownColor">
		/// Gibt an, ob die Liste eine unbekannte Farbe enthält
		/// </param>
		public ColorPicker(bool bAllowAdditionalColors , bool bAllowEmptyColor , Boolean bAllowUnknownColor)
		{
			_bAllowEmptyColor = bAllowEmptyColor;
            _bAllowUnknownColor = bAllowUnknownColor;
            
			InitializeComponent();
			InitializeColors(COLORS);
			_bAllowAdditionalColors = bAllowAdditionalColors;
		}
		
		/// <summary>
		/// Erstellt eine ColorPicker mit den expliziten Farben
		/// </summary>
		/// <param name="colors">
		/// Farben, die angezeigt werden sollen
		/// </param>
		public ColorPicker(Color[] colors) : this(colors, false)
		{}
		

		/// <summary>
		/// Erstellt einen ColorPicker mit expliziten Farben
		/// </summary>
		/// <param name="colors">
		/// Farben, die angezeigt werden sollen
		/// </param>
		/// <param name="bAllowAdditionalColors">
		/// Gibt an, ob weitere Farben verwendet werden können. Im Falle von true wird die selektierte
		/// Farbe der Liste hinzugefügt.
		/// </param>
		public ColorPicker(Color[] colors , bool bAllowAdditionalColors)
		{
			
			InitializeComponent();
			_explicitColors = Array.ConvertAll<Color,IColorItem>(colors, c => new SimpleColorItem(c));
			_bAllowAdditionalColors = bAllowAdditionalColors;
			InitializeColors(_explicitColors);
		}
		
		/// <summary>
		/// Erstellt eine ColorPicker mit den expliziten Farben
		/// </summary>
		/// <param name="namedColors">
		/// Farben, die angezeigt werden sollen angereichert mit den Namen. Diese werden allerdings nicht im Klartext angezeigt
		/// sondern sind "Keys" für spätere Übersetzung.
		/// </param>
		public ColorPicker(object[][] namedColors)
			: this(namedColors, true)
		{ }


		/// <summary>
		/// Erstellt einen ColorPicker mit expliziten Farben
		/// </summary>
		/// <param name="namedColors">
		/// Farben, die angezeigt werden sollen. Diese werden allerdings nicht im Klartext angezeigt
		/// sondern sind "Keys" für spätere Übersetzung.
		/// </param>
		/// <param name="bAllowAdditionalColors">
		/// Gibt an, ob weitere Farben verwendet werden können. Im Falle von true wird die selektierte
		/// Farbe der Liste hinzugefügt.
		/// </param>
		public ColorPicker(object[][] namedColors, bool bAllowAdditionalColors)
		{
			if (namedColors == null)
			{
				throw new ArgumentNullException("namedColors");
			}
			InitializeComponent();
			_explicitColors = Array.ConvertAll<object[],IColorItem>(namedColors, c => new NamedColorItem(c));
			_bAllowAdditionalColors = bAllowAdditionalColors;
			InitializeColors(_explicitColors);
		}

		/// <summary>
		/// Initialisiert die ColorPicker mit den uebergebenen Farben
		/// </summary>
		/// <param name="colors">
		/// Farben, die angezeigt werden sollen
		/// </param>
		private void InitializeColors(IColorItem[] colors)
		{
			// Update Combobox:
			_comboBox.BeginUpdate();
			_comboBox.Items.Clear();
			if (_bAllowEmptyColor)
			{
				string stEmpty = Strings.GetString("Color_Empty");
				NamedColorItem ec = new NamedColorItem(new object[] { Color.Empty, stEmpty, stEmpty});
				_comboBox.Items.Add(ec);
			}

            if (_bAllowUnknownColor)
            {
                _comboBox.Items.Add(new UnknownColorItem());
            }
			foreach (IColorItem color in colors)
			{
				_comboBox.Items.Add(color);
			}
			_comboBox.SelectedIndex = 0;
			_comboBox.EndUpdate();

		}


		#region Properties

		/// <summary>
		/// <para>Assoziert eine Reihe von Farben dem ColorPicker</para>
		/// <para>Damit lassen sich zur Designzeit gezielt eine Reihe von Farben ausblenden.</para>
		/// </summary>
		public Color[] Colors
		{
			set
			{
				_explicitColors = Array.ConvertAll<Color,IColorItem>(value, c => new SimpleColorItem(c));
				// Update Combobox:
				InitializeColors(_explicitColors);
			}
		}

		/// <summary>
		/// <para>Assoziert eine Reihe von Farben dem ColorPicker</para>
		/// <para>Damit lassen sich zur Designzeit gezielt eine Reihe von Farben ausblenden.</para>
		/// </summary>
		public object[][] NamedColors
		{
			set
			{
				_explicitColors = Array.ConvertAll<object[], IColorItem>(value, c => new NamedColorItem(c));
				// Update Combobox:
				InitializeColors(_explicitColors);
			}
		}

		/// <summary>
		/// Text des ToolTips
		/// </summary>
		public String ToolTip
		{
			get
			{
				return _toolTip;
			}
			set
			{
				try
				{
					_toolTip = value;
					if (_tt != null)
						_tt.SetToolTip(_comboBox, _toolTip);
				}
				catch
				{}
			}
		}


		#endregion

        /// <summary>
        /// Initialisiert das Textformat und die Liste der bekannten Farben
        /// </summary>
        static ColorPicker()
        {
            STRING_FORMAT = new StringFormat(StringFormat.GenericTypographic);
            STRING_FORMAT.Alignment = StringAlignment.Near;
            STRING_FORMAT.LineAlignment = StringAlignment.Center;
            STRING_FORMAT.FormatFlags |= StringFormatFlags.NoWrap;

            // Explizite Auflistung der gewünschten Farben:
            Array aColors = Enum.GetValues(typeof(KnownColor));
            Array.Sort(aColors, new ColorComparer());

            List<IColorItem> colors = new List<IColorItem>();
            foreach (KnownColor knownColor in aColors)
            {
                Color colKnown = Color.FromKnownColor(knownColor);
                if ((!colKnown.IsSystemColor) && (colKnown.A > 0))
                {
                    colors.Add(new KnownColorItem(colKnown));
                }
            }
            COLORS = colors.ToArray();
        }

       
        /// <summary>
		/// Ruft die Farbe ab, die in der Palette ausgewählt wurde.
		/// </summary>
		public Color Color
		{
			get
			{
                if (_comboBox.SelectedIndex >= 0)
				{
					return ((IColorItem)_comboBox.SelectedItem).Color;
				}
				else
				{
					return Color.Black;
				}
			}
			set
			{
				// Wenn die Farbe in der Colors-Komponente enthalten ist (sollte das der Fall sein),
				// so wird im Item der Colors-Komponente schlicht der Index auf diese Farbe gesetzt:
				foreach (IColorItem colorRow in _comboBox.Items)
				{
					SimpleColorItem colorItem = colorRow as SimpleColorItem;
					if (colorItem != null || (colorRow is NamedColorItem && colorRow.Color.IsEmpty))
					{ // Wird z.B. von NamedColorItem nicht unterstützt, ausser vom leeren Eintrag
						if ((colorRow.Color.A == value.A) && (colorRow.Color.R == value.R) && (colorRow.Color.G == value.G) && (colorRow.Color.B == value.B) && (colorRow.Color.IsEmpty == value.IsEmpty))
						{
							_comboBox.SelectedItem = colorRow;
							return ;
						}
					}
				}

				// Die gewünschte Farbe gibt es noch nicht:
				if (_bAllowAdditionalColors)
				{
					// Haben wir noch eine Farbe aus vorherigen Operationen, die entfernt werden kann
					// gehen wir davon aus, dass das Austauschen der Farbe vom Benutzer so gewünscht wird:
					for (int i = _comboBox.Items.Count - 1; i >= 0; --i)
					{
						IColorItem colorRow = (IColorItem)_comboBox.Items[i];
						SimpleColorItem simpleItem = colorRow as SimpleColorItem;
						if (simpleItem != null)
						{ // Wird z.B. von NamedColorItem nicht unterstützt
							if (Array.IndexOf(_explicitColors ?? COLORS, colorRow) < 0)
							{
								_comboBox.Items.Remove(colorRow);
								break;
							}
						}
					}

					IColorItem colorItem = new SimpleColorItem(value);
					_comboBox.Items.Add(colorItem);
					_comboBox.SelectedItem = colorItem;
				}
			}
		}
        /// <summary>
        /// Selektiert die Spezielle Unbekannt farbe
        /// </summary>
        public void SelectUnknownColor()
        {
            if ( _bAllowUnknownColor )
            {
                foreach ( IColorItem colorRow in _comboBox.Items)
                {
                    if ( colorRow is UnknownColorItem)
                    {
                        _comboBox.SelectedItem = colorRow;
                        return;
                    }
                 }
            }
        }
        ///<summary>
        /// testet ob die Spezielle Unbekannt farbe selektiert ist
        ///</summary>
        public bool IsUnknownColorSelected()
        {
            return _bAllowUnknownColor && _comboBox.SelectedItem is UnknownColorItem;
        }
		
		/// <summary>
		/// Liest und setzt die Farbe als Array aus (Farbe, kanonischer Name, lokalisierter Name) siehe auch NamedColorHelper!
		/// </summary>
		/// <remarks>
		/// Wird bei Benutzung explizit übergebener Farben gesetzt, ansosten wird die Farbe nur abgefragt.
		/// </remarks>
		public object[] SelectedNamedColor
		{
			get
			{
				NamedColorItem namedItem = _comboBox.SelectedItem as NamedColorItem;
				if (namedItem != null)
				{
					return NamedColorHelper.CreateNamedColor(namedItem.Color, namedItem.CanonicalName, namedItem.Name);
				}else if(_comboBox.SelectedItem is KnownColorItem)
				{
					KnownColorItem item  = (KnownColorItem)_comboBox.SelectedItem;
					return NamedColorHelper.CreateNamedColor(item.Color, item.Name, item.Name);
				}
				return null;
			}
			set
			{
				if(value == null)
				{
					_comboBox.SelectedItem = null;
					return;
				}
				if (value.Length < 3)
				{
					throw new ArgumentException("SelectedNamedColor", "Unexpected size of describing array");
				}
				// Erst in den Explizit angelegten Farben suchen
				foreach (IColorItem colorRow in _comboBox.Items)
				{
					NamedColorItem namedRow = colorRow as NamedColorItem;
					if (namedRow != null)
					{
						if (namedRow.CanonicalName == NamedColorHelper.GetCanonicalName(value))
						{
							_comboBox.SelectedItem = colorRow ;
							return ;
						}
					}
				}
				// Die gewünschte Farbe gibt es noch nicht:
				NamedColorItem colorItem = new NamedColorItem(value);
				_comboBox.Items.Add(colorItem);
				_comboBox.SelectedItem = colorItem;
			}
		}

		/// <summary>
		/// Gibt die verwendeten Ressourcen frei
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this._comboBox = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// _comboBox
			// 
			this._comboBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this._comboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this._comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._comboBox.ItemHeight = 16;
			this._comboBox.Name = "_comboBox";
			this._comboBox.Size = new System.Drawing.Size(150, 22);
			this._comboBox.TabIndex = 0;
			this._comboBox.SizeChanged += new System.EventHandler(this.OnSizeChanged);
			this._comboBox.SelectedIndexChanged += new System.EventHandler(this.OnSelectedIndexChanged);
			this._comboBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.OnDrawItem);
			// 
			// ColorPicker
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] { this._comboBox });
			this.Name = "ColorPicker";
			this.Size = new System.Drawing.Size(150, 22);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Zeichnet einen Eintrag mit Farbfeld und Namen
		/// </summary>
		private void OnDrawItem(object sender, DrawItemEventArgs e)
		{
			if (this.Enabled)
			{
				e.DrawBackground();
			}
			e.DrawFocusRectangle();
			if (e.Index >= 0)
			{
				IColorItem colorItem = (IColorItem)_comboBox.Items[e.Index];
				using (SolidBrush textBrush = new SolidBrush(e.ForeColor))
				using (SolidBrush colorBrush = new SolidBrush(colorItem.Color))
				{
					Rectangle rectColor = new Rectangle();
					rectColor.X = 5;
					rectColor.Y = e.Bounds.Y + 3;
					rectColor.Width = e.Bounds.Height + 5;
					rectColor.Height = e.Bounds.Height - 7;

					Rectangle rectText = new Rectangle();
					rectText.X = rectColor.Right + 3;
					rectText.Y = e.Bounds.Y;
					rectText.Width = e.Bounds.Width - rectText.X;
					rectText.Height = e.Bounds.Height;

					e.Graphics.FillRectangle(colorBrush, rectColor);
					e.Graphics.DrawRectangle(Pens.Black, rectColor);
					e.Graphics.DrawString(colorItem.Name, e.Font, textBrush, rectText, STRING_FORMAT);
				}
			}
		}

		private void OnSizeChanged(object sender, EventArgs e)
		{
			this.Width = _comboBox.Width;
			this.Height = _comboBox.Height;
		}

		private void OnSelectedIndexChanged(object sender, EventArgs e)
		{
			if (_ehSelectedColorChanged != null)
			{
				_ehSelectedColorChanged.Invoke(new object[] { this, EventArgs.Empty });
			}
		}

		/// <summary>
		/// Wird ausgelöst, wenn sich die ausgewählte Farbe ändert
		/// </summary>
		public event EventHandler SelectedColorChanged
		{
			add
			{
				_ehSelectedColorChanged = WeakMulticastDelegate.CombineUnique(_ehSelectedColorChanged, value);
			}
			remove
			{
				_ehSelectedColorChanged = WeakMulticastDelegate.Remove(_ehSelectedColorChanged, value);
			}
		}
	}

        #region Helper

        internal sealed class UnknownColorItem : IColorItem
        {
            #region IColorItem Members
            internal UnknownColorItem()
            {
            }

            /// <summary>
            /// Farbe
            /// </summary>
            public Color Color
            {
                get
                {
                    return Color.Empty;
                }
            }
            /// <summary>
            /// Name der Farbe in der Auswahlliste
            /// </summary>
            public string Name
            {
                get
                {
                    return string.Empty;
                }
            }
            #endregion
        }
#endregion
        #region Helper

        internal class SimpleColorItem : IColorItem
		{
			#region IColorItem Members
			protected Color _color;

			public SimpleColorItem(Color c)
			{
				_color = c;
			}
			/// <summary>
			/// Farbe
			/// </summary>
			public Color Color
			{
				get
				{
					return _color;
				}
			}

			/// <summary>
			/// Name der Farbe in der Auswahlliste
			/// </summary>
			public virtual String Name
			{
				get
				{

					return String.Format("({0},{1},{2})", _color.R, _color.G, _color.B);
				}
			}
			#endregion
		}

		/// <summary>
		/// Implementierung für eine KnownColor-Farbe (mit evtl. anderem Text in der Liste)
		/// </summary>
		internal class KnownColorItem : SimpleColorItem
		{
			# region Construction & Initialization
			/// <summary>
			/// Erstellt ein Item für einen Eintrag in der Liste
			/// </summary>
			/// <param name="c">
			/// Farbe
			/// </param>
			public KnownColorItem(Color c) : base(c)
			{ }

			#endregion
			#region IColorItem Members
			/// <summary>
			/// Name der Farbe in der Auswahlliste
			/// </summary>
			public override String Name
			{
				get
				{
					if (_color.IsNamedColor)
					{
						return _color.Name;
					}
					else
					{
						return base.Name;
					}
				}
			}
			#endregion
		}
		#endregion
        #region Helper
        internal class NamedColorItem : IColorItem
		{
			private Color _color;
			private string _stCanonicalName;
			private string _stLocalizedName;
			/// <summary>
			/// Erstellt ein Item aus einem color/name-array siehe auch NamedColorHelper
			/// </summary>
			public NamedColorItem(object[] colorAndNames)
			{
				if (colorAndNames == null)
				{
					throw new ArgumentNullException("colorAndNames");
				}
				if (colorAndNames.Length < 3)
				{
					throw new ArgumentException("colorAndNames", "Unexpected size of describing array");
				}
				_color = NamedColorHelper.GetColor(colorAndNames);
				_stCanonicalName = NamedColorHelper.GetCanonicalName(colorAndNames);
				_stLocalizedName = NamedColorHelper.GetLocalizedName(colorAndNames);
			}

			#region IColorItem Members
			/// <summary>
			/// Name der Farbe
			/// </summary>
			public string CanonicalName
			{
				get
				{
					return _stCanonicalName;
				}
			}

			/// <summary>
			/// Farbe
			/// </summary>
			public Color Color
			{
				get 
				{
					return _color;
				}
			}

			/// <summary>
			/// Name der Farbe in der Auswahlliste
			/// </summary>
			public string Name
			{
				get
				{
					return _stLocalizedName;
				}
			}
			#endregion
        }
        #endregion
        #region Helper
        /// <summary>
        /// Sortierung nach Hue, Saturation und Brightness.
        /// Der Vergleichsoperator darf sowohl ein KnownColor bzw. Color sein.
        /// </summary>
        public class ColorComparer : IComparer
        {
            #region IComparer Members

            /// <summary>
            /// vergleicht 2 Farben
            /// </summary>
            /// <param name="x"></param>
            /// <param name="y"></param>
            /// <returns></returns>
            public int Compare(object x, object y)
            {
                Color color1;
                Color color2;
                if (x is Color && y is Color)
                {
                    color1 = (Color)x;
                    color2 = (Color)y;
                }
                else
                {
                    KnownColor knownColor1 = (KnownColor)x;
                    KnownColor knownColor2 = (KnownColor)y;
                    color1 = Color.FromKnownColor(knownColor1);
                    color2 = Color.FromKnownColor(knownColor2);
                }
                float fHue1 = color1.GetHue();
                float fHue2 = color2.GetHue();
                float fSat1 = color1.GetSaturation();
                float fSat2 = color2.GetSaturation();
                float fBright1 = color1.GetBrightness();
                float fBright2 = color2.GetBrightness();
                if (fHue1 == fHue2)
                {
                    if (fSat1 == fSat2)
                    {
                        return fBright1.CompareTo(fBright2);
                    }
                    else
                    {
                        return fSat1.CompareTo(fSat2);
                    }
                }
                else
                {
                    return fHue1.CompareTo(fHue2);
                }
            }

            #endregion
        }
        #endregion
        #region Helper
/// <summary>
/// Helper für benannte Farben.
/// </summary>
/// <remarks>
/// Drei Teile sind in einem object-array enthalten:
/// 
/// 0. Color
/// 1. Kanonischer Name, nur intern, wird nicht angezeigt
/// 2. Lokalisierter Name, wird angezeigt
/// </remarks>
		public static class NamedColorHelper
		{
			/// <summary>
			/// Untersucht, ob ein objekt eine benannte Farbe sein kann
			/// </summary>
			public static bool IsNamedColor(object candidate)
			{
				if (candidate == null)
				{
					return false;
				}
				object[] colorAndNames = candidate as object[];
				if (colorAndNames == null)
				{
					return false;
				}
				return IsNamedColor(colorAndNames);
			}

			/// <summary>
			/// Untersucht, ob ein objekt eine benannte Farbe sein kann
			/// </summary>
			public static bool IsNamedColor(object[] candidate)
			{
				if (candidate == null)
				{
					return false;
				}
				if (candidate.Length != 3)
				{
					return false;
				}
				if (!(candidate[0] is Color))
				{
					return false;
				}
				if (!(candidate[1] is string))
				{
					return false;
				}
				if (!(candidate[2] is string))
				{
					return false;
				}
				return true;
			}

			/// <summary>
			/// Ertsellt eine benannte Farbe
			/// </summary>
			/// <param name="c">Farbe</param>
			/// <param name="stCanonicalName">Kanonischer Name</param>
			/// <param name="stLocalizedName">Lokalisierter Name</param>
			/// <returns>array from Color/canonical name/localized name</returns>
			public static object[] CreateNamedColor(Color c, string stCanonicalName, string stLocalizedName)
			{
				if (stCanonicalName == null)
				{
					throw new ArgumentNullException("stCanonicalName");
				}
				if (stLocalizedName == null)
				{
					stLocalizedName = stCanonicalName;
				}
				return new object[] { c, stCanonicalName, stLocalizedName };
			}

			/// <summary>
			/// Liest die Farbe aus der benannten Farbe aus
			/// </summary>
			/// <param name="namedColor">named color</param>
			/// <returns>current color</returns>
			public static Color GetColor(object[] namedColor)
			{
				if(!IsNamedColor(namedColor))
				{
					throw new ArgumentException("Does not represent a valid named color","namedColor");
				}
				return (Color)namedColor[0];
			}

			/// <summary>
			/// Setzt die Farbe an der benannten Farbe
			/// </summary>
			/// <param name="namedColor">named color</param>
			/// <param name="color">color</param>
			public static void SetColor(object[] namedColor, Color color)
			{
				if (!IsNamedColor(namedColor))
				{
					throw new ArgumentException("Does not represent a valid named color", "namedColor");
				}
				namedColor[0] = color;
			}

			/// <summary>
			/// Liefert den kanonischen Namen an der benannten Farbe
			/// </summary>
			/// <param name="namedColor">named color</param>
			/// <returns>canonical name</returns>
			public static string GetCanonicalName(object[] namedColor)
			{
				if (!IsNamedColor(namedColor))
				{
					throw new ArgumentException("Does not represent a valid named color", "namedColor");
				}
				return (string)namedColor[1];
			}

			/// <summary>
			/// Setzt den kanonischen Namen an der benannten Farbe
			/// </summary>
			/// <param name="namedColor">named color</param>
			/// <param name="stName">canonical name</param>
			public static void SetCanonicalName(object[] namedColor, string stName)
			{
				if (!IsNamedColor(namedColor))
				{
					throw new ArgumentException("Does not represent a valid named color", "namedColor");
				}
				if (stName == null)
				{
					throw new ArgumentNullException("stName");
				}
				namedColor[1] = stName;
			}

			/// <summary>
			/// Liefert den lokalisierten Namen an der benannten Farbe
			/// </summary>
			/// <param name="namedColor">named color</param>
			/// <returns>localized name</returns>
			public static string GetLocalizedName(object[] namedColor)
			{
				if (!IsNamedColor(namedColor))
				{
					throw new ArgumentException("Does not represent a valid named color", "namedColor");
				}
				return (string)namedColor[2];
			}
			
			/// <summary>
			/// Setzt den lokalisierten Namen an der benannten Farbe
			/// </summary>
			/// <param name="namedColor">named color</param>
			/// <param name="stName">localized name</param>
			public static void SetLocalizedName(object[] namedColor, string stName)
			{
				if (!IsNamedColor(namedColor))
				{
					throw new ArgumentException("Does not represent a valid named color", "namedColor");
				}
				if (stName == null)
				{
					stName = GetCanonicalName(namedColor);
				}
				namedColor[2] = stName;
			}
		}
		#endregion
}
