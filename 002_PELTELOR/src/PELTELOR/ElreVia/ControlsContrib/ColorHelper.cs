using System;
using System.Drawing;

namespace PELTELOR.ElreVia.ControlsContrib.Common
{
	/// <summary>Colour blending helpers.</summary>
	public static class ColorHelper
	{
		/// <summary>
		/// Blends <paramref name="front"/> over <paramref name="back"/>: alpha 255 gives the front
		/// colour, 0 the back colour.
		/// </summary>
		public static Color CalculateColor(Color front, Color back, int alpha)
		{
			alpha = Math.Max(0, Math.Min(255, alpha));
			int r = (front.R * alpha + back.R * (255 - alpha)) / 255;
			int g = (front.G * alpha + back.G * (255 - alpha)) / 255;
			int b = (front.B * alpha + back.B * (255 - alpha)) / 255;
			return Color.FromArgb(r, g, b);
		}

		/// <summary>The light selection colour: the highlight colour blended over the window colour.</summary>
		public static Color GetVSNetSelectionColor()
		{
			return CalculateColor(SystemColors.Highlight, SystemColors.Window, 70);
		}
	}
}
