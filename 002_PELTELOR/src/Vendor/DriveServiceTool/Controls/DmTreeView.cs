/*
 * Keeps a tree view in step with a live object model. Each shown object gets wrapper handlers that
 * subscribe to its added, removed and online-state events, plus device-change events for ICom
 * objects and name-change events for IParaDevice objects. These events may arrive on other
 * threads, so each one is marshalled onto the control's thread with Invoke before the tree is
 * touched or the public events are raised. Added objects are first queued and then inserted in
 * batches, with a short retry timer when the queue is busy; removing a node deactivates and drops
 * the wrappers for its object. Online-state changes are debounced by a second timer, which runs
 * one online check once the changes stop for a second.
 */
namespace Vendor.DriveServiceTool.Controls {
    using System;
    using System.Windows.Forms;
    using System.Drawing;
    using System.Collections;
    using Vendor.DriveServiceTool.Interfaces;
    using Vendor.DriveServiceTool.Abstracts;
    using System.Threading;
    using System.Collections.Generic;
    using Timer = System.Windows.Forms.Timer;

    public class DmTreeView : DmStaticTreeView {
        /// <summary>
        /// Raised on the control's thread with the ICom and the device it held before the change,
        /// passed through from the ICom's DeviceChanged event.
        /// </summary>
        public event DeviceHandler OnDeviceChanged;
        /// <summary>
        /// Raised on the control's thread when a shown device is renamed; the first argument is
        /// what SearchBackward finds above the device for ICom, or null when that result is not an
        /// ICom.
        /// </summary>
        public event DeviceHandler OnDeviceRenamed;
        private Timer timer_OnlineCheck;
        private Timer timer_AddObjects;
        /// <summary>
        /// Objects reported by AfterDmObjectAdded wait here until a flush; the list itself is the
        /// lock object, taken with lock when adding and with Monitor.TryEnter when flushing.
        /// </summary>
        private List<IDmObject> AddedObjects = new List<IDmObject>();
        
        ArrayList IComHandlers;
        ArrayList IDeviceHandlers;
        ArrayList IObjectAddedHandlers;
        ArrayList IObjectRemovedHandlers;
        ArrayList IOnlineStateChangedHandlers;
        /// <summary>
        /// Holds the same five list instances, so cleanup and connect code can walk all handler
        /// kinds in one loop; the lists are cleared and never replaced, which keeps these
        /// references valid.
        /// </summary>
        ArrayList[] HandlerLists;

        private delegate void delegate_DmTreeView_ObjectAdded(IDmObject obj);
        private delegate void delegate_DmTreeView_ObjectRemoved(IDmObject obj);

        #region Constructor
        public DmTreeView() {
            timer_OnlineCheck = new Timer();
            // The timer is only started in BeginAutoOnlineUpdate, which sets Interval to 1000 ms
            // first.
            timer_OnlineCheck.Interval = 3000;
            timer_OnlineCheck.Tick += new System.EventHandler(this.timer_OnlineCheck_Tick);
            timer_AddObjects = new Timer();
            // Retry period for a flush that could not take the queue lock.
            timer_AddObjects.Interval = 10;
            timer_AddObjects.Tick += new System.EventHandler(this.timer_AddObjects_Tick);

            IComHandlers = new ArrayList();
            IDeviceHandlers = new ArrayList();
            IObjectAddedHandlers = new ArrayList();
            IObjectRemovedHandlers = new ArrayList();
            IOnlineStateChangedHandlers = new ArrayList();
            HandlerLists = new ArrayList[] {IComHandlers, IDeviceHandlers, IObjectAddedHandlers, IObjectRemovedHandlers, IOnlineStateChangedHandlers};
        }
        /// <summary>
        /// Chaining to this() makes the timers and handler lists exist before NewObjectTree runs.
        /// </summary>
        public DmTreeView(IDmObject root) : this() { NewObjectTree(root); }
        public DmTreeView(IDmObject root, uint level) : this() { NewObjectTree(root, level); }
        
