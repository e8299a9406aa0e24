using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DriveDevice;
using Vendor.DriveServiceTool.Abstracts;
using Vendor.DriveServiceTool.Controls;
using Vendor.DriveServiceTool.Interfaces;

namespace Example
{
    /// <summary>The DriveServiceTool family: device trees, LED and parameter grid on the in-memory drive stand-in.</summary>
    static class DriveServiceToolTab
    {
        public static TabPage Create()
        {
            var page = new TabPage("DriveServiceTool");
            Project project = Sample.Create();
            BService.Instance.Project = project;
            BService.Instance.GlobalUserLevel = 1;
            var driveA = (ParaDevice)project.Devices[0];
            var driveB = (ParaDevice)project.Devices[1];

            // The live tree follows the model.
            var live = new DmTreeView { Location = new Point(10, 40), Size = new Size(260, 300), HideParameter = false };
            live.NewObjectTree(project, BService.Instance.GlobalUserLevel);
            live.SetNodeVisibility(driveA);
            int added = 0;
            var addPara = new Button { Text = "Add para", Location = new Point(10, 8), Width = 70 };
            addPara.Click += (s, e) =>
            {
                var group = (ParaGroup)((IDmObject)driveA).Childs[0];
                var para = new Para((uint)(900 + added++), "NewPara" + added, "Added parameter", 0, 1);
                para.Add(SubPara.Number(0, "", "Added value", typeof(ushort), 0, 100, 10, "%"));
                group.Add(para);
                live.SetNodeVisibility(para);
            };
            var removePara = new Button { Text = "Remove para", Location = new Point(84, 8), Width = 90 };
            removePara.Click += (s, e) =>
            {
                var group = (ParaGroup)((IDmObject)driveA).Childs[0];
                group.Remove((DmObject)group.Childs.Last());
            };
            live.OnDeviceRenamed += (com, device) => live.CheckForOnline((IDmObject)device);
            var rename = new Button { Text = "Rename B", Location = new Point(178, 8), Width = 80 };
            rename.Click += (s, e) => driveB.DeviceName = driveB.DeviceName == "Drive B" ? "Drive B2" : "Drive B";

            // The static tree: level filter, hiding parameters, search, marking, rebuild and deleting.
            var view = new DmStaticTreeView { Location = new Point(280, 72), Size = new Size(260, 268) };
            var level = new NumericUpDown { Location = new Point(280, 10), Width = 40, Maximum = 9, Value = 1 };
            var hide = new CheckBox { Text = "Hide paras", Location = new Point(326, 8), Width = 90, Checked = true };
            Action rebuild = () =>
            {
                view.HideParameter = hide.Checked;
                view.BeginProjectUpdate();
                view.EndProjectUpdate(project, (uint)level.Value, true);
            };
            level.ValueChanged += (s, e) => rebuild();
            hide.CheckedChanged += (s, e) => rebuild();
            rebuild();
            var search = new TextBox { Location = new Point(418, 10), Width = 70 };
            var find = new Button { Text = "Find", Location = new Point(490, 8), Width = 50 };
            find.Click += (s, e) =>
            {
                IDmObject obj = Find(project, search.Text);
                if (obj != null)
                    view.SelectedObject = obj;
            };
            var mark = new Button { Text = "Mark", Location = new Point(280, 40), Width = 50 };
            mark.Click += (s, e) => view.MarkedObject = view.SelectedObject;
            var part = new Button { Text = "Rebuild", Location = new Point(332, 40), Width = 60 };
            part.Click += (s, e) =>
            {
                IDmObject obj = view.SelectedObject;
                if (obj == null || obj.Parent == null)
                    return;
                view.BeginPartialUpdate(obj);
                view.EndPartialUpdate(obj);
            };
            var delParas = new Button { Text = "Del W>1", Location = new Point(394, 40), Width = 60 };
            delParas.Click += (s, e) => view.DeleteParameterNodes(view.SelectedObject ?? project, 1);
            var delGroups = new Button { Text = "Del groups", Location = new Point(456, 40), Width = 84 };
            delGroups.Click += (s, e) => view.DeleteNodes(typeof(IParaGroup));

            // The checked tree hands back the checked objects.
            var check = new DmStaticCheckedTreeView { Location = new Point(550, 40), Size = new Size(260, 300) };
            check.NewObjectTree(project, 1);
            check.SetCheckedStateRecursiv(check.treeView1.Nodes[0], false);
            var checkedText = new Label { Location = new Point(550, 345), Size = new Size(520, 32) };
            var getChecked = new Button { Text = "Checked devices", Location = new Point(550, 8), Width = 110 };
            getChecked.Click += (s, e) => checkedText.Text = "Devices: " + string.Join(", ",
                check.GetAllByCheckedStatus(project, true, typeof(IParaDevice)).Select(o => o.ToString()));
            var getAll = new Button { Text = "All checked", Location = new Point(664, 8), Width = 90 };
            getAll.Click += (s, e) => checkedText.Text = "Checked: " + string.Join(", ",
                check.GetAllByCheckedStatus(project, true).Select(o => o.ToString()));

            // The LED shows whether drive A is online.
            var led = new LabeledLED { Location = new Point(830, 44), Width = 200, Text = "Drive A online", ToolTipText = "Online state of drive A" };
            led.State = driveA.Online;
            var online = new Button { Text = "Drive A on/offline", Location = new Point(830, 8), Width = 130 };
            online.Click += (s, e) =>
            {
                driveA.SetOnline(!driveA.Online);
                led.State = driveA.Online;
                led.Text = driveA.Online ? "Drive A online" : "Drive A offline";
            };
            var blink = new CheckBox { Text = "Blink", Location = new Point(830, 70), Width = 60 };
            blink.CheckedChanged += (s, e) => led.Blink = blink.Checked;
            var red = new CheckBox { Text = "Red", Location = new Point(895, 70), Width = 60 };
            red.CheckedChanged += (s, e) => { led.OnColor = red.Checked ? LabeledLED.LED_Colors.Red : LabeledLED.LED_Colors.Green; led.State = driveA.Online; };

            // The parameter grid shows what is chosen in the static tree; values are edited on the device.
            var grid = new ParaGrid { Location = new Point(10, 410), Size = new Size(1060, 290), EditLevel = BService.Instance.GlobalUserLevel, CanRemoveRows = true };
            var show = new Button { Text = "Show selected in grid", Location = new Point(10, 380), Width = 150 };
            EventHandler fill = (s, e) =>
            {
                IDmObject obj = view.SelectedObject ?? driveA;
                grid.BeginInit();
                grid.Clear();
                foreach (IDmObject child in obj is IParaDevice ? obj.Childs : new[] { obj })
                    if (child is IParaGroup)
                        grid.Add((IParaGroup)child);
                    else if (child is IPara)
                        grid.Add((IPara)child);
                grid.EndInit();
                grid.AutoUpdate = true;
            };
            show.Click += fill;
            fill(null, EventArgs.Empty);
            var searchGrid = new CheckBox { Text = "Search", Location = new Point(170, 382), Width = 70 };
            searchGrid.CheckedChanged += (s, e) => grid.SearchVisible = searchGrid.Checked;
            var speed = new Button { Text = "Drive turns", Location = new Point(245, 380), Width = 90 };
            var random = new Random();
            speed.Click += (s, e) => ((SubPara)project.ChildAt("1/1/1/3/301/0")).SetOnDevice(random.Next(-3000, 3000).ToString());
            string listFile = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "drive-paras.txt");
            var save = new Button { Text = "Save list", Location = new Point(340, 380), Width = 80 };
            save.Click += (s, e) => grid.SaveSubParameterListFile(listFile);
            var load = new Button { Text = "Load list", Location = new Point(424, 380), Width = 80 };
            load.Click += (s, e) => { grid.BeginInit(); grid.Clear(); grid.ReadSubParameterListFile(listFile); grid.EndInit(); };
            var changed = new Label { Location = new Point(510, 384), Size = new Size(560, 20) };
            grid.SubParaValueChanged += (para, oldValue, newValue) => changed.Text = para.IdRootPath + ": " + oldValue + " -> " + newValue;
            page.Controls.AddRange(new Control[] { grid, show, searchGrid, speed, save, load, changed });

            page.Controls.AddRange(new Control[] { addPara, removePara, rename, live, level, hide, search, find, mark, part,
                delParas, delGroups, view, getChecked, getAll, check, checkedText, online, led, blink, red });
            return page;
        }

        /// <summary>The first object whose TextId contains the text, in the project's order.</summary>
        static IDmObject Find(IDmObject root, string text)
        {
            if (text.Length == 0)
                return null;
            foreach (IDmObject child in root.Childs)
            {
                if (child.ToString().IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0)
                    return child;
                IDmObject found = Find(child, text);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
