using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PELTELOR.ElreVia.Controls.Controls;
using Xunit;

namespace Tests
{
    public class ElreViaGfxTests
    {
        // The canvas style: the defaults plus the text cells' colours.
        static GfxCellAttributes Style()
        {
            GfxCellAttributes style = GfxCell.DefaultAttributes;
            style.Define(TextCellAttributes.SELECTED_TEXT_COLOR, Color.Blue);
            style.Define(TextCellAttributes.INLINE_BACK_COLOR, Color.White);
            return style;
        }

        static GfxCellAttributes With(GfxCellAttributes baseAttrs, object attribute, object value)
        {
            var attrs = new GfxCellAttributes(baseAttrs);
            attrs.Define(attribute, value);
            return attrs;
        }

        // Calls the canvas' own protected input handlers, as the window messages would.
        static void Call(Control control, string method, EventArgs e)
        {
            control.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { e.GetType() }, null)
                .Invoke(control, new object[] { e });
        }

        static void Click(GfxEdControl canvas, int x, int y)
        {
            Call(canvas, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
            Call(canvas, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
        }

        static void Drag(GfxEdControl canvas, int x, int y, int toX, int toY)
        {
            Call(canvas, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
            Call(canvas, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, toX, toY, 0));
            Call(canvas, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, toX, toY, 0));
        }

        static void Key(Control control, Keys keyData)
        {
            Call(control, "OnKeyDown", new KeyEventArgs(keyData));
        }

        static GfxEdControl Canvas(out GfxBoxCell box, out GfxContainerCell group, out GfxTextCell text, out GfxFramedTextCell framed)
        {
            GfxCellAttributes style = Style();
            var canvas = new GfxEdControl { Size = new Size(500, 300) };
            box = new GfxBoxCell(With(style, StandardCellAttributes.BACK_COLOR, Color.Yellow)) { Bounds = new Rectangle(10, 10, 100, 60) };
            group = new GfxContainerCell(With(style, StandardCellAttributes.BACK_COLOR, Color.LightSteelBlue)) { Bounds = new Rectangle(150, 10, 200, 120) };
            text = new GfxTextCell(new GfxCellAttributes(group.Attributes)) { Text = "name", Bounds = new Rectangle(10, 10, 120, 24) };
            framed = new GfxFramedTextCell(new GfxCellAttributes(style)) { Text = "framed", Bounds = new Rectangle(10, 150, 120, 30) };
            group.Cells.Add(text);
            canvas.Cells.Add(box);
            canvas.Cells.Add(group);
            canvas.Cells.Add(framed);
            return canvas;
        }

        [Fact]
        public void Canvas_PaintsBoxContainerTextAndFramedCells()
        {
            GfxBoxCell box; GfxContainerCell group; GfxTextCell text; GfxFramedTextCell framed;
            using (GfxEdControl canvas = Canvas(out box, out group, out text, out framed))
            using (var bitmap = new Bitmap(500, 300))
            {
                canvas.Cells.Add(new GfxBoxCell(Style()) { Bounds = new Rectangle(900, 700, 50, 50) });
                canvas.DrawToBitmap(bitmap, new Rectangle(0, 0, 500, 300));

                Assert.Equal(Color.Yellow.ToArgb(), bitmap.GetPixel(60, 40).ToArgb());
                // The text cell sits in the container at (150, 10) + (10, 10) and takes its colour.
                Assert.Equal(new Point(160, 20), text.AbsoluteLocation);
                Assert.Equal(Color.LightSteelBlue.ToArgb(), bitmap.GetPixel(163, 23).ToArgb());
                Assert.Equal(ControlPaint.Dark(Color.White).ToArgb(), bitmap.GetPixel(10, 165).ToArgb());
                // The shadow below the box.
                Assert.NotEqual(Color.White.ToArgb(), bitmap.GetPixel(60, 71).ToArgb());
                // The scrollable area reaches the far cell and its shadow.
                Assert.True(canvas.AutoScrollMinSize.Width >= 954 && canvas.AutoScrollMinSize.Height >= 754);
            }
        }

        [Fact]
        public void MouseAndKeys_SelectAndFocusCells()
        {
            GfxBoxCell box; GfxContainerCell group; GfxTextCell text; GfxFramedTextCell framed;
            using (GfxEdControl canvas = Canvas(out box, out group, out text, out framed))
            {
                int nFocusChanges = 0;
                canvas.FocusChanged += (s, e) => nFocusChanges++;

                Click(canvas, 50, 40);
                Assert.Same(box, canvas.FocusedCell);
                Assert.True(box.Selected && box.Focused);
                Assert.Equal(1, nFocusChanges);

                // Right: the nearest cell on the right is the text cell inside the container.
                Key(canvas, Keys.Right);
                Assert.Same(text, canvas.FocusedCell);
                Assert.Equal(new GfxCell[] { text }, canvas.SelectedCells);
                Assert.True(group.ContainsFocus);

                // Shift keeps the selection.
                Key(canvas, Keys.Left | Keys.Shift);
                Assert.Same(box, canvas.FocusedCell);
                Assert.Equal(new GfxCell[] { text, box }, canvas.SelectedCells);

                // A click on the container's background selects nothing: it is not selectable.
                Click(canvas, 300, 100);
                Assert.Empty(canvas.SelectedCells);
                Assert.Null(canvas.FocusedCell);
            }
        }

        [Fact]
        public void Drag_MovesAMovableCell_AnEdgeResizesIt_AndAFixedCellStays()
        {
            GfxBoxCell box; GfxContainerCell group; GfxTextCell text; GfxFramedTextCell framed;
            using (GfxEdControl canvas = Canvas(out box, out group, out text, out framed))
            {
                var changes = new List<string>();
                EventHandler moved = (s, e) => changes.Add("location");
                EventHandler sized = (s, e) => changes.Add("size");
                box.LocationChanged += moved;
                box.SizeChanged += sized;

                Drag(canvas, 50, 40, 110, 80);
                Assert.Equal(new Rectangle(70, 50, 100, 60), box.Bounds);
                // The bottom edge is grabbed just inside the box.
                Drag(canvas, 100, 108, 100, 138);
                Assert.Equal(new Rectangle(70, 50, 100, 90), box.Bounds);
                Assert.Equal(new[] { "location", "size" }, changes.ToArray());

                // A text cell can't be moved.
                Drag(canvas, 50, 165, 110, 205);
                Assert.Equal(new Rectangle(10, 150, 120, 30), framed.Bounds);
                GC.KeepAlive(moved);
                GC.KeepAlive(sized);
            }
        }

        [Fact]
        public void Click_OnOverlappingCells_FocusesTheOneDrawnOnTop()
        {
            GfxBoxCell box; GfxContainerCell group; GfxTextCell text; GfxFramedTextCell framed;
            using (GfxEdControl canvas = Canvas(out box, out group, out text, out framed))
            {
                // Cells added later are painted over the box and over the container's text cell.
                var over = new GfxTextCell(new GfxCellAttributes(Style())) { Text = "over", Bounds = new Rectangle(50, 30, 120, 24) };
                var inner = new GfxBoxCell(new GfxCellAttributes(Style())) { Bounds = new Rectangle(50, 5, 60, 40) };
                canvas.Cells.Add(over);
                group.Cells.Add(inner);

                Click(canvas, 60, 40);
                Assert.Same(over, canvas.FocusedCell);
                Click(canvas, 205, 30);
                Assert.Same(inner, canvas.FocusedCell);
            }
        }

        [Fact]
        public void Keys_GoToTheFocusedCellFirst_AndFromNothingToTheLeftMostCell()
        {
            GfxCellAttributes style = Style();
            using (var canvas = new GfxEdControl { Size = new Size(500, 300) })
            {
                // The container comes first and is not selectable; its child lies right of the box.
                var group = new GfxContainerCell(style) { Bounds = new Rectangle(300, 10, 150, 100) };
                var child = new GfxTextCell(new GfxCellAttributes(style)) { Bounds = new Rectangle(10, 10, 100, 24) };
                var box = new GfxBoxCell(style) { Bounds = new Rectangle(100, 10, 100, 60) };
                group.Cells.Add(child);
                canvas.Cells.Add(group);
                canvas.Cells.Add(box);

                Key(canvas, Keys.Right);
                Assert.Same(box, canvas.FocusedCell);
                Key(canvas, Keys.Left);
                Assert.Same(box, canvas.FocusedCell);

                // A cell that handles the key keeps the focus where it is.
                KeyEventHandler handler = (s, e) => e.Handled = true;
                box.KeyDown += handler;
                Key(canvas, Keys.Right);
                Assert.Same(box, canvas.FocusedCell);
                box.KeyDown -= handler;
                Key(canvas, Keys.Right);
                Assert.Same(child, canvas.FocusedCell);

                // Right goes to the cell that overlaps the most, not to a nearer one that barely does.
                var aligned = new GfxBoxCell(style) { Bounds = new Rectangle(460, 15, 30, 30) };
                canvas.Cells.Add(new GfxBoxCell(style) { Bounds = new Rectangle(420, 40, 30, 30) });
                canvas.Cells.Add(aligned);
                Key(canvas, Keys.Right);
                Assert.Same(aligned, canvas.FocusedCell);
                GC.KeepAlive(handler);
            }
        }

        [Fact]
        public void TextCell_EditsInline_ReturnCommitsAndEscapeCancels()
        {
            GfxBoxCell box; GfxContainerCell group; GfxTextCell text; GfxFramedTextCell framed;
            using (GfxEdControl canvas = Canvas(out box, out group, out text, out framed))
            {
                // The first click focuses the cell, the second opens the editor over it.
                Click(canvas, 170, 30);
                Assert.Null(text.InlineTextBox);
                Click(canvas, 170, 30);
                Control editor = text.InlineTextBox;
                Assert.NotNull(editor);
                Assert.Contains(editor, canvas.Controls.Cast<Control>());
                Assert.Equal(new Rectangle(160, 20, 120, 24).Location, editor.Location);

                editor.Text = "renamed";
                Key(editor, Keys.Return);
                Assert.Equal("renamed", text.Text);
                Assert.Null(text.InlineTextBox);
                Assert.Empty(canvas.Controls);

                Click(canvas, 170, 30);
                text.InlineTextBox.Text = "dropped";
                Key(text.InlineTextBox, Keys.Escape);
                Assert.Equal("renamed", text.Text);

                // Moving the focus to another cell ends the edit and keeps the text.
                Click(canvas, 170, 30);
                text.InlineTextBox.Text = "kept";
                Click(canvas, 50, 40);
                Assert.Null(text.InlineTextBox);
                Assert.Equal("kept", text.Text);
            }
        }

        [Fact]
        public void Attributes_ChildTakesParentColoursUnlessSet()
        {
            GfxCellAttributes style = Style();
            var parentAttrs = With(style, StandardCellAttributes.BACK_COLOR, Color.LightSteelBlue);
            var parent = new GfxContainerCell(parentAttrs);
            var inherits = new GfxTextCell(new GfxCellAttributes(parentAttrs));
            var own = new GfxTextCell(With(parentAttrs, StandardCellAttributes.BACK_COLOR, Color.Pink));
            parent.Cells.Add(inherits);
            parent.Cells.Add(own);
            var seen = new List<object>();
            GfxCellAttributesEventHandler handler = (s, e) => seen.Add(s);
            inherits.AttributeChanged += handler;

            Assert.Equal(Color.LightSteelBlue, inherits.Attributes[StandardCellAttributes.BACK_COLOR]);
            Assert.Equal(Color.Pink, own.Attributes[StandardCellAttributes.BACK_COLOR]);

            parentAttrs.Define(StandardCellAttributes.BACK_COLOR, Color.PaleGreen);
            Assert.Equal(Color.PaleGreen, inherits.Attributes[StandardCellAttributes.BACK_COLOR]);
            Assert.Equal(Color.Pink, own.Attributes[StandardCellAttributes.BACK_COLOR]);
            // The child hears the change, so it repaints.
            Assert.Equal(new object[] { inherits }, seen.ToArray());
            // Font and fore colour still come from the defaults.
            Assert.Equal(Color.Black, inherits.Attributes[StandardCellAttributes.FORE_COLOR]);
            GC.KeepAlive(handler);
        }

        [Fact]
        public void GfxEdPrint_PagesTheCanvas()
        {
            GfxCellAttributes style = Style();
            using (var canvas = new GfxEdControl { Size = new Size(300, 200) })
            {
                canvas.Cells.Add(new GfxBoxCell(With(style, StandardCellAttributes.BACK_COLOR, Color.Yellow)) { Bounds = new Rectangle(20, 20, 100, 60) });
                canvas.Cells.Add(new GfxBoxCell(With(style, StandardCellAttributes.BACK_COLOR, Color.Red)) { Bounds = new Rectangle(500, 500, 100, 60) });
                var printer = new GfxEdPrint(canvas);
                var pageRect = new Rectangle(10, 10, 400, 400);
                var pages = new List<Bitmap>();
                bool bMore = true;
                while (bMore && pages.Count < 10)
                {
                    var page = new Bitmap(420, 420);
                    using (Graphics g = Graphics.FromImage(page))
                    {
                        g.Clear(Color.White);
                        int nConsumed;
                        bMore = printer.PrintPage(g, pageRect, out nConsumed);
                        Assert.Equal(400, nConsumed);
                    }
                    pages.Add(page);
                }
                // Two pages across and two down.
                Assert.Equal(4, pages.Count);
                Assert.Equal(Color.Yellow.ToArgb(), pages[0].GetPixel(10 + 50, 10 + 50).ToArgb());
                // The second row starts at the left of the cells (x = 20): the red box at
                // (500, 500) is on its second page at (500 - 420, 500 - 400).
                Assert.Equal(Color.Red.ToArgb(), pages[3].GetPixel(10 + 80 + 20, 10 + 100 + 20).ToArgb());
                Assert.Equal(Color.White.ToArgb(), pages[2].GetPixel(10 + 50, 10 + 150).ToArgb());
                pages.ForEach(p => p.Dispose());
            }
        }

        [Fact]
        public void RemovedCell_LeavesFocusSelectionAndCanvas()
        {
            GfxBoxCell box; GfxContainerCell group; GfxTextCell text; GfxFramedTextCell framed;
            using (GfxEdControl canvas = Canvas(out box, out group, out text, out framed))
            {
                canvas.SelectCell(box, true);
                canvas.SelectCell(text, true);
                canvas.FocusedCell = text;
                int nSelectionChanges = 0;
                canvas.SelectionChanged += (s, e) => nSelectionChanges++;

                canvas.Cells.Remove(group);
                Assert.Null(canvas.FocusedCell);
                Assert.Equal(new GfxCell[] { box }, canvas.SelectedCells);
                Assert.Equal(1, nSelectionChanges);
                Assert.Null(group.Control);
                Assert.Null(text.Control);
                Assert.False(text.Selected);
                Assert.Throws<ArgumentException>(() => canvas.FocusedCell = text);

                // A child taken from its cell has no parent any more.
                group.Cells.Remove(text);
                Assert.Null(text.Parent);
                Assert.Equal(new Point(10, 10), text.AbsoluteLocation);
            }
        }
    }
}