        /// <summary>
        /// Runs on whatever thread raised AfterDmObjectAdded. Every object is queued, but only
        /// devices, COMs, COM managers and projects trigger a flush right away; other objects stay
        /// queued until such a flush, the retry timer or SetNodeVisibility picks them up.
        /// </summary>
        void DmTreeView_ObjectAdded(IDmObject obj) {
            lock (AddedObjects) {
                AddedObjects.Add(obj);
            }
            if (obj is IParaDevice ||
                obj is ICom ||
                obj is IComManager ||
                obj is IProject) {
                // If the flush finds the queue locked it returns false, and the 10 ms timer is
                // enabled to retry; a successful flush leaves the timer off.
                timer_AddObjects.Enabled = !FlushAddedObjects();
            }
        }
        /// <summary>
        /// Returns false without waiting when another thread holds the queue. Otherwise it copies
        /// and empties the queue under the lock, releases the lock, and only then inserts each
        /// object on the control's thread, so Invoke never runs while the queue is held and other
        /// threads can keep queuing meanwhile.
        /// </summary>
        public bool FlushAddedObjects() {
            if (Monitor.TryEnter(AddedObjects)) {
                IDmObject[] added;
                try {
                    added = AddedObjects.ToArray();
                    AddedObjects.Clear();
                } finally {
                    Monitor.Exit(AddedObjects);
                }
                foreach (IDmObject obj in added) {
                    if (InvokeRequired)
                        Invoke(new delegate_DmTreeView_ObjectAdded(dmTreeView_ObjectAdded), obj);
                    else
                        dmTreeView_ObjectAdded(obj);

                }
                return true;
            } else
                return false;
        }
        /// <summary>
        /// Disables itself once a flush succeeds; while the queue stays locked it keeps firing
        /// every 10 ms.
        /// </summary>
        private void timer_AddObjects_Tick(object sender, EventArgs e) {
            timer_AddObjects.Enabled = !FlushAddedObjects();
        }
        /// <summary>
        /// Objects are dropped, not deferred, while an update is active or when their AccessLevel
        /// is above the global user level.
        /// </summary>
        private void dmTreeView_ObjectAdded(IDmObject obj) {
            if (UpdateActive)
                return;
            if (obj.AccessLevel > BService.Instance.GlobalUserLevel)
                return;
            Add(obj);
        }
        /// <summary>
        /// Removal is not queued like additions; because Invoke is synchronous, the node is gone
        /// before this call returns.
        /// </summary>
        private void DmTreeView_ObjectRemoved(IDmObject obj) {
            if (InvokeRequired)
                Invoke(new delegate_DmTreeView_ObjectRemoved(dmTreeView_ObjectRemoved), obj);
            else
                dmTreeView_ObjectRemoved(obj);
        }
        private void dmTreeView_ObjectRemoved(IDmObject obj) {
            Remove(obj);
        }
        /// <summary>
        /// Each online-state change only starts or restarts the debounce timer; the check itself
        /// runs later in timer_OnlineCheck_Tick.
        /// </summary>
        private void DmTreeView_OnlineStateChanged(IDmObject obj) {
            if (InvokeRequired)
                this.Invoke(new delegate_DmTreeView_OnlineStateChanged(dmTreeView_OnlineStateChanged), obj);
            else
                dmTreeView_OnlineStateChanged(obj);
        }
        private delegate void delegate_DmTreeView_OnlineStateChanged(IDmObject obj);
        private void dmTreeView_OnlineStateChanged(IDmObject obj) {
            BeginAutoOnlineUpdate(obj);
        }

