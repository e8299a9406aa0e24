using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Layout;
namespace selmetor.controls
{
	/// <summary>
	/// Tab strip drawn from state images. Pages are the control's child controls, and only the
	/// selected page is shown.
	/// </summary>
	public class DTabControl : GPanel
	{
		/// <summary>
		///    <para>
		///       Represents the collection of <see cref='GTabPage'/> objects in a <see cref='DTabControl'/>.
		///    </para>
		/// </summary>
		public class GTabPageCollection : IList
		{
			private DTabControl c;
			/// <summary>
			///    <para>
			///       Gets a value indicating whether access to the collection is 
			///       synchronized (thread-safe).
			///    </para>
			/// </summary>
			public bool IsSynchronized { 
				get {
					return false;
				}
			}
			/// <summary>
			///    <para>
			///       Initializes a new instance of the <see cref='GTabPageCollection'/> 
			///       class and assigns it to the specified owner <see cref='DTabControl'/>.
			///    </para>
			/// </summary>
			public GTabPageCollection(DTabControl owner) 
			{
				c = owner;
			}

			/// <summary>
			///    <para>
			///       Adds an existing <see cref='GTabPage'/> to the current collection.
			///    </para>
			/// </summary>
			public int Add(GTabPage value) 
			{
				// Only the first page added stays visible. That page matches SelectedIndex's
				// initial value of 0.
				if( this.Count != 0 )
					value.Hide();
				this.c.Controls.Add(value);
				return this.c.Controls.Count - 1;
			}
			
			/// <summary>
			///    <para>
			///       Adds existing <see cref='GTabPage'/> objects to the current collection.
			///    </para>
			/// </summary>
			public void AddRange(GTabPage[] pages) 
			{
				if (pages == null) 
				{
					throw new System.ArgumentNullException( "pages" );
				}
				foreach (GTabPage p in pages)
				{
					// 增加页面
					Add(p);
				}
			}
			/// <summary>
			///    <para>
			///       Gets the number of pages currently in the collection.
			///    </para>
			/// </summary>
			public int Count {
				get {
					// Counts every child control, so any non-page child also counts as a page and
					// breaks the casts in the indexer.
					return this.c.Controls.Count;
				}
			}

			/// <summary>
			///    <para>
			///       Copies the collection elements to a one-dimensional array at the specified index.
			///    </para>
			/// </summary>
			///     <param name='array'> The <see cref='System.Array'/> that receives the 
			///         page collection.</param>
			///     <param name='index'>The zero-based index where copied collection begins</param>
			public void CopyTo(Array array, int index) 
			{
				this.c.Controls.CopyTo(array, index );
			}

			/// <summary>
			///    <para>
			///       Gets an object that can be used to synchronize access to the collection.
			///    </para>
			/// </summary>
			public object SyncRoot {
				get {
					return this.c.Controls;
				}
			}

			/// <summary>
			///    <para>
			///       Gets an enumerator that can iterate through the collection.</para>
			/// </summary>
			public IEnumerator GetEnumerator() 
			{
				try
				{
					return this.c.Controls.GetEnumerator();
				}
				catch(Exception ex)
				{
					MessageBox.Show(ex.StackTrace);
					return null;
				}
				
			}
			
			/// <summary>
			///    <para>
			///       Gets a value indicating whether the collection is 
			///       read-only.</para>
			/// </summary>
			public bool IsReadOnly {
				get {
					return false;
				}
			}

			/// <summary>
			///    <para> Gets an object from the collection at the
			///       specified index.</para>
			/// </summary>
			object IList.this[int index] {
				get {
					return this.c.Controls[index];
				}
				// The setter ignores the value, and so does the typed indexer and Insert below.
				set {
				}
			}

			/// <summary>
			///    <para> Removes the <see cref='GTabPage'/> at the specified index
			///       from the collection.</para>
			/// </summary>
			public void RemoveAt(int index) 
			{
				this.c.Controls.RemoveAt( index );

			}

