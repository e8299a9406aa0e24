using System;
using System.Windows.Forms;
using PELTELOR.ElreVia.Controls.Controls;
using Xunit;
using Buffer = PELTELOR.ElreVia.Controls.Controls.Buffer;

namespace Tests
{
    public class ElreViaSynEdTests
    {
        /// <summary>Shows an editor with the text on a small form, so it has a handle and visible rows.</summary>
        internal static SynEdControl ShowEditor(string text, out Form form)
        {
            form = new Form { Width = 500, Height = 400, StartPosition = FormStartPosition.Manual };
            var editor = new SynEdControl { Dock = DockStyle.Fill };
            form.Controls.Add(editor);
            editor.Text = text;
            form.Show();
            Application.DoEvents();
            editor.CaretPosition = 0;
            return editor;
        }

        [Fact]
        public void Editor_TypesDeletesUndoesAndRedoes()
        {
            var editor = ShowEditor("abc\ndef", out Form form);
            using (form)
            {
                editor.CaretPosition = 3;
                editor.UserInput('X');
                editor.UserInput('\n');
                Assert.Equal("abcX\n\ndef", editor.Text);
                Assert.Equal(1, editor.CaretLine);
                editor.Backspace();
                editor.Backspace();
                Assert.Equal("abc\ndef", editor.Text);
                // the two backspaces joined into one undo step
                editor.Undo();
                Assert.Equal("abcX\n\ndef", editor.Text);
                editor.Redo();
                Assert.Equal("abc\ndef", editor.Text);
                // typing after an undo drops the redo step, also where it joins the last insert
                editor.Undo();
                editor.CaretPosition = 5;
                editor.UserInput('Y');
                Assert.False(editor.Buffer.CanRedo);
                editor.Redo();
                Assert.Equal("abcX\nY\ndef", editor.Text);
            }
        }

        [Fact]
        public void Editor_SelectsWithKeysAndReplacesSelection()
        {
            var editor = ShowEditor("one two\nthree", out Form form);
            using (form)
            {
                editor.GotoNextWord(true);
                Assert.Equal("one", editor.SelectedText);
                editor.GotoNextLine(true);
                Assert.Equal("one two\nthr", editor.SelectedText);
                editor.UserInput('Z');
                Assert.Equal("Zee", editor.Text);
                Assert.Equal(0, editor.SelectionCount);
            }
        }

        [Fact]
        public void Editor_CopiesAndPastesARectangleAsABlock()
        {
            var editor = ShowEditor("abcd\nefgh\nij", out Form form);
            using (form)
            {
                editor.SetSelection(new RectSelection(editor.Buffer, 0, 1, 1, 3));
                Assert.Equal("bc\nfg\0BLOCKSELECTION", editor.SelectedText);
                editor.Copy();
                editor.CaretPosition = editor.Text.Length;
                editor.Paste();
                Assert.Equal("abcd\nefgh\nijbc\n  fg", editor.Text);
                editor.SetSelection(new RangeSelection(0, 2));
                editor.Cut();
                editor.CaretPosition = 2;
                editor.Paste();
                Assert.Equal("cdab\nefgh\nijbc\n  fg", editor.Text);
            }
        }

        [Fact]
        public void Editor_MatchesBrackets()
        {
            var editor = ShowEditor("if (a)\n{\n  call(b);\n}", out Form form);
            using (form)
            {
                editor.CaretPosition = 8; // after "{" on line 1
                editor.GotoMatchingBracket();
                Assert.Equal(editor.Text.Length - 1, editor.CaretPosition);
            }
        }

        [Fact]
        public void Editor_HorizontalScrollBarFollowsEndAndHomeOfALongLine()
        {
            var editor = ShowEditor(new string('x', 250) + "\nshort", out Form form);
            using (form)
            {
                HScrollBar bar = null;
                foreach (Control control in editor.Controls)
                    bar = control as HScrollBar ?? bar;
                editor.GotoEndOfLine(false);
                Assert.True(editor.HorizontalOffset < 0);
                Assert.Equal(-editor.HorizontalOffset, bar.Value);
                // the thumb's last position brings the line's end into view
                Assert.True(bar.Maximum - bar.LargeChange + 1 >= 250 * editor.CharWidth - editor.TextArea.Width);
                editor.GotoStartOfLine(false);
                Assert.Equal(0, bar.Value);
            }
        }