        private void DmTreeView_DeviceNameChanged(IParaDevice device) {
            if (InvokeRequired)
                Invoke(new delegate_DmTreeView_DeviceNameChanged(dmTreeView_DeviceNameChanged), device);
            else
                dmTreeView_DeviceNameChanged(device);
        }
        private delegate void delegate_DmTreeView_DeviceNameChanged(IParaDevice device);
        private void dmTreeView_DeviceNameChanged(IParaDevice device) {
            if (OnDeviceRenamed != null)
                OnDeviceRenamed(((IDmObject)device).SearchBackward(typeof(ICom)) as ICom, device);
        }
        private void DmTreeView_DeviceChanged(ICom com, IParaDevice OldDevice) {
            if (InvokeRequired)
                Invoke(new delegate_DmTreeView_DeviceChanged(dmTreeView_DeviceChanged), com, OldDevice);
            else
                dmTreeView_DeviceChanged(com, OldDevice);
        }
        private delegate void delegate_DmTreeView_DeviceChanged(ICom com, IParaDevice OldDevice);
        private void dmTreeView_DeviceChanged(ICom com, IParaDevice OldDevice) {
            if (OnDeviceChanged != null)
                OnDeviceChanged(com, OldDevice);
        }

        public override void SetNodeVisibility(IDmObject obj) {
            /// um Objekte hinzuzufuegen, muessen zunaechst alle alten Objekte eingefuegt werden
            FlushAddedObjects();
            base.SetNodeVisibility(obj);
        }

        #region Functions
        /// <summary>
        /// Subscribes before the node is built. Every object gets added, removed and online-state
        /// wrappers, an ICom also gets a device-change wrapper and an IParaDevice a name-change
        /// wrapper; an object that is both gets both. Adding the same object twice creates a second
        /// set of active wrappers, which CleanNode later removes together because it matches by
        /// object.
        /// </summary>
        public override TreeNode Add(IDmObject obj, ObjectNode nodeParent) {
            IObjectAddedHandler oa = new IObjectAddedHandler(obj, DmTreeView_ObjectAdded);
            IObjectAddedHandlers.Add(oa);
            oa.Activate();
            IObjectRemovedHandler or = new IObjectRemovedHandler(obj, DmTreeView_ObjectRemoved);
            IObjectRemovedHandlers.Add(or);
            or.Activate();
            IOnlineStateChangedHandler osc = new IOnlineStateChangedHandler(obj, DmTreeView_OnlineStateChanged);
            IOnlineStateChangedHandlers.Add(osc);
            osc.Activate();
            if (obj is ICom) {
                IComHandler h = new IComHandler(obj as ICom, DmTreeView_DeviceChanged);
                IComHandlers.Add(h);
                h.Activate();
            }
            if (obj is IParaDevice) {
                IDeviceHandler h = new IDeviceHandler(obj as IParaDevice, DmTreeView_DeviceNameChanged);
                IDeviceHandlers.Add(h);
                h.Activate();
            }

            return base.Add(obj, nodeParent);
        }
        /// <summary>
        /// Drops this node's wrappers, runs the base step, recurses into each child, and finally
        /// detaches the node itself.
        /// </summary>
        protected override void RemoveRecursiv(TreeNode node) {
            CleanNode(node);

            base.RemoveRecursiv(node);
            
            // Walks the children from last to first because each recursive call ends with
            // node.Remove(), which shrinks Nodes. Counting upward with three children, removing
            // index 0 shifts the second child into slot 0, so index 1 would skip it.
            for (int i=node.Nodes.Count-1; i>=0; i--)
                RemoveRecursiv(node.Nodes[i]);
            
            node.Remove();
            return;
        }
        /// <summary>
        /// Matches wrappers by object reference. A project is treated as the whole tree: every
        /// wrapper is unsubscribed, all lists are emptied and the selection is cleared, with no
        /// search for matches.
        /// </summary>
        private void CleanNode(IDmObject obj) {
            if (obj == null)
                return;
            if (obj is IProject) {
                this.DisconnectHandler();
                this.IComHandlers.Clear();
                this.IDeviceHandlers.Clear();
                this.IObjectAddedHandlers.Clear();
                this.IObjectRemovedHandlers.Clear();
                this.IOnlineStateChangedHandlers.Clear();
                treeView1.SelectedNode = null;
                return;
            }
            
            // Handler zuruecksetzen
            foreach (ArrayList list in HandlerLists)
                for (int i=0; i<list.Count; i++) {
                    if ((list[i] as IHandler).dmObject == obj) {
                        (list[i] as IHandler).Deactivate();
                        list.RemoveAt(i);
                        // Stepping i back after RemoveAt re-checks the entry that moved into slot
                        // i; without it, the wrapper right after a match would be skipped.
                        i--;
                    }
                }
        }
        private void CleanNode(TreeNode node) {
            if (node == null)
                return;
            CleanNode((node as ObjectNode).DmObject);
        }
        public override void Remove(IDmObject obj) {
            // SearchNodeOf locates the node shown for obj; the TreeNode overload then drops its
            // wrappers and removes it.
            Remove(this.SearchNodeOf(obj));
        }
        public override void Remove(TreeNode node) {
            // Handler zuruecksetzen
            CleanNode(node);
            // Knoten entfernen
            base.Remove(node);
        }
        #endregion

