using System.Resources;
using _3S.ElreVia.UtilitiesContrib;

namespace _3S.ElreVia.Controls.Controls
{
	internal abstract class Strings
	{
        public static string GetString(string id)
        {
            return ResourceHelper.LoadString(typeof(Strings), id);
        }
	}
}
