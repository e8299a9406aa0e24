/*
 * Defines the contract for skinned controls: nine images in a 3-by-3 grid for each of the normal,
 * actived (A) and pressed (P) looks, plus a stretch mode, border color, border style and a
 * rounded-corner flag. State lists the mouse states.
 */
namespace selmetor.controls
{
	using System.Windows;
	using System.Windows.Forms;
	using System.Drawing;
	using System.Drawing.Drawing2D;

	public interface IGControl
	{
		//Normal picture 
		Image ImageTopLeft { get; set; }
		/// <summary>
		/// Names give the grid cell: Top, Middle or Bottom row, then Left, Center or Right column.
		/// </summary>
		Image ImageTopCenter { get; set; }
		Image ImageTopRight { get; set; }
		Image ImageMiddleLeft { get; set; }
		Image ImageMiddleCenter { get; set; }
		Image ImageMiddleRight { get; set; }
		Image ImageBottomLeft { get; set; }
		Image ImageBottomCenter { get; set; }
		Image ImageBottomRight { get; set; }

		//Actived picture 
		Image ImageTopLeftA { get; set; }
		Image ImageTopCenterA { get; set; }
		Image ImageTopRightA { get; set; }
		Image ImageMiddleLeftA { get; set; }
		Image ImageMiddleCenterA { get; set; }
		Image ImageMiddleRightA { get; set; }
		Image ImageBottomLeftA { get; set; }
		Image ImageBottomCenterA { get; set; }
		Image ImageBottomRightA { get; set; }

		//Pressed picture 
		Image ImageTopLeftP { get; set; }
		Image ImageTopCenterP { get; set; }
		Image ImageTopRightP { get; set; }
		Image ImageMiddleLeftP { get; set; }
		Image ImageMiddleCenterP { get; set; }
		Image ImageMiddleRightP { get; set; }
		Image ImageBottomLeftP { get; set; }
		Image ImageBottomCenterP { get; set; }
		Image ImageBottomRightP { get; set; }


		//把图片切成3行3列方式绘制
		StretchOption StretchOption { get; set; }

		Color BorderColor { get; set; }

		//矩形边
		GBorderStyle GBorderStyle { get; set; }

		//是否圆角
		bool IsRound { get; set; }
	}

	/// <summary>
	/// state
	/// </summary>
	public enum State
	{
		Normal,
		Pressed,//鼠标按下
		Actived,//鼠标滑过
		Selected,//鼠标选定
		/// <summary>
		/// Active and Over share Actived's value and Down shares Pressed's, so they compare equal
		/// and cannot both be case labels in one switch.
		/// </summary>
		Active = Actived,
		Over = Actived,
		Down = Pressed,
	}
}
