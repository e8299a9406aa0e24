using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using DriveDevice;
using Vendor.DriveServiceTool.Abstracts;
using Vendor.DriveServiceTool.Controls;
using Vendor.DriveServiceTool.Interfaces;
using Xunit;

namespace Tests
{
    public class DriveServiceToolTests
    {
        static Project NewProject(uint userLevel)
        {
            Project project = Sample.Create();
            BService.Instance.Project = project;
            BService.Instance.GlobalUserLevel = userLevel;
            return project;
        }

        static T Show<T>(T control) where T : Control
        {
            var form = new Form { Width = 500, Height = 600 };
            control.Dock = DockStyle.Fill;
            form.Controls.Add(control);
            form.Show();
            return control;
        }

        static void Pump(int ms)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        static IDmObject At(Project project, string path)
        {
            return project.ChildAt(path);
        }

        static string[] Texts(TreeNode node)
        {
            return new[] { node.Text }.Concat(node.Nodes.Cast<TreeNode>().SelectMany(Texts)).ToArray();
        }

        // Paths in the sample: 1/1/1 = Drive A, 1/1/1/2 = its Control group, 1/1/1/2/200/2 = Ramp.

        [Fact]
        public void DmStaticTreeView_FiltersByAccessLevelAndHidesParameters()
        {
            Project project = NewProject(1);
            var view = new DmStaticTreeView();
            view.NewObjectTree(project, 1);
            string[] texts = Texts(view.treeView1.Nodes[0]);
            Assert.Contains("Control", texts);
            Assert.DoesNotContain("Service", texts);
            Assert.DoesNotContain("SpeedLimits", texts);

            view.HideParameter = false;
            view.NewObjectTree(project, 2);
            texts = Texts(view.treeView1.Nodes[0]);
            Assert.Contains("Service", texts);
            Assert.Contains("Ramp", texts);
        }

        [Fact]
        public void DmStaticTreeView_HiddenObjectHidesItsWholeSubtree()
        {
            // ActualSpeed is read at level 0, but lies in the Service group of level 2.
            Project project = NewProject(1);
            var view = new DmStaticTreeView { HideParameter = false };
            view.NewObjectTree(project, 1);
            Assert.Null(view.SearchNodeOf(At(project, "1/1/1/3/301")));
            Assert.NotNull(view.SearchNodeOf(At(project, "1/1/1/2/200")));
        }

        [Fact]
        public void DmStaticTreeView_OfflineDeviceIsBlueWithPrefixOnce()
        {
            Project project = NewProject(1);
            var drive = (ParaDevice)At(project, "1/1/1");
            var view = new DmStaticTreeView();
            view.NewObjectTree(project, 1);
            drive.SetOnline(false);
            view.CheckForOnline();
            view.CheckForOnline();
            TreeNode node = view.SearchNodeOf(drive);
            Assert.Equal("Offline Drive A", node.Text);
            Assert.Equal(Color.Blue, node.ForeColor);
            Assert.Equal(Color.Blue, view.SearchNodeOf(At(project, "1/1/1/2")).ForeColor);
            Assert.Equal(Color.Black, view.SearchNodeOf(At(project, "1/1/2")).ForeColor);

            drive.SetOnline(true);
            view.CheckForOnline(drive);
            Assert.Equal("Drive A", node.Text);
            Assert.Equal(Color.Black, node.ForeColor);
        }

        [Fact]
        public void DmStaticTreeView_SearchSelectsAndMarkMakesBold()
        {
            Project project = NewProject(1);
            var view = Show(new DmStaticTreeView { HideParameter = false });
            view.NewObjectTree(project, 1);
            IDmObject ramp = At(project, "1/1/1/2/200/2");
            view.SelectedObject = ramp;
            Assert.Same(ramp, view.SelectedObject);
            Assert.Equal(1, view.SearchNodesOf(ramp).Length);

            view.MarkedObject = At(project, "1/1/1/2");
            Assert.True(view.SearchNodeOf(At(project, "1/1/1/2")).NodeFont.Bold);
            view.MarkedObject = At(project, "1/1/1/1");
            Assert.False(view.SearchNodeOf(At(project, "1/1/1/2")).NodeFont.Bold);
            Assert.True(view.SearchNodeOf(At(project, "1/1/1/1")).NodeFont.Bold);
            view.FindForm().Close();
        }

