/*
 * Shows a hierarchy of IDmObject instances in a TreeView, built recursively from a root object and
 * filtered by access level and, optionally, by hiding parameters. Offline objects are drawn blue,
 * and parameter devices also get an "Offline " label prefix; this colouring runs as nodes are
 * added, when the tree becomes visible, or on request. Nearly every lookup goes through
 * SearchNodeOf, a depth-first walk under the first top-level node. Callers wrap rebuilds in
 * Begin…Update and End…Update pairs. The Begin call removes the old nodes, suspends drawing and
 * sets updateActive, which stops Add from checking online state node by node; the End call
 * rebuilds, checks the whole tree once, and clears the flag.
 */
namespace Vendor.DriveServiceTool.Controls
{
    using System;
    using System.ComponentModel;
    using System.Collections;
    using System.Windows.Forms;
    using System.Drawing;
    using Vendor.DriveServiceTool.Interfaces;
    using Vendor.DriveServiceTool.Abstracts;
    using Vendor.DriveServiceTool.IFrame;

    /// <summary>
    /// Summary description for DmStaticTreeView.
    /// </summary>
    public partial class DmStaticTreeView : System.Windows.Forms.UserControl
    {



        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        public System.Windows.Forms.TreeView treeView1;
        /// <summary>
        /// Passed to every ObjectNode created by Add; its images are keyed by object kind, such as
        /// Project, ParaDevice or DsChannel.
        /// </summary>
        public System.Windows.Forms.ImageList imageList_ObjectTree;


