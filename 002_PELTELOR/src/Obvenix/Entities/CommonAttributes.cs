/*
 * Fields that every profile shares: SmartForm gathers them from all profiles into one Smart* box
 * per TabIndex on the first page.
 */
namespace Obvenix.Entities
{
    /// <summary>
    /// 公共字段特性的标记。
    /// </summary>
    public interface ICommonAttribute
    {
    }

    public class AdminNameAttribute : TextAttribute, ICommonAttribute
    {
    }

    public class AdminEmailAttribute : TextAttribute, ICommonAttribute
    {
    }

    public class SiteNameAttribute : TextAttribute, ICommonAttribute
    {
    }

    public class AdminPasswordAttribute : PasswordAttribute, ICommonAttribute
    {
    }
}
