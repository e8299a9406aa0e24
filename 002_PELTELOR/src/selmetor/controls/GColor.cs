/*
 * Holds a base colour and derives three state colours from it by scaling only its alpha: normal
 * keeps 80%, active 60% and pressed 100%. Each derived colour is computed on its first read and
 * then cached. Changing Color afterwards leaves an already-read state colour stale until that
 * state colour is reset to Color.Empty. GetColorByState picks the state colour and falls back to
 * NormalColor.
 */
using System.Drawing;
using System.ComponentModel;

namespace selmetor.controls
{
	using Color = System.Drawing.Color;
	public class GColor : Component
	{
		public GColor()
		{
		}

		private Color _Color = Color.Empty;
		private Color _NormalColor = Color.Empty;
		private Color _ActiveColor = Color.Empty;
		private Color _PressedColor = Color.Empty;

		/// <summary>
		/// 根据原始颜色创建一个新颜色
		/// </summary>
		/// <param name="org">原始颜色</param>
		/// <param name="persent">新颜色的透明度百分比</param>
		private Color GetNewColor(Color org , int persent)
		{
			Color c = org;
			// Integer arithmetic truncates the result. An alpha of 255 at 80% gives 204, and at
			// 60% gives 153.
			int a = c.A * persent / 100;
			int r = c.R;
			int g = c.G;
			int b = c.B;
			return Color.FromArgb(a , r , g , b);
		
		}

		/// <summary>
		/// 创建该控件所用的基色
		/// </summary>
		public Color Color
		{
			get
			{
				return this._Color;
			}
			set
			{
				this._Color = value;
			}
		}
		/// <summary>
		/// 正常状态下的颜色
		/// </summary>
		public Color NormalColor
		{
			get
			{
				// Derivation runs only while this field is Empty and a base colour is set.
				// Otherwise the stored value, possibly Empty, is returned as is.
				if((this._NormalColor == Color.Empty) && (this._Color != Color.Empty))
				{
					this._NormalColor = GetNewColor(this._Color , 80);
				}
				return this._NormalColor;
			}
			set
			{
				this._NormalColor = value;
			}
		}
		/// <summary>
		/// 激活状态下的颜色
		/// </summary>
		public Color ActiveColor
		{
			get
			{
				if((this._ActiveColor == Color.Empty) && (this._Color != Color.Empty))
				{
					this._ActiveColor = GetNewColor(this._Color , 60);
				}
				return _ActiveColor;
			}
			set
			{
				this._ActiveColor = value;
			}
		}
		/// <summary>
		/// 按钮按下状态下的颜色
		/// </summary>
		public Color PressedColor
		{
			get
			{
				if((this._PressedColor == Color.Empty) && (this._Color != Color.Empty))
				{
					this._PressedColor = GetNewColor(this._Color , 100);
				}
				return this._PressedColor;
			}
			set
			{
				this._PressedColor = value;
			}
		}
		
		public Color GetColorByState(State state)
		{
			Color c = Color.Empty;
			if(state == State.Pressed)
			{
				c = this.PressedColor;
			}
			else if(state == State.Actived)
			{
				c = this.ActiveColor;
			}

			// Any state other than Pressed or Actived, or an Empty result for those states, falls
			// back to the normal colour.
			c = (Color.Empty == c)?this.NormalColor:c;
			return c;
		}
	}
}
