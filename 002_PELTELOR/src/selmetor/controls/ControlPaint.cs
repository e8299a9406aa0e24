/*
 * Recolours images by swapping each pixel's hue. The pixel keeps its saturation, brightness and
 * alpha. GetImage walks every pixel of a copy and passes it to GetNewColor. GetNewColor clamps the
 * hue and calls ConvertHSBToRGB, then scales the fractional result to 0–255.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace selmetor.controls.util
{
	using Imaging = System.Drawing.Imaging;
	using Math = System.Math;
	using System;
	/// <summary>
	/// 提供一些图像处理的方法
	/// </summary>
	public class ControlPaint 
	{
		public static void SetImageAlpha(Image img , int alpha)
		{
			Bitmap bitmap = new Bitmap(img);
			bitmap.Dispose();
		}

		/// <summary>
		/// 返回按指定色调重新着色的图像
		/// </summary>
		public static Bitmap GetImage(Image img , int hue)
		{
			// Changes are made on a copy, so the caller's image stays untouched. GetPixel and
			// SetPixel are called once per pixel, so the cost grows with width times height.
			Bitmap bitmap = new Bitmap(img);
			for(int x = 0 ; x < bitmap.Width ; x++)
			{
				for(int y = 0 ; y < bitmap.Height ; y++)
				{
					Color color = bitmap.GetPixel(x,y);
					bitmap.SetPixel(x , y , GetNewColor(color , hue));
				}
			}
			return bitmap;
		}

		public static Color GetNewColor(Color c , int hue)
		{
			float r , g , b;
			// A hue of 400 becomes 360, and ConvertHSBToRGB treats 360 as 0, which is red.
			if(hue > 360) hue = 360;
			else if(hue < 0) hue = 0;
			float max = Math.Max(c.R , Math.Max(c.G , c.B)) / 255.0F;
			float min = Math.Min(c.R , Math.Min(c.G , c.B)) / 255.0F;
			ConvertHSBToRGB(hue , max == 0 ? 0 : (max - min) / max , max , out r , out g , out b);
			
			// The conversion returns channels from 0 to 1, and the cast truncates them. A channel
			// of 0.5 becomes 127.5 and then 127.
			r *= 255.0F;
			g *= 255.0F;
			b *= 255.0F;
			
			return Color.FromArgb(c.A , (int)r , (int)g , (int)b);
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
				// 360 and 0 are the same hue, so the wrap keeps 360 in sector 0 and out of the
				// default branch.
				if (h == 360f)
				{
					tmpH= 0f;				
				}
				tmpH /= 60.0f;
				// The sector i runs from 0 to 5 and f is the position inside it. For h=90, s=1,
				// v=1 this gives i=1 and f=0.5, so r=0.5, g=1, b=0. Negative hues or hues above
				// 360 fall into default and come out black.
				int i = (int) Math.Floor(tmpH);
				float f = tmpH - i;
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