        #region Handler
        /// <summary>
        /// Tracks whether the wrapper is subscribed, so Activate and Deactivate are idempotent.
        /// Each returns false when already in the requested state, and subclasses only touch the
        /// event when it returns true, so a wrapper never attaches its handler twice.
        /// </summary>
        private abstract class IHandler {
            public abstract IDmObject dmObject { get; }
            private bool On = false;
            public virtual bool Activate() {
                if (On)
                   return false;
                On = true;
                return true;
            }
            public virtual bool Deactivate() {
                if (!On)
                    return false;
                On = false;
                return true;
            }
        }
        private class IObjectAddedHandler : IHandler {
            public IDmObject Object;
            public DmObjectHandler handler;
            public override IDmObject dmObject { get { return Object; } }
            public IObjectAddedHandler(IDmObject dmObject, DmObjectHandler handler) {
                Object = dmObject;
                this.handler = handler;
            }
            public override bool Activate() {
                if (!base.Activate())
                    return false;
                Object.AfterDmObjectAdded += handler;
                return true;
            }
            public override bool Deactivate() {
                if (!base.Deactivate())
                    return false;
                Object.AfterDmObjectAdded -= handler;
                return true;
            }
        }
        private class IObjectRemovedHandler : IHandler {
            public IDmObject Object;
            public DmObjectHandler handler;
            public override IDmObject dmObject { get { return Object; } }
            public IObjectRemovedHandler(IDmObject dmObject, DmObjectHandler handler) {
                Object = dmObject;
                this.handler = handler;
            }
            public override bool Activate() {
                if (!base.Activate())
                    return false;
                Object.BeforeDmObjectRemoved += handler;
                return true;
            }
            public override bool Deactivate() {
                if (!base.Deactivate())
                    return false;
                Object.BeforeDmObjectRemoved -= handler;
                return true;
            }
        }
        private class IOnlineStateChangedHandler : IHandler {
            public IDmObject Object;
            public DmObjectHandler handler;
            public override IDmObject dmObject { get { return Object; } }
            public IOnlineStateChangedHandler(IDmObject dmObject, DmObjectHandler handler) {
                Object = dmObject;
                this.handler = handler;
            }
            public override bool Activate() {
                if (!base.Activate())
                    return false;
                Object.AfterOnlineStateChanged += handler;
                return true;
            }
            public override bool Deactivate() {
                if (!base.Deactivate())
                    return false;
                Object.AfterOnlineStateChanged -= handler;
                return true;
            }
        }
        private class IComHandler : IHandler {
            public ICom com;
            public DeviceHandler handler;
            public override IDmObject dmObject { get { return com; } }
            public IComHandler(ICom com, DeviceHandler handler) {
                this.com = com;
                this.handler = handler;
            }
            public override bool Activate() {
                if (!base.Activate())
                    return false;
                com.DeviceChanged += handler;
                return true;
            }
            public override bool Deactivate() {
                if (!base.Deactivate())
                    return false;
                com.DeviceChanged -= handler;
                return true;
            }
        }
        private class IDeviceHandler : IHandler {
            public IParaDevice device;
            public DeviceEvent handler;
            public override IDmObject dmObject { get { return device; } }
            public IDeviceHandler(IParaDevice device, DeviceEvent handler) {
                this.device = device;
                this.handler = handler;
            }
            public override bool Activate() {
                if (!base.Activate())
                    return false;
                device.DeviceNameChanged += handler;
                return true;
            }
            public override bool Deactivate() {
                if (!base.Deactivate())
                    return false;
                device.DeviceNameChanged -= handler;
                return true;
            }
        }
        /// <summary>
        /// Calling DisconnectHandler first, together with the On flag, leaves every stored wrapper
        /// subscribed exactly once, whatever its state was before.
        /// </summary>
        public void ConnectHandler() {
            DisconnectHandler();
            foreach (ArrayList list in HandlerLists)
                for (int i=0; i<list.Count; i++)
                    (list[i] as IHandler).Activate();
        }
        /// <summary>
        /// Unsubscribes but keeps the wrappers in their lists, so ConnectHandler can reattach the
        /// same set later.
        /// </summary>
        public void DisconnectHandler() {
            foreach (ArrayList list in HandlerLists)
                for (int i=0; i<list.Count; i++)
                    (list[i] as IHandler).Deactivate();
        }
        #endregion
        
