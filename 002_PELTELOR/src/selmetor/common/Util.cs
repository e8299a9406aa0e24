/*
 * Packs and unpacks 16-bit word pairs for Windows message parameters and recolors images by hue.
 * GetImage applies GetNewColor to every pixel, and GetNewColor keeps each pixel's saturation,
 * brightness and alpha while replacing its hue through ConvertHSBToRGB.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace selmetor.common
{
	public class Util
	{
		public Util()
		{
		}
		public static IntPtr  MAKELPARAM(int low, int high) 
		{ 
			// Low word in bits 0-15, high word in bits 16-31, e.g. low=10 and high=20 give
			// 20*65536+10 = 1310730.
			int result=(high<<16) | (low & 0xffff);
			return new IntPtr(result);
		}
		public static Point GetMousePoint(IntPtr param)
		{
			int y=HiWord(param.ToInt32());
			int x=LoWord (param.ToInt32());
			return new Point(x,y);
		}

		public static int HiWord( int Number ) 
		{ 
			// Both halves come back as 0 to 65535, so a coordinate stored as -1 reads as 65535.
			return ( ( Number >> 16 ) & 0xffff ); 
		} 
		public static int LoWord( int Number ) 
		{ 
			return ( Number & 0xffff ); 
		} 
		public static Bitmap  GetImage(Image img,int hue)
		{
			Bitmap bmp;
					
			// Works on a copy, and the source image is not modified.
			bmp=new Bitmap(img);
			for(int x=0;x<bmp.Width;x++)
			{
				for(int y=0;y<bmp.Height;y++)
				{
					Color c=bmp.GetPixel(x,y);
					bmp.SetPixel(x,y,GetNewColor(c,hue));
				}
			}
			return bmp;
		}
	
		/// <summary>
		/// 根据基本颜色得到新颜色
		/// </summary>
		/// <param name="c"></param>
		/// <param name="hue"></param>
		/// <returns></returns>
		public static Color  GetNewColor(Color c,int hue)
		{
			if (hue>360)
			{
				hue=360;
			}
			else if(hue<0)
			{
				hue=0;
			}
			float rValue=0,gValue=0,bValue=0;
			// Brightness is the largest channel and saturation is (max-min)/max. For pure red
			// (255,0,0) with hue 120 that gives s=1 and v=1, and the result is (0,255,0).
			float max=Math.Max(c.R,Math.Max(c.G,c.B))/255f,min=Math.Min(c.R,Math.Min(c.G,c.B))/255f;
			ConvertHSBToRGB(hue,max==0?0:(max-min)/max,max,ref rValue,ref gValue,ref bValue);
			rValue *= 255;
			gValue *= 255;
			bValue *= 255;

			return Color.FromArgb(c.A,((int)Math.Round (rValue)),(int)Math.Round (gValue),(int)Math.Round (bValue));
		}

		public static  void ConvertHSBToRGB(float h,float s,float v,ref float r,ref float g,ref float b)
		{
			int i = 0;
			float f, q, t;
			// Zero saturation means grey, and hue is ignored.
			if(s==0)
			{
				r=v;
				g=v;
				b=v;
				return;
			}
			float H=h;
			// 360 degrees wraps to 0. Sector i=floor(h/60) picks the channel order, and f is the
			// position inside the sector.
			if(h==360)
				H=0.0f;
			H=H/ 60.0f;
			i=((int)Math.Round (Math.Floor(H)));
			f=H-i;
			float p = v * ( 1.0f - s );
			q = v * ( 1.0f - (s*f) );
			t = v * ( 1.0f - ( s*(1.0f-f)));
			switch(i)
			{
				case 0:
					r=v;
					g=t;
					b=p;
					break;
				case 1:
					r=q;
					g=v;
					b=p;
					break;
				case 2:
					r=p;
					g=v;
					b=t;
					break;
				case 3:
					r=p;
					g=q;
					b=v;
					break;
				case 4:
					r=t;
					g=p;
					b=v;
					break;
				case 5:
					r=v;
					g=p;
					b=q;
					break;
				// Only hues below 0 or above 360 reach here, and they produce black.
				default:
					r=0.0f;
					g=0.0f;
					b=0.0f;
					break;
			}
		}

	}
}
