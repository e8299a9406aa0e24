using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using PELTELOR.ElreVia.Controls.Controls;

namespace Example
{
    /// <summary>The ElreVia graphics cells: a canvas with box, container, text and framed-text cells.</summary>
    static class ElreViaGfxPage
    {
        public static TabPage Create()
        {
            var page = new TabPage("ElreVia Gfx");
            var canvas = new GfxEdControl { Name = "gfxCanvas", Dock = DockStyle.Fill };

            // The canvas style: the defaults with the text cells' colours set.
            GfxCellAttributes style = GfxCell.DefaultAttributes;
            style.Define(TextCellAttributes.SELECTED_TEXT_COLOR, Color.Blue);
            style.Define(TextCellAttributes.INLINE_BACK_COLOR, Color.White);

            var box = new GfxBoxCell(new GfxCellAttributes(style)) { Name = "box", Bounds = new Rectangle(20, 20, 160, 90) };
            var title = new GfxTextCell(new GfxCellAttributes(style)) { Name = "title", Text = "Click twice to edit", Bounds = new Rectangle(20, 140, 160, 24) };

            // The container's colours pass to its children unless a child sets its own.
            var groupStyle = new GfxCellAttributes(style);
            groupStyle.Define(StandardCellAttributes.BACK_COLOR, Color.LightSteelBlue);
            groupStyle.Define(StandardCellAttributes.FORE_COLOR, Color.Navy);
            var group = new GfxContainerCell(groupStyle) { Name = "group", Bounds = new Rectangle(240, 20, 320, 200) };
            var name = new GfxTextCell(new GfxCellAttributes(groupStyle)) { Name = "name", Text = "Inherited colours", Bounds = new Rectangle(10, 10, 180, 24) };
            var valueStyle = new GfxCellAttributes(groupStyle);
            valueStyle.Define(StandardCellAttributes.FORE_COLOR, Color.DarkRed);
            var value = new GfxFramedTextCell(valueStyle) { Name = "value", Text = "Own fore colour", Bounds = new Rectangle(10, 50, 180, 28) };
            var inner = new GfxBoxCell(new GfxCellAttributes(groupStyle)) { Name = "inner", Bounds = new Rectangle(210, 10, 90, 90) };
            group.Cells.Add(name);
            group.Cells.Add(value);
            group.Cells.Add(inner);

            var framed = new GfxFramedTextCell(new GfxCellAttributes(style)) { Name = "framed", Text = "Framed text", Bounds = new Rectangle(620, 20, 160, 30) };
            var far = new GfxFramedTextCell(new GfxCellAttributes(style)) { Name = "far", Text = "Far corner", Bounds = new Rectangle(1150, 900, 160, 30) };
            canvas.Cells.Add(box);
            canvas.Cells.Add(title);
            canvas.Cells.Add(group);
            canvas.Cells.Add(framed);
            canvas.Cells.Add(far);

            var status = new Label { Location = new Point(280, 12), AutoSize = true, Text = "Click a cell; arrows move; middle button pans" };
            EventHandler showState = (s, e) => status.Text = "Focused: " + (canvas.FocusedCell?.Name ?? "-")
                + "   Selected: " + string.Join(", ", SelectedNames(canvas));
            canvas.FocusChanged += showState;
            canvas.SelectionChanged += showState;

            var recolour = new Button { Text = "Recolour group", Location = new Point(10, 8), Width = 120 };
            recolour.Click += (s, e) => groupStyle.Define(StandardCellAttributes.BACK_COLOR,
                (Color)groupStyle[StandardCellAttributes.BACK_COLOR] == Color.LightSteelBlue ? Color.PaleGreen : Color.LightSteelBlue);
            var print = new Button { Text = "Preview to files", Location = new Point(140, 8), Width = 120 };
            print.Click += (s, e) => status.Text = "Printed: " + string.Join(", ", PrintToFiles(canvas, Path.GetTempPath()));

            var bar = new Panel { Dock = DockStyle.Top, Height = 36 };
            bar.Controls.AddRange(new Control[] { recolour, print, status });
            page.Controls.Add(canvas);
            page.Controls.Add(bar);
            return page;
        }

        static IEnumerable<string> SelectedNames(GfxEdControl canvas)
        {
            foreach (GfxCell cell in canvas.SelectedCells)
                yield return cell.Name;
        }

        /// <summary>Previews the printout of the canvas: each page, 850 x 1100 with 100-pixel margins, goes to a PNG file.</summary>
        static List<string> PrintToFiles(GfxEdControl canvas, string folder)
        {
            var printer = new GfxEdPrint(canvas);
            var files = new List<string>();
            bool bMorePages = true;
            while (bMorePages && files.Count < 50)
            {
                using (var bitmap = new Bitmap(850, 1100))
                {
                    using (Graphics g = Graphics.FromImage(bitmap))
                    {
                        g.Clear(Color.White);
                        int nConsumedHeight;
                        bMorePages = printer.PrintPage(g, new Rectangle(100, 100, 650, 900), out nConsumedHeight);
                    }
                    string file = Path.Combine(folder, "ElreViaGfx-page" + (files.Count + 1) + ".png");
                    bitmap.Save(file, ImageFormat.Png);
                    files.Add(file);
                }
            }
            return files;
        }
    }
}
