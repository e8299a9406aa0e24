/*
 * Saves and restores which nodes of a tree-table view are expanded, identifying each node by its
 * label path joined with "/". GetExpandedNodes walks the model from its sentinel, builds a tree of
 * ExpandedModelNodeDescription for the expanded nodes and flattens it into path strings.
 * CreateExpandedModelNodeDescriptionInstances turns such strings back into a tree, and ExpandNodes
 * flattens that tree into a path set and expands each model node whose path is in the set. Labels,
 * not positions, decide which nodes match, and only nodes implementing
 * IExpansionPreservableTreeTableNode take part.
 */
using PELTELOR.ElreVia.Controls.Common;
using PELTELOR.ElreVia.Utilities;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace PELTELOR.ElreVia.Controls.Controls.Utilities
{
  /// <summary>
  /// Describes one expanded node by its label and depth, with its children kept in order. The child
  /// list is created only when the first child is added.
  /// </summary>
  [DebuggerDisplay("{NodeLabel} (Level: {Level})")]
  public sealed class ExpandedModelNodeDescription
  {
    #region members

    private string _stNodeLabel;
    private List<ExpandedModelNodeDescription> _lstChildNodes;

    #endregion

    #region ctor

    public ExpandedModelNodeDescription(string stNodeLabel, int iLevel = 0)
    {
      _stNodeLabel = stNodeLabel;
      this.Level = iLevel;
    }

    #endregion

    #region methods

    public void AddChild(ExpandedModelNodeDescription childNode)
    {
      if (null == _lstChildNodes)
      {
        _lstChildNodes = new List<ExpandedModelNodeDescription>();
      }

      _lstChildNodes.Add(childNode);
    }

    #endregion

    #region properties

    public string NodeLabel
    {
      get { return _stNodeLabel; }
    }

    public int Level
    {
      get; private set;
    }

    public int ChildCount
    {
      // Returns zero when no child was ever added.
      get { return (null == _lstChildNodes == true) ? 0 : _lstChildNodes.Count; }
    }

    public bool HasChildren
    {
      get { return 0 < this.ChildCount; }
    }
    #endregion

    /// <summary>
    /// Returns null for an index outside 0..ChildCount-1 instead of throwing.
    /// </summary>
    public ExpandedModelNodeDescription GetChild(int iWhichChild)
    {
      ExpandedModelNodeDescription emndRetval = null;

      if (0 <= iWhichChild && iWhichChild < this.ChildCount)
      {
        emndRetval = _lstChildNodes[iWhichChild];
      }

      return emndRetval;
    }
  }

  public sealed class NodeExpansionHelper
  {
    #region relations

    /// <summary>
    /// Declared before the const it uses, which works because a const is fixed at compile time.
    /// </summary>
    private readonly static string[] PATH_DELIMITER_FOR_SPLIT = new string[] { PATH_DELIMITER };

    #endregion

    #region members

    private const string PATH_DELIMITER = "/";

    #endregion

    #region ctor

    private NodeExpansionHelper()
    {
    }

    #endregion

    #region properties

    /// <summary>
    /// Single shared instance; the helper keeps no state between calls.
    /// </summary>
    public static NodeExpansionHelper Instance { get; } = new NodeExpansionHelper();

    #endregion

    #region methods

    public System.Collections.Generic.IEnumerable<string> GetExpandedNodes(TreeTableView ttv)
    {
      AbstractTreeTableModel model = ttv.Model as AbstractTreeTableModel;

      // Only models derived from AbstractTreeTableModel are handled; any other model yields null
      // rather than an empty set.
      if (model == null)
        return null;

      List<ExpandedModelNodeDescription> lstExpandedNodes = new List<ExpandedModelNodeDescription>();

      if (ttv != null)
      {
        for (int iRootNode = 0, iCount = model.Sentinel.ChildCount; iRootNode < iCount; iRootNode++)
        {
          ITreeTableNode currNode = model.Sentinel.GetChild(iRootNode);
          TreeTableViewNode ttvNode = ttv.GetViewNode(currNode);

          //a node that hasn't been opened yet won't have a TreeTableViewNode instance
          IExpansionPreservableTreeTableNode eptNode = currNode as IExpansionPreservableTreeTableNode;
          // A top-level node is recorded only if it has a view node, supports expansion
          // preservation, is Ready and is expanded. Its subtree is then scanned for expanded
          // descendants.
          if ((null != ttvNode) && (null != eptNode) && (eptNode.Ready) && (ttvNode.Expanded))
          {
            ExpandedModelNodeDescription emndNode = new ExpandedModelNodeDescription(eptNode.NodeLabel, 0);
            lstExpandedNodes.Add(emndNode);
            CollectExpandedChildNodes(ttv, currNode, emndNode);
          }
        }
      }

      // Returns the paths as a set. For example, expanded A with expanded child B gives "A" and
      // "A/B", and equal labels under one parent merge into a single path.
      return CreateExpandedNodesPathsHashSet(lstExpandedNodes);
    }

    public ICollection<ExpandedModelNodeDescription> CreateExpandedModelNodeDescriptionInstances(IEnumerable<string> nodeDescriptions)
    {
      List<ExpandedModelNodeDescription> lstResult = new List<ExpandedModelNodeDescription>();

      Stack<ExpandedModelNodeDescription> pathProcessing = new Stack<ExpandedModelNodeDescription>();

      foreach (string stDescription in nodeDescriptions)
      {
        if (!string.IsNullOrEmpty(stDescription))
        {
          // Empty segments are dropped, so "A//B" and "/A/B" both count as two levels, and a label
          // containing "/" would split into extra levels.
          var parts = stDescription.Split(PATH_DELIMITER_FOR_SPLIT, StringSplitOptions.RemoveEmptyEntries);

          // Depth is the segment count minus one and only the last segment becomes the label. The
          // parent is found by position in the input, not by matching the earlier segments.
          int iLevel = parts.Length - 1;
          ExpandedModelNodeDescription emndNode = new ExpandedModelNodeDescription(parts[iLevel], iLevel);

          // Pops entries at the same or a deeper level so that the stack top is the nearest
          // preceding shallower node. For example, "A", "A/B", "A/B/C", "D" gives A holding B
          // holding C, then D as a second root.
          while (0 < pathProcessing.Count && iLevel <= pathProcessing.Peek().Level)
          {
            pathProcessing.Pop();
          }

          if (iLevel == 0)
          {
            lstResult.Add(emndNode);
          }
          else
          {
            // A nested path must come after some shallower path; if the stack is empty here, Peek
            // throws InvalidOperationException.
            pathProcessing.Peek().AddChild(emndNode);
          }

          pathProcessing.Push(emndNode);
        }
      }

      return lstResult;
    }

    public void ExpandNodes(TreeTableView ttv, ICollection<ExpandedModelNodeDescription> rootNodesToExpand)
    {
      AbstractTreeTableModel model = ttv.Model as AbstractTreeTableModel;

      if (ttv != null && rootNodesToExpand != null && model != null)
      {
        // Flattening to paths lets each model node be matched by a set lookup during the walk.
        LHashSet<string> hsNodePathsToExpand = CreateExpandedNodesPathsHashSet(rootNodesToExpand);
        try
        {
          // Updates and layout are held back during the expansion and are always resumed in the
          // finally block, even if expanding throws.
          ttv.BeginUpdate();
          ttv.SuspendLayout();
          for (int iRootNode = 0, iCount = model.Sentinel.ChildCount; iRootNode < iCount; iRootNode++)
          {
            ITreeTableNode currNode = model.Sentinel.GetChild(iRootNode);
            ExpandNodes(ttv, hsNodePathsToExpand, currNode, string.Empty);
          }
        }
        finally
        {
          ttv.ResumeLayout();
          ttv.EndUpdate();
        }
      }
    }

    #endregion

    #region service methods

    private LHashSet<string> CreateExpandedNodesPathsHashSet(ICollection<ExpandedModelNodeDescription> nodeDescriptions)
    {
      LHashSet<string> hsNodePathsToExpand = new LHashSet<string>();

      foreach (ExpandedModelNodeDescription rootNode in nodeDescriptions)
      {
        CollectExpandedNodesPaths(hsNodePathsToExpand, rootNode, string.Empty);
      }
      return hsNodePathsToExpand;
    }

    private void CollectExpandedChildNodes(TreeTableView ttv, ITreeTableNode rootNode, ExpandedModelNodeDescription expandedRootNode)
    {
      if (0 < rootNode.ChildCount)
      {
        for (int iChild = 0; iChild < rootNode.ChildCount; iChild++)
        {
          ITreeTableNode childNode = rootNode.GetChild(iChild);
          TreeTableViewNode ttvNode = ttv.GetViewNode(childNode);

          //a node that hasn't been opened yet won't have a TreeTableViewNode instance
          IExpansionPreservableTreeTableNode eptNode = childNode as IExpansionPreservableTreeTableNode;

          // Collapsed children are not descended into, so an expanded node under a collapsed one
          // is not recorded.
          if ((null != ttvNode) && (null != eptNode) && (ttvNode.Expanded))
          {
            ExpandedModelNodeDescription emndNode = new ExpandedModelNodeDescription(eptNode.NodeLabel, 0);

            expandedRootNode.AddChild(emndNode);

            CollectExpandedChildNodes(ttv, childNode, emndNode);
          }
        }
      }
    }

    /// <summary>
    /// Joins with the delimiter, so "A" and "B" give "A/B", while an empty prefix gives the label
    /// alone.
    /// </summary>
    private static string BuildPath(string stPathPrefix, string stLeafNodeLabel)
    {
      if (string.IsNullOrEmpty(stPathPrefix))
        return stLeafNodeLabel;
      else
        return string.Format("{0}{1}{2}", stPathPrefix, PATH_DELIMITER, stLeafNodeLabel);
    }

    private void CollectExpandedNodesPaths(LHashSet<string> hsNodePathsToExpand, ExpandedModelNodeDescription expandedNode, string stPathPrefix)
    {
      string stCompletePath = null;
      if (!string.IsNullOrEmpty(stPathPrefix))
        stCompletePath = BuildPath(stPathPrefix, expandedNode.NodeLabel);
      else
        stCompletePath = expandedNode.NodeLabel;

      // Each node's full path is added before its children's paths, so every ancestor is in the
      // set along with its descendants.
      hsNodePathsToExpand.Add(stCompletePath);

      stPathPrefix = BuildPath(stPathPrefix, expandedNode.NodeLabel);

      for (int iChild = 0; iChild < expandedNode.ChildCount; iChild++)
      {
        var emndNode = expandedNode.GetChild(iChild);

        if (null != emndNode)
        {
          this.CollectExpandedNodesPaths(hsNodePathsToExpand, emndNode, stPathPrefix);
        }
      }
    }

    private void ExpandNodes(TreeTableView ttv, LHashSet<string> hsNodePathsToExpand, ITreeTableNode node, string stPathPrefix)
    {
      //node's model label
      IExpansionPreservableTreeTableNode eptNode = node as IExpansionPreservableTreeTableNode;
      // Nodes without expansion data, or not yet Ready, stop the walk, so none of their
      // descendants are expanded.
      if ((null == eptNode) || (!eptNode.Ready))
        return;

      string stCompletePath = null;
      string stNodeLabel = eptNode.NodeLabel;

      if (string.IsNullOrEmpty(stPathPrefix))
        stCompletePath = stNodeLabel;
      else
        stCompletePath = BuildPath(stPathPrefix, stNodeLabel);

      // Only nodes whose full path was saved are expanded and searched further, so a saved "A/B"
      // has no effect unless "A" is also in the set.
      if (hsNodePathsToExpand.Contains(stCompletePath))
      {
        // A node without a view node is not expanded, but its children are still visited.
        var ttvNode = ttv.GetViewNode(node);
        if (ttvNode != null)
          ttvNode.Expand();

        stPathPrefix = BuildPath(stPathPrefix, stNodeLabel);

        // Children are visited only after the parent has been expanded. This matters because
        // unopened nodes have no view node for GetViewNode to return.
        for (int iChild = 0; iChild < node.ChildCount; iChild++)
        {
          ITreeTableNode childNode = node.GetChild(iChild);
          if (null != childNode)
          {
            this.ExpandNodes(ttv, hsNodePathsToExpand, childNode, stPathPrefix);
          }
        }
      }
    }

    #endregion
  }
}
