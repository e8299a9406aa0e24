/*
 * Shows parameter groups, parameters and sub-parameters as rows of a C1FlexGrid tree, keeping each
 * row's model object in Row.UserData so every later operation works back from the row to its
 * object. The Add overloads recurse down the hierarchy and use the shared level field as the node
 * depth. Two timers refresh values: Timer_UpdateList reads a couple of on-screen sub-parameters
 * per tick, and Timer_ParaUpdate rereads the whole visible window. An edit flows from BeforeEdit
 * and AfterEdit into the sub-parameter, which is flushed, reported through SubParaValueChanged and
 * read back. Bulk changes are wrapped in BeginInit/EndInit, which suspend auto-update and
 * re-collapse the tree, and the search panel hides rows that do not match the chosen SearchType.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;

using Vendor.DriveServiceTool.Abstracts;
using Vendor.DriveServiceTool.Interfaces;
using Vendor.DriveServiceTool.IFrame;



namespace Vendor.DriveServiceTool.Controls
{
    /// <summary>
    /// Signature of SubParaValueChanged; AfterEdit passes the sub-parameter's AsString read before
    /// the edit as OldValue and its AsString after Flush as NewValue.
    /// </summary>
    public delegate void NewValueHandler(ISubPara Para , string OldValue , string NewValue);

    public partial class ParaGrid : UserControl
    {
        #region Public

        /// <summary>
        /// Column keys used with Cols[...] and row[...] throughout; each must equal the name of a
        /// column defined for c1FlexGrid1.
        /// </summary>
        public static readonly string
            ColName_Device = "Device"
            , ColName_Id = "Id"
            , ColName_SubId = "SubId"
            , ColName_Name = "TextId"
            , ColName_Introduction = "Introduction"
            , ColName_Value = "AsString"
            , ColName_Unit = "Unit"
            , ColName_Type = "TypeOf"
            , ColName_DefaultValue = "Default"
            , ColName_Minimum = "Minimum"
            , ColName_Maximum = "Maximum"
            , ColName_ReadLevel = "ReadLevel"
            , ColName_WriteLevel = "WriteLevel"
            , ColName_FullPath = "FullIdPath";
        
        /// <summary>
        /// SearchFilter converts the combo box index straight to this enum, so the order here must
        /// match the order of search_comboBox's items.
        /// </summary>
        public enum SearchType { Number , Name , Description , Value , AllText };

        

        /// <summary>
        /// Raised from AfterEdit only after the new value has been written and flushed; handlers
        /// run before the cell is restyled and re-read.
        /// </summary>
        public event NewValueHandler SubParaValueChanged;

        /// <summary>
        /// Shows or hides the Device column, which the constructor hides at first; each row's
        /// Device cell holds the result of SearchBackward for IParaDevice.
        /// </summary>
        public bool DeviceVisible
        {
            get { return c1FlexGrid1.Cols[ColName_Device].Visible; }
            set { c1FlexGrid1.Cols[ColName_Device].Visible = value; }
        }
        /// <summary>
        /// Used as a set of sub-parameters already in the grid, with the stored value ignored; null
        /// means duplicate checking is off, and the initialiser turns it on by default.
        /// </summary>
        private System.Collections.Hashtable content = new System.Collections.Hashtable();
        /// <summary>
        /// Reports whether duplicate tracking is on. Turning it off discards the set; turning it on
        /// again starts with an empty set, so sub-parameters added while it was off are not
        /// recognised as duplicates later.
        /// </summary>
        public bool CheckRedundany
        {
            get
            {
                if (content == null)
                    return false;
                else
                    return true;
            }
            set
            {
                if (value)
                {
                    if (content == null)
                        content = new System.Collections.Hashtable();
                }
                else
                {
                    if (content != null)
                    {
                        content.Clear();
                        content = null;
                    }
                }
            }
        }
        /// <summary>
        /// Setting a level re-runs CheckEdit at once, so rows whose parameter WriteLevel is now
        /// within reach become editable immediately. Add(IPara) also compares ReadLevel against
        /// this level, so it should be set before rows are added.
        /// </summary>
        public uint EditLevel
        {
            get { return editLevel; }
            set
            {
                editLevel = value;
                CheckEdit();
            }
        }

        /// <summary>
        /// isInit is set last so that setting SearchFilter and SearchVisible here, which both reach
        /// filterSearchList, does nothing while the control is still being built. treeColSize keeps
        /// the designer width of the tree column as the unit that SetTreeColSize multiplies.
        /// </summary>
        public ParaGrid()
        {
            InitializeComponent();
            treeColSize = c1FlexGrid1.Cols[0].Width;
            c1FlexGrid1.Cols[ColName_FullPath].Visible = false;
            c1FlexGrid1.Cols[ColName_Device].Visible = false;
            SearchFilter = SearchType.Number;
            SearchVisible = false;
            // Sets Timer_UpdateList to 60 ms and Timer_ParaUpdate to 120 ms, overriding the
            // intervals given in the designer.
            UpdateTime = 60;
            isInit = true;
        }

        public bool IsClosed
        {
            get { return closed; }
        }
        /// <summary>
        /// Disables both timers through AutoUpdate, releases the timer controller and sets closed;
        /// after that AutoUpdate cannot be turned on again, and a list-timer tick that still
        /// arrives shuts itself down.
        /// </summary>
        public void Close()
        {
            AutoUpdate = false;
            if (ctUpdateList != null)
            {
                ctUpdateList.Close();
                ctUpdateList = null;
            }
            closed = true;
        }
        /// <summary>
        /// Closes the grid before closing the form that hosts it.
        /// </summary>
        public void CloseParent()
        {
            Close();
            this.ParentForm.Close();
        }
        ~ParaGrid()
        {
            Close();
        }

        /// <summary>
        /// Read from the timer controller's Enabled flag, so it is false until a controller exists.
        /// Turning it on creates the controller on first use unless the grid is closed; either
        /// value then switches the controller and Timer_ParaUpdate together, but only once a
        /// controller exists.
        /// </summary>
        [DefaultValue(false)]
        public bool AutoUpdate
        {
            get
            {
                if (ctUpdateList == null)
                    return false;
                else
                    return ctUpdateList.Enabled;
            }
            set
            {
                if (value)
                    if (IsClosed)
                        return;
                    else
                        if (ctUpdateList == null)
                        ctUpdateList = BService.Instance.GetTimerController(Timer_UpdateList, c1FlexGrid1);
                if (ctUpdateList != null)
                {
                    ctUpdateList.Enabled = value;
                    Timer_ParaUpdate.Enabled = value;
                }
            }
        }
        /// <summary>
        /// Timer_ParaUpdate always runs at twice the list timer's interval, so the default value of
        /// 60 gives ticks every 60 and 120 ms.
        /// </summary>
        [DefaultValue(60)]
        public int UpdateTime
        {
            get
            {
                return this.Timer_UpdateList.Interval;
            }
            set
            {
                this.Timer_UpdateList.Interval = value;
                this.Timer_ParaUpdate.Interval = value * 2;
            }
        }

        /// <summary>
        /// Reads DirectAsString for every row in the grid, hidden and off-screen ones included; a
        /// failing row shows its exception and the loop moves on to the next row. A grid holding
        /// only the header row is skipped.
        /// </summary>
        public void UpdateAllDirect()
        {
            if (c1FlexGrid1.Rows.Count <= 1)
                return;
            for (int i = 0; i <= c1FlexGrid1.Rows.Count - 1; i++)
            {
                if (i >= c1FlexGrid1.Rows.Count)
                    return;
                Row iActRow = c1FlexGrid1.Rows[i];
                if ((iActRow.UserData != null) && (iActRow.UserData is ISubPara))
                    try
                    {
                        ISubPara iSubPara = (ISubPara)iActRow.UserData;
                        iActRow[ColName_Value] = iSubPara.DirectAsString;
                    }
                    catch (Exception E)
                    {
                        BService.Instance.ShowException(E, this);
                    }
            }
        }
        /// <summary>
        /// Same walk as UpdateAllDirect, also reading DirectAsString for every row.
        /// </summary>
        public void UpdateAll()
        {
            if (c1FlexGrid1.Rows.Count <= 1)
                return;
            for (int i = 0; i <= c1FlexGrid1.Rows.Count - 1; i++)
            {
                if (i >= c1FlexGrid1.Rows.Count)
                    return;
                Row iActRow = c1FlexGrid1.Rows[i];
                if ((iActRow.UserData != null) && (iActRow.UserData is ISubPara))
                    try
                    {
                        ISubPara iSubPara = (ISubPara)iActRow.UserData;
                        iActRow[ColName_Value] = iSubPara.DirectAsString;
                    }
                    catch (Exception E)
                    {
                        BService.Instance.ShowException(E, this);
                    }
            }
        }
        /// <summary>
        /// Refreshes only visible rows between TopRow and BottomRow, reading AsString without
        /// calling Update first, unlike Timer_UpdateList_Tick, which calls Update before reading.
        /// The bound check stops the loop if the window reaches past the last row.
        /// </summary>
        public void UpdateAllVisible()
        {
            if (c1FlexGrid1.Rows.Count <= 1)
                return;
            for (int i = c1FlexGrid1.TopRow; i <= c1FlexGrid1.BottomRow; i++)
            {
                if (i >= c1FlexGrid1.Rows.Count)
                    return;
                Row iActRow = c1FlexGrid1.Rows[i];
                if (iActRow.Visible && (iActRow.UserData != null) && (iActRow.UserData is ISubPara))
                    try
                    {
                        ISubPara iSubPara = (ISubPara)iActRow.UserData;
                        iActRow[ColName_Value] = iSubPara.AsString;
                    }
                    catch (Exception E)
                    {
                        BService.Instance.ShowException(E, this);
                    }
            }
        }

        /// <summary>
        /// Must be paired with EndInit: the current AutoUpdate state is stored so EndInit can
        /// restore it, and the timers stay off while rows are rebuilt.
        /// </summary>
        public void BeginInit()
        {
            oldAutoUpdate = AutoUpdate;
            AutoUpdate = false;
            c1FlexGrid1.BeginInit();
        }

        /// <summary>
        /// When the grid has no valid visible window, for example a negative TopRow on an empty
        /// grid, it only repaints. Otherwise it shows the outline at level 0, reapplies edit
        /// rights, collapses every node and refreshes the visible values. The finally block
        /// restores AutoUpdate on both paths.
        /// </summary>
        public void EndInit()
        {
            try
            {
                c1FlexGrid1.EndInit();
                if (c1FlexGrid1.TopRow < 0 || c1FlexGrid1.BottomRow < 0 || c1FlexGrid1.BottomRow < c1FlexGrid1.TopRow)
                {
                    c1FlexGrid1.Refresh();
                    return;
                }
                c1FlexGrid1.Tree.Show(0);
                c1FlexGrid1.Refresh();
                CheckEdit();
                this.CollapseAll();
                this.UpdateAllVisible();
            }
            finally
            {
                AutoUpdate = oldAutoUpdate;
            }
        }

        /// <summary>
        /// Prüfung ob Editieren bei den Parameter möglich ist
        /// </summary>
        private void CheckEdit()
        {
            // Each sub-parameter row whose parent parameter's WriteLevel is at most editLevel gets
            // the Editable style on its value cell and has editing allowed. Rows above the level
            // keep their current style and flag. The parent is cast to IPara, so every
            // sub-parameter is taken to belong to a parameter.
            foreach (Row actRow in c1FlexGrid1.Rows)
            {
                if ((actRow.UserData != null) && (actRow.UserData is ISubPara))
                {
                    ISubPara subPara = (ISubPara)actRow.UserData;
                    if (editLevel >= ((IPara)subPara.Parent).WriteLevel)
                    {
                        this.SetRowStyle(actRow, Style_Editable);
                        actRow.AllowEditing = true;
                    }
                }
            }
            c1FlexGrid1.Update();
        }

        /// <summary>
        /// Dispatches to the matching overload; a null object or any other type adds nothing
        /// because all three tests fail. A sub-parameter passed in directly becomes a tree node
        /// only when its parent reports no children. This is the entry used by the recursive group
        /// walk and by ReadSubParameterListFile.
        /// </summary>
        private void Add(IDmObject obj)
        {
            if (obj is IParaGroup)
                this.Add(obj as IParaGroup);
            else if (obj is IPara)
                this.Add(obj as IPara);
            else if (obj is ISubPara)
                this.Add(obj as ISubPara,obj.Parent.ChildCount ==0);
        }
        /// <summary>
        /// Einem Group-Parameter der Gruppe hinzufügen 
        /// </summary>
        /// <param name="group"></param>
        public void Add(IParaGroup group)
        {
            // Group rows are read-only, use the Frozen style and show the group's AccessLevel in
            // both level columns; no read-level check is done for groups.
            Row actRow = c1FlexGrid1.Rows.Add();
            actRow.AllowEditing = false;
            actRow.UserData = group;
            actRow.Style = c1FlexGrid1.Styles[CellStyleEnum.Frozen];
            actRow[ColName_Device] = group.SearchBackward(typeof(IParaDevice));
            actRow[ColName_Name] = group.TextId;
            actRow[ColName_Introduction] = group.Introduction;
            actRow[ColName_ReadLevel] = group.AccessLevel;
            actRow[ColName_Type] = Resource1.IParaGroupType;
            actRow[ColName_WriteLevel] = group.AccessLevel;
            actRow[ColName_FullPath] = group.IdRootPath;
            actRow.IsNode = true;
            actRow.Node.Level = level;
            
            // Children are added one level deeper, and the finally restores level even if a child
            // throws, so later rows still get the right depth.
            level++;
            try
            {
                foreach (IDmObject actDmObj in group.Childs)
                    Add(actDmObj);
            }
            finally
            {
                level--;
            }
        }
        /// <summary>
        /// A parameter whose ReadLevel exceeds editLevel is skipped together with all its
        /// sub-parameters.
        /// </summary>
        public void Add(IPara para)
        {
            if (para.ReadLevel > editLevel)
                return;
            // With several sub-parameters, the parameter gets a node row and its sub-parameters
            // are plain rows beneath it. Otherwise the sub-parameter rows stand alone, and the one
            // with Id 0 becomes a node at the current level. Example: sub-parameters 0..3 give one
            // node plus four plain rows; only sub-parameter 0 gives a single node row for it.
            if (para.ChildCount > 1)
            {
                Row actRow = c1FlexGrid1.Rows.Add();
                actRow.AllowEditing = false;
                actRow.UserData = para;
                actRow.Style = c1FlexGrid1.Styles[CellStyleEnum.Frozen];
                actRow[ColName_Device] = para.SearchBackward(typeof(IParaDevice));
                actRow[ColName_Id] = para.Id;
                actRow[ColName_Name] = para.TextId;
                actRow[ColName_Introduction] = para.Introduction;
                actRow[ColName_ReadLevel] = para.ReadLevel;
                actRow[ColName_WriteLevel] = para.WriteLevel;
                actRow[ColName_Type] = Resource1.IParaType;
                actRow[ColName_FullPath] = para.IdRootPath;
                actRow.IsNode = true;
                actRow.Node.Level = level;
                level++;
                try
                {
                    // The parameter is enumerated as the collection of its sub-parameters.
                    foreach (ISubPara SubActPara in (System.Collections.IEnumerable)para)
                        this.Add(SubActPara,false);
                }
                finally
                {
                    level--;
                }
            }
            else
                foreach (ISubPara subActPara in (System.Collections.IEnumerable)para)
                    this.Add(subActPara, subActPara.Id==0);
        }
        /// <summary>
        /// Rebuilds the value cell's editor from the sub-parameter's type, clearing any earlier
        /// combo list and mask first. The first matching case wins and returns, and float and
        /// double values get no mask at all.
        /// </summary>
        private void SetEditMask(Row row)
        {
            ISubPara para = (ISubPara)row.UserData;
            row.ComboList = "";
            row.EditMask = "";
            string sEdit = "";
            // List values become a combo of 'name(number)=description' entries numbered upward
            // from Min. Example: Min 0, RangeAsList {Off, On} and RangeIntroAsList {disabled,
            // enabled} give '|Off(0)=disabled|On(1)=enabled'. RangeIntroAsList needs at least as
            // many entries as RangeAsList.
            if (para.IsList)
            {
                long value = Convert.ToInt64(para.Min);
                string[] names = para.RangeAsList;
                string[] intros = para.RangeIntroAsList;
                for (int i = 0; i < names.Length; i++)
                {
                    row.ComboList += "|" + names[i] + "(" + value + ")=" + intros[i];
                    value++;
                }

                row.TextAlign = TextAlignEnum.CenterCenter;
                return;
            }
            // The mask grows with ByteSize: a 2-byte hex value gives 'aaaah'.
            if (para.IsHex)
            {
                for (int i = 0; i < para.ByteSize; i++)
                    sEdit += "aa";
                row.EditMask = sEdit + "h";
                return;
            }
            // Nine mask characters per byte, so one byte gives '999999999b'.
            if (para.IsBin)
            {
                for (int i = 0; i < para.ByteSize; i++)
                    sEdit += "999999999";
                row.EditMask = sEdit + "b";
                return;
            }
            // Text values get one '&' per allowed character, up to MaxStringLength.
            if (!para.IsNumerical)
            {
                for (int i = 0; i < para.MaxStringLength; i++)
                    sEdit += "&";
                row.EditMask = sEdit;
                return;
            }
            if (para.NativeDataType == typeof(float))
                return;
            if (para.NativeDataType == typeof(double))
                return;
            // Integers get MaxStringLength positions, starting with '#' instead of '0' when Min is
            // negative. Example: MaxStringLength 4 gives '#999' for Min -10 and '0999' for Min 0.
            if (para.Min < 0)
            {
                sEdit = "#";
                for (int i = 1; i < para.MaxStringLength; i++)
                    sEdit += "9";
                row.EditMask = sEdit;
            }
            else
            {
                sEdit = "0";
                for (int i = 1; i < para.MaxStringLength; i++)
                    sEdit += "9";
                row.EditMask = sEdit;
            }
        }
        /// <summary>
        /// With duplicate tracking on, Hashtable.Add throws for a sub-parameter that is already
        /// present, and the catch turns that into a silent skip.
        /// </summary>
        public void Add(ISubPara subPara , bool IsNode )
        {
            if (content != null)//Testen ob Parameter schon vorhanden
            {
                try
                {
                    content.Add(subPara, 0);
                }
                catch (Exception)
                {
                    return;
                }
            }
            // The first sub-parameter row creates the list-update controller and enables it, so
            // value polling starts as soon as there is something to poll, even if AutoUpdate was
            // never set.
            if (ctUpdateList == null)
            {
                ctUpdateList = BService.Instance.GetTimerController(Timer_UpdateList, c1FlexGrid1);
                ctUpdateList.Enabled = true;
            }
            Row actRow = c1FlexGrid1.Rows.Add();
            // Editability comes from comparing the parent parameter's WriteLevel with editLevel,
            // the same rule CheckEdit applies later.
            actRow.AllowEditing = editLevel >= ((IPara)subPara.Parent).WriteLevel;
            actRow.UserData = subPara;
            this.SetEditMask(actRow);
            actRow[ColName_Device] = subPara.SearchBackward(typeof(IParaDevice));
            actRow[ColName_Id] = subPara.ParaId;
            actRow[ColName_SubId] = subPara.Id;
            // A sub-parameter without its own TextId shows its parent parameter's name.
            if (subPara.TextId.Length != 0)
                actRow[ColName_Name] = subPara.TextId;
            else
                actRow[ColName_Name] = ((IPara)subPara.Parent).TextId;
            actRow[ColName_Introduction] = subPara.Introduction;

            actRow[ColName_Unit] = subPara.Unit;
            actRow[ColName_Type] = subPara.DataTypeName;
            actRow[ColName_DefaultValue] = subPara.DefaultAsString;
            // Minimum and maximum are shown only for numeric values, formatted the same way as the
            // value.
            if (subPara.IsNumerical)
            {
                actRow[ColName_Minimum] = subPara.AsFormattedString(subPara.Min);
                actRow[ColName_Maximum] = subPara.AsFormattedString(subPara.Max);
            }
            actRow[ColName_ReadLevel] = ((IPara)subPara.Parent).ReadLevel;
            actRow[ColName_WriteLevel] = ((IPara)subPara.Parent).WriteLevel;
            actRow[ColName_FullPath] = subPara.IdRootPath;
            // Only node rows carry a tree level; plain rows sit under the last node added before
            // them.
            if (!IsNode)
                actRow.IsNode = false;
            else
            {
                actRow.IsNode = true;
                actRow.Node.Level = level;
            }
        }
        /// <summary>
        /// Tabelle Leeren
        /// </summary>
        public void Clear()
        {
            // Row 0 is the grid's fixed header and is always kept. The duplicate set is emptied
            // along with the rows, so the same sub-parameters can be added again.
            if (content != null)
                content.Clear();
            if (c1FlexGrid1.Rows.Count > 1)
                c1FlexGrid1.Rows.RemoveRange(1, c1FlexGrid1.Rows.Count - 1);
        }
        /// <summary>
        /// Bestimmte Subparameter aus der Tabelle löschen
        /// </summary>
        /// <param name="subPara"> "Adresse" des löschenden Subparameters</param>
        public void Clear(ISubPara subPara)
        {
            // With tracking on, a sub-parameter that is not in the set is not searched for. Only
            // the first row holding it is removed, and its set entry goes with it.
            if (content != null)
                if (!content.Contains(subPara))
                    return;
            foreach (Row actRow in c1FlexGrid1.Rows)
                try
                {
                    if ((actRow.UserData as ISubPara) == subPara)
                    {
                        if (content != null)
                            content.Remove(subPara);
                        c1FlexGrid1.RemoveItem(actRow.Index);
                        break;
                    }
                }
                catch (Exception E) { BService.Instance.ShowException(E, this); }
        }
        /// <summary>
        /// Removes the row's sub-parameter through Clear(ISubPara), so the duplicate set stays in
        /// step.
        /// </summary>
        public void Clear(Row row)
        {
            Clear((ISubPara)row.UserData);
        }
        public void Clear(int rowIndex)
        {
            Clear(c1FlexGrid1.Rows[rowIndex]);
        }
        #endregion
        #region Private

        /// <summary>
        /// Width of the tree column recorded at construction; SetTreeColSize uses it as the width
        /// of one tree level.
        /// </summary>
        private int treeColSize;
        /// <summary>
        /// False until the constructor finishes; filterSearchList does nothing before then.
        /// </summary>
        private bool isInit = false;
        /// <summary>
        /// Access level used by Add(IPara), Add(ISubPara) and CheckEdit; set it through EditLevel
        /// so edit rights are reapplied.
        /// </summary>
        public uint editLevel;
        private bool canRemoveRows;
        private bool closed = false;
        /// <summary>
        /// Obtained from BService for Timer_UpdateList; null before the first sub-parameter row or
        /// the first AutoUpdate, and null again after Close.
        /// </summary>
        private ITimerController ctUpdateList = null;
        /// <summary>
        /// AutoUpdate state saved by BeginInit for EndInit to restore.
        /// </summary>
        private bool oldAutoUpdate;
        /// <summary>
        /// Current tree depth while the Add overloads recurse; it returns to its starting value
        /// after every top-level Add.
        /// </summary>
        private int level;

        #region TimerTick
        /// <summary>
        /// When timers are halted globally, the tick returns before stopping, so the timer keeps
        /// ticking and tries again. Otherwise the timer is stopped while the visible window is
        /// reread and restarted in finally, so a slow refresh cannot overlap the next tick. A
        /// hidden control skips the work but keeps the timer running.
        /// </summary>
        private void Timer_ParaUpdate_Tick(object sender, EventArgs e)
        {
            if (BService.Instance.HaltTimers)
                return;
            Timer_ParaUpdate.Stop();
            try
            {
                if (!this.Visible)
                    return;
                this.UpdateAllVisible();
            }
            catch (Exception E) { BService.Instance.ShowException(E, this); }
            finally
            {
                Timer_ParaUpdate.Start();
            }
        }

        /// <summary>
        /// Round-robin cursor for Timer_UpdateList_Tick; it starts after the header row and carries
        /// over between ticks.
        /// </summary>
        private int ActualRow = 1;

        /// <summary>
        /// Each tick updates at most two sub-parameter rows, continuing from ActualRow within the
        /// visible window, so a large window is refreshed a little at a time.
        /// </summary>
        private void Timer_UpdateList_Tick(object sender, EventArgs e)
        {
            // A tick that arrives without a controller recreates one, unless the grid is closed.
            if (ctUpdateList == null)
            {
                if (this.IsClosed)
                    return ;
                ctUpdateList = BService.Instance.GetTimerController(Timer_UpdateList, c1FlexGrid1);
            }
            // If the controller does not stop, the tick is dropped; this return lies outside the
            // try, so the finally restart does not run for it.
            if (!ctUpdateList.Stop())
                return;
            try
            {
                // A closed grid that still ticks logs a warning and closes itself; Close sets
                // ctUpdateList to null, so the finally does not restart it.
                if (!this.Visible || IsClosed )
                {
                    if (IsClosed)
                    {
                        BService.Instance.MessageCollection.AddWarning("Emergency timer stop", this.ToString(),"Parameter update timer");
                        this.Close();
                    }
                    return;
                }

                if (c1FlexGrid1.Rows.Count <= 1)
                {
                    ActualRow = 1;
                    return;
                }
                int Count = 0;
                // The loop runs only while ActualRow lies inside TopRow..BottomRow. Example:
                // window 5..20 and ActualRow 5, with row 5 a parameter node and rows 6 and 7
                // sub-parameters; rows 6 and 7 are updated and ActualRow becomes 8 for the next
                // tick.
                while ((ActualRow < c1FlexGrid1.Rows.Count) && (ActualRow >= c1FlexGrid1.TopRow) && (ActualRow <= c1FlexGrid1.BottomRow))
                {
                    Row actRow;
                    try
                    {
                        actRow = c1FlexGrid1.Rows[ActualRow];
                    }
                    catch (Exception)
                    {
                        break;
                    }
                    if (actRow.Visible && (actRow.UserData != null) && (actRow.UserData is ISubPara))
                    {
                        ISubPara subPara = (ISubPara)actRow.UserData;
                        // Update is called before AsString and Unit are read, so this path
                        // refreshes the stored value; both the value cell and the unit cell are
                        // rewritten.
                        subPara.Update();
                        actRow[ColName_Value] = subPara.AsString;
                        actRow[ColName_Unit] = subPara.Unit;
                        Count++;
                        if (Count >= 2)
                        {
                            ActualRow++;
                            return;
                        }
                    }

                    ActualRow++;
                }
                // Reached when the cursor left the window or passed the end with fewer than two
                // updates; the next tick restarts at the top of the window, which also covers
                // scrolling away from the cursor.
                ActualRow = c1FlexGrid1.TopRow;
            }

            catch (Exception E)
            {
                BService.Instance.ShowException(E, this);
            }
            finally
            {
                if (ctUpdateList != null)
                    ctUpdateList.Start();
            }
        }
        #endregion
        /// <summary>
        /// Turns the edited cell text back into a value the sub-parameter accepts, then writes and
        /// flushes it, raises SubParaValueChanged, marks the cell Modified and shows the value read
        /// back after Update. Any failure is shown through BService.
        /// </summary>
        private void c1FlexGrid1_AfterEdit(object sender, RowColEventArgs e)
        {
            Row row = c1FlexGrid1.Rows[e.Row];
            try
            {
                ISubPara para = (ISubPara)row.UserData;
                string OldValue = para.AsString;
                if (para.IsNumerical)
                {
                    string SubStr = "";
                    // The combo entry is stripped back to its name, which is the form AsString
                    // takes. Example: 'On(1)=enabled' is cut at '=' to 'On(1)' and then at the
                    // last '(' to 'On'. Text without '=' or '(' makes Substring throw, and the
                    // edit is reported as an exception.
                    if (para.IsList)
                    {
                        SubStr = ((string)row[ColName_Value]);
                        SubStr = SubStr.Substring(0, SubStr.IndexOf('='));
                        SubStr = SubStr.Substring(0, SubStr.LastIndexOf('('));
                        para.AsString = SubStr;
                    }
                    else
                    {
                        // Only the first token is kept, dropping anything after a space, tab or
                        // newline; '12.5 rpm' becomes '12.5'.
                        SubStr = ((string)row[ColName_Value]);
                        string[] SubStrs = SubStr.Split(new char[] { ' ', '\t', '\n' });
                        para.AsString = SubStrs[0];
                    }
                }
                else
                {
                    string SubStr = ((string)row[ColName_Value]);
                    // Text values have surrounding spaces trimmed before they are written.
                    SubStr = Tools.TrimStartAndEnd(SubStr, ' ');
                    para.AsString = SubStr;
                }
                para.Flush();

                if (SubParaValueChanged != null)
                    SubParaValueChanged(para, OldValue, para.AsString);
                SetRowStyle(row, Style_Modified);
                // SetEditMask runs again because it rebuilds the combo list and mask from the
                // parameter's current data.
                SetEditMask(row);
                // The cell is rewritten from the value read back after Update, not from the text
                // that was typed.
                para.Update();
                row[ColName_Value] = para.AsString;
            }
            catch (Exception E)
            {
                BService.Instance.ShowException(E, this);
            }
        }
        /// <summary>
        /// Names of cell styles looked up in c1FlexGrid1.Styles by SetRowStyle.
        /// </summary>
        private static readonly string Style_Modified = "Modified";
        private static readonly string Style_NotEditable = "NotEditable";
        private static readonly string Style_Editable = "Editable";

        /// <summary>
        /// Only the value cell of the row is restyled. It gets its own style on first use, so later
        /// changes do not touch a style shared with other cells, and the named style's settings are
        /// copied into it through its string form.
        /// </summary>
        private void SetRowStyle(Row row , string StyleName)
        {
            CellRange WriteCellRange = c1FlexGrid1.GetCellRange(row.Index,
                                                                c1FlexGrid1.Cols[ColName_Value].Index);
            if (WriteCellRange.Style == null)
                WriteCellRange.Style = WriteCellRange.StyleNew;
            WriteCellRange.Style.ParseString(c1FlexGrid1.Styles[StyleName].BuildString());
        }
        private string oldParameterValue;
        /// <summary>
        /// Keeps the cell text as it was before editing in oldParameterValue.
        /// </summary>
        private void c1FlexGrid1_BeforeEdit(object sender, RowColEventArgs e)
        {
            try
            {
                Row row = c1FlexGrid1.Rows[e.Row];
                oldParameterValue = (string)row[ColName_Value];
            }
            catch (Exception E) { BService.Instance.ShowException(E,this); }
        }

        private void c1FlexGrid1_BeforeScroll(object sender, RangeEventArgs e)
        {
        }

        /// <summary>
        /// Rows newly scrolled into view are resized to their content.
        /// </summary>
        private void c1FlexGrid1_AfterScroll(object sender, RangeEventArgs e)
        {
            try
            {
                this.AutoSizeGrid();
            }
            catch (Exception E) { BService.Instance.ShowException(E, this); }
        }

        /// <summary>
        /// Rows hidden by the search filter keep their state; only visible nodes are collapsed.
        /// </summary>
        public void CollapseAll()
        {
            foreach (Row iRow in c1FlexGrid1.Rows)
                if (iRow.IsNode && iRow.Visible)
                    iRow.Node.Collapsed = true;
        }
        /// <summary>
        /// Touches only visible nodes, like CollapseAll; filterSearchList calls it so that matches
        /// inside collapsed branches are shown.
        /// </summary>
        public void ExpandAll()
        {
            foreach (Row iRow in c1FlexGrid1.Rows)
                if (iRow.IsNode && iRow.Visible)
                    iRow.Node.Collapsed = false;
        }
        /// <summary>
        /// Matches by IdRootPath rather than by reference, so a different object with the same path
        /// also removes the row. Only the first matching row is removed. BeginInit/EndInit stop the
        /// timers meanwhile and re-collapse the tree afterwards.
        /// </summary>
        public void RemoveObject(IDmObject obj)
        {
            this.BeginInit();
            try
            {
                foreach (Row iRow in c1FlexGrid1.Rows)
                    if ((iRow.UserData != null) && (iRow.UserData is IDmObject))
                        if (obj.IdRootPath == (iRow.UserData as IDmObject).IdRootPath)
                        {
                            if (content != null)
                                content.Remove(iRow.UserData);
                            c1FlexGrid1.RemoveItem(iRow.Index);
                            break;
                        }
            }
            finally
            {
                this.EndInit();
            }
        }
        /// <summary>
        /// Compares against BService.Instance.GlobalUserLevel, not editLevel. Parameter rows whose
        /// WriteLevel is above that level are removed, and so are sub-parameter rows whose parent's
        /// WriteLevel is above it; group rows stay.
        /// </summary>
        public void RemoveNoneEditable()
        {
            this.BeginInit();
            try
            {
                Row appRow;
                // The scan restarts after each removal because removing from Rows during the
                // foreach would invalidate its enumerator; the loop ends when a full pass finds
                // nothing to remove.
                do
                {
                    appRow = null;
                    foreach (Row iRow in c1FlexGrid1.Rows)
                        if (iRow.UserData is IPara)
                        {
                            if ((iRow.UserData as IPara).WriteLevel <= BService.Instance.GlobalUserLevel)
                                continue;
                            appRow = iRow;
                            break;
                        }
                        else if ((iRow.UserData is ISubPara) && ((iRow.UserData as ISubPara).Parent as IPara).WriteLevel >BService.Instance.GlobalUserLevel)
                        {
                            appRow = iRow;
                            break;
                        }
                    if (appRow != null)
                    {
                        if (content != null)
                            content.Remove(appRow.UserData);
                        c1FlexGrid1.Rows.Remove(appRow);
                    }

                } while ( appRow != null );
            }
            finally
            {
                this.EndInit();
            }
        }

        /// <summary>
        /// Collapses every node nested below the node at index and stops at the next node at the
        /// same or a shallower level; plain rows are passed over. Example: a level-1 node at index
        /// 10, level-2 nodes at 11 and 13 and a level-1 node at 15; nodes 11 and 13 are collapsed
        /// and the scan stops at 15.
        /// </summary>
        private void CollapseStartAt(int index)
        {
            if (c1FlexGrid1.Rows[index].IsNode == false)
                return;
            int startLevel = c1FlexGrid1.Rows[index].Node.Level;
            for (int i = index + 1; i < c1FlexGrid1.Rows.Count; i++)
            {
                if (c1FlexGrid1.Rows[i].IsNode)
                    if (c1FlexGrid1.Rows[i].Node.Level > startLevel)
                        c1FlexGrid1.Rows[i].Node.Collapsed = true;
                if (c1FlexGrid1.Rows[i].IsNode)
                    if (c1FlexGrid1.Rows[i].Node.Level <= startLevel)
                        return;
            }
        }
        /// <summary>
        /// Returns the deepest expanded node between TopRow and BottomRow, ignoring expanded nodes
        /// inside a collapsed branch. highestCollapsed keeps the shallowest collapsed level seen so
        /// far; an expanded node counts only if it is no deeper than that, and then clears the
        /// limit. Example: a level-0 expanded node, then a level-1 collapsed node, then a level-2
        /// expanded node gives the level-0 node.
        /// </summary>
        private C1.Win.C1FlexGrid.Node getHighestVisibleNode()
        {
            Node highest = null;
            int highestCollapsed = int.MaxValue;
            for (int i = c1FlexGrid1.TopRow;
                ((i < c1FlexGrid1.Rows.Count) && (i <= c1FlexGrid1.BottomRow));
                i++)
                if (c1FlexGrid1.Rows[i].IsNode)
                    if (c1FlexGrid1.Rows[i].Node.Collapsed)
                    {
                        if (c1FlexGrid1.Rows[i].Node.Level < highestCollapsed)
                            highestCollapsed = c1FlexGrid1.Rows[i].Node.Level;
                    }
                    else if (c1FlexGrid1.Rows[i].Node.Level <= highestCollapsed)
                    {
                        highestCollapsed = int.MaxValue;
                        if ((highest == null) ||
                            (highest.Level < c1FlexGrid1.Rows[i].Node.Level))
                            highest = c1FlexGrid1.Rows[i].Node;
                    }
            return highest;
        }
        /// <summary>
        /// Widens the tree column to fit the deepest open level, in multiples of treeColSize; with
        /// no expanded node in view it falls back to one unit.
        /// </summary>
        private void SetTreeColSize()
        {
            Node highest = this.getHighestVisibleNode() ;
            if (highest == null)
            {
                c1FlexGrid1.Cols[0].Width = treeColSize;
                return;
            }
            // Example: a deepest expanded node at level 2 gives 3 units, and a level-0 node with
            // children gives 2. The returned node was expanded when it was chosen, so the second
            // increment applies to it.
            int multi = highest.Level;
            if ((highest.Level == 0) &&
                (highest.Children != 0))
                multi++;
            if (!highest.Collapsed)
                multi++;
            c1FlexGrid1.Cols[0].Width = treeColSize * multi;
        }

        /// <summary>
        /// Fires when a node is expanded as well as when it is collapsed. The tree column is
        /// resized either way, and on a collapse the nested nodes are collapsed too, so reopening a
        /// node shows one level at a time.
        /// </summary>
        private void c1FlexGrid1_AfterCollapse(object sender, RowColEventArgs e)
        {
            try
            {
                if ((e.Row < 0) || (e.Row >= c1FlexGrid1.Rows.Count))
                    return;
                if ((c1FlexGrid1.Rows[e.Row].UserData != null)&&(c1FlexGrid1.Rows[e.Row].IsNode))
                    this.SetTreeColSize();
                if (!c1FlexGrid1.Rows[e.Row].Node.Collapsed)
                    return;
                this.CollapseStartAt(e.Row);
            }
            catch (Exception E) { BService.Instance.ShowException(E, this); }
        }

        private void c1FlexGrid1_AfterResizeColumn(object sender, RowColEventArgs e)
        {
            this.AutoSizeGrid();
        }
        /// <summary>
        /// Only rows in the visible window are sized, keeping scrolling cheap; failures are
        /// ignored.
        /// </summary>
        private void AutoSizeGrid()
        {
            try
            {
                for (int i = c1FlexGrid1.TopRow; i <= c1FlexGrid1.BottomRow; i++)
                    c1FlexGrid1.AutoSizeRow(i);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Resizing the grid sizes all rows, not only the visible ones.
        /// </summary>
        private void c1FlexGrid1_Resize(object sender, EventArgs e)
        {
            c1FlexGrid1.AutoSizeRows();
        }

        /// <summary>
        /// Auto-update is off for the whole handler and returns to its earlier state in finally,
        /// even when rows may not be removed. Delete removes the selected sub-parameter rows only
        /// when CanRemoveRows is set, while group and parameter rows in the selection stay. The key
        /// is marked handled so the grid does not process it as well.
        /// </summary>
        private void c1FlexGrid1_KeyDown(object sender, KeyEventArgs e)
        {
            bool wasAutoUpdate = this.AutoUpdate;
            this.AutoUpdate = false;
            try
            {
                if (!CanRemoveRows)
                    return;
                if (e.KeyCode == Keys.Delete)
                {
                    this.BeginInit();
                    try
                    {
                        foreach (Row actRow in c1FlexGrid1.Rows.Selected)
                        {
                            if (actRow.UserData is ISubPara)
                                Clear(actRow.UserData as ISubPara);
                        }
                    }
                    finally
                    {
                        e.Handled = true;
                        this.EndInit();
                    }
                }
            }
            catch (Exception E)
            {
                BService.Instance.ShowException(E, this);
            }
            finally
            {
                this.AutoUpdate = wasAutoUpdate;
            }
        }

        #region Variablen Liste Laden und Speichern
        /// <summary>
        /// Writes one IdRootPath per sub-parameter row in grid order, including rows hidden by the
        /// search filter. The file is ASCII and replaces any existing file; group and parameter
        /// rows are not written. ReadSubParameterListFile reads this format back. Errors are shown,
        /// and the writer is closed in finally.
        /// </summary>
        public void SaveSubParameterListFile(string FileName)
        {
            TextWriter SW = null;
            try
            {
                SW = new StreamWriter(FileName, false, Encoding.ASCII);
                foreach (Row actRow in c1FlexGrid1.Rows)
                {
                    if ((actRow.UserData != null) && (actRow.UserData != null) &&
                         (actRow.UserData is ISubPara))
                    {
                        ISubPara SubPara = (ISubPara)actRow.UserData;
                        SW.WriteLine(SubPara.IdRootPath);
                    }
                }
            }
            catch (Exception E)
            {
                BService.Instance.ShowException(E, this); 
            }
            finally
            {
                if (SW != null) SW.Close();
            }
        }

        /// <summary>
        /// Reads one IdRootPath per line and adds the sub-parameter found at that path in the
        /// project; reading stops at the end of the file or at the first empty line. A path that
        /// resolves to anything but a sub-parameter yields null, which Add(IDmObject) ignores.
        /// Errors become warnings, and rows added before an error remain.
        /// </summary>
        public void ReadSubParameterListFile(System.String FileName)
        {
            System.IO.TextReader SR = null;
            try
            {
                SR = new StreamReader(FileName, System.Text.Encoding.ASCII);
                while (true)
                {
                    String line = SR.ReadLine();
                    if (line == null) break;
                    if (line == "") break;


                    ISubPara SubActPara = BService.Instance.Project.ChildAt(line) as ISubPara;
                    Add((IDmObject)SubActPara);
                }
            }
            catch (System.Exception E) { BService.Instance.MessageCollection.AddWarning(E); }
            finally
            {
                if (SR != null) SR.Close();
            }
        }

        #endregion
        #region Drag

        /// <summary>
        /// The selected row collection itself is put into the drag data; nothing is dragged without
        /// a selection.
        /// </summary>
        private void c1FlexGrid1_StartDrag(object sender, DragEventArgs e)
        {
            if (c1FlexGrid1.Rows.Selected.Count == 0) return;
            e.Data.SetData(c1FlexGrid1.Rows.Selected);
        }
        #endregion
        #endregion
        #region Filter by Search

        /// <summary>
        /// Setting the text refreshes the filter directly, in addition to the TextChanged handler.
        /// </summary>
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public string SearchText
        {
            get { return this.search_textBox.Text; }
            set {
                this.search_textBox.Text = value;
                filterSearchList();
            }
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public SearchType SearchFilter
        {
            // The combo index is mapped to SearchType by position. An index of -1, meaning nothing
            // is selected, gives a value outside the enum, which hasFilterContext treats as no
            // match.
            get {
                return (SearchType)Enum.ToObject(typeof(SearchType), 
                    search_comboBox.SelectedIndex);
            }
            set
            {
                search_comboBox.SelectedIndex = (int)value ;
                filterSearchList();
            }
        }
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool SearchVisible
        {
            get { return this.panel1.Visible ; }
            // Hiding clears the text first, while the panel is still visible, so filterSearchList
            // still runs and shows all parameter rows again before the panel disappears.
            set { 
                if (!value)
                    this.SearchText = "";
                panel1.Visible = value;
                search_textBox.Focus();
            }
        }

        /// <summary>
        /// Gates the Delete key in c1FlexGrid1_KeyDown; false until it is set.
        /// </summary>
        public bool CanRemoveRows
        {
            get { return canRemoveRows; }
            set { canRemoveRows = value; }
        }

        /// <summary>
        /// Number mode compares ids and uses the parent parameter's id for sub-parameter rows, so
        /// all sub-parameters of a matching parameter show. Text containing '-' is an inclusive
        /// range in either order: '200-100' matches ids 100 to 200. A range that does not split
        /// into two non-empty parts matches nothing, and non-numeric text throws from
        /// Convert.ToUInt32.
        /// </summary>
        private bool hasFilterContext(IDmObject obj , string context)
        {
            switch (SearchFilter)
            {
                case SearchType.Number:
                    uint Id = obj.Id;
                    if (obj is ISubPara)
                        Id = obj.Parent.Id;
                    if (context.Contains("-"))
                    {
                        string[] bothVals = context.Split(new char[] { '-' });
                        if (bothVals.Length != 2)
                            return false;
                        if (bothVals[0].Length < 1)
                            return false;
                        if (bothVals[1].Length < 1)
                            return false;
                        uint[] bounds = new uint[2];
                        bounds[0] = Convert.ToUInt32(bothVals[0]);
                        bounds[1] = Convert.ToUInt32(bothVals[1]);
                        uint min, max;
                        if (bounds[1] > bounds[0])
                        {
                            min = bounds[0];
                            max = bounds[1];
                        }
                        else
                        {
                            min = bounds[1];
                            max = bounds[0];
                        }
                        return (Id >= min) && (Id <= max);
                        
                    }
                    return Id == Convert.ToUInt32(context);
                // The text modes compare case-insensitively by lowering both sides and searching
                // for a substring.
                case SearchType.Name:
                    return obj.TextId.ToLower().Contains(context.ToLower());
                case SearchType.Description:
                    return obj.Introduction.ToLower().Contains(context.ToLower());
                case SearchType.Value:
                    if (!(obj is ISubPara))
                        return false;
                    return (obj as ISubPara).AsString.ToLower().Contains(context.ToLower());
                // AllText tries Introduction, then TextId, then the value, and checks the value
                // only for sub-parameters.
                case SearchType.AllText:
                    if (obj.Introduction.ToLower().Contains(context.ToLower()))
                        return true ;
                    if (obj.TextId.ToLower().Contains(context.ToLower()))
                        return true;
                    if (!(obj is ISubPara))
                        return false;
                    return (obj as ISubPara).AsString.ToLower().Contains(context.ToLower());
            }

            // A SearchType outside the enum matches nothing.
            return false;
        }

        /// <summary>
        /// Does nothing before construction ends or while the search panel is hidden. The work runs
        /// between BeginInit and EndInit, and the finally then expands all visible nodes so every
        /// match is on screen.
        /// </summary>
        private void filterSearchList()
        {
            if (!isInit)
                return;
            if (!SearchVisible)
                return;
            this.BeginInit();
            try
            {
                // An empty text shows every group, parameter and sub-parameter row again.
                if (SearchText == "")
                {
                    foreach (Row actRow in c1FlexGrid1.Rows)
                    {
                        if (actRow.UserData == null)
                            continue;
                        if ((actRow.UserData is ISubPara) ||
                            (actRow.UserData is IPara) ||
                            (actRow.UserData is IParaGroup))
                            actRow.Visible = true;

                    }
                    return;
                }

                foreach (Row actRow in c1FlexGrid1.Rows)
                {
                    // Row 0 is the header and is never hidden.
                    if (actRow.Index == 0)
                        continue;
                    // While a search text is set, rows without a parameter or sub-parameter are
                    // hidden, group rows included.
                    if ((actRow.UserData == null)||(!(actRow.UserData is ISubPara))&&
                        (!(actRow.UserData is IPara)))
                        actRow.Visible = false;
                    else
                        try
                        {
                            actRow.Visible = hasFilterContext((IDmObject)actRow.UserData, SearchText);
                            if (hasFilterContext((IDmObject)actRow.UserData, SearchText))
                                actRow.Visible = true;
                        }
                        catch (Exception)
                        {
                            // An exception, such as a non-numeric Number search, ends the pass;
                            // rows not yet reached keep their previous visibility.
                            return;
                        }
                }
                return;
            }
            finally
            {
                this.EndInit();
                this.ExpandAll();
            }

        }

        /// <summary>
        /// Typing or choosing another search type re-filters at once.
        /// </summary>
        private void search_textBox_TextChanged(object sender, EventArgs e)
        {
            this.filterSearchList();
        }

        private void search_comboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.filterSearchList();
        }
        #endregion
    }
}