			/// <summary>
			///    <para>
			///       Does nothing.
			///    </para>
			/// </summary>
			public void Insert(int index, object value) {
			}

			/// <summary>
			///    <para> Removes the specified value from the collection.</para>
			/// </summary>
			public void Remove(object value) 
			{
				this.c.Controls.Remove((GTabPage)value) ;
			}

			/// <summary>
			///    <para>
			///       Returns a value indicating whether the specified
			///    <see cref='GTabPage'/> exists in the collection.
			///    </para>
			/// </summary>
			public bool Contains(object value) 
			{
				return IndexOf(value) != -1;
			}

			/// <summary>
			///    <para> Removes all <see cref='GTabPage'/> objects
			///       from the collection.</para>
			/// </summary>
			public void Clear() 
			{
				this.c.Controls.Clear();
			}

			/// <summary>
			///    <para>
			///       Returns the index of the specified <see cref='GTabPage'/>.
			///    </para>
			/// </summary>
			public int IndexOf(object value) 
			{
				return this.c.Controls.IndexOf( (GTabPage)value );
			}

			/// <summary>
			///    <para>
			///       Adds an existing <see cref='GTabPage'/> to the collection.
			///    </para>
			/// </summary>
			public int Add(object value) 
			{

				return Add((GTabPage)value);
			}

			/// <summary>
			///    <para>
			///       Gets a value indicating whether the collection has a fixed size.
			///    </para>
			/// </summary>
			public bool IsFixedSize {
				get {
					return false;
				}
			}

			/// <summary>
			///    <para> Gets the <see cref='GTabPage'/> at the
			///       specified index.</para>
			/// </summary>
			public GTabPage this[int index] {
				get {
					return (GTabPage) ( c.Controls [ index ] );
				}
				set {
				}
			}

			/// <summary>
			///    <para> Removes the specified<see cref='GTabPage'/>.</para>
			/// </summary>
			public void Remove(GTabPage value) 
			{
				this.c.Controls.Remove(value);
			}

			/// <summary>
			///    <para>
			///       Returns a value indicating whether the specified
			///    <see cref='GTabPage'/> exists in the collection.
			///    </para>
			/// </summary>
			public bool Contains(GTabPage value) 
			{
				return IndexOf(value) != -1;
			}

