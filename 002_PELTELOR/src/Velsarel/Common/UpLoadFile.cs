using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Web;
using System.Web.UI.HtmlControls;

namespace Job007.Common
{
	/// <summary>
	/// Saves a posted file under FilePath (a site path); for pictures it can draw a watermark
	/// picture on it and write a thumbnail ("s_" + name) beside it.
	/// </summary>
	public class UpLoadFile
	{
		public HtmlInputFile Upfile { get; set; }
		/// <summary>Also write a thumbnail "s_" + MaxFileName.</summary>
		public bool IsMakeSmallImage { get; set; }
		/// <summary>2: draw the picture UpImage_DrawPicPath on the upload; otherwise no watermark.</summary>
		public int UpImage_IsDraw { get; set; }
		public string UpImage_DrawPicPath { get; set; } = "";
		/// <summary>Watermark place: 0 top left, 1 top right, 2 bottom left, 3 bottom right, 4 centre.</summary>
		public int UpImage_DrawXYType { get; set; } = 3;
		/// <summary>Largest size in KB; 0 for no limit.</summary>
		public int MaxFileSize { get; set; }
		public string FilePath { get; set; } = "/UploadFiels/";
		/// <summary>"2": the file must be a picture.</summary>
		public string UpType { get; set; } = "1";
		public string Extension { get; set; } = "gif|jpg|jpeg|png|bmp";
		public bool SucceedUpLoad { get; private set; }
		public string ErrorMessage { get; private set; } = "";
		/// <summary>The saved file's name within FilePath.</summary>
		public string MaxFileName { get; private set; } = "";

		public int ThumbnailSize { get; set; } = 120;

		public void SaveFile()
		{
			SucceedUpLoad = false;
			HttpPostedFile posted = Upfile == null ? null : Upfile.PostedFile;
			if ( posted == null || posted.ContentLength == 0 )
			{
				ErrorMessage = "没有选择上传的文件!";
				return;
			}
			string extension = Path.GetExtension( posted.FileName ).TrimStart( '.' ).ToLowerInvariant();
			if ( Array.IndexOf( Extension.ToLowerInvariant().Split( '|' ), extension ) < 0 )
			{
				ErrorMessage = "不允许上传 ." + extension + " 文件，只允许: " + Extension;
				return;
			}
			if ( MaxFileSize > 0 && posted.ContentLength > MaxFileSize * 1024 )
			{
				ErrorMessage = "文件超过 " + MaxFileSize + "KB!";
				return;
			}

			string folder = HttpContext.Current.Server.MapPath( FilePath );
			Directory.CreateDirectory( folder );
			string name = DateTime.Now.ToString( "yyyyMMddHHmmssfff" ) + "." + extension;
			string file = Path.Combine( folder, name );

			bool picture = UpType == "2" || UpImage_IsDraw == 2 || IsMakeSmallImage;
			if ( !picture )
			{
				posted.SaveAs( file );
			}
			else
			{
				Image image;
				try
				{
					image = Image.FromStream( posted.InputStream );
				}
				catch ( ArgumentException )
				{
					ErrorMessage = "上传的文件不是有效的图片!";
					return;
				}
				using ( image )
				{
					ImageFormat format = FormatOf( extension );
					string mark = UpImage_IsDraw == 2 && UpImage_DrawPicPath != "" ? HttpContext.Current.Server.MapPath( UpImage_DrawPicPath ) : null;
					if ( mark != null && File.Exists( mark ) )
					{
						using ( Bitmap marked = new Bitmap( image ) )
						{
							DrawMark( marked, mark );
							marked.Save( file, format );
						}
					}
					else
					{
						posted.InputStream.Position = 0;
						posted.SaveAs( file );
					}
					if ( IsMakeSmallImage )
						SaveThumbnail( image, Path.Combine( folder, "s_" + name ), format );
				}
			}
			MaxFileName = name;
			ErrorMessage = "";
			SucceedUpLoad = true;
		}

		void DrawMark( Bitmap target, string markFile )
		{
			using ( Image mark = Image.FromFile( markFile ) )
			using ( Graphics g = Graphics.FromImage( target ) )
			{
				int x = 0, y = 0;
				int right = Math.Max( 0, target.Width - mark.Width ), bottom = Math.Max( 0, target.Height - mark.Height );
				switch ( UpImage_DrawXYType )
				{
					case 1: x = right; break;
					case 2: y = bottom; break;
					case 3: x = right; y = bottom; break;
					case 4: x = right / 2; y = bottom / 2; break;
				}
				g.DrawImage( mark, x, y, mark.Width, mark.Height );
			}
		}

		void SaveThumbnail( Image image, string file, ImageFormat format )
		{
			double scale = Math.Min( 1.0, (double)ThumbnailSize / Math.Max( image.Width, image.Height ) );
			int width = Math.Max( 1, (int)( image.Width * scale ) ), height = Math.Max( 1, (int)( image.Height * scale ) );
			using ( Bitmap small = new Bitmap( width, height ) )
			{
				using ( Graphics g = Graphics.FromImage( small ) )
				{
					g.InterpolationMode = InterpolationMode.HighQualityBicubic;
					g.DrawImage( image, 0, 0, width, height );
				}
				small.Save( file, format );
			}
		}

		static ImageFormat FormatOf( string extension )
		{
			switch ( extension )
			{
				case "gif": return ImageFormat.Gif;
				case "png": return ImageFormat.Png;
				case "bmp": return ImageFormat.Bmp;
				default: return ImageFormat.Jpeg;
			}
		}
	}
}
