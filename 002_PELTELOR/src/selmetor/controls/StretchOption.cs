namespace selmetor.controls
{
	public enum StretchOption
	{
		/// <summary>
		/// Null is the zero value and names no stretching mode.
		/// </summary>
		Null,
		Scaled,		//缩放
		HStretch,	//横向拉伸
		VStretch,	//纵向拉伸
		Repeat,		//把图片切成3行3列方式绘制
		HRepeat,	//横向平铺
		VRepeat	//纵向平铺
	}

	
}
