/*
 * Binds a selection list box to a list of selection handles. The handle list is exposed through
 * SelHandles, and deletions and highlights made in the list box are passed on to
 * SelectionsCoupler. The focus state and the missing-reference state pick one of three list box
 * styles. ConnectBinding has to run on a ListBox first so the styles are loaded, because until all
 * three are found InvalidateColors leaves the style untouched. The context menu offers clear, then
 * the base entries, then reset only when some handle has an editable, fully referenced
 * manipulator.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Diagnostics;
using System.Windows.Controls;
using System.Collections.Specialized;
using CmdInterface;
using SolidCore;

namespace Controls
{
    public class MultipleSelectionBinding_c : SelectionBinding_c
    {
        #region Data member

        /// <summary>
        /// These three styles are filled only by ConnectBinding from named resources, and each
        /// stays null if its resource is missing or is not a Style.
        /// </summary>
        private Style m_lostFocusStyle;
        private Style m_hasFocusStyle;
        private Style m_missingRefStyle;
        /// <summary>
        /// Backing list returned by SelHandles, so the list box and the delete logic work on this
        /// same instance.
        /// </summary>
        private SelectionHandleList_c m_selHandleList = new SelectionHandleList_c();

        #endregion

        #region Construction and Property Access

        public MultipleSelectionBinding_c()
        {
            this.m_selHandleList.CollectionChanged += CollectionChanged;
        }

        /// <summary>
        /// The single-selection subclass overrides this with 24.
        /// </summary>
        protected override int ListBoxHeight()
        {
            return 100;
        }

        /// <summary>
        /// The clear item always comes before the base entries, and the loop adds at most one reset
        /// item, breaking at the first handle with a coupler, no missing reference and an editable
        /// value.
        /// </summary>
        public override void createContextMenuEntries(ItemList_c entryList)
        {
            ClearSelectionsItem_c itClear = new ClearSelectionsItem_c(this);
            entryList.Add(itClear);
            base.createContextMenuEntries(entryList);
            foreach (SelectionHandle_c selHandle in this.SelHandles)
            {
                if ((null != selHandle.ManipulatorCoupler) &&
                    (!selHandle.HasMissingReference) &&
                    (selHandle.ManipulatorCoupler.HasEditableValue))
                {
                    ResetManipulatorsItem_c itReset = new ResetManipulatorsItem_c(this);
                    entryList.Add(itReset);
                    break;
                }
            }
        }

        public void CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Ignores change events from any source other than a handle list.
            if (!(sender is SelectionHandleList_c))
            {
                return;
            }
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    break;
                case NotifyCollectionChangedAction.Remove:
                    break;
                case NotifyCollectionChangedAction.Replace:
                    break;
                case NotifyCollectionChangedAction.Move:
                    break;
                case NotifyCollectionChangedAction.Reset:
                    break;
                default:
                    break;
            }
        }


        public override bool OnDeleteKey(object sender)
        {
            // Stays false unless at least one handle is removed, so an empty selection, a
            // non-ListBox sender or a derived binding all report false.
            bool enabled = false;
            if ((sender is ListBox) && 
                (!this.IsDerived))
            {
                ListBox selBox = sender as ListBox;
                System.Collections.IList selSelected = selBox.SelectedItems;
                if (selSelected.Count > 0)
                {
                    SelectionHandleList_c delList = new SelectionHandleList_c();
                    // duplicate the collection to avoid corupting the loop
                    foreach (object obj in selSelected)
                    {
                        if (obj is SelectionHandle_c)
                        {
                            delList.Add(obj as SelectionHandle_c);
                        }
                    }
                    // Each handle is dropped from the local list and also from the coupler, which
                    // keeps both sides in step.
                    foreach (object o in delList)
                    {
                        if (o is SelectionHandle_c)
                        {
                            SelectionHandle_c hl = o as SelectionHandle_c;
                            this.m_selHandleList.Remove(hl);
                            this.SelectionsCoupler.removeSelectedObject(hl);
                            enabled = true;
                        }
                    }
                }
            }
            return enabled;
        }

        public override void   OnListSelect(System.Collections.IList selected)
        {
            // Items that are not selection handles are skipped, and each handle is highlighted in
            // the order the list box reports them.
            foreach (object o in selected)
            {
                if (o is SelectionHandle_c) 
                {
                    SelectionHandle_c manip = o as SelectionHandle_c;
                    this.SelectionsCoupler.listboxHighlight(manip);
                }
            }
        }

        public override SelectionHandleList_c SelHandles
        {
            get { return this.m_selHandleList; }
        }

        /// <summary>
        /// The list is changed in place and is never replaced, so bound views only reread it when
        /// this change notice is raised.
        /// </summary>
        public void invalidateSelHandles()
        {
            NotifyPropertyChanged("SelHandles");
        }
        #endregion

        #region Color FeedBack

        public override void ConnectBinding(FrameworkElement element)
        {
            // The base connection runs first, and styles are loaded only when the element is a
            // ListBox.
            base.ConnectBinding(element);
            if (element is ListBox)
            {
                object styleObj = Ui.FindSwResource("PMSelectionList_LostFocus");
                if ((null != styleObj) && (styleObj is Style))
                {
                    this.m_lostFocusStyle = styleObj as Style;
                }
                styleObj = Ui.FindSwResource("PMSelectionList_HasFocus");
                if ((null != styleObj) && (styleObj is Style))
                {
                    this.m_hasFocusStyle = styleObj as Style;
                }
                styleObj = Ui.FindSwResource("PMSelectionList_MissingRef");
                if ((null != styleObj) && (styleObj is Style))
                {
                    this.m_missingRefStyle = styleObj as Style;
                }
                // Applies the lost-focus look at connect time, and this can set the style to null
                // if that resource was not found.
                element.Style = this.m_lostFocusStyle;
            }
        }

        /// <summary>
        /// With focus and any missing handle the style is missing-ref, with focus and none missing
        /// it is has-focus, and without focus it is always lost-focus.
        /// </summary>
        public override void InvalidateColors()
        {
            if (   (null != this.m_missingRefStyle)
                && (null != this.m_hasFocusStyle)
                && (null != this.m_lostFocusStyle))
            {
                if (this.HasFocus)
                {
                    if (this.HasAMissingReference)
                    {
                        this.Element.Style = this.m_missingRefStyle;
                    }
                    else
                    {
                        this.Element.Style = this.m_hasFocusStyle;
                    }
                }
                else
                {
                    this.Element.Style = this.m_lostFocusStyle;
                }
            }
        }

        public override bool HasAMissingReference
        {
            get 
            {
                // Returns at the first handle with a missing reference, and an empty list gives
                // false.
                foreach (SelectionHandle_c handle in SelHandles)
                {
                    if (handle.HasMissingReference)
                    {
                        return true;
                    }
                }
                return false;
            }
            set
            {
                // Assignments are ignored because the value is always computed from the handles.
                ;
            }
        }

        #endregion

        #region Menus

        /// <returns>List of SelectionHandle_c objects. Null if none are selected.</returns>
        virtual public SelectionHandleList_c getCurrentSelectedHandles()
        {
            // A non-ListBox element also gives null, while a non-empty selection that holds no
            // SelectionHandle_c items gives an empty list rather than null.
            if (this.Element is ListBox)
            {
                ListBox listBoxItem = this.Element as ListBox;
                System.Collections.IList selectedItems = listBoxItem.SelectedItems;
                if (selectedItems.Count > 0)
                {
                    SelectionHandleList_c selectionHandles = new SelectionHandleList_c();
                    foreach (object item in selectedItems)
                    {
                        if (item is SelectionHandle_c)
                        {
                            selectionHandles.Add(item as SelectionHandle_c);
                        }
                    }
                    return selectionHandles;
                }
            }
            return null;
        }

        #endregion
    }
}