        [Fact]
        public void DmStaticTreeView_RebuildsPartOrAll()
        {
            Project project = NewProject(1);
            var view = Show(new DmStaticTreeView());
            view.NewObjectTree(project, 1);
            var group = (ParaGroup)At(project, "1/1/1/1");
            group.Add(new ParaGroup(9, "Extra", "Added group", 0));
            Assert.Null(view.SearchNodeOf(At(project, "1/1/1/1/9")));

            view.BeginPartialUpdate(group);
            view.EndPartialUpdate(group);
            TreeNode node = view.SearchNodeOf(At(project, "1/1/1/1/9"));
            Assert.NotNull(node);
            Assert.Same(group, ((ObjectNode)node.Parent).DmObject);

            view.BeginProjectUpdate();
            view.EndProjectUpdate(project, 2, true);
            Assert.Equal(1, view.treeView1.Nodes.Count);
            Assert.NotNull(view.SearchNodeOf(At(project, "1/1/1/3")));
            view.FindForm().Close();
        }

        [Fact]
        public void DmStaticTreeView_DeletesByWriteLevelOrInterface()
        {
            Project project = NewProject(3);
            var view = new DmStaticTreeView { HideParameter = false };
            view.NewObjectTree(project, 3);
            view.DeleteParameterNodes(At(project, "1/1/1/2"), 2);
            Assert.NotNull(view.SearchNodeOf(At(project, "1/1/1/2/200")));
            Assert.Null(view.SearchNodeOf(At(project, "1/1/1/2/201")));
            Assert.Null(view.SearchNodeOf(At(project, "1/1/1/2/202")));
            var whole = new DmStaticTreeView { HideParameter = false };
            whole.NewObjectTree(project, 3);
            whole.DeleteParameterNodes(2);
            Assert.NotNull(whole.SearchNodeOf(At(project, "1/1/1/2/200")));
            Assert.Null(whole.SearchNodeOf(At(project, "1/1/1/2/201")));

            view.DeleteNodes(typeof(IParaGroup));
            Assert.Null(view.SearchNodeOf(At(project, "1/1/1/1")));
            Assert.NotNull(view.SearchNodeOf(At(project, "1/1/2")));
            view.DeleteNodes(typeof(ParaDevice));
            Assert.NotNull(view.SearchNodeOf(At(project, "1/1/2")));
        }

        static void EditLabel(TreeNode node, string text)
        {
            node.TreeView.LabelEdit = true;
            node.BeginEdit();
            node.TreeView.Controls.OfType<TextBox>().First().Text = text;
            node.EndEdit(false);
        }

        [Fact]
        public void DmStaticTreeView_LabelEditRenamesDeviceWithoutPrefix()
        {
            Project project = NewProject(1);
            var drive = (ParaDevice)At(project, "1/1/1");
            var view = Show(new DmStaticTreeView());
            view.NewObjectTree(project, 1);
            drive.SetOnline(false);
            view.CheckForOnline();
            TreeNode node = view.SearchNodeOf(drive);
            EditLabel(node, "Offline Pump ");
            Assert.Equal("Pump", drive.DeviceName);
            Assert.Equal("Offline Pump", node.Text);

            EditLabel(view.treeView1.Nodes[0], "  ");
            Assert.Equal("Drive project", project.Name);
            Assert.Equal("Drive project", view.treeView1.Nodes[0].Text);
            view.FindForm().Close();
        }

