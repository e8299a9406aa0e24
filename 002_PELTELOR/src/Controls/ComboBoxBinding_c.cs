/*
 * Holds the item list and selected index behind a WPF ComboBox. Items go in as resource keys
 * through AddItem. LoadDynamicResources then swaps the list for the looked-up strings.
 * ConnectBinding binds the box's ItemsSource and SelectedIndex to ComboBoxStrings and
 * ComboBoxIndex by name path. OnItemSelected turns a string back into an index by searching the
 * current list. The packet, settings and registry transfers do nothing.
 */
namespace Controls {
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Reflection;
	using System.Windows;
	using System.Windows.Controls;

	public class ComboBoxBinding_c : BindingNode_c {
		public class ComboBoxItemCollection : ObservableCollection<string> { }
		private ComboBoxItemCollection m_typeCollection = new ComboBoxItemCollection();

		public ComboBoxBinding_c() : base(true) { }

		public override void TransferParameterToPacket(MethodInfo setMethod, object dataPacket) { }
		public override void TransferParameterFromPacket(MethodInfo getMethod, object dataPacket) { }
		public override void TransferParameterToSettings(EnvironmentKey_c key) { }
		public override void TransferParameterFromSettings(EnvironmentKey_c key) { }
		public override void TransferParameterToRegistry(RegistryEnvironmentKey_c key) { }
		public override void TransferParameterFromRegistry(RegistryEnvironmentKey_c key) { }

		public int AddItem(string nameKey) {
			m_typeCollection.Add(nameKey);
			// Returns the new item's index, for example 0 for the first item added. This index
			// stays valid until an item is removed or the list is cleared.
			return m_typeCollection.Count - 1;
		}

		public string GetItemString(int index) {
			return m_typeCollection[index];
		}

		public void SetItemString(int i, string localizedName) {
			m_typeCollection[i] = localizedName;
		}

		public int getItemCount() {
			// Gives one less than the item count, which is the last valid index: 3 items give 2,
			// and an empty list gives -1.
			return m_typeCollection.Count - 1;
		}

		// remove an item if you no longer want it to be shown
		public void RemoveItemString(string name) {
			// Remove drops only the first matching entry, so a name added twice stays listed once.
			if (m_typeCollection.Contains(name)) m_typeCollection.Remove(name);
		}

		// translate keys into strings
		public override void LoadDynamicResources() {
			// Builds a new collection instead of editing the one being enumerated. Keys with no
			// string resource are kept as they are, so indexes do not shift.
			ComboBoxItemCollection types = new ComboBoxItemCollection();

			foreach (string item in m_typeCollection) {
				object resource = Ui.FindStringResource(item);
				if (resource != null && resource is string) {
					string str = resource as string;
					types.Add(str);
				} else {
					types.Add(item);
				}
			}

			// Because the field now points to a new collection, a bound ItemsSource keeps the old
			// one until the ComboBoxStrings notification below makes the binding read the property
			// again.
			m_typeCollection = types;

			NotifyPropertyChanged("ComboBoxStrings");
		}

		public ComboBoxItemCollection ComboBoxStrings {
			get { return m_typeCollection; }
		}

		private int m_index = 0;
		public int ComboBoxIndex {
			get { return m_index; }
			set {
				// No range check is made here. In a ComboBox, -1 means no selection.
				m_index = value;
				NotifyPropertyChanged("ComboBoxIndex");
			}
		}

		public override void ConnectBinding(FrameworkElement element) {
			base.ConnectBinding(element);

			if (element is ComboBox) {
				element.SetBinding(ComboBox.ItemsSourceProperty, string.Format("{0}.ComboBoxStrings", this.Name));
				element.SetBinding(ComboBox.SelectedIndexProperty, string.Format("{0}.ComboBoxIndex", this.Name));
			}
		}

		public override void OnItemSelected(string selected) {
			// Matching is exact against the current list, so after LoadDynamicResources the caller
			// must pass the translated text, not the key. With duplicates, the first index wins.
			int index = (int)m_typeCollection.IndexOf(selected);
			if (index != -1) {
				ComboBoxIndex = index;
				return;
			}

			throw new ApplicationException(string.Format("Invalid combo box item {0}", selected));
		}

		public void ClearItems(){
			// Clearing raises the collection's reset notification, so a bound box empties at once.
			// ComboBoxIndex keeps its old value.
			m_typeCollection.Clear();
		}
	}
}