        #region AutoOnlineUpdate
        /// <summary>
        /// Non-null while a delayed online check is pending; it is set when the timer starts and
        /// cleared after the check runs.
        /// </summary>
        private IDmObject firstCheckOnlineObject;
        private void BeginAutoOnlineUpdate(IDmObject obj) {
            if (obj == null)
                return;
            try {
                if (timer_OnlineCheck.Enabled) {
                    // If the pending object lies below the newly changed one, the pending object
                    // is widened to that ancestor.
                    if (firstCheckOnlineObject != null && firstCheckOnlineObject.IsChildOf(obj))
                        firstCheckOnlineObject = obj;
                    // Stop followed by Start restarts the full interval: changes at 0, 0.4 and 0.9
                    // s give a single tick at about 1.9 s.
                    timer_OnlineCheck.Stop();
                    timer_OnlineCheck.Start();
                } else {
                    timer_OnlineCheck.Interval = 1000;
                    timer_OnlineCheck.Enabled = true;
                    timer_OnlineCheck.Start();
                    firstCheckOnlineObject = obj;
                }
            } catch (Exception e) {
                BService.Instance.MessageCollection.AddWarning(e);
            } finally {
                // The wait cursor stays until timer_OnlineCheck_Tick sets it back to the default.
                if (ParentForm != null)
                    ParentForm.Cursor = Cursors.WaitCursor;
            }
        }
        /// <summary>
        /// Stops the timer first, so the check runs once per burst of changes. The check starts at
        /// the object of the tree's first root node rather than at firstCheckOnlineObject, which
        /// here only signals that a check is pending.
        /// </summary>
        private void timer_OnlineCheck_Tick(object sender, EventArgs e) {
            try {
                timer_OnlineCheck.Stop();
                timer_OnlineCheck.Enabled = false;
                if (firstCheckOnlineObject == null)
                    return;
                CheckForOnline((treeView1.Nodes[0] as ObjectNode).DmObject);
                // Cleared only after CheckForOnline returns; if the check throws, the object stays
                // set and the catch logs a warning.
                firstCheckOnlineObject = null;
            } catch (Exception ee) {
                BService.Instance.MessageCollection.AddWarning(ee);
            } finally {
                if (ParentForm != null)
                    ParentForm.Cursor = Cursors.Default;
            }
        }
        #endregion

        /// <summary>
        /// SetKeyName names the image at each index of the stream loaded from resources, so the
        /// image order in that stream must match these indices.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DmTreeView));
            this.SuspendLayout();
            // 
            // treeView1
            //
            this.treeView1.HideSelection = false;
            this.treeView1.LineColor = Color.Black;
            // 
            // imageList_ObjectTree
            // 
            this.imageList_ObjectTree.ImageStream = ((ImageListStreamer)(resources.GetObject("imageList_ObjectTree.ImageStream")));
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
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "DmTreeView";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