        [Fact]
        public void DmTreeView_FollowsAddRemoveRenameAndOnline()
        {
            Project project = NewProject(1);
            var view = Show(new DmTreeView(project, 1));
            var group = (ParaGroup)At(project, "1/1/1/1");
            var para = new Para(900, "NewPara", "Added", 0, 1);
            group.Add(para);
            view.SetNodeVisibility(para);
            Assert.NotNull(view.SearchNodeOf(para));
            var hidden = new Para(901, "Hidden", "Above the user level", 2, 2);
            group.Add(hidden);
            view.FlushAddedObjects();
            Assert.Null(view.SearchNodeOf(hidden));

            group.Remove(para);
            Assert.Null(view.SearchNodeOf(para));

            IParaDevice renamed = null;
            view.OnDeviceRenamed += (com, device) => renamed = device;
            var driveB = (ParaDevice)At(project, "1/1/2");
            driveB.DeviceName = "Drive C";
            Assert.Same(driveB, renamed);

            // Online changes are checked once, 1 s after the last change.
            var drive = (ParaDevice)At(project, "1/1/1");
            TreeNode node = view.SearchNodeOf(drive);
            drive.SetOnline(false);
            Pump(500);
            Assert.Equal("Drive A", node.Text);
            Pump(1000);
            Assert.Equal("Offline Drive A", node.Text);
            Assert.Equal(Color.Blue, node.ForeColor);

            // Rebuilding a com with four drives leaves each drive one rename subscription.
            var com = (DriveDevice.Com)At(project, "1/1");
            var driveC = com.Add(Sample.CreateDrive(3, "Drive C"));
            var driveD = com.Add(Sample.CreateDrive(4, "Drive D"));
            view.BeginPartialUpdate(com);
            view.EndPartialUpdate(com);
            int renames = 0;
            view.OnDeviceRenamed += (c, device) => renames++;
            foreach (var d in new[] { drive, driveB, driveC, driveD })
                d.DeviceName += "!";
            Assert.Equal(4, renames);
            view.FindForm().Close();
        }

        [Fact]
        public void DmStaticCheckedTreeView_ReturnsCheckedObjectsOfOneInterface()
        {
            Project project = NewProject(1);
            var view = Show(new DmStaticCheckedTreeView());
            view.NewObjectTree(project, 1);
            TreeNode root = view.treeView1.Nodes[0];
            root.Checked = false;
            view.SearchNodeOf(At(project, "1/1/2")).Checked = true;
            IDmObject[] devices = view.GetAllByCheckedStatus(project, true, typeof(IParaDevice));
            Assert.Equal(new[] { At(project, "1/1/2") }, devices);
            Assert.Equal(3, view.GetAllByCheckedStatus(project, true).Length);
            Assert.Empty(view.GetAllByCheckedStatus(project, true, typeof(ParaDevice)));
            view.FindForm().Close();
        }

        [Fact]
        public void LabeledLED_StatesBlinkAndCaption()
        {
            var led = new LabeledLED { Text = "Drive" };
            var image = (Label)led.Controls["LED_label"];
            Assert.Equal("Drive", ((Label)led.Controls["Name_label"]).Text);
            Assert.Equal(0, image.ImageIndex);
            led.State = true;
            Assert.Equal(1, image.ImageIndex);
            led.OnColor = LabeledLED.LED_Colors.Red;
            Assert.Equal(1, image.ImageIndex);
            led.State = true;
            Assert.Equal(2, image.ImageIndex);

            MethodInfo tick = typeof(LabeledLED).GetMethod("Blink_timer_Tick", BindingFlags.Instance | BindingFlags.NonPublic);
            tick.Invoke(led, new object[] { null, EventArgs.Empty });
            Assert.Equal(2, image.ImageIndex);
            tick.Invoke(led, new object[] { null, EventArgs.Empty });
            Assert.Equal(0, image.ImageIndex);
            led.State = false;
            tick.Invoke(led, new object[] { null, EventArgs.Empty });
            Assert.Equal(0, image.ImageIndex);
        }

        // ParaGrid: 1/1/1/1 = Motor group of drive A, 1/1/1/2 = Control group.

