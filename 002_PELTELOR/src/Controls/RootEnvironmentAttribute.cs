/*
 * Root of the environment attribute tree: it holds child EnvironmentAttributes keyed by
 * EnvironmentKey_c and passes each of the four transfer calls on to every child in the
 * dictionary's enumeration order. Children are added through AddChild, which refuses duplicate
 * keys, and can be found by property path with a linear scan.
 */
using System;
using System.Collections.Generic;

namespace Controls {
public class RootEnvironmentAttribute : EnvironmentAttribute {

    /// <summary>
    /// The root has no packet type and uses the fixed property path Root.
    /// </summary>
    public RootEnvironmentAttribute() : base(null, "Root") {}

    #region InheritedMethods
	public override void TransferDataToEnvironment()
	{
      foreach (EnvironmentAttribute attr in EnvironmentAttributes.Values) {
          attr.TransferDataToEnvironment();
      }
	}

	public override void TransferDataFromEnvironment()
	{
      foreach (EnvironmentAttribute attr in EnvironmentAttributes.Values) {
          attr.TransferDataFromEnvironment();
      }
	}

    public override void TransferDataToRegistry() {
        foreach (EnvironmentAttribute attr in EnvironmentAttributes.Values) {
            attr.TransferDataToRegistry();
        }
    }

    public override void TransferDataFromRegistry() {
        foreach (EnvironmentAttribute attr in EnvironmentAttributes.Values) {
            attr.TransferDataFromRegistry();
        }
    }
    #endregion InheritedMethods
    
    public void AddChild(EnvironmentAttribute attr)
   {
      EnvironmentKey_c tempKey = attr.EnvironmentKey;
      // A key already present throws, so each key maps to one attribute; key equality is whatever
      // EnvironmentKey_c defines.
      if (!m_environmentAttributes.ContainsKey(tempKey))
      {
         m_environmentAttributes[tempKey] = attr;
      }
      else
      {
         throw new System.ApplicationException(string.Format("Environment key {0} is already defined.", tempKey.PropertyPath));
      }
   }

   public class EnvironmentAttributeDictionary_c : Dictionary<EnvironmentKey_c, EnvironmentAttribute>{
       /// <summary>
       /// Starts with room for eight entries and grows as children are added.
       /// </summary>
       public EnvironmentAttributeDictionary_c() : base(8){ }
   }


   public EnvironmentAttributeDictionary_c EnvironmentAttributes {
      get { return m_environmentAttributes; }
   }

  /// <summary>
  /// Returns the first child whose key has the given property path, or null when none matches; if
  /// several match, enumeration order decides.
  /// </summary>
  public EnvironmentAttribute getEnvAttributeFromProperty(String propertyPath)
   {
       foreach( EnvironmentAttribute attr in EnvironmentAttributes.Values)
       {
           if( attr.EnvironmentKey.PropertyPath == propertyPath)
           {
               return attr;  
           }
       }
       return null;
   }

   
  EnvironmentAttributeDictionary_c m_environmentAttributes = new EnvironmentAttributeDictionary_c();
}

} // namespace
