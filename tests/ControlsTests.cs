using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Web.UI;
using System.Windows.Forms;
using Controls;
using Xunit;

namespace Tests
{
    public class ControlsTests
    {
        static void Call(object target, string method, params object[] args)
        {
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
        }

        [Fact]
        public void AgeControl_TypedPartsGiveAgeAndBirthday()
        {
            var age = new AgeControl();
            age.textBoxYear.Text = "2";
            age.textBoxMonth.Text = "0";
            age.textBoxDay.Text = "5";
            Assert.Equal("2岁5天", age.Age());
            Assert.Equal(DateTime.Now.Date.AddDays(-(365 * 2 + 5)), age.Birthday());
            age.textBoxMonth.Text = "99999999999";   // too large for a month count: counts as none
            Assert.Equal(DateTime.Now.Date.AddDays(-(365 * 2 + 5)), age.Birthday());
        }

        [Fact]
        public void DiagnosisControl_PrefixFiltersAndEnterChooses()
        {
            var table = new DataTable();
            table.Columns.Add("Spell"); table.Columns.Add("Name"); table.Columns.Add("id");
            table.Rows.Add("gm", "感冒", "7");
            table.Rows.Add("gxy", "高血压", "9");
            table.Rows.Add("fy", "肺炎", "3");
            var ds = new DataSet();
            ds.Tables.Add(table);
            var diagnosis = new DiagnosisControl(ds);
            var form = new Form();
            form.Controls.Add(diagnosis);
            form.Show();
            diagnosis.Text = "gx";
            Call(diagnosis, "textBoxDiagnosis_KeyUp", null, new KeyEventArgs(Keys.X));
            var list = (ListView)diagnosis.Controls["listViewDiagnosis"];
            Assert.Single(list.Items);
            Assert.Equal("高血压", list.Items[0].Text);
            list.Items[0].Selected = true;
            Call(diagnosis, "listViewDiagnosis_KeyUp", null, new KeyEventArgs(Keys.Enter));
            Assert.Equal(9, diagnosis.ID);
            Assert.Equal("高血压", diagnosis.Text);
            diagnosis.Text = "g";
            Call(diagnosis, "textBoxDiagnosis_KeyUp", null, new KeyEventArgs(Keys.G));
            Assert.Equal(2, list.Items.Count);
            Call(diagnosis, "listViewDiagnosis_KeyUp", null, new KeyEventArgs(Keys.Enter));    // none selected: the choice stays
            Assert.Equal(9, diagnosis.ID);
            Assert.Equal("g", diagnosis.Text);
            Call(diagnosis, "listViewDiagnosis_KeyUp", null, new KeyEventArgs(Keys.NumPad1));
            Assert.Equal("g1", diagnosis.Text);
            form.Close();
        }

        class TypedNumberTextBox : NumberTextBox
        {
            public bool Type(char c)
            {
                var e = new KeyPressEventArgs(c);
                OnKeyPress(e);
                return !e.Handled;
            }
        }

        [Fact]
        public void NumberTextBox_RefusesLettersAndPassesDigits()
        {
            var box = new TypedNumberTextBox();
            Assert.False(box.Type('a'));
            Assert.True(box.Type('7'));
            Assert.True(box.Type('-'));
        }

        [Fact]
        public void TreeControl_RendersOpenAndClosedNodes()
        {
            var page = new Page();
            var tree = new TreeControl { ID = "tree" };
            page.Controls.Add(tree);
            tree.MainText = "Root";
            var open = new Node("Open", "", "1", "");
            var closed = new Node("Closed", "", "2", "");
            tree.InnerTree.BootNode.AddChildNode(open);
            tree.InnerTree.BootNode.AddChildNode(closed);
            open.AddChildNode(new Node("Shown child", "", "11", ""));
            closed.AddChildNode(new Node("Hidden child", "", "21", ""));
            tree.OpenedItems.Add("1");
            var writer = new StringWriter();
            tree.RenderControl(new HtmlTextWriter(writer));
            string html = writer.ToString();
            Assert.Contains("Root", html);
            Assert.Contains("image/minus.gif", html);
            Assert.Contains("image/lastplus.gif", html);
            Assert.Contains("Shown child", html);
            Assert.DoesNotContain("Hidden child", html);
        }
    }
}
