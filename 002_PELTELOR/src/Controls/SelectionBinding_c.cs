using System;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using EnvironmentCore;
using System.Windows;
using System.Reflection;
using System.Text.RegularExpressions;

using SolidCore;
using CmdInterface;

namespace Controls
{
    /// <summary>
    /// The Selection binding acts as the management control for selections implementing the marshalling of objects
    /// to and from selection lists that are exported up. The key player is the selection inference engine which takes
    /// a range of objects as they are being selected determines what individual selections are being applied and
    /// it transfers those selections to the packet they are selecting 
    /// </summary>
    public abstract class SelectionBinding_c : BindingNode_c
    {
        SelectionInferenceAttribute m_selAttr;
        int m_SelectionListOrder;
        bool m_firstSelection;
        bool m_activeSelection;
        bool m_useSelectionManager;
        ISelectionsCoupler m_selCoupler;

        /// <summary>
        /// The list of selections is supplied by the subclass the inferencing gets its selections
        /// either from the SelectionList_c or from that kept by the Manager.
        /// </summary>
        public abstract SelectionHandleList_c SelHandles { get;}
        /// <summary>
        /// The height of the current listview changes depending on what is displayed
        /// </summary>
        protected abstract int ListBoxHeight();

        public SelectionBinding_c()
            : base(true)
        {
        }

        /// <summary>
        /// A delete entry is offered only when the element is a ListBox with at least one item
        /// selected.
        /// </summary>
        public override  void createContextMenuEntries(ItemList_c entryList)
        {
            
 	        base.createContextMenuEntries(entryList);

            // add in the delete  if one item is selected
            if(Element != null)
            {
                if (Element is ListBox)
                {
                    ListBox ln = Element as ListBox;
                    if(ln.SelectedItems.Count > 0)
                    {
                        ListBoxItem_c delete = new DeleteSelectionItem_c(this);
                        entryList.Add(delete);
                    }
                }
            }
        }
        public override void TransferParameterToPacket(MethodInfo setMethod, Object dataPacket)
        {
        }
        public override void TransferParameterFromPacket(MethodInfo getMethod, Object dataPacket)
        {
        }
        public override void TransferParameterToSettings(EnvironmentKey_c key)
        {
        }
        public override void TransferParameterFromSettings(EnvironmentKey_c key)
        {
        }

        public int SelectionListOrder
        {
            get { return m_SelectionListOrder; }
            set {  m_SelectionListOrder  = value;}
        }

        /// <summary>
        /// A selection attribute is the first if the index foreach selection from the start is the same as the 
        ///  selection list
        /// </summary>
        public bool FirstSelection
        {
            get { return m_firstSelection; }
            set { m_firstSelection  = value; }
        }

        /// <summary>
        /// We do not allow the selection of a selection attribute is it is not in the last row (The row that this is an active selection means that when creating the
        /// selections that the user has put the focus into
        /// </summary>
        public bool ActiveSelection
        {
            get { return m_activeSelection; }
            set
            {
                m_activeSelection = value; 
                NotifyPropertyChanged("ActiveSelection");
            }
        }
        public override bool HasFocus
        {
            get
            {
                return base.HasFocus;
            }
            set
            {
                // Focus and the active flag always change together.
                ActiveSelection = value;
                base.HasFocus = value;
                if (value == false)
                {
                    // Losing focus clears the list's own selection.
                    if (Element is ListBox)
                    {
                        ListBox ln = Element as ListBox;
                        ln.UnselectAll();
                    }
                }
                if (value == true)
                {
                    if (Element is ListBox)
                    {
                        ListBox ln = Element as ListBox;
                        // When the list holds exactly one item, gaining focus selects it at once.
                        if(ln.Items.Count == 1)
                        {
                            ln.SelectAll();
                        }
                    }
                }
            }
        }
        public override  void ForceFocus()
        {
            ActiveSelection = true;
            base.ForceFocus();
            base.InvalidateColors();

        }
        /// <summary>
        /// The order number picks the colour resource, so order 2 gives "Selection2Color"; a
        /// matching resource must exist.
        /// </summary>
        string SelctionColorName
        {
            get { return string.Format("Selection{0}Color", SelectionListOrder.ToString()); }
        }
        
