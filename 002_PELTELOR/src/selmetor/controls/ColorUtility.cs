/*
 * Converts hue, saturation and brightness to RGB with the same steps as
 * ControlPaint.ConvertHSBToRGB. Hue is in degrees and the other inputs are fractions. Outputs are
 * fractions from 0 to 1, which callers scale themselves.
 */
using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Math = System.Math;

namespace selmetor.controls.util
{
	public class ColorUtility
	{
		public ColorUtility()
		{
		}

		public static void ConvertHSBToRGB(float h, float s, float v, out float r, out float g, out float b)
		{
			if (s == 0.0f) 
			{
				r= v;
				g= v;
				b= v;
			}
			else 
			{
				float tmpH= h;
				if (h == 360f)
				{
					tmpH= 0f;				
				}
				tmpH /= 60.0f;
				int i = (int) Math.Floor(tmpH);
				float f = tmpH - i;
				// tmpV1 is the lowest channel. tmpV2 falls and tmpV3 rises as f moves through the
				// sector. For h=200, s=0.5, v=0.8 this gives sector 3 and f≈0.33, so r=0.4,
				// g≈0.67, b=0.8.
				float tmpV1 = v * (1 - s);
				float tmpV2 = v * (1 - s * f);
				float tmpV3 = v * (1 - s * (1 - f));
				switch(i) 
				{
					case 0:
						r = v;
						g = tmpV3;
						b = tmpV1;
						break;
					case 1:
						r = tmpV2;
						g = v;
						b = tmpV1;
						break;
					case 2:
						r = tmpV1;
						g = v;
						b = tmpV3;
						break;
					case 3:
						r = tmpV1;
						g = tmpV2;
						b = v;
						break;
					case 4:
						r = tmpV3;
						g = tmpV1;
						b = v;
						break;
					case 5:
						r = v;
						g = tmpV1;
						b = tmpV2;
						break;
					default:
						r = 0f;
						g = 0f;
						b = 0f;
						break;
				} 
			}
		}

	}
}
