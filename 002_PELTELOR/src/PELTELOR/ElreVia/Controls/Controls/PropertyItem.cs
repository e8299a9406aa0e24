/*
 * Holds the description and value of one property: display name, description, category, value
 * object or wrapper, access, bounds, and optional renderer and editor factories with their
 * selection GUIDs. The members are plain stored fields with no validation. The only logic is in
 * Clone, which copies the item together with its value, and in Equals, which compares a subset of
 * the fields.
 */
using System;
using System.Windows;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace PELTELOR.ElreVia.Controls.Controls
{
    /// <summary>
    /// Prototype property item implementation
    /// </summary>
    public class PropertyItem : IPropertyItem
    {
        public PropertyItem()
        {}

        /// <summary>
        /// Stores every argument as given; ObjectWrapper is not a parameter and stays null until it
        /// is set through its property.
        /// </summary>
        public PropertyItem(string stName, string stDescription, object dataObject, string category, PropertyType type, PropertyAccess access, string lowerBound, string upperBound, Guid rendererGuid, ITreeTableViewRendererFactory rendererFactory, Guid editorGuid, ITreeTableViewEditorFactory editorFactory, object tag)
        {
            _stName = stName;
            _stDescription = stDescription;
            _dataObject = dataObject;
            _category = category;
            _type = type;
            _access = access;
            _lowerBound = lowerBound;
            _upperBound = upperBound;

            _rendererGuid = rendererGuid;
            _rendererFactory = rendererFactory;

            _editorGuid = editorGuid;
            _editorFactory = editorFactory;

            _tag = tag;

        }

        /// <summary>
        /// Members
        /// </summary>
        private object _dataObject = null;
     
        /// <summary>
        /// When set, PropertyNode reads and writes the value through this wrapper instead of
        /// DataObject.
        /// </summary>
        private IPropertyObjectWrapper _wrapper = null;

        private ITreeTableViewRendererFactory _rendererFactory = null;
        private ITreeTableViewEditorFactory _editorFactory = null;

        private object _tag = null;

        private string _stName = string.Empty;
        private string _stDescription = string.Empty;
        private string _category = string.Empty;
        /// <summary>
        /// A default-constructed item is a writable string property with empty texts and empty
        /// GUIDs.
        /// </summary>
        private PropertyType _type = PropertyType.STRING;
        private PropertyAccess _access = PropertyAccess.WRITE_ACCESS;
        /// <summary>
        /// Bounds are kept as strings and are not checked against the value here.
        /// </summary>
        private string _lowerBound = string.Empty;
        private string _upperBound = string.Empty;
        private Guid _rendererGuid = Guid.Empty;
        private Guid _editorGuid = Guid.Empty;


        #region IPropertyItem Members

        /// <summary>
        /// MemberwiseClone copies every field, so the wrapper, factories and Tag stay shared with
        /// the original. Only DataObject is copied again: through ICloneable when it implements it,
        /// otherwise the same reference is kept.
        /// </summary>
        public object Clone()
        {
            PropertyItem res = this.MemberwiseClone() as PropertyItem;
            res.DataObject = this.DataObject is ICloneable ? (DataObject as ICloneable).Clone() : DataObject;
            return res;
        }

        /// <summary>
        /// Compares only DataObject, Access, RendererGuid and EditorGuid; name, description,
        /// category, type, bounds, factories and Tag are ignored. This is an overload taking a
        /// PropertyItem, not an override of object.Equals, and item must not be null.
        /// </summary>
        public bool Equals(PropertyItem item)
        {
            if ((DataObject != null) && (item.DataObject == null))
            { return false; }

            // object.Equals treats two nulls as equal and otherwise calls the stored value's own
            // Equals.
            if (!object.Equals(DataObject, item.DataObject))
            { return false; }

            if (Access != item.Access)
            { return false; }

            if (RendererGuid != item.RendererGuid)
            { return false; }

            if (EditorGuid != item.EditorGuid)
            { return false; }

            return true;
        }

        public string Name
        {
            get { return _stName; }
            set { _stName = value; }
        }

        public string Description
        {
            get { return _stDescription; }
            set { _stDescription = value; }
        }

        public object DataObject
        {
            get { return _dataObject; }
            set { _dataObject = value; }
        }

        public string Category
        {
            get { return _category; }
            set { _category = value; }
        }

        public PropertyType Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public PropertyAccess Access
        {
            get { return _access; }
            set { _access = value; }
        }

        public IPropertyObjectWrapper ObjectWrapper
        {
            get { return _wrapper; }
            set { _wrapper = value; }
        }

        public string LowerBound
        {
            get { return _lowerBound; }
            set { _lowerBound = value; }
        }

        public string UpperBound
        {
            get { return _upperBound; }
            set { _upperBound = value; }
        }

        #endregion

        #region IPropertyItem2 Members

        public Guid RendererGuid
        {
            get { return _rendererGuid; }
            set { _rendererGuid = value; }
        }

        public ITreeTableViewRendererFactory RendererFactory
        {
            get { return _rendererFactory; }
            set { _rendererFactory = value; }
        }

        public Guid EditorGuid
        {
            get { return _editorGuid; }
            set { _editorGuid = value; }
        }

        public ITreeTableViewEditorFactory EditorFactory
        {
            get { return _editorFactory; }
            set { _editorFactory = value; }
        }

        #endregion

        #region IPropertyItem3 Members

        public object Tag
        {
            get
            {
                return _tag;
            }
            set
            {
                _tag = value;
            }
        }

        #endregion
    }
}
