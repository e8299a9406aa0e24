using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using PELTELOR.ElreVia.Controls.Controls;

namespace Example
{
    /// <summary>The ElreVia syntax editor with a little text and buttons for its commands.</summary>
    static class ElreViaEditorPage
    {
        const string SampleText =
            "// sample text\n" +
            "class Sample\n" +
            "{\n" +
            "    void Run(int count)\n" +
            "    {\n" +
            "        for (int i = 0; i < count; i++)\n" +
            "        {\n" +
            "            Print(values[i]);\n" +
            "        }\n" +
            "    }\n" +
            "\n" +
            "    // notes {{{\n" +
            "    // a folded block between explicit markers\n" +
            "    // }}}\n" +
            "\tint tabbed;\n" +
            "}\n";

        public static TabPage Create()
        {
            var page = new TabPage("ElreVia editor");
            var editor = new SynEdControl { Dock = DockStyle.Fill, Name = "editor" };
            editor.Buffer.TokenMarker = new CompletionTokenMarker();
            editor.Properties.SyntaxStyles[CompletionTokenMarker.KEYWORD] =
                new SyntaxStyle(editor.Properties, Color.Blue, Color.White, FontStyle.Bold);
            editor.Text = SampleText;
            editor.Buffer.AddMark(editor.Buffer.GetLineStartOffset(7) + 12, 6);
            var coverage = new CodeCoverage(editor.TextArea);
            editor.TextArea.AddExtension(0, coverage);
            editor.CoveredLines = new System.Collections.Generic.HashSet<int> { 5 };

            var bar = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 64, Name = "bar" };
            Func<string, EventHandler, Button> add = (text, click) =>
            {
                var button = new Button { Text = text, AutoSize = true };
                button.Click += click;
                bar.Controls.Add(button);
                return button;
            };
            add("Bracket", (s, e) => { editor.GotoMatchingBracket(); editor.Focus(); });
            add("Fold", (s, e) => { editor.CollapseFold(); editor.Focus(); });
            add("{{{ }}} folds", (s, e) =>
            {
                editor.Properties.Folding = editor.Properties.Folding == Folding.Explicit ? Folding.Indent : Folding.Explicit;
                ((Button)s).Text = editor.Properties.Folding == Folding.Explicit ? "Indent folds" : "{{{ }}} folds";
            });
            add("Soft wrap", (s, e) => { editor.Properties.Wrap = editor.Properties.Wrap == Wrap.Soft ? Wrap.None : Wrap.Soft; });
            add("Zoom +", (s, e) => editor.ZoomFactor = Math.Min(4f, editor.ZoomFactor + 0.25f));
            add("Zoom -", (s, e) => editor.ZoomFactor = Math.Max(0.25f, editor.ZoomFactor - 0.25f));
            add("Indent", (s, e) => { editor.ShiftIndentRight(); editor.Focus(); });
            add("Outdent", (s, e) => { editor.ShiftIndentLeft(); editor.Focus(); });
            add("Tabs to spaces", (s, e) => { editor.TabsToSpaces(); editor.Focus(); });
            add("Upper", (s, e) => { editor.ToUpperCase(); editor.Focus(); });
            add("Lower", (s, e) => { editor.ToLowerCase(); editor.Focus(); });
            add("Complete", (s, e) => { editor.Focus(); editor.ShowIntelliSense(CompletionTokenMarker.Items); });
            add("Quick tip", (s, e) => { editor.Focus(); CompletionTokenMarker.ShowTip(editor, editor.CaretPosition); });
            var printed = new Label { AutoSize = true };
            add("Print preview to file", (s, e) => printed.Text = PrintToFiles(editor));
            add("Undo", (s, e) => { editor.Undo(); editor.Focus(); });
            add("Redo", (s, e) => { editor.Redo(); editor.Focus(); });
            bar.Controls.Add(printed);

            page.Controls.Add(editor);
            page.Controls.Add(bar);
            return page;
        }

