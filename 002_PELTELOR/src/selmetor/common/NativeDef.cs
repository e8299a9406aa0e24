/*
 * Window message and system command numbers used by the skinned forms.
 */
namespace selmetor.common
{
	public class NativeDef
	{
		public class WM
		{
			public const int NCCALCSIZE = 0x0083;
			public const int NCPAINT = 0x0085;
			public const int NCACTIVATE = 0x0086;
			public const int NCMOUSEMOVE = 0x00A0;
			public const int NCLBUTTONDOWN = 0x00A1;
			public const int NCLBUTTONUP = 0x00A2;
			public const int SYSCOMMAND = 0x0112;
			public const int MOUSEMOVE = 0x0200;
			public const int LBUTTONUP = 0x0202;
			public const int RBUTTONUP = 0x0205;
			public const int MBUTTONUP = 0x0208;
		}

		public class SysCommand
		{
			public const int ContextHelp = 0xF180;
		}
	}
}
