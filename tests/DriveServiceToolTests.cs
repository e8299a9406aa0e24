using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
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
            var view = Show(new DmTreeView { HideParameter = false });
            view.NewObjectTree(project, 1);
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
    }
}
