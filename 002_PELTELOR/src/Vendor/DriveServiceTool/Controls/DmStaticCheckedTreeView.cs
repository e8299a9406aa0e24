/*
 * Shows managed objects in a checkbox tree, adds each object already checked, and pushes every
 * check change from a node down to all its descendants. The Add methods hide the base ones and
 * check the new node and its subtree after the base has built it. The GetAllByCheckedStatus
 * overloads find a start node, walk it and its descendants in pre-order into a shared list field,
 * and can then keep only objects implementing a given interface.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Vendor.DriveServiceTool.Interfaces;

namespace Vendor.DriveServiceTool.Controls
{
    public class DmStaticCheckedTreeView : DmStaticTreeView
    {
        /// <summary>
        /// Reset by each GetAllByCheckedStatus(TreeNode, bool) call and filled by the recursive
        /// helper; being one field, a nested collection on the same control would overwrite it.
        /// </summary>
        private ArrayList checkedResult; // array list of allByCheckType results

        /// <summary>Create a DmStaticCheckedTreeView</summary>
        public DmStaticCheckedTreeView()
            : base()
        {
            // Every constructor enables checkboxes and hooks AfterCheck itself, so a new
            // constructor must repeat both steps.
            this.treeView1.CheckBoxes = true;
            this.treeView1.AfterCheck += this.treeView1_AfterCheck;
        }

        private void treeView1_AfterCheck( object sender, TreeViewEventArgs e )
        {
            // Only direct children are set here, but each assignment raises AfterCheck for that
            // child, so the value spreads through the whole subtree; unchecking a root with
            // children A and B and grandchild A1 unchecks A, A1 and B.
            foreach ( TreeNode n in e.Node.Nodes )
            {
                n.Checked = e.Node.Checked;
            }
        }

        /// <summary>Create a DmStaticCheckedTreeView</summary>
        public DmStaticCheckedTreeView( IDmObject root ) : base( root )
        {
            this.treeView1.CheckBoxes = true;
            this.treeView1.AfterCheck += this.treeView1_AfterCheck;
        }
        /// <summary>Create a DmStaticCheckedTreeView</summary>
        public DmStaticCheckedTreeView( IDmObject root, uint level )
            : base( root, level )
        {
            this.treeView1.CheckBoxes = true;
            this.treeView1.AfterCheck += this.treeView1_AfterCheck;
        }
        /// <summary>
        /// Add one IDmObject to the TreeView while automatically checking it
        /// </summary>
        /// <param name="obj">IDmObject to add to the tree</param>
        /// <returns>The TreeNode, so you can add sub nodes to it using the normal 
        /// TreeView functions</returns>
        public new TreeNode Add( IDmObject obj )
        {
            // Because these methods use new rather than override, a caller holding the control as
            // DmStaticTreeView gets the base Add and the node is not checked.
            TreeNode node = base.Add( obj );
            SetAllCheckedStatus( node, true );
            return node;
        }

        /// <summary>
        /// Add one IDmObject to the TreeView while automatically checking it
        /// </summary>
        /// <param name="obj">IDmObject to add to the tree</param>
        /// <returns>The TreeNode, so you can add sub nodes to it using the normal 
        /// TreeView functions</returns>
        public new TreeNode AddBranch( IDmObject obj )
        {
            TreeNode node = base.AddBranch( obj );
            SetAllCheckedStatus( node, true );
            return node;
        }

        /// <summary>
        /// Add one IDmObject to the TreeView while automatically checking it
        /// </summary>
        /// <param name="obj">IDmObject to add to the tree</param>
        /// <param name="nodeParent">Parent node where the IDmObject is to be
        /// added</param>
        /// <returns>The TreeNode, so you can add sub nodes to it using the normal 
        /// TreeView functions</returns>
        public new TreeNode Add( IDmObject obj, ObjectNode nodeParent )
        {
            TreeNode node = base.Add( obj, nodeParent );
            SetAllCheckedStatus( node, true );
            return node;
        }

        private void SetAllCheckedStatus( TreeNode node, bool status )
        {
            // Recurses depth-first over the whole subtree, so a node added with existing children
            // ends up fully checked.
            node.Checked = status;
            foreach ( TreeNode n in node.Nodes )
            {
                SetAllCheckedStatus( n, status );
            }
        }

        /// <summary>
        /// Returns an IDmObject array of all the check nodes below the IDmObject node specified
        /// </summary>
        /// <param name="obj">Starting position</param>
        /// <returns>IDmObject array</returns>
        public IDmObject[] GetAllByCheckedStatus( IDmObject obj, bool status )
        {
            TreeNode node = this.SearchNodeOf( obj );
            if ( node != null )
            {
                // start at the node level, and get me all checkboxes below it
                return this.GetAllByCheckedStatus( node, status );
            }

            // When SearchNodeOf returns null, an empty array is returned rather than null, so
            // callers can iterate without a check.
            return new IDmObject[ 0 ];
        }

        /// <summary>
        /// Returns an IDmObject array of all the check nodes of a certain type below the IDmObject node specified
        /// </summary>
        /// <param name="obj">Starting position</param>
        /// <returns>IDmObject array</returns>
        public IDmObject[] GetAllByCheckedStatus( IDmObject obj, bool status, Type type )
        {
            TreeNode node = this.SearchNodeOf( obj );

            if ( node != null )
            {
                // start at the node level, and get me all checkboxes below it

                return this.GetAllByCheckedStatus( node, status, type );
            }

            return new IDmObject[ 0 ];
        }

        /// <summary>
        /// Returns an IDmObject array of all the check nodes of a certain type below the IDmObject node of the TreeNode specified
        /// </summary>
        /// <param name="node">Starting position</param>
        /// <param name="status">the status we are looking for</param>
        /// <param name="type">the type we are looking for</param>
        /// <returns>IDmObject array</returns>
        public IDmObject[] GetAllByCheckedStatus( TreeNode node, bool status, Type type )
        {
            IDmObject[] objs = GetAllByCheckedStatus( node, status );
            ArrayList ofType = new ArrayList( objs.Length );

            foreach ( IDmObject it in objs )
            {
                // An exception while testing one element, such as a null entry, drops only that
                // element instead of aborting the filter.
                try
                {
                    // GetInterface looks the type up by its full name and the result is compared
                    // with type, so only an interface the object implements matches; passing a
                    // class type finds nothing and yields an empty array.
                    if ( it.GetType().GetInterface( type.ToString() ) == type )
                    {
                        ofType.Add( it );
                    }
                }
                catch ( Exception ) { }
            }

            return (IDmObject[])ofType.ToArray( typeof( IDmObject ) );
        }

        /// <summary>
        /// Returns an IDmObject array of all the check nodes below the node specified
        /// </summary>
        /// <param name="node">Starting position</param>
        /// <param name="status">check status</param>
        /// <returns>IDmObject array</returns>
        public IDmObject[] GetAllByCheckedStatus( TreeNode node, bool status )
        {
            // A fresh list each call keeps results from an earlier search from carrying over.
            checkedResult = new ArrayList();
            getAllByCheckedStatus( node, status );
            return (IDmObject[])checkedResult.ToArray( typeof( IDmObject ) );
        }

        private void getAllByCheckedStatus( TreeNode node, bool status )
        {
            // start at the node level, and get me all checkboxes below it

            if ( node.Checked == status )
            {
                // The start node itself is included when it matches, and results come in
                // pre-order; a checked root with checked child A and unchecked child B returns
                // root then A for true, and only B for false. Every matching node must be an
                // ObjectNode, or the as-cast yields null and reading DmObject throws.
                checkedResult.Add( ( node as ObjectNode ).DmObject ); 
            }

            // Children are visited even when the parent does not match, so a checked node under an
            // unchecked parent is still found.
            foreach ( TreeNode n in node.Nodes )
            {
                getAllByCheckedStatus( n, status );
            }
        }
    }
}
