using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Serialization;

namespace Controls
{
  /// <summary>
  /// Base for nodes that move values between the bound data, the environment and the registry, each
  /// addressed through its own environment key.
  /// </summary>
  public abstract class EnvironmentAttribute : UiAttribute
  {
    #region data members
    EnvironmentKey_c m_eKey;
    #endregion //data members
    #region abstract methods
    /// <summary>
    /// merges bindingNode data to environment
    /// </summary>
    public abstract void TransferDataToEnvironment();
    /// <summary>
    /// merges attribute data from environment
    /// </summary>
    public abstract void TransferDataFromEnvironment();
    /// <summary>
    /// merges each bindingNode data to environment file with respect to environment key
    /// </summary>
    public abstract void TransferDataToRegistry();
    /// <summary>
    /// merge each bindingNode data from registry with resepect to environement key
    /// </summary>
    public abstract void TransferDataFromRegistry();
    #endregion //abstract methods
    #region constructors
    
    /// <summary>
    /// EnvironmentAttribute constructor
    /// </summary>
    public EnvironmentAttribute(Type dataPacketType, string propertyPath) 
    {
      // The key is fixed at construction and exposed read-only, so a node's location cannot change
      // afterwards.
      m_eKey = new EnvironmentKey_c(dataPacketType, propertyPath);
    }
    #endregion //constructors
    #region methods

    /// <summary>
    ///  Build data node tree 
    /// </summary>
    public void BuildEnvironmentMap(RootEnvironmentAttribute root)
    {
      // Registers this node under the given root; calling it twice passes the node to AddChild
      // twice.
      root.AddChild(this);
    }

    #endregion //methods
    #region properties
    /// <summary>
    /// EnvironmentKey
    /// </summary>
    public EnvironmentKey_c EnvironmentKey
    {
      get
      { return m_eKey; }
    }

    #endregion //properties
  }
}