        [Fact]
        public void Editor_IndentsConvertsTabsAndCase()
        {
            var editor = ShowEditor("a\n\tb", out Form form);
            using (form)
            {
                editor.ShiftIndentRight();
                Assert.Equal("\ta\n\tb", editor.Text);
                editor.ShiftIndentLeft();
                Assert.Equal("a\n\tb", editor.Text);
                editor.TabsToSpaces();
                Assert.Equal("a\n    b", editor.Text);
                editor.SelectAll();
                editor.ToUpperCase();
                Assert.Equal("A\n    B", editor.Text);
            }
        }

        [Fact]
        public void Editor_FoldsIndentedBlockAndCaretSkipsIt()
        {
            var editor = ShowEditor("head\n  body1\n  body2\ntail", out Form form);
            using (form)
            {
                Assert.True(editor.Buffer.IsFoldStart(0));
                editor.CollapseFold();
                editor.GotoNextLine(false);
                Assert.Equal(3, editor.CaretLine);
                // a collapsed block counts as one row: "tail" is the second screen line
                Assert.Equal(1, editor.FindScreenLineByOffset(editor.CaretPosition));
            }
        }

        [Fact]
        public void Editor_ReopenedFoldKeepsItsCollapsedInnerFoldClosed()
        {
            var editor = ShowEditor("a\nb\n  c\n  d\n    e\n    f\n      g\n      h\ni", out Form form);
            using (form)
            {
                editor.ToggleFold(3, false);
                editor.ToggleFold(1, false);
                editor.ToggleFold(1, false);
                // a, b, c, d shown, e to h stay folded under d, so i is the fifth row
                Assert.Equal(4, editor.FindScreenLineByOffset(editor.Buffer.GetLineStartOffset(8)));
            }
        }

        [Fact]
        public void Editor_ExplicitFoldsFollowBraceMarkers()
        {
            var editor = ShowEditor("a {{{\nb\n}}}\nc", out Form form);
            using (form)
            {
                editor.Properties.Folding = Folding.Explicit;
                Assert.Equal(new[] { 0, 4, 4, 0 },
                    new[] { 0, 1, 2, 3 }.Select(editor.Buffer.GetFoldLevel));
                Assert.True(editor.Buffer.IsFoldStart(0));
            }
        }

        [Fact]
        public void Editor_SoftWrapSplitsLongLineIntoRows()
        {
            var editor = ShowEditor("aaaa bbbb cccc dddd eeee\nnext", out Form form);
            using (form)
            {
                Assert.Equal(1, editor.FindScreenLineByOffset(editor.Buffer.GetLineStartOffset(1)));
                editor.Properties.MaxLineLength = 10;
                editor.Properties.Wrap = Wrap.Soft;
                Application.DoEvents();
                Assert.True(editor.FindScreenLineByOffset(editor.Buffer.GetLineStartOffset(1)) >= 2);
            }
        }

        [Fact]
        public void Editor_ZoomScalesLineHeight()
        {
            var editor = ShowEditor("text", out Form form);
            using (form)
            {
                int nHeight = editor.TextArea.LineHeight;
                editor.ZoomFactor = 2f;
                Assert.True(editor.TextArea.LineHeight >= 2 * nHeight - 2);
                Assert.Throws<ArgumentOutOfRangeException>(() => { editor.ZoomFactor = 0f; });
            }
        }

        [Fact]
        public void Buffer_InsertAndRemoveAcrossLinesKeepLineOffsets()
        {
            var editor = ShowEditor("12345\nabcde", out Form form);
            using (form)
            {
                Buffer buffer = editor.Buffer;
                buffer.Insert(3, "x\ny\r\nz");
                Assert.Equal(4, buffer.LineCount);
                Assert.Equal(new[] { "123x", "y", "z45", "abcde" },
                    new[] { 0, 1, 2, 3 }.Select(buffer.GetLineText));
                Assert.Equal(6, buffer.GetLineStartOffset(3) - buffer.GetLineStartOffset(1));
                buffer.Remove(2, 8);
                Assert.Equal(new[] { "12", "abcde" }, new[] { 0, 1 }.Select(buffer.GetLineText));
                Assert.Throws<ArgumentOutOfRangeException>(() => { buffer.Remove(5, 50); });
            }
        }

