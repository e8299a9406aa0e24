/*
 * A user control moved by a translation matrix. Setting X or Y changes the offset and reapplies
 * the matrix as a RenderTransform, which moves it on screen without affecting layout.
 */
using System.Windows.Controls;
using System.Windows.Media;
using System;

namespace BelraRio.Controls
{
	/// <summary>
	/// Placeholder.xaml 的交互逻辑
	/// </summary>
	public partial class Placeholder : UserControl
	{
		Matrix m;
		
		public double X
		{
			get { return m.OffsetX; }
			set
			{
				// Matrix is a struct, so changing m leaves the applied transform unchanged; a new
				// MatrixTransform has to be assigned.
				m.OffsetX = value;
				RenderTransform = new MatrixTransform(m);
			}
		}
		
		public double Y
		{
			get { return m.OffsetY; }
			set
			{
				m.OffsetY = value;
				RenderTransform = new MatrixTransform(m);
			}
		}

		public Placeholder()
		{
			this.InitializeComponent();
			m = new Matrix();
			RenderTransform = new MatrixTransform(m);
		}

		protected override void OnInitialized(EventArgs e)
		{
			base.OnInitialized(e);
		}
	}
}
