using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Resources;

namespace PELTELOR.ElreVia.UtilitiesContrib
{
	/// <summary>Loads images and strings embedded in an assembly.</summary>
	public static class ResourceHelper
	{
		private static readonly Dictionary<Type, ResourceManager> s_managers = new Dictionary<Type, ResourceManager>();

		/// <summary>
		/// Loads the image embedded under <paramref name="name"/> in the assembly of <paramref name="type"/>.
		/// </summary>
		public static Bitmap LoadBitmap(Type type, string name)
		{
			Stream stream = type.Assembly.GetManifestResourceStream(name);
			if (stream == null)
				throw new ArgumentException("No embedded image " + name, "name");
			using (stream)
			using (Image image = Image.FromStream(stream))
				return new Bitmap(image);
		}

		/// <summary>
		/// Loads an embedded image and makes the colour of the pixel at
		/// <paramref name="transparentPixel"/> transparent.
		/// </summary>
		public static Bitmap LoadBitmap(Type type, string name, Point transparentPixel)
		{
			Bitmap bitmap = LoadBitmap(type, name);
			bitmap.MakeTransparent(bitmap.GetPixel(transparentPixel.X, transparentPixel.Y));
			return bitmap;
		}

		/// <summary>
		/// Loads the string <paramref name="id"/> of the resource table named like <paramref name="type"/>.
		/// </summary>
		public static string LoadString(Type type, string id)
		{
			ResourceManager manager;
			lock (s_managers)
			{
				if (!s_managers.TryGetValue(type, out manager))
				{
					manager = new ResourceManager(type.FullName, type.Assembly);
					s_managers.Add(type, manager);
				}
			}
			return manager.GetString(id);
		}
	}
}