        /// <summary>
        /// The binding node drives the creation of the ListBox and when the binid of the element times 
        /// them changed., the list box is being created.
        /// </summary>
        public override void ConnectBinding(FrameworkElement element)
        {
            base.ConnectBinding(element);
            if (element is ListBox)
            {
                // The items come from this binding's SelHandles, reached by the binding's Name;
                // for a name of "Sel1" the path is "Sel1.SelHandles".
                element.SetBinding(ItemsControl.ItemsSourceProperty, string.Format("{0}.SelHandles",Name));
                element.LostFocus += new RoutedEventHandler(ListBoxLostFocus);
                int lBoxHeight = ListBoxHeight();
                element.Height = lBoxHeight;
                NotifyPropertyChanged("Height");
             }
            else
            {
                // An element whose name ends in "_SelectionHintColor" is filled with this list's
                // colour, so the swatch matches the list.
                Regex selCol = new Regex("_SelectionHintColor$");
                if (selCol.IsMatch(element.Name))
                {
                    if (element is System.Windows.Shapes.Rectangle)
                    {
                        System.Windows.Shapes.Rectangle shape = element as System.Windows.Shapes.Rectangle;
                        shape.Fill = element.FindResource(SelctionColorName) as SolidColorBrush;
                    }
                }
           }            
        }

        void ListBoxLostFocus(object sender, RoutedEventArgs e)
        {
            KeyboardDevice keyboard =  InputManager.Current.PrimaryKeyboardDevice;
            // While Ctrl is held, leaving the list is treated as part of a multi-pick and the
            // check is skipped.
            bool control_key = keyboard.IsKeyDown(Key.LeftCtrl) || keyboard.IsKeyDown(Key.RightCtrl);
            if (Element is ListBox && control_key == false)
            {
                Ui.IsContextMenuUp();
            }
        }

        public ISelectionsCoupler SelectionsCoupler
        {
            get
            {
                return m_selCoupler;
            }
            set
            {
                m_selCoupler = value;
            }
        }

        /// <summary>
        /// When we execute selections then we need to update the packet that we are interested in. This means that the 
        /// packet should be camped up in one of the contexts
        /// </summary>
        public void DeleteSelections( bool deleteAll)
        {
            if (Element != null)
            {
                if (Element is ListBox)
                {
                    ListBox ln = Element as ListBox;
                    // Deleting all selects every item first, so the same Delete key path removes
                    // them all.
                    if( deleteAll)
                    {
                        ln.SelectAll();
                    }
                    /// delete all of the selected objects from the listbox
                    internalKeyDown(ln, Key.Delete);
                    // Focus is forced back so the list stays active after its items are removed.
                    ForceFocus();
                }
            }
        }
        
        public override bool UseSelectionManager
        {
            get { return m_useSelectionManager; }
            set { m_useSelectionManager = value; }
        }
        public override void TransferParameterToRegistry(RegistryEnvironmentKey_c key)
        {
        }
        public override void TransferParameterFromRegistry(RegistryEnvironmentKey_c key)
        {
        }
        /// <summary>
        /// The engine does the inferance between pairs of cancelable selections. Ie one object connects to another 
        /// selecting that range and applyig chnages to two different packets. The object attribute and the
        /// object path. *sb* attribute and the *sb*path. Thids wraps the selections from this attribute up into singular
        /// selections that are multiple of the base class.
        /// </summary>
        public SelectionInferenceAttribute SelectionInferenceEngine
        {
            get { return m_selAttr; }
            set { m_selAttr = value; }
        }
    }
}
