/*
 * Provides an abstract base for controls whose markup comes from a skin. CreateChildControls uses
 * the inline Skin template if one is set, instantiating it into the control itself. Otherwise it
 * loads an .ascx named by SkinFileName from the current skin directory, falling back to
 * /Skins/default/. Either way the subclass's InitSkin receives the control to search before the
 * loaded skin joins the control tree. The Login control here is a minimal subclass that only names
 * its skin file.
 */
using System;
using System.Web.UI;

namespace Velsarel.Controls
{
	/// <summary>
	/// SkinnedJobWebControl 是一个抽象基类，需要完成内部通用实现任务
	/// 并由子类实现抽象方法 InitSkin 初始化外观，该方法以皮肤控件作为参数
	/// </summary>
	/// <remarks>
	/// <para>它支持加载任何自定义模板.</para>
	/// <para>它支持传入一个内联模板属性，使约束比较简单.</para>
	/// </remarks>

	public abstract class SkinnedJobWebControl : System.Web.UI.Control, INamingContainer
	{

		// 用于加载特定模板文件的属性
		private string skinFileName = null;
		/// <summary>
		/// A path relative to a skins directory; LoadSkin strips leading slashes before appending
		/// it.
		/// </summary>
		public string SkinFileName
		{
			get { return skinFileName; }
			set { skinFileName = value; }
		}

		private string skinName = null;
		/// <summary>
		/// Filled from Globals.Skin in the constructor.
		/// </summary>
		protected string SkinName
		{
			get { return skinName; }
			set { skinName = value; }
		}

		///-----------------------------------------------------------------------
		/// <summary>
		///    假如呈现对象含有一个非空的内联皮肤属性，那
		///    么此皮肤用于呈现目的.
		/// </summary>
		///-----------------------------------------------------------------------
		private ITemplate inlineSkin = null;
		/// <summary>
		/// When set, this template takes precedence over SkinFileName.
		/// </summary>
		public ITemplate Skin
		{
			get { return inlineSkin; }
			set { inlineSkin = value; }
		}

		// 子类相对皮肤完成特别任务
		protected abstract void InitSkin( Control skin );

		/// <summary>
		/// 构造函数：
		/// - 初始化任何类变量
		/// - 从全组成现模板建立皮肤标志
		/// </summary>
		public SkinnedJobWebControl()
		{
			skinName = Velsarel.Bill.Globals.Skin;
		}

		/// <summary>
		/// 为控件建立全集的倡导控件层次的重载
		/// 先为内联皮肤检查模板.如果没有，则加载文件的皮肤
		/// </summary>
		protected override void CreateChildControls()
		{
			Control skin = null;

			// With an inline template, InitSkin receives this control itself, so its FindControl
			// calls search the instantiated template.
			if( inlineSkin != null )
			{
				//  首先检查内联模板
				inlineSkin.InstantiateIn( this );
				InitSkin( this );
			}
			else
			{
				//  从文件中加载皮肤
				skin = LoadSkin();
				
				//  初始化加载的皮肤
				InitSkin( skin);

				//  把皮肤添加到控件的层次中
				Controls.Add( skin );
			}

		} // CreateChildControls 方法结束

		/// <summary>
		///  将用户定义的皮肤(ASCX)加载和返回
		/// </summary>
		/// <remarks>
		///  皮肤从当前皮肤的目录 /Skins/皮肤名/ 加载，没有时从默认的模板目录 /Skins/default/ 加载，
		///  都找不到时抛出异常，此控件不会强制加载任何硬编码的皮肤
		///  </remarks>
		protected Control LoadSkin()
		{
			// 在使用中使事情不混乱:
			string skinsPath = Velsarel.Bill.Globals.GetSkinPath();
			string skinFile = SkinFileName;

			// For example, "manage/AdminCategoryEdit.ascx" is appended to the current skin path.
			string pathToLoad = skinsPath + skinFile.TrimStart( new char[] {'/'} ); ;

			string defaultSkinPath = Velsarel.Bill.Globals.ApplicationPath + "/Skins/default/";
			string pathToDefaultLoad = defaultSkinPath + skinFile.TrimStart( new char[] {'/'} );

			// 有没有皮肤?
			if( SkinFileName == null )
				throw( new Exception( "必须指定一套皮肤!." ) );

			Control skin;

			try
			{
				// Only HttpException triggers the fallback; any other exception propagates
				// unchanged.
				skin = Page.LoadControl( pathToLoad );
			}
			catch(System.Web.HttpException)
			{
				try
				{
					skin = Page.LoadControl( pathToDefaultLoad );
				}
				catch(System.Web.HttpException)
				{
					// The message names only the first path tried, not the default one.
					throw new Exception(
						"错误:皮肤文件  " +
						pathToLoad +
						" 没有找到. " +
						"皮肤必须被指定,以用于控件的呈现." );
				}

			}
			
			return( skin ); 
		}

	} // SkinnedJobWebControl 类结束

} // namespace Velsarel.Controls 结束

namespace Velsarel.Controls.Login
{
	public class Login : SkinnedJobWebControl
	{
		private string skinFileName = "Login/login.ascx";		//default html file


		public Login()
		{
			if( SkinFileName == null )
				SkinFileName = skinFileName;
		}

		/// <summary>
		/// Login looks up no controls; the skin is loaded and added as is.
		/// </summary>
		protected override void InitSkin( Control skin )
		{
		}

	}
}