        /// <summary>
        /// Prints the editor's text page by page into images (a preview that needs no installed
        /// printer) and saves each page as a PNG.
        /// </summary>
        static string PrintToFiles(SynEdControl editor)
        {
            int lastLine = editor.Buffer.LineCount - 1;
            var print = new SynPrint(editor.CreatePrintChunks(0, lastLine), editor.Properties, 0, lastLine);
            string folder = Path.GetTempPath();
            int pages = 0;
            bool more = true;
            while (more && pages < 50)
            {
                // a small page (A6 at 100 dpi) with 1/4 inch margins, so the sample spans pages
                using (var page = new Bitmap(413, 583))
                using (Graphics g = Graphics.FromImage(page))
                {
                    g.Clear(Color.White);
                    int consumed;
                    more = print.PrintPage(g, new Rectangle(25, 25, 363, 533), out consumed);
                    page.Save(Path.Combine(folder, "elrevia-print-" + (++pages) + ".png"), System.Drawing.Imaging.ImageFormat.Png);
                }
            }
            return pages + " page(s): " + Path.Combine(folder, "elrevia-print-N.png");
        }

        /// <summary>Colours a few keywords, offers completions after "." or Ctrl+Space, and a tip after "(".</summary>
        class CompletionTokenMarker : DefaultTokenMarker
        {
            public const byte KEYWORD = 1;
            static readonly string[] Keywords = { "class", "void", "int", "for" };

            public static readonly IntelliSenseItem[] Items =
            {
                new IntelliSenseItem(SystemIcons.Application, "Print", "(value)", "Print", "Writes a value to the output.", new[] { "Methods" }),
                new IntelliSenseItem(SystemIcons.Application, "PrintLine", "(value)", "PrintLine", "Writes a value and a line break.", new[] { "Methods" }),
                new IntelliSenseItem(SystemIcons.Information, "Count", null, "Count", "The number of values.", new[] { "Fields" }),
                new IntelliSenseItem(SystemIcons.Application, "Clear", "()", "Clear", "Removes all values.", new[] { "Methods" }),
                new IntelliSenseItem(SystemIcons.Information, "values", null, "values", "The sample's values.", new[] { "Fields" }),
            };

            public override object MarkTokens(object context, object previousContext, ITokenHandler tokenHandler,
                int nLine, string stLine, Graphics graphics, out bool bNextLineRequested)
            {
                return base.MarkTokens(context, previousContext, new KeywordHandler(tokenHandler, stLine), nLine, stLine, graphics, out bNextLineRequested);
            }

            class KeywordHandler : ITokenHandler
            {
                readonly ITokenHandler _inner;
                readonly string _line;
                public KeywordHandler(ITokenHandler inner, string line) { _inner = inner; _line = line; }

                public void HandleToken(byte nId, int nOffset, int nLength, Graphics g, IInlineTextBox inlineTextBox)
                {
                    if (nId != Token.NULL)
                    {
                        _inner.HandleToken(nId, nOffset, nLength, g, inlineTextBox);
                        return;
                    }
                    // split a word run at non-letters and colour the keywords
                    int i = nOffset, end = nOffset + nLength;
                    while (i < end)
                    {
                        int start = i;
                        bool letter = char.IsLetter(_line[i]);
                        while (i < end && char.IsLetter(_line[i]) == letter)
                            i++;
                        byte id = letter && Array.IndexOf(Keywords, _line.Substring(start, i - start)) >= 0 ? KEYWORD : Token.NULL;
                        _inner.HandleToken(id, start, i - start, g, inlineTextBox);
                    }
                }
            }

            public override void OpenIntellisenseOnUserInput(SynEdControl control)
            {
                control.ShowIntelliSense(Items);
            }

            public override void AfterUserInput(SynEdControl control, char ch)
            {
                if (ch == '.')
                    control.ShowIntelliSense(Items);
                else if (ch == '(')
                    ShowTip(control, control.CaretPosition);
            }

            public override void QueryStartQuickTip(SynEdControl control, int nOffset)
            {
                ShowTip(control, nOffset);
            }

            public static void ShowTip(SynEdControl control, int nOffset)
            {
                var data = new QuickTipData();
                data.AddHeaderLine(new QuickTipHeaderLine("void Print(object value, int width)", FontStyle.Bold));
                data.AddHeaderLine(new QuickTipHeaderLine("Writes a value to the output.", FontStyle.Regular));
                var line = new QuickTipParameterLine();
                line.AddParameterCell(new QuickTipParameterCell("value", FontStyle.Italic));
                line.AddParameterCell(new QuickTipParameterCell("the value to write", FontStyle.Regular));
                data.AddParameterLine(line);
                line = new QuickTipParameterLine();
                line.AddParameterCell(new QuickTipParameterCell("width", FontStyle.Italic));
                line.AddParameterCell(new QuickTipParameterCell("the column width", FontStyle.Regular));
                data.AddParameterLine(line);
                control.ShowQuickTip(data, nOffset);
            }
        }
    }
}