        /// <summary> 
        /// Die verwendeten Ressourcen bereinigen.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code
        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DmStaticTreeView));
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.imageList_ObjectTree = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // treeView1
            // 
            this.treeView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView1.FullRowSelect = true;
            this.treeView1.HideSelection = false;
            this.treeView1.ImageIndex = 0;
            this.treeView1.ImageList = this.imageList_ObjectTree;
            this.treeView1.ItemHeight = 18;
            this.treeView1.Location = new System.Drawing.Point(0, 0);
            this.treeView1.Name = "treeView1";
            this.treeView1.SelectedImageIndex = 0;
            this.treeView1.ShowNodeToolTips = true;
            this.treeView1.Size = new System.Drawing.Size(150, 150);
            this.treeView1.TabIndex = 0;
            this.treeView1.NodeMouseHover += new System.Windows.Forms.TreeNodeMouseHoverEventHandler(this.treeView1_NodeMouseHover);
            this.treeView1.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeView1_AfterLabelEdit);
            this.treeView1.VisibleChanged += new System.EventHandler(this.treeView1_VisibleChanged);
            this.treeView1.DragEnter += new System.Windows.Forms.DragEventHandler(this.treeView1_DragEnter);
            this.treeView1.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.treeView1_ItemDrag);
            // 
            // imageList_ObjectTree
            // 
            PlaceholderImages.Fill(this.imageList_ObjectTree, PlaceholderImages.ObjectTree);
            this.imageList_ObjectTree.TransparentColor = System.Drawing.Color.Fuchsia;
            this.imageList_ObjectTree.Images.SetKeyName(0, "DmObject");
            this.imageList_ObjectTree.Images.SetKeyName(1, "Folder");
            this.imageList_ObjectTree.Images.SetKeyName(2, "Project");
            this.imageList_ObjectTree.Images.SetKeyName(3, "ComManager");
            this.imageList_ObjectTree.Images.SetKeyName(4, "Com");
            this.imageList_ObjectTree.Images.SetKeyName(5, "ParaDevice");
            this.imageList_ObjectTree.Images.SetKeyName(6, "ParaSet");
            this.imageList_ObjectTree.Images.SetKeyName(7, "ParaGroup");
            this.imageList_ObjectTree.Images.SetKeyName(8, "ParaEditable");
            this.imageList_ObjectTree.Images.SetKeyName(9, "ParaNotEditable");
            this.imageList_ObjectTree.Images.SetKeyName(10, "SubParaEditable");
            this.imageList_ObjectTree.Images.SetKeyName(11, "SubParaNotEditable");
            this.imageList_ObjectTree.Images.SetKeyName(12, "DigitalScope");
            this.imageList_ObjectTree.Images.SetKeyName(13, "DsControl");
            this.imageList_ObjectTree.Images.SetKeyName(14, "DsTrigger");
            this.imageList_ObjectTree.Images.SetKeyName(15, "DsTime");
            this.imageList_ObjectTree.Images.SetKeyName(16, "DsChannel");
            this.imageList_ObjectTree.Images.SetKeyName(17, "DsSignals");
            this.imageList_ObjectTree.Images.SetKeyName(18, "PLC");
            // 
            // DmStaticTreeView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.treeView1);
            this.Name = "DmStaticTreeView";
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Add reads this flag rather than the field, so a derived view can change when per-node
        /// online checks are skipped.
        /// </summary>
        protected virtual bool UpdateActive
        {
            get { return updateActive; }
        }


        /// <summary>
        /// Level that must be underrun by a parameters writelevel on display
        /// </summary>
        private uint Level;

        /// <summary>
        /// Indicates if parameters should be hidden in the hierarchical view
        /// </summary>
        private bool hideParameter = true;


        /// <summary>
        /// Indicates if the GUI is in a partial update that shall not be interrupted by continuous check for
        /// online/offline states
        /// </summary>
        private bool updateActive;


        public DmStaticTreeView()
            : base()
        {
            //
            // Required for Windows.Forms Class Composition Designer support
            //
            InitializeComponent();
        }


        public DmStaticTreeView(IDmObject root)
            : this()
        {
            AddObjectTree(root);
        }

        public DmStaticTreeView(IDmObject root, uint level)
            : this()
        {
            AddObjectTree(root, level);
        }

        /// <summary>
        /// Rebuilds a device label from ToString on every call rather than editing the current
        /// text, so calling this repeatedly never stacks up "Offline " prefixes.
        /// </summary>
        private void ShowNodeOnlineStatus(TreeNode node)
        {
            if (node == null)
                return;
            if ((node.Tag as IDmObject).Online)
            {
                node.ForeColor = Color.Black;
                if (node.Tag is IParaDevice)
                    node.Text = (node.Tag as IDmObject).ToString();
            }
            else
            {
                node.ForeColor = Color.Blue;
                if (node.Tag is IParaDevice)
                    node.Text = "Offline " + (node.Tag as IDmObject).ToString();
            }
        }


        /// <summary>
        /// Does nothing if the object has no node, because the recursive overload returns on null.
        /// </summary>
        public void CheckForOnline(IDmObject root)
        {
            CheckForOnline(SearchNodeOf(root));
        }

        public void CheckForOnline()
        {
            if (treeView1.Nodes.Count > 0)
                CheckForOnline(treeView1.Nodes[0]);
        }

        /// <summary>
        /// Pre-order walk that recolours the given node and then every descendant.
        /// </summary>
        public void CheckForOnline(TreeNode node)
        {
            if (node == null)
                return;
            ShowNodeOnlineStatus(node);
            foreach (TreeNode child in node.Nodes)
                CheckForOnline(child);
        }


        /// <summary>
        /// Adds an object structure to the parameter tree
        /// </summary>
        /// <param name="root">object to add (as well as its children)</param>
        /// <param name="level">underrun level for parameters (write level == > access level parameters are shown</param>
        private System.Windows.Forms.TreeNode AddObjectTree(IDmObject root, uint level)
        {
            // Must be set before CreateTree runs, because CreateTree compares each child's
            // AccessLevel against this field.
            Level = level;
            // With a null parent, Add returns a detached node and skips the online check. The
            // whole subtree is built off-screen, then attached in one step between BeginUpdate and
            // EndUpdate.
            ObjectNode node = Add(root, null) as ObjectNode;
            CreateTree(root, node);
            this.treeView1.BeginUpdate();
            this.treeView1.Nodes.Add(node);

            // Covers the root, which Add did not check, and also any nodes added while
            // UpdateActive suppressed the checks.
            CheckForOnline(node);
            this.treeView1.EndUpdate();
            return node;
        }




        /// <summary>
        /// Displays a new Project
        /// </summary>
        /// <param name="root"></param>
        public TreeNode NewObjectTree(IDmObject root)
        {
            return NewObjectTree(root, root.AccessLevel);
        }

        /// <summary>
        /// Displays a new Project
        /// </summary>
        /// <param name="root"></param>
        /// <param name="level">Underrun level</param>
        public TreeNode NewObjectTree(IDmObject root, uint level)
        {
            // Clearing first keeps the new root at Nodes[0], which is the only subtree that
            // searches and online checks visit.
            this.treeView1.Nodes.Clear();
            return AddObjectTree(root, level);
        }

        /// <summary>
        /// Displays a new Project
        /// </summary>
        /// <param name="root"></param>
        private TreeNode AddObjectTree(IDmObject root)
        {
            return AddObjectTree(root, root.AccessLevel);
        }

        public bool HideParameter
        {
            get
            {
                return hideParameter;
            }
            set
            {
                hideParameter = value;
            }
        }

        private void CreateTree(IDmObject root, ObjectNode treeRoot)
        {
            // A child that is filtered out is skipped together with its whole subtree. Example:
            // with Level 2, a child whose AccessLevel is 3 is not shown, and none of its
            // descendants are shown either, whatever their levels.
            foreach (IDmObject child in root.Childs)
            {
                if (hideParameter && (child is IPara))
                    continue;
                if (child.AccessLevel > Level)
                    continue;
                CreateTree(child, Add(child, treeRoot) as ObjectNode);
            }
        }

        protected virtual void RemoveRecursiv(IDmObject obj)
        {
            // Removes only the first node found for the object, together with its subtree. The
            // recursive calls on the children then find a node only if that child also appears
            // elsewhere in the tree.
            Remove(obj);
            foreach (IDmObject child in obj.Childs)
                RemoveRecursiv(child);
        }

        protected virtual void RemoveRecursiv(TreeNode node)
        {
            foreach (TreeNode child in node.Nodes)
                RemoveRecursiv(child);
            node.Remove();
        }


        public virtual void Remove(TreeNode node)
        {
            if (node == null)
            {
                return;
            }

            // TreeNode.Remove detaches the node and all of its descendants at once.
            node.Remove();
        }

        public virtual void Remove(IDmObject obj)
        {
            Remove(SearchNodeOf(obj));
        }

        public void DeleteParameterNodes(uint WritelevelGreaterThen)
        {
            // Requires the tree to have at least one top-level node; on an empty tree, Nodes[0]
            // throws.
            DeleteParameterNodes(this.treeView1.Nodes[0], WritelevelGreaterThen);
        }

        public void DeleteParameterNodes(IDmObject StartObject, uint WritelevelGreaterThen)
        {
            TreeNode startNode = SearchNodeOf(StartObject);
            if (startNode != null)
                DeleteParameterNodes(startNode, WritelevelGreaterThen);
        }

        public void DeleteParameterNodes(TreeNode StartObject, uint WritelevelGreaterThen)
        {
            // After a removal, i is decremented so the sibling that moves into the freed slot is
            // visited next. Example: with children [A, B], removing A at i = 0 leaves B at index
            // 0, and the loop returns to 0.
            for (int i = 0; i < StartObject.Nodes.Count; i++)
            {
                TreeNode node = StartObject.Nodes[i];
                try
                {
                    // A node whose object is not an IPara is kept and descended into, as are
                    // parameter nodes that are kept. A node that is not an
                    // ObjectNode throws here, the exception is swallowed, and the recursion still
                    // runs.
                    if (((node as ObjectNode).DmObject as IPara) != null
                        && ((node as ObjectNode).DmObject as IPara).WriteLevel > WritelevelGreaterThen)
                    {
                        node.Remove();
                        i--;
                        continue;
                    }
                }
                catch (Exception)
                {
                }

                DeleteParameterNodes(node, WritelevelGreaterThen);
            }
        }


        public void DeleteNodes(System.Type type)
        {
            DeleteNodes(this.treeView1.Nodes[0], type);
        }

        public void DeleteNodes(IDmObject StartObject, System.Type type)
        {
            TreeNode startNode = SearchNodeOf(StartObject);
            if (startNode != null)
                DeleteNodes(startNode, type);
        }

        public void DeleteNodes(TreeNode StartObject, System.Type type)
        {
            // Uses the same index rewind as DeleteParameterNodes. A removed node's subtree goes
            // with it, so it is not searched further.
            for (int i = 0; i < StartObject.Nodes.Count; i++)
            {
                TreeNode node = StartObject.Nodes[i];
                try
                {
                    // GetInterface looks up an interface by full name on the object's runtime
                    // type. A match therefore happens only when the given type is an interface
                    // that the object implements; a class type yields null and never matches.
                    if (((node as ObjectNode).DmObject.GetType().GetInterface(type.ToString())) == type)
                    {
                        node.Remove();
                        i--;
                        continue;
                    }
                }
                catch (Exception)
                {
                }
                DeleteNodes(node, type);
            }
        }


        public virtual TreeNode Add(IDmObject obj, ObjectNode nodeParent)
        {
            // Only nodes attached under a parent get the immediate online check, and only when no
            // update section is active. A detached root is checked later by the caller.
            if (nodeParent != null)
            {
                TreeNodeCollection coll = nodeParent.Nodes;
                ObjectNode node = new ObjectNode(obj, imageList_ObjectTree);
                TreeNode newNode = node;
                coll.Add(node);
                if (!UpdateActive)
                    CheckForOnline(newNode);
                return newNode;
            }
            else
                return new ObjectNode(obj, imageList_ObjectTree);
        }

        /// <summary>
        /// Sets the visibility of the node of an object, adding the node to its parent if it does not exist yet
        /// </summary>
        /// <param name="obj"></param>
        public virtual void SetNodeVisibility(IDmObject obj)
        {
            TreeNode node = this.SearchNodeOf(obj);
            if (node == null)
            {
                // Add(obj) needs the parent object's node to exist already. It returns null when
                // that node is missing, and the method then does nothing.
                try
                {
                    node = Add(obj);
                    if (node == null) return;
                }
                catch (Exception ex)
                {
                    // An exception while creating the node is reported as a warning, and the node
                    // is left unchanged.
                    BService.Instance.MessageCollection.AddWarning(ex);
                    return;
                }
            }
            SetNodeVisibility(node);
        }

        /// <summary>
        /// Shows the node and its children down to the device contents, collapses all other nodes
        /// </summary>
        /// <param name="node"></param>
        public virtual void SetNodeVisibility(TreeNode node)
        {
            if (node == null)
            {
                BService.Instance.MessageCollection.AddWarning("Order to update non existing node", "null", "SetNodeVisibility");
                return;
            }
            // Projects, communication managers, coms, parameter devices and the direct children of
            // a parameter device are scrolled into view and walked further. Any other node is
            // collapsed, and the walk stops there, so the nodes beneath it are not visited.
            if ((node.Tag is IProject) || (node.Tag is IComManager) || (node.Tag is ICom) || (node.Tag is IParaDevice)
                || ((node.Tag as IDmObject).Parent != null && ((node.Tag as IDmObject).Parent is IParaDevice)))
            {
                node.EnsureVisible();
                foreach (TreeNode child in node.Nodes)
                {
                    SetNodeVisibility(child);
                }
            }
            else
            {
                node.Collapse();
            }
        }

        public TreeNode Add(IDmObject obj)
        {
            TreeNode treeParent = SearchNodeOf(obj.Parent);
            if (treeParent == null)
            {
                return null;
            }

            // Returns the existing child node instead of adding a second node for the same object
            // under this parent.
            foreach (TreeNode nodeI in treeParent.Nodes)
            {
                if ((nodeI as ObjectNode).DmObject == obj)
                {
                    return nodeI;
                }
            }
            return Add(obj, treeParent as ObjectNode);
        }

        /// <summary>
        /// Creates new Tree node of given object unless it already exists below its parent.
        /// </summary>
        /// <param name="obj">Object to add</param>
        /// <returns>Tree node of the object</returns>
        public TreeNode AddBranch(IDmObject obj)
        {
            TreeNode node = SearchNodeOf(obj);
            TreeNode nodeParent = SearchNodeOf(obj.Parent);
            // An existing node is reused only if it sits under the node found for obj.Parent.
            // Otherwise a fresh node with its filtered subtree is built. If the parent has no
            // node, Add returns a detached node, which is returned here without being attached to
            // the tree.
            if (node != null && node.Parent == nodeParent)
                return node;
            CreateTree(obj, (node = Add(obj, nodeParent as ObjectNode)) as ObjectNode);
            CheckForOnline(node);
            return node;
        }

        public TreeNode SearchNodeOf(IDmObject obj, TreeNode root)
        {
            // Compares Tag by reference and returns the first match in pre-order, checking the
            // node itself before its children.
            if (root.Tag == obj)
            {
                return root;
            }
            TreeNode node;
            foreach (TreeNode child in root.Nodes)
            {
                node = SearchNodeOf(obj, child);
                if (node != null)
                {
                    return node;
                }
            }
            return null;
        }

        public TreeNode SearchNodeOf(IDmObject obj)
        {
            if (treeView1.Nodes.Count == 0)
                return null;
            return SearchNodeOf(obj, treeView1.Nodes[0]);
        }

        public void SearchNodesOf(IDmObject obj, TreeNode root, ArrayList list)
        {
            // Unlike SearchNodeOf, this keeps walking after a match, so every node tagged with the
            // object is collected, in pre-order.
            if (root.Tag == obj)
            {
                list.Add(root);
            }
            foreach (TreeNode child in root.Nodes)
            {
                SearchNodesOf(obj, child, list);
            }
        }

        public TreeNode[] SearchNodesOf(IDmObject obj)
        {
            ArrayList list = new System.Collections.ArrayList();
            if (treeView1.Nodes.Count != 0)
            {
                SearchNodesOf(obj, treeView1.Nodes[0], list);
            }
            return (TreeNode[])list.ToArray(typeof(TreeNode));
        }


        private IDmObject markedObject;

        private void treeView1_NodeMouseHover(object sender, System.Windows.Forms.TreeNodeMouseHoverEventArgs e)
        {
            // Labels can be edited only while the pointer last hovered a parameter device or
            // project node. Every other node switches editing off.
            treeView1.LabelEdit = (e.Node.Tag is IParaDevice) || (e.Node.Tag is IProject);
        }

        #region Drag Drop Operations
        private void treeView1_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
        {
            // Starts a drag whose payload is the dragged TreeNode, offering copy or link to the
            // drop target.
            this.DoDragDrop(e.Item, DragDropEffects.Copy | DragDropEffects.Link);
        }

        private void treeView1_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
        {
            // Accepts any incoming drag as a copy, whatever the data is.
            e.Effect = DragDropEffects.Copy;
        }
        #endregion

        public void BeginPartialUpdate(IDmObject obj)
        {
            TreeNode node = SearchNodeOf(obj);
            // When the object has no node, the update section is never opened and updateActive
            // stays false. A later EndPartialUpdate or EndProjectUpdate then returns without doing
            // anything.
            if (node == null)
            {
                //node has not yet been added (e.g. an datalogger event requested an update of an oscilloscope that was never added to the GUI)
                BService.Instance.MessageCollection.AddWarning("Cannot update non existing object", this.ToString(), obj);
                return;
            }

            // Drawing stays suspended until the matching End call runs EndUpdate. updateActive
            // makes Add skip online checks until then.
            this.treeView1.BeginUpdate();
            this.updateActive = true;
            RemoveRecursiv(SearchNodeOf(obj));
        }

        public void BeginProjectUpdate()
        {
            if (treeView1.Nodes.Count > 0)
            {
                // Removing the whole current root means the rebuilt tree added in EndProjectUpdate
                // becomes Nodes[0] again.
                BeginPartialUpdate((treeView1.Nodes[0] as ObjectNode).DmObject);
            }
            else
            {
                // With an empty tree there is nothing to remove, but the update section is still
                // opened so that EndProjectUpdate runs.
                this.treeView1.BeginUpdate();
                this.updateActive = true;
            }
        }


        public void EndProjectUpdate(IDmObject root, uint level)
        {
            EndProjectUpdate(root, level, false);
        }

        public void EndProjectUpdate(IDmObject root, uint level, bool silent)
        {
            // Guards against an End call without a matching Begin call, and against a Begin call
            // that found no node.
            if (!updateActive)
            {
                //ignore attempts to end a not existing update section
                return;
            }

            IWaitMessage wait = null;
            if (!silent)
            {
                wait = BService.Instance.WaitMessage;
                wait.ShowMessage(Resource1.Wait_UpdatingTree);
            }
            try
            {
                // Appends the new root as a top-level node; BeginProjectUpdate is expected to have
                // removed the previous one first.
                AddObjectTree(root, level);
                try
                {
                    foreach (IParaDevice dev in BService.Instance.Project.Devices)
                    {
                        try
                        {
                            // A device without a node makes this throw, and the exception is
                            // swallowed, so the remaining devices are still scrolled into view.
                            SearchNodeOf(dev as IDmObject).EnsureVisible();
                        }
                        catch
                        {
                        }
                    }
                }
                catch
                {
                }
            }
            finally
            {
                // Runs even if rebuilding fails, so the BeginUpdate from the Begin call is always
                // balanced and the update flag is cleared.
                this.treeView1.EndUpdate();
                this.updateActive = false;
                LastLevel = level;
                LastRootObject = root;
                if (wait != null)
                    wait.Close();
            }
        }

        public void EndPartialUpdate(IDmObject newObject)
        {
            if (!updateActive)
            {
                //ignore attempts to end a not existing update section
                return;
            }
            IWaitMessage wait = BService.Instance.WaitMessage;
            wait.ShowMessage(Resource1.Wait_UpdatingTree);
            try
            {
                // Reattaches the rebuilt branch under its parent's node. The full online pass that
                // follows makes up for the checks Add skipped while updateActive was set.
                AddBranch(newObject);
                CheckForOnline();
            }
            finally
            {
                this.treeView1.EndUpdate();
                this.updateActive = false;
                wait.Close();
            }
        }

        /// <summary>
        /// Written at the end of every project update with the level and root that were passed in.
        /// </summary>
        private uint LastLevel;
        private IDmObject LastRootObject;
        private void treeView1_VisibleChanged(object sender, System.EventArgs e)
        {
            // Recolours the tree each time it becomes visible, so online changes made while it was
            // hidden show up.
            if (treeView1.Visible)
                CheckForOnline();
        }

        public void EnsureVisible(IDmObject obj)
        {
            try
            {
                // A missing object makes SearchNodeOf return null, and the resulting exception is
                // swallowed, so the call becomes a no-op.
                SearchNodeOf(obj).EnsureVisible();
            }
            catch { }
        }

        public IDmObject SelectedObject
        {
            get
            {
                if (treeView1 != null && treeView1.SelectedNode != null)
                    return (this.treeView1.SelectedNode as ObjectNode).DmObject;
                else
                    return null;
            }
            set
            {
                TreeNode node = SearchNodeOf(value);
                // An object without a node leaves the current selection unchanged.
                if (node != null)
                {
                    treeView1.SelectedNode = node;
                    node.Expand();
                    node.EnsureVisible();
                }
            }
        }




        virtual public IDmObject MarkedObject
        {
            get
            {
                return markedObject;
            }
            set
            {
                // The previously marked node goes back to regular weight and is collapsed before
                // the new object is marked.
                if (markedObject != null)
                {
                    TreeNode node = SearchNodeOf(markedObject);
                    if (node != null)
                    {
                        Font oldFont = node.TreeView.Font;
                        node.NodeFont = new Font(oldFont, FontStyle.Regular);
                        node.Collapse();
                    }
                }

                if (value != null)
                {
                    TreeNode node = SearchNodeOf(value);
                    if (node != null)
                    {
                        Font oldFont = node.TreeView.Font;
                        // markedObject changes only when the new object has a node. Setting null,
                        // or an object without a node, unbolds the old node but keeps the old
                        // reference.
                        markedObject = value;
                        node.NodeFont = new Font(oldFont, FontStyle.Bold);
                        // Reassigning the text makes the tree measure the label again, so the
                        // wider bold text is not clipped.
                        node.Text = node.Text;
                        // Expands the marked node and its direct children, so its contents are
                        // visible two levels deep.
                        node.Expand();
                        foreach (TreeNode subNode in node.Nodes)
                        {
                            subNode.Expand();
                        }
                        node.EnsureVisible();
                    }
                }
            }
        }

        public void SetCheckedStateRecursiv(TreeNode node, bool checkState)
        {
            // Only the node and its direct children are set; deeper descendants keep their checked
            // state.
            node.Checked = checkState;
            foreach (TreeNode childNode in node.Nodes)
            {
                childNode.Checked = checkState;
            }
        }

        public bool clearNoneCheckedRecursiv(TreeNode node)
        {
            bool gotCheckedNodes = node.Checked;
            TreeNode[] nodes = new TreeNode[node.Nodes.Count];
            // The children are copied into an array before the loop, because removing nodes while
            // iterating the live collection would change it underneath.
            node.Nodes.CopyTo(nodes, 0);
            foreach (TreeNode childNode in nodes)
            {
                // Works bottom-up: a child is kept when it or any of its descendants is checked.
                // Example: an unchecked A with a checked child B is kept; an unchecked leaf C
                // returns false and is removed. The node passed in is never removed by its own
                // call.
                if (clearNoneCheckedRecursiv(childNode) == false)
                {
                    childNode.Remove();
                }
                else
                {
                    gotCheckedNodes = true;
                }
            }
            return gotCheckedNodes;
        }
    }
}
