/*
 * Fills a combo box with the installed system font family names and exposes the selected name as
 * FontName. Each family is listed by its name in the UI culture if it has one, otherwise in the
 * current culture, otherwise by its Source. Names found in the UI culture are added after all the
 * others. The isUpdating flag is held during the initial fill and during the setter, so neither
 * raises ValueChanged.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace BelraRio.Controls
{
	public partial class FontNameControl : ITextPropsValueControl
	{
		private bool isUpdating = false;

		public FontNameControl()
		{
			this.InitializeComponent();
		}

		public string FontName
		{
			get
			{
				// Returns null when nothing is selected.
				return this.FontNameComboBox.SelectedItem as string;
			}
			set
			{
				this.isUpdating = true;
				// Compares exact, case-sensitive names and selects the first match. The flag is
				// cleared before the early return.
				foreach (string item in this.FontNameComboBox.Items)
				{
					if (item == value)
					{
						this.FontNameComboBox.SelectedItem = item;
						this.isUpdating = false;
						return;
					}
				}
				// When no name matches, including null, both the selection and the typed text are
				// cleared, so FontName then reads null.
				this.FontNameComboBox.SelectedIndex = -1;
				this.FontNameComboBox.Text = string.Empty;
				this.isUpdating = false;
			}
		}

		public event EventHandler ValueChanged;

		protected override void OnInitialized(EventArgs e)
		{
			base.OnInitialized(e);
			this.InitFontNameComboBox();
		}

		private void InitFontNameComboBox()
		{
			this.isUpdating = true;
			// Both cultures are read from the application dispatcher's thread.
			System.Globalization.CultureInfo currentCulture = System.Windows.Application.Current.Dispatcher.Thread.CurrentCulture;
			System.Windows.Markup.XmlLanguage currentCultureLanguage = System.Windows.Markup.XmlLanguage.GetLanguage(currentCulture.IetfLanguageTag);
			List<string> familyNames = new List<string>();

			System.Globalization.CultureInfo currentUICulture = System.Windows.Application.Current.Dispatcher.Thread.CurrentUICulture;
			System.Windows.Markup.XmlLanguage currentUICultureLanguage = System.Windows.Markup.XmlLanguage.GetLanguage(currentUICulture.IetfLanguageTag);
			List<string> wingdings = new List<string>();

			string uiFamilyName;
			string currentFamilyName;
			// The name lookup order is UI-culture name, then current-culture name, then Source.
			foreach (System.Windows.Media.FontFamily fontFamily in System.Windows.Media.Fonts.SystemFontFamilies)
			{
				if (fontFamily.FamilyNames.TryGetValue(currentUICultureLanguage, out uiFamilyName))
				{
					wingdings.Add(uiFamilyName);
				}
				else if (fontFamily.FamilyNames.TryGetValue(currentCultureLanguage, out currentFamilyName))
				{
					familyNames.Add(currentFamilyName);
				}
				else
				{
					familyNames.Add(fontFamily.Source);
				}
			}

			foreach (string familyName in familyNames)
			{
				FontNameComboBox.Items.Add(familyName);
			}

			foreach (string fn in wingdings)
			{
				FontNameComboBox.Items.Add(fn);
			}

			this.isUpdating = false;
		}

		private void FontNameComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (!this.isUpdating)
			{
				this.OnValueChanged(this, EventArgs.Empty);
			}
		}

		private void OnValueChanged(object sender, EventArgs e)
		{
			if (this.ValueChanged != null)
			{
				this.ValueChanged(sender, e);
			}
		}
	}
}
