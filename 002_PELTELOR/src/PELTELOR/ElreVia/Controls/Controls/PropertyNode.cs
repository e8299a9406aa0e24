/*
 * Forms the node tree of a property grid model. Each node owns a cloned property item, a list of
 * child nodes, and back-references to its parent and model. Column 0 shows the item name
 * read-only, and column 1 reads and writes the value through the item's object wrapper or
 * DataObject. SetValue stores a value only when IsObjectChanged counts it as a change under the
 * AdditionalFlag bits, and then reports it through the model's RaiseValueChanged; child insertions
 * are reported through RaiseInserted. Path joins named ancestors with dots, and
 * FindChildNodeByPath walks that form back down.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.Controls.Controls
{
    public class PropertyNode : IPropertyNode6
    {
        /// <summary>
        /// Column indices accepted by IsEditable, GetValue and SetValue; any other index makes them
        /// throw ArgumentOutOfRangeException.
        /// </summary>
        public const int COLUMNINDEX_DESCRIPTION = 0;
        public const int COLUMNINDEX_DATA = 1;
        /// <summary>
        /// Value given to SortFlag when no sort flag is passed to the constructor.
        /// </summary>
        public const int DEFAULT_SORT_FLAG = 100000;

        /// <summary>
        /// for additionalFlag of PropertyNode
        /// in case nValue of property grid node contains string vValue if lowerbound set, 
        /// only use node.setValue() if new value not equals old value
        /// </summary>
        public const long RaiseValueChangedOnlyIfValueHasChanged = 1;

        /// <summary>
        /// Bit in AdditionalFlag that lets SetValue accept a DataObject whose runtime type differs
        /// from the current one.
        /// </summary>
        public const long AllowNodeValueTypeChange = 2;

        /// <summary>
        /// Leaves model, parent and property item null, so PropertyItem must be set before most
        /// members are used.
        /// </summary>
        public PropertyNode()
        {
            _childNodes = new ArrayList();
        }

        public PropertyNode(PropertyModel model, PropertyNode parent, IPropertyItem propertyItem, string id)
            : this(model, parent, propertyItem, id, DEFAULT_SORT_FLAG)
        {
        }

        /// <summary>
        /// The item is cloned, so later changes to the caller's item do not reach this node. The
        /// model may be null, in which case child insertions raise no event.
        /// </summary>
        public PropertyNode(PropertyModel model, PropertyNode parent, IPropertyItem propertyItem, string id, int iSortFlag)
        {
            if (propertyItem == null)
            { throw new ArgumentNullException("propertyItem"); }

            _model = model;

            _parent = parent;

            _propertyItem = (IPropertyItem)propertyItem.Clone();

            _id = id;
            _iSortFlag = iSortFlag;

            _childNodes = new ArrayList();
        }

        /// <summary>
        /// optional identifier of node
        /// </summary>
        string _id = string.Empty;
        int _iSortFlag = DEFAULT_SORT_FLAG;
        int _iAdditionalFlag = 0; // added for special property behavior needs
        string _stUniqueId = string.Empty; // added for filter

        public string Id { get { return _id; } set { _id = value; } }

        public int SortFlag { get { return _iSortFlag; } set { _iSortFlag = value; } }

        /// <summary>
        /// Holds bits such as RaiseValueChangedOnlyIfValueHasChanged and AllowNodeValueTypeChange,
        /// which IsObjectChanged tests.
        /// </summary>
        public int AdditionalFlag { get { return _iAdditionalFlag; } set { _iAdditionalFlag = value; } }

        public string UniqueId { get { return _stUniqueId; } set { _stUniqueId = value; } }

        /// <summary>
        /// Builds a dotted path upward from this node, skipping ancestors with empty names and the
        /// root (the node without a parent). For the chain "Root" -&gt; "Font" -&gt; "Size", the
        /// Size node's path is "Font.Size".
        /// </summary>
        public string Path
        {
            get
            {
                string s = this._propertyItem.Name;
                PropertyNode node = this._parent;

                while (node != null)
                {
                    if (node.PropertyItem.Name.Length > 0 && node.Parent != null) { s = node.PropertyItem.Name + "." + s; }
                    node = node.Parent as PropertyNode;
                }

                return s;
            }
        }

        /// <summary>
        /// Returns this node when stPath equals its name. Otherwise a named node finds its name in
        /// stPath and passes each child the text after that name and one separator character, while
        /// an unnamed node passes stPath unchanged; the first child that returns a node wins.
        /// Example: node "Font" given "Font.Size" hands "Size" to its children, and a child named
        /// "Size" returns itself. Returns null when nothing matches or there are no children.
        /// </summary>
        public PropertyNode FindChildNodeByPath(string stPath)
        {
            PropertyNode childNode = null;
            if (HasChildren && !stPath.Equals(this.PropertyItem.Name))
            {
                for (int i = 0; i < ChildCount; ++i)
                {
                    if (this.PropertyItem.Name.Length > 0)
                    {
                        // IndexOf finds the first occurrence anywhere in the path, not only at its
                        // start.
                        int firstAppearance = stPath.IndexOf(this.PropertyItem.Name);
                        // Requires at least one character after the name, so the Substring start
                        // (name end plus one) stays within the string.
                        if (firstAppearance >= 0 && firstAppearance + this.PropertyItem.Name.Length < stPath.Length)
                        {
                            string restPath = stPath.Substring(firstAppearance + this.PropertyItem.Name.Length + 1);
                            childNode = (_childNodes[i] as PropertyNode).FindChildNodeByPath(restPath);
                        }
                    }
                    else
                    { childNode = (_childNodes[i] as PropertyNode).FindChildNodeByPath(stPath); }

                    if (childNode != null)
                    { return childNode; }
                }
            }
            else if (stPath.Equals(this.PropertyItem.Name))
            { return this; }
            return childNode;
        }

        #region ITreeTableNode Members & IPropertyNode

        private ArrayList _childNodes;

        private IPropertyItem _propertyItem;
        protected PropertyModel _model;
        private PropertyNode _parent;

        public IPropertyItem PropertyItem
        {
            get { return _propertyItem; }
            // The setter clones as well, so the node never shares its item with the caller; a null
            // value throws at the Clone call.
            set { _propertyItem = (IPropertyItem)value.Clone(); }
        }

        public bool HasChildren
        {
            get { return (this.ChildCount > 0); }
        }

        public int ChildCount
        {
            get
            {
                if (_childNodes != null)
                {
                    return this._childNodes.Count;
                }

                return 0;
            }
        }

        /// <summary>
        /// The parent link is set and the node inserted before the model is notified.
        /// </summary>
        public void InsertChild(int nIndex, PropertyNode node)
        {
            if (node == null)
            { throw new ArgumentNullException("node"); }

            node.ParentNode = this;
            _childNodes.Insert(nIndex, node);

            if (_model != null)
            {
                _model.RaiseInserted(node);
            }
        }

        /// <summary>
        /// Accepts any IPropertyNode, but it must also be an ITreeTableNode, and ParentNode's
        /// setter casts this node to PropertyNode. The new node goes at the end of the list.
        /// </summary>
        public void AppendChild(IPropertyNode node)
        {
            if (node == null)
            { throw new ArgumentNullException("node"); }

            node.ParentNode = this;
            ITreeTableNode ttnode = node as ITreeTableNode;

            if (ttnode == null)
            {
                throw new ArgumentException("The specified node must be a ITreeTableNode.");
            }

            _childNodes.Insert(this.ChildCount, node);

            if (_model != null)
            {
                _model.RaiseInserted(ttnode);
            }
        }

        /// <summary>
        /// Clears the list without notifying the model.
        /// </summary>
        public void RemoveAllChilds()
        {
            if (this.ChildCount > 0)
                this._childNodes.Clear();
        }

        /// <summary>
        /// Returns -1 for nodes that are not PropertyNodes and, through IndexOf, for PropertyNodes
        /// that are not children of this node.
        /// </summary>
        public int GetIndex(ITreeTableNode node)
        {
            if (node == null)
            { throw new ArgumentNullException("node"); }

            if (node is PropertyNode)
                return this._childNodes.IndexOf(node);

            return -1;
        }

        public ITreeTableNode GetChild(int nIndex)
        {
            return (ITreeTableNode)_childNodes[nIndex];
        }

        /// <summary>
        /// Returns the first child whose name matches exactly, case included, or null; every child
        /// must be a PropertyNode, or the loop's cast throws.
        /// </summary>
        public IPropertyNode GetChild(string stName)
        {
            foreach (PropertyNode i in _childNodes)
            {
                if (i.PropertyItem.Name.Equals(stName))
                { return i; }
            }

            return null;
        }

        public ITreeTableNode Parent
        {
            get { return _parent; }
        }

        public IPropertyNode ParentNode
        {
            get { return _parent; }
            set { _parent = (PropertyNode)value; }
        }

        /// <summary>
        /// A node without a parent is looked up among the children of the model's Sentinel, so a
        /// root node needs a model.
        /// </summary>
        public int Index
        {
            get
            {
                ITreeTableNode parent = this.Parent;
                if (parent != null)
                { return parent.GetIndex(this); }

                return _model.Sentinel.GetIndex(this);
            }
        }

        /// <summary>
        /// Only column 1 can be edited, and only when the item is not a category and has
        /// WRITE_ACCESS.
        /// </summary>
        public bool IsEditable(int nColumnIndex)
        {
            switch (nColumnIndex)
            {
                case COLUMNINDEX_DESCRIPTION:
                    {
                        return false;
                    }
                case COLUMNINDEX_DATA:
                    {
                        if (this._propertyItem.Type == PropertyType.CATEGORY)
                        { return false; }

                        if (this._propertyItem.Access != PropertyAccess.WRITE_ACCESS)
                        { return false; }

                        return true;
                    }
            }

            throw new ArgumentOutOfRangeException("nColumnIndex");
        }

        /// <summary>
        /// The data column prefers the wrapper's StandardObject, then DataObject, and returns an
        /// empty string when both are absent.
        /// </summary>
        public object GetValue(int nColumnIndex)
        {
            switch (nColumnIndex)
            {
                case COLUMNINDEX_DESCRIPTION:
                    {
                        return _propertyItem.Name;
                    }
                case COLUMNINDEX_DATA:
                    {
                        if (_propertyItem.ObjectWrapper != null)
                        { return _propertyItem.ObjectWrapper.StandardObject; }

                        else if (_propertyItem.DataObject != null)
                        { return _propertyItem.DataObject; }

                        else
                        { return string.Empty; }
                    }
            }

            throw new ArgumentOutOfRangeException("nColumnIndex");
        }

        /// <summary>
        /// Only column 1 can be set, and a null value is rejected. Category items ignore the value.
        /// A value that IsObjectChanged judges unchanged is dropped without an event; any other
        /// value is stored and RaiseValueChanged(true) is called.
        /// </summary>
        public void SetValue(int nColumnIndex, object value)
        {
            switch (nColumnIndex)
            {
                case COLUMNINDEX_DESCRIPTION:
                    {
                        throw new InvalidOperationException("This node is read-only.");
                    }
                case COLUMNINDEX_DATA:
                    {
                        if (value == null)
                        { throw new ArgumentNullException("value"); }

                        if (this._propertyItem.Type != PropertyType.CATEGORY)
                        {
                            if (_propertyItem.ObjectWrapper != null)
                            {
                                // With a wrapper, the value must have the current StandardObject's
                                // type or be accepted by an IPropertyObjectWrapper2; a change of
                                // type is then always allowed.
                                if (this.IsAllowedObjectForObjectWrapper(value) && this.IsObjectChanged(_propertyItem.ObjectWrapper.StandardObject, value, true))
                                {
                                    _propertyItem.ObjectWrapper.StandardObject = value;
                                    RaiseValueChanged(true);
                                    return;
                                }
                            }
                            else
                            {
                                // A string equal to this marker is stored and raises the event
                                // without the change check.
                                if (value is string && value.Equals("UGLYHACK_RaisePropertiesChanged_{6490893A-F058-4F9C-93A6-179A743A27E5}"))
                                {
                                    _propertyItem.DataObject = value;
                                    RaiseValueChanged(true);
                                    return;
                                }

                                if (IsObjectChanged(_propertyItem.DataObject, value, false))
                                {
                                    _propertyItem.DataObject = value;
                                    RaiseValueChanged(true);
                                    return;
                                }
                            }
                        }
                        // Reached when nothing was stored, so no event is raised.
                        break;
                    }
                default:
                    throw new ArgumentOutOfRangeException("nColumnIndex");
            }
        }

        /// <summary>
        /// Requires the wrapper's current StandardObject to be non-null, because its runtime type
        /// is compared.
        /// </summary>
        private bool IsAllowedObjectForObjectWrapper(object value)
        {
            if (value == null)
            { throw new ArgumentNullException("value"); }

            if (_propertyItem.ObjectWrapper.StandardObject.GetType() == value.GetType())
            { return true; }

            IPropertyObjectWrapper2 wrapper2 = _propertyItem.ObjectWrapper as IPropertyObjectWrapper2;
            if (wrapper2 != null && wrapper2.IsAllowedValueObject(value))
            { return true; }

            return false;
        }

        /// <summary>
        /// Decides whether a new value counts as a change. Exactly one null is a change; two nulls
        /// are not. Different runtime types count only if forceAllowChangedType is true or the
        /// AllowNodeValueTypeChange bit is set. For equal types without the
        /// RaiseValueChangedOnlyIfValueHasChanged bit, every value is a change: with AdditionalFlag
        /// 0, replacing 5 by 5 returns true and raises an event, while with the bit set it returns
        /// false.
        /// </summary>
        private bool IsObjectChanged(object valueOrg, object valueNew, bool forceAllowChangedType)
        {
            if (valueOrg == null || valueNew == null)
            {
                if (valueOrg != null || valueNew != null)
                {
                    return true;
                }
                return false;
            }

            if (valueOrg.GetType() != valueNew.GetType())
            {
                return (forceAllowChangedType || ((_iAdditionalFlag & AllowNodeValueTypeChange) != 0));
            }

            if ((_iAdditionalFlag & RaiseValueChangedOnlyIfValueHasChanged) == 0)
                return true;

            if (valueNew is string)
            {
                return !object.Equals(valueOrg, valueNew);
            }

            return !object.Equals(valueOrg, valueNew);
        }

        /// <summary>
        /// The event args carry the parent, this node's index and the node itself; Index needs
        /// either a parent or a model.
        /// </summary>
        private TreeTableModelEventArgs CreateEventArgs()
        {
            // Does not have to be optimized for memory and performance as properties are used only a few times.
            return new TreeTableModelEventArgs(this.Parent, this.Index, this);
        }

        /// <summary>
        /// Requires a model; a node built with the parameterless constructor has none and fails
        /// here with a NullReferenceException.
        /// </summary>
        public void RaiseValueChanged(bool bUpdateProvider)
        {
            _model.RaiseValueChanged(CreateEventArgs(), bUpdateProvider);
        }

        /// <summary>
        /// Does nothing; the children keep their order.
        /// </summary>
        public void SwapChildren(Int32 nIndex1, Int32 nIndex2)
        {
        }

        #endregion

        /// <summary>
        /// Forwards to the model with empty event arguments and, like RaiseValueChanged, needs a
        /// model.
        /// </summary>
        public void OnDialogClosed()
        {
            _model.OnDialogClosed(new PropertyModelEventArgs(null, null));
        }
    }
}