        [Fact]
        public void Buffer_CompoundActionUndoesAsOne()
        {
            var editor = ShowEditor("x", out Form form);
            using (form)
            {
                Buffer buffer = editor.Buffer;
                buffer.ClearUndoHistory();
                buffer.BeginCompoundAction();
                buffer.Insert(1, "a");
                buffer.Insert(2, "b");
                buffer.Remove(0, 1);
                buffer.EndCompoundAction();
                Assert.Equal("ab", editor.Text);
                editor.Undo();
                Assert.Equal("x", editor.Text);
                Assert.False(buffer.CanUndo);
                Assert.True(buffer.CanRedo);
            }
        }

        [Fact]
        public void Buffer_MarksMoveWithEdits()
        {
            var editor = ShowEditor("hello world", out Form form);
            using (form)
            {
                Buffer buffer = editor.Buffer;
                buffer.AddMark(6, 5);
                buffer.Insert(0, "say ");
                Assert.Equal(10, buffer.Marks[0].Offset);
                Assert.Equal("world", buffer.GetText(buffer.Marks[0].Offset, buffer.Marks[0].Length));
                buffer.Remove(0, 4);
                Assert.Equal(6, buffer.Marks[0].Offset);
                buffer.RemoveMark(6, 5);
                Assert.Empty(buffer.Marks);
            }
        }

        [Fact]
        public void Buffer_IndentFoldLevelsFollowLeadingWhitespace()
        {
            var editor = ShowEditor("a\n\tb\n    c\n\n  d\ne", out Form form);
            using (form)
            {
                Assert.Equal(new[] { 0, 4, 4, 0, 2, 0 },
                    new[] { 0, 1, 2, 3, 4, 5 }.Select(editor.Buffer.GetFoldLevel));
            }
        }
    }

    public class ElreViaSynEdPopupTests
    {
        static readonly IntelliSenseItem[] Items =
        {
            new IntelliSenseItem(null, "Print", null, "Print", "Writes a value.", new[] { "Methods" }),
            new IntelliSenseItem(null, "PrintLine", null, "PrintLine", "Writes a line.", new[] { "Methods" }),
            new IntelliSenseItem(null, "Count", null, "Count", "The number.", new[] { "Fields" }),
        };

        [Fact]
        public void IntelliSense_FiltersAsOneTypesAndInsertsTheChosenItem()
        {
            var editor = ElreViaSynEdTests.ShowEditor("x.", out Form form);
            using (form)
            {
                editor.CaretPosition = 2;
                editor.ShowIntelliSense(Items);
                Assert.True(editor.IntelliSenseVisible);
                IntelliSenseItem chosen = null;
                editor.IntelliSenseView.Done += (s, e) => chosen = e.SelectedItem;
                editor.UserInput('P');
                editor.UserInput('r');
                editor.UserInput('i');
                editor.UserInput('n');
                editor.UserInput('t');
                editor.UserInput('L');
                Assert.True(editor.IntelliSenseView.Close(false));
                Assert.Equal("PrintLine", chosen.MainText);
                Assert.Equal("x.PrintLine", editor.Text);
                Assert.Equal(editor.Text.Length, editor.CaretPosition);
                Assert.False(editor.IntelliSenseVisible);
            }
        }