			/// <summary>
			///    <para>
			///       Returns the index of the specified <see cref='GTabPage'/>.
			///    </para>
			/// </summary>
			public int IndexOf(GTabPage value) 
			{
				return this.c.Controls.IndexOf( value );
			}


		}
		#region 定义变量
		private GTabPageCollection _GTabPages;
		private Size _ItemSize;
		private GAlignment _Alignment;
		private int _SelectedIndex;
		private selmetor.common.GImage _ItemBackGround;
		public selmetor.common.GImage ItemBackGround
		{
			get
			{
				return _ItemBackGround;
			}
			set
			{
				_ItemBackGround=value;
			}
		}
		//Event
		public event EventHandler  SelectedIndexChanged;
		#endregion
		#region 覆盖基类方法与重写方法
		public DTabControl()
		{
			_GTabPages=new GTabPageCollection(this);
			_ItemBackGround=new selmetor.common.GImage();
		}
		protected override void OnSizeChanged(EventArgs e)
		{
			try
			{
				base.OnSizeChanged (e);		
				// Re-applies the tab-strip offset after the size has changed.
				SettingAll ();
			}
			catch(Exception e1)
			{
				throw new Exception(e1.ToString () );
			}
		}
		public  void SettingAll()
		{
			try
			{
				this.SuspendLayout ();
				switch(_Alignment)
				{
					// The pages' area is the client area less the tab strip, kept as padding so the
					// control's own bounds stay put.
					case GAlignment.Top:
						this.Padding =new Padding(0,_ItemSize.Height,0,0);
						break;
					case GAlignment.Right:
						this.Padding=new Padding(0,0,_ItemSize.Width,0);
						break;
					case GAlignment.Bottom:
						this.Padding=new Padding(0,0,0,_ItemSize.Height);
						break;
					default:
						this.Padding=new Padding(_ItemSize.Width,0,0,0);
						break;

				}
				this.ResumeLayout ();
			}
			catch(Exception ex)
			{
				throw new Exception(ex.ToString ());
			}
		}
		/// <summary>
		/// 得到页面集合
		/// </summary>
		[DesignerSerializationVisibility ( DesignerSerializationVisibility.Hidden ),
		MergableProperty( false ),
		DefaultValue( null)]
		public GTabPageCollection GTabPages
		{
			get
			{
				try
				{
					return _GTabPages;
				}
				catch(Exception ex)
				{
					throw new Exception(ex.ToString ());
				}
				
			}
		}
		/// <summary>
		/// 得到或设置选项卡大小
		/// </summary>
		public  Size  ItemSize
		{
			get
			{
				try
				{
					return _ItemSize;
				}
				catch(Exception ex)
				{
					throw new Exception(ex.ToString ());
				}
			}
			set
			{
				try
				{
					_ItemSize=value;
					SettingAll ();
				}
				catch(Exception ex)
				{
					throw new Exception(ex.ToString ());
				}
				
			}
		}
		/// <summary>
		/// 得到和设置对齐方式
		/// </summary>
		public GAlignment  Alignment
		{
			get
			{
				try
				{
					return _Alignment;
				}
				catch(Exception ex)
				{
					throw new Exception(ex.ToString ());
				}
			}
			set
			{
				try
				{
					if(_Alignment!=value)
					{
						_Alignment=value;
						SettingAll ();
						this.Invalidate ();
					}
				}
				catch(Exception ex)
				{
					throw new Exception(ex.ToString ());
				}

			}
		}
		/// <summary>
		/// 得到指定选项卡的矩形大小
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public Rectangle GetTabRect( int index)
		{
			Rectangle rect;
			try
			{
				// Every tab has the same ItemSize and tabs are laid out one after another along
				// the chosen edge. For example, with Top and 80x24 items, tab 2 is at
				// (160,0,80,24).
				rect=new Rectangle (0,0,_ItemSize.Width ,_ItemSize.Height );
				switch(_Alignment)
				{
					case GAlignment.Top :
						//x=index*item.w,y=0，w=item.w,h=item.h
						//当前为上边,得到指定位置的矩形
						rect.X=ItemSize.Width*index;
						break;
					case GAlignment.Right:
						//x=this.w-item.w,y=index*item.h，w=item.w,h=item.h
						//当前为右边,得到指定位置的矩形
						rect.Y=ItemSize.Height*index;
						rect.X=(this.Width-_ItemSize.Width);
						break;
					case GAlignment.Bottom:
						//x=index*item.w,y=this.h-item.h，w=item.w,h=item.h
						//当前为下边,得到指定位置的矩形
						rect.X=ItemSize.Width*index;
						rect.Y=this.Height-_ItemSize.Height ;
						break;
					default:
						//x=0,y=index*item.h，w=item.w,h=item.h
						//当前为左边,得到指定位置的矩形
						rect.Y=ItemSize.Height*index;
						break;
				}
			}
			catch(Exception ex)
			{
				throw new Exception(ex.ToString ());
			}
			return rect;

		}
		private void OnDrawItem(Graphics  g,int index)
		{
			try
			{
				Image img;//得到指定位置图片
				//得到相关信息
				GTabPage page=(GTabPage) GTabPages [index];
				Rectangle rect= GetTabRect (index);//原矩形
				State state=State.Normal ;
				Image img1=null;
				img1=null;
				img=null;
				// Selected is drawn as Pressed. A hovered tab is Actived, or Pressed while the
				// mouse is captured, and all others are Normal.
				if(this.SelectedIndex ==index)
				{
					state=State.Pressed ;
				}
				else if(rect.Contains (this.PointToClient(Control.MousePosition) ))
				{
					if(this.Capture==false)
					{
						state=State.Actived ;
					}
					else
					{
						state=State.Pressed ;
					}
				}
				img =page.GImage.GetImageByState (state);
				img1=_ItemBackGround.GetImageByState (state);
				if(img1!=null)
				{
					g.DrawImage (img1,rect);
				}
				if(img!=null)
				{
					// A page icon is drawn inset by 5 pixels. Text is drawn only when there is no
					// icon, bottom-centred with an ellipsis when it is too long.
					g.DrawImage (img,rect.X+5,rect.Y+5);
				}
				else
				{

					StringFormat strformat=new StringFormat ();
					strformat.Trimming =StringTrimming.EllipsisCharacter;//当文本超出矩形大小显示省略号
					strformat.LineAlignment=StringAlignment.Far ;//垂直排列为底部
					strformat.Alignment=StringAlignment.Center ;//水平排列为中间
					RectangleF recordRect=new RectangleF (rect.X,rect.Y,rect.Width,rect.Height);


					g.DrawString (page.Text ,this.Font ,
						new SolidBrush(this.ForeColor ),recordRect,strformat );
				}
			}
			catch(Exception ex)
			{
				throw new Exception(ex.ToString ());
			}

		}
		/// <summary>
		/// 得到和设置当前选择的选项卡
		/// </summary>
		public int SelectedIndex
		{
			get
			{
				try
				{
					return _SelectedIndex;
				}
				catch(Exception ex)
				{
					throw new Exception(ex.ToString ());
				}
			}
			set
			{
				try
				{
					// Out-of-range or unchanged values are ignored, with no exception thrown. The
					// old page is hidden, when its index still names a page, before the new one is
					// shown, then the event fires.
					if(_SelectedIndex!=value && (value>-1 && value<GTabPages .Count ))
					{
						//隐藏以前的控件
						if(_SelectedIndex<GTabPages .Count ) _GTabPages[_SelectedIndex].GetType ().GetMethod("Hide").Invoke(GTabPages[_SelectedIndex],null);
						//显示当前控件
						_GTabPages[value].GetType().GetMethod ("Show").Invoke(GTabPages[value],null);
						_SelectedIndex=value;
						//选择索引改变时触发的事件
						if(SelectedIndexChanged!=null)
							SelectedIndexChanged(this,new EventArgs() );//触发事件
					}
				}
				catch(Exception ex)
				{
					throw new Exception(ex.ToString ());
				}
			}
		}
		protected override void OnPaint(PaintEventArgs pe)
		{
			Graphics g=pe.Graphics ;
            try
            {
                // Tabs are drawn before base.OnPaint, in page order.
                for (int i = 0; i <= GTabPages.Count - 1; i++)
                {
                    OnDrawItem(g, i);
                }
                base.OnPaint(pe);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString());
            }
		}
		protected override void OnMouseMove(MouseEventArgs e)
		{
			try
			{
				base.OnMouseMove (e);
				// Redraws on every move so the hover state tracks the cursor.
				this.Invalidate ();
			}
			catch(Exception ex)
			{
				throw new Exception(ex.ToString ());
			}
		}
		protected override void OnClick( EventArgs e )
		{
			base.OnClick (e);
			Rectangle rect;
			Point p;
			for(int i=0;i<=this.GTabPages .Count-1;i++)
			{
				rect=GetTabRect (i);
				// Uses the current cursor position, since the click event carries no coordinates.
				p=this.PointToClient(Control.MousePosition);
				if(rect.Contains(p))
				{
					SelectedIndex=i;
					this.Invalidate ();
					break;
				}
				
			}
			this.Invalidate ();
		}
		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter (e);
			this.Invalidate ();
		}
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown (e);
			this.Invalidate ();
		}
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp (e);
			this.Invalidate (); 
		}
		protected override void  OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave (e);
			this.Invalidate ();
		}
		#endregion
	}
}