        static ParaGrid NewGrid(Project project, uint level, params string[] paths)
        {
            var grid = Show(new ParaGrid { EditLevel = level });
            grid.BeginInit();
            grid.Clear();
            foreach (string path in paths)
                grid.Add((IParaGroup)At(project, path));
            grid.EndInit();
            return grid;
        }

        static Row RowOf(ParaGrid grid, IDmObject obj)
        {
            foreach (Row row in grid.c1FlexGrid1.Rows)
                if (row.UserData == obj)
                    return row;
            return null;
        }

        static DataGridView ViewOf(ParaGrid grid)
        {
            return (DataGridView)grid.c1FlexGrid1.Controls[0];
        }

        /// <summary>Types the text into the value cell as a user does; false when the editor refused it.</summary>
        static bool Edit(ParaGrid grid, Row row, string text)
        {
            DataGridView view = ViewOf(grid);
            view.CurrentCell = view.Rows[row.Index - 1].Cells[grid.c1FlexGrid1.Cols[ParaGrid.ColName_Value].Index];
            if (!view.BeginEdit(true))
                return false;
            view.EditingControl.Text = text;
            view.NotifyCurrentCellDirty(true);
            if (view.EndEdit())
                return true;
            view.CancelEdit();
            view.EndEdit();
            return false;
        }

        [Fact]
        public void ParaGrid_ShowsGroupParametersAndSubParametersAsTree()
        {
            Project project = NewProject(1);
            var grid = NewGrid(project, 1, "1/1/1/2", "1/1/1/2");
            Row group = RowOf(grid, At(project, "1/1/1/2"));
            Row limits = RowOf(grid, At(project, "1/1/1/2/200"));
            Row ramp = RowOf(grid, At(project, "1/1/1/2/200/2"));
            Row control = RowOf(grid, At(project, "1/1/1/2/201/0"));
            Assert.True(group.IsNode && group.Node.Level == 0);
            Assert.True(limits.IsNode && limits.Node.Level == 1);
            Assert.False(ramp.IsNode);
            Assert.True(control.IsNode && control.Node.Level == 1);
            Assert.Equal("Ramp", ramp[ParaGrid.ColName_Name]);
            Assert.Equal("500", ramp[ParaGrid.ColName_Value]);
            Assert.Equal("047Fh", control[ParaGrid.ColName_Value]);
            Assert.Equal(3, limits.Node.Children);
            // The second Add of the group brings group and parameter rows again, but no sub-parameter twice.
            Assert.Equal(2, grid.c1FlexGrid1.Rows.Cast<Row>().Count(r => r.UserData == At(project, "1/1/1/2/200")));
            Assert.Equal(1, grid.c1FlexGrid1.Rows.Cast<Row>().Count(r => r.UserData == At(project, "1/1/1/2/200/2")));

            // EndInit collapses the tree; opening the nodes shows the rows below them.
            DataGridView view = ViewOf(grid);
            Assert.False(view.Rows[ramp.Index - 1].Visible);
            group.Node.Collapsed = false;
            limits.Node.Collapsed = false;
            Assert.True(view.Rows[ramp.Index - 1].Visible);

            // Show selected and Load list clear the grid while the current row lies below a collapsed group.
            group.Node.Collapsed = true;
            Row second = grid.c1FlexGrid1.Rows.Cast<Row>().Last(r => r.UserData == At(project, "1/1/1/2"));
            view.CurrentCell = view.Rows[second.Index - 1].Cells[0];
            grid.Clear();
            Assert.Equal(1, grid.c1FlexGrid1.Rows.Count);
            grid.FindForm().Close();
        }