        [Fact]
        public void IntelliSense_TipDescribesTheSelectedItemAfterFiltering()
        {
            var editor = ElreViaSynEdTests.ShowEditor("", out Form form);
            using (form)
            {
                editor.ShowIntelliSense(Items);
                var tip = Array.Find(editor.IntelliSenseView.OwnedForms, f => f is IntelliSenseToolTip);
                var description = typeof(IntelliSenseToolTip).GetField("_stDescription",
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                foreach (char c in "PrintL")
                    editor.UserInput(c);
                Assert.StartsWith("Writes a line.", (string)description.GetValue(tip));
            }
        }

        [Fact]
        public void IntelliSense_ClosesWithoutChoiceWhenTheWordEnds()
        {
            var editor = ElreViaSynEdTests.ShowEditor("ab", out Form form);
            using (form)
            {
                editor.CaretPosition = 2;
                editor.ShowIntelliSense(Items);
                editor.UserInput(' ');
                Assert.False(editor.IntelliSenseVisible);
                Assert.Equal("ab ", editor.Text);
                editor.ShowIntelliSense(Items);
                editor.Backspace();
                editor.Backspace();
                editor.Backspace();
                Assert.False(editor.IntelliSenseVisible);
                Assert.Equal("", editor.Text);
            }
        }

        [Fact]
        public void QuickTip_FollowsTheCaretOnItsLine()
        {
            var editor = ElreViaSynEdTests.ShowEditor("call(\nnext", out Form form);
            using (form)
            {
                var data = new QuickTipData();
                data.AddHeaderLine(new QuickTipHeaderLine("void call(int a)", System.Drawing.FontStyle.Bold));
                var line = new QuickTipParameterLine();
                line.AddParameterCell(new QuickTipParameterCell("a", System.Drawing.FontStyle.Italic));
                line.AddParameterCell(new QuickTipParameterCell("the value", System.Drawing.FontStyle.Regular));
                data.AddParameterLine(line);
                editor.CaretPosition = 5;
                editor.ShowQuickTip(data, 5);
                Assert.True(editor.QuickTipVisible);
                editor.UserInput('1');
                Assert.True(editor.QuickTipVisible);
                editor.GotoNextLine(false);
                Assert.False(editor.QuickTipVisible);
            }
        }

        [Fact]
        public void QuickTip_FollowsScrollingAndClosesWhenItsLineLeavesTheView()
        {
            var editor = ElreViaSynEdTests.ShowEditor("a\ncall(\nb", out Form form);
            using (form)
            {
                var data = new QuickTipData();
                data.AddHeaderLine(new QuickTipHeaderLine("void call()", System.Drawing.FontStyle.Bold));
                editor.ShowQuickTip(data, 7);
                int y = form.OwnedForms[0].Top;
                editor.FirstLine = 1;
                Assert.Equal(y - editor.TextArea.LineHeight, form.OwnedForms[0].Top);
                editor.FirstLine = 2;
                Assert.False(editor.QuickTipVisible);
            }
        }

        [Fact]
        public void SynPrint_PrintsTokensWithLineBreaksPageByPage()
        {
            var text = new System.Text.StringBuilder("a b\tc");
            for (int i = 0; i < 59; i++)
                text.Append("\nline ").Append(i);
            var editor = ElreViaSynEdTests.ShowEditor(text.ToString(), out Form form);
            using (form)
            {
                SynPrintChunk[] chunks = editor.CreatePrintChunks(0, 1);
                Assert.Equal(new[] { "a", " ", "b", "\t", "c", "\n", "line", " ", "0" }, Array.ConvertAll(chunks, c => c.Text));
                Assert.Equal(Token.WHITESPACE, chunks[3].Id);
                Assert.Equal(1, chunks[5].Line);

                int last = editor.Buffer.LineCount - 1;
                var print = new SynPrint(editor.CreatePrintChunks(0, last), editor.Properties, 0, last);
                int pages = 0;
                bool more = true;
                using (var bitmap = new System.Drawing.Bitmap(400, 400))
                using (var g = System.Drawing.Graphics.FromImage(bitmap))
                {
                    while (more && pages < 20)
                    {
                        more = print.PrintPage(g, new System.Drawing.Rectangle(0, 0, 400, 400), out int consumed);
                        Assert.True(consumed <= 400);
                        pages++;
                    }
                }
                // 60 lines of roughly 14 pixels on 400-pixel pages need two to five pages
                Assert.InRange(pages, 2, 5);
                Assert.Throws<ArgumentNullException>(() => { new SynPrint(null, editor.Properties, 0, 1); });
            }
        }
    }

    static class SynEdTestExtensions
    {
        public static T[] Select<T>(this int[] values, Func<int, T> f)
        {
            return Array.ConvertAll(values, i => f(i));
        }
    }
}
