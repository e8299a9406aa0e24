/*
 * Decides whether a property node is shown, based on the single category name set in
 * SortByCategory.
 */
namespace PELTELOR.ElreVia.Controls.Controls
{
   public class DefaultPropertyFilter : IPropertyFilter
   {
      public DefaultPropertyFilter()
      {}

      #region IPropertyFilter Members

      string _stCategory = "";
      public string SortByCategory
      {
         get
         {
            return _stCategory;
         }
         set
         {
            _stCategory = value;
         }
      }

      /// <summary>
      /// An empty filter shows every node. Otherwise the item's Category is split on '|', and the
      /// node is shown only if one segment equals the filter exactly, case included;
      /// "Layout|Colors" matches "Colors". Items without a category are hidden.
      /// </summary>
      public PropertyFilterType Filter(IPropertyNode node)
      {
         if (_stCategory == "")
         {
            return PropertyFilterType.SHOW;
         }
         else
         {
            if (string.IsNullOrEmpty(node.PropertyItem.Category))
            {
               return PropertyFilterType.HIDE;
            }
            else
            {
               string[] categories = node.PropertyItem.Category.Split('|');
               foreach (string stCategory in categories)
               {
                  if (stCategory.Equals(_stCategory))
                  {
                     return PropertyFilterType.SHOW;
                  }
               }
               return PropertyFilterType.HIDE;
            }
         }
      }

      #endregion
   }
   
}
