using System;
using System.Drawing;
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
            editor.Text = SampleText;
            editor.Buffer.AddMark(editor.Buffer.GetLineStartOffset(7) + 12, 6);
            var coverage = new CodeCoverage(editor.TextArea);
            editor.TextArea.AddExtension(0, coverage);
            editor.CoveredLines = new System.Collections.Generic.HashSet<int> { 5 };

            var bar = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 64, Name = "bar" };
            var lineBox = new NumericUpDown { Minimum = 1, Maximum = 100000, Value = 8, Width = 60 };
            var findBox = new TextBox { Text = "count", Width = 80 };
            Func<string, EventHandler, Button> add = (text, click) =>
            {
                var button = new Button { Text = text, AutoSize = true };
                button.Click += click;
                bar.Controls.Add(button);
                return button;
            };
            bar.Controls.Add(lineBox);
            add("Go to line", (s, e) => { editor.GotoLine((int)lineBox.Value - 1); editor.Focus(); });
            bar.Controls.Add(findBox);
            add("Find next", (s, e) => { editor.FindNext(findBox.Text, false); editor.Focus(); });
            add("Bracket", (s, e) => { editor.GotoMatchingBracket(); editor.Focus(); });
            add("Fold", (s, e) => { editor.CollapseFold(); editor.Focus(); });
            add("Fold all", (s, e) => { editor.ExpandFolds(1); editor.Focus(); });
            add("Unfold all", (s, e) => { editor.ExpandAllFolds(); editor.Focus(); });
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
            add("Undo", (s, e) => { editor.Undo(); editor.Focus(); });
            add("Redo", (s, e) => { editor.Redo(); editor.Focus(); });

            page.Controls.Add(editor);
            page.Controls.Add(bar);
            return page;
        }
    }
}
