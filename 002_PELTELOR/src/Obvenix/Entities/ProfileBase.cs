/*
 * Base of every settings object that SmartForm binds: SmartForm reflects over a profile's public
 * properties and labels the shared fields with the profile's Name.
 */
namespace Obvenix.Entities
{
    public abstract class ProfileBase
    {
        /// <summary>
        /// 配置名称。
        /// </summary>
        public string Name { get; set; }
    }
}
