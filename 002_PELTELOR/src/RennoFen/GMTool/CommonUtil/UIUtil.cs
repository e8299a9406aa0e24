using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using RennoFen.GMTool.Controls;

namespace RennoFen.GMTool.CommonUtil
{
    /// <summary>
    /// Interface helpers: colours, combo boxes, grid columns, icon cells and the status message.
    /// </summary>
    public class UIUtil
    {
        private static UIUtil instance;

        public static UIUtil Instance
        {
            get
            {
                if (instance == null)
                    instance = new UIUtil();
                return instance;
            }
        }

        private string message = string.Empty;
        private Color messageColor = Color.Black;

        /// <summary>Raised when SetMessage changes the status message.</summary>
        public event EventHandler MessageChanged;

        public string Message { get { return message; } }

        public Color MessageColor { get { return messageColor; } }

        /// <summary>
        /// Colour from a setting: a colour name or #RRGGBB.
        /// </summary>
        public Color GetColor(string value)
        {
            return ColorTranslator.FromHtml(value.Trim());
        }

        /// <summary>
        /// Fills a combo box from a common code table (Code, Name): shows Name, selects Code.
        /// </summary>
        public void commonComboBoxDataSet(ComboBox cb, DataTable dt)
        {
            cb.DisplayMember = "Name";
            cb.ValueMember = "Code";
            cb.DataSource = new DataView(dt);
        }

        public void SetMessage(string msg)
        {
            SetMessage(msg, Color.Black);
        }

        public void SetMessage(string msg, Color color)
        {
            message = msg;
            messageColor = color;
            if (MessageChanged != null)
                MessageChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Marks a table column to be shown by a bound list: header, width, position and whether
        /// the user may edit it. Unmarked columns are not shown.
        /// </summary>
        public void SetColumnToGridView(DataColumn col, ColumnType type, string header, int width, int index, bool readOnly)
        {
            col.ExtendedProperties[GridColumnInfo.Key] = new GridColumnInfo(type, header, width, index, readOnly);
        }

        public Bitmap CropImage(Bitmap bmp, Rectangle rect)
        {
            return bmp.Clone(rect, bmp.PixelFormat);
        }

        /// <summary>
        /// The cash item's icon cell from its sheet, scaled to width x height; null when the sheet
        /// is unknown.
        /// </summary>
        public Image GetCashItemImage(CashItem item, int width, int height)
        {
            ImageInfo info = new ImageInfo((int)item.UVIndex, item.IconPath);
            if (!Util.Instance.CashItemImages.ContainsKey(info.ImageName))
                return null;
            return CropImage(Util.Instance.CashItemImages[info.ImageName] as Bitmap, new Rectangle(info.X * 70, info.Y * 70, 70, 70))
                .GetThumbnailImage(width, height, null, IntPtr.Zero);
        }
    }

    /// <summary>
    /// Grid display of a table column, set by UIUtil.SetColumnToGridView.
    /// </summary>
    internal class GridColumnInfo
    {
        public const string Key = "GridColumnInfo";
        public ColumnType Type;
        public string Header;
        public int Width;
        public int Index;
        public bool ReadOnly;

        public GridColumnInfo(ColumnType type, string header, int width, int index, bool readOnly)
        {
            Type = type;
            Header = header;
            Width = width;
            Index = index;
            ReadOnly = readOnly;
        }
    }
}