        [Fact]
        public void ParaGrid_EditWithinMaskOrListWritesToDevice()
        {
            Project project = NewProject(1);
            var grid = NewGrid(project, 1, "1/1/1/1");
            grid.ExpandAll();
            var speed = (SubPara)At(project, "1/1/1/1/100/0");
            string changed = null;
            grid.SubParaValueChanged += (para, oldValue, newValue) => changed = oldValue + ">" + newValue;
            Row row = RowOf(grid, speed);
            Assert.Equal("0999", row.EditMask);
            Assert.True(Edit(grid, row, "2500"));
            Assert.Equal("2500", speed.DirectAsString);
            Assert.Equal("1500>2500", changed);
            CellStyle style = grid.c1FlexGrid1.GetCellRange(row.Index, grid.c1FlexGrid1.Cols[ParaGrid.ColName_Value].Index).Style;
            Assert.Equal(grid.c1FlexGrid1.Styles["Modified"].BuildString(), style.BuildString());

            Assert.False(Edit(grid, row, "25a0"));
            Assert.False(Edit(grid, row, "25000"));
            Assert.Equal("2500", speed.DirectAsString);

            // A list value is chosen from the combo list.
            var direction = (SubPara)At(project, "1/1/1/1/102/0");
            row = RowOf(grid, direction);
            Assert.Equal("|Forward(0)=clockwise|Reverse(1)=counter-clockwise", row.ComboList);
            DataGridView view = ViewOf(grid);
            view.CurrentCell = view.Rows[row.Index - 1].Cells[grid.c1FlexGrid1.Cols[ParaGrid.ColName_Value].Index];
            view.BeginEdit(true);
            ComboBox combo = view.Controls.OfType<ComboBox>().Single(c => c.Visible);
            combo.SelectedIndex = 1;
            Assert.Equal("Reverse", direction.DirectAsString);
            Assert.Equal("Reverse", row[ParaGrid.ColName_Value]);
            grid.FindForm().Close();
        }

        [Fact]
        public void ParaGrid_ReadOnlyRowsRefuseEditsUntilTheLevelAllows()
        {
            Project project = NewProject(1);
            var grid = NewGrid(project, 1, "1/1/1/2");
            grid.ExpandAll();
            var word = (SubPara)At(project, "1/1/1/2/201/0");
            Row row = RowOf(grid, word);
            Assert.False(Edit(grid, row, "0001h"));
            Assert.Equal("047Fh", word.DirectAsString);
            Assert.False(Edit(grid, RowOf(grid, At(project, "1/1/1/2/200")), "x"));

            grid.EditLevel = 3;
            Assert.True(Edit(grid, row, "0001h"));
            Assert.Equal("0001h", word.DirectAsString);
            var inputs = (SubPara)At(project, "1/1/1/2/202/0");
            Assert.True(Edit(grid, RowOf(grid, inputs), "00000011b"));
            Assert.Equal("00000011b", inputs.DirectAsString);
            grid.FindForm().Close();
        }

        [Fact]
        public void ParaGrid_TimersShowValuesChangedInDevice()
        {
            Project project = NewProject(1);
            var grid = NewGrid(project, 1, "1/1/1/3");
            grid.ExpandAll();
            var actual = (SubPara)At(project, "1/1/1/3/301/0");
            Row row = RowOf(grid, actual);
            grid.AutoUpdate = true;
            BService.Instance.HaltTimers = true;
            try
            {
                actual.SetOnDevice("1234");
                Pump(400);
                Assert.NotEqual("1234", row[ParaGrid.ColName_Value]);
            }
            finally
            {
                BService.Instance.HaltTimers = false;
            }
            Pump(400);
            Assert.Equal("1234", row[ParaGrid.ColName_Value]);
            grid.Close();
            actual.SetOnDevice("-5");
            Pump(400);
            Assert.Equal("1234", row[ParaGrid.ColName_Value]);
            grid.FindForm().Close();
        }

