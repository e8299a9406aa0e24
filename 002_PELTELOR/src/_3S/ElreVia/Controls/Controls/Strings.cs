/*
 * Loads a string resource by id through ResourceHelper, keyed to this type.
 */
using System.Resources;
using PELTELOR.ElreVia.UtilitiesContrib;

namespace PELTELOR.ElreVia.Controls.Controls
{
	internal abstract class Strings
	{
        public static string GetString(string id)
        {
            return ResourceHelper.LoadString(typeof(Strings), id);
        }
	}
}