        [Fact]
        public void ParaGrid_SearchFiltersRowsByNumberOrText()
        {
            Project project = NewProject(1);
            var grid = NewGrid(project, 1, "1/1/1/1", "1/1/1/2");
            grid.SearchVisible = true;
            grid.SearchFilter = ParaGrid.SearchType.Number;
            grid.SearchText = "201-100";
            DataGridView view = ViewOf(grid);
            Func<string, bool> shown = path => view.Rows[RowOf(grid, At(project, path)).Index - 1].Visible;
            Assert.True(shown("1/1/1/1/100/0"));
            Assert.True(shown("1/1/1/2/200/2"));
            Assert.False(shown("1/1/1/2/202/0"));
            Assert.False(shown("1/1/1/1"));

            grid.SearchFilter = ParaGrid.SearchType.Name;
            grid.SearchText = "RAMP";
            Assert.True(shown("1/1/1/2/200/2"));
            Assert.False(shown("1/1/1/2/200/1"));

            grid.SearchVisible = false;
            Assert.True(shown("1/1/1/2/200/1"));
            Assert.True(shown("1/1/1/1"));
            grid.FindForm().Close();
        }

        [Fact]
        public void ParaGrid_SavesAndLoadsPathList()
        {
            Project project = NewProject(1);
            var grid = NewGrid(project, 1, "1/1/1/2");
            string file = Path.GetTempFileName();
            try
            {
                grid.SaveSubParameterListFile(file);
                Assert.Equal(new[] { "1/1/1/2/200/0", "1/1/1/2/200/1", "1/1/1/2/200/2", "1/1/1/2/201/0", "1/1/1/2/202/0" }, File.ReadAllLines(file));
                File.WriteAllLines(file, new[] { "1/1/2/1/100/0", "1/1/1/2/200/2", "", "1/1/1/2/201/0" });
                grid.Clear();
                grid.ReadSubParameterListFile(file);
                Assert.Equal(3, grid.c1FlexGrid1.Rows.Count);
                Assert.Same(At(project, "1/1/2/1/100/0"), grid.c1FlexGrid1.Rows[1].UserData);
                Assert.Same(At(project, "1/1/1/2/200/2"), grid.c1FlexGrid1.Rows[2].UserData);
            }
            finally
            {
                File.Delete(file);
            }
            grid.FindForm().Close();
        }

        [Fact]
        public void ParaGrid_DeleteKeyRemovesSelectedSubParameterRowsWhenAllowed()
        {
            Project project = NewProject(1);
            var grid = NewGrid(project, 1, "1/1/1/2");
            grid.ExpandAll();
            DataGridView view = ViewOf(grid);
            view.ClearSelection();
            view.Rows[RowOf(grid, At(project, "1/1/1/2/200")).Index - 1].Selected = true;
            view.Rows[RowOf(grid, At(project, "1/1/1/2/200/1")).Index - 1].Selected = true;
            MethodInfo key = typeof(ParaGrid).GetMethod("c1FlexGrid1_KeyDown", BindingFlags.Instance | BindingFlags.NonPublic);
            int count = grid.c1FlexGrid1.Rows.Count;
            key.Invoke(grid, new object[] { null, new KeyEventArgs(Keys.Delete) });
            Assert.Equal(count, grid.c1FlexGrid1.Rows.Count);

            grid.CanRemoveRows = true;
            key.Invoke(grid, new object[] { null, new KeyEventArgs(Keys.Delete) });
            Assert.Equal(count - 1, grid.c1FlexGrid1.Rows.Count);
            Assert.Null(RowOf(grid, At(project, "1/1/1/2/200/1")));
            Assert.NotNull(RowOf(grid, At(project, "1/1/1/2/200")));

            // Rows taken out by object or by write level can be added again.
            var ramp = (ISubPara)At(project, "1/1/1/2/200/2");
            grid.RemoveObject(ramp);
            grid.Add(ramp, false);
            Assert.NotNull(RowOf(grid, ramp));
            var word = (ISubPara)At(project, "1/1/1/2/201/0");
            grid.RemoveNoneEditable();
            Assert.Null(RowOf(grid, word));
            grid.Add(word, true);
            Assert.NotNull(RowOf(grid, word));
            grid.FindForm().Close();
        }
    }
}
