/*
 * Lets a page upload files into a server folder given by FilePath, list them in a grid and delete
 * them. The list lives in a DataSet kept in view state, so it survives postbacks without rereading
 * the folder. CreateChildControls builds the grid and the upload button, and Render writes them
 * with a raw file input between them, named UniqueID_FJ. A click on the button bubbles into
 * OnBubbleEvent, which saves the posted file and adds a row, while the grid's delete link reaches
 * DataGrid1_DeleteCommand, which removes the file and its row. Both paths rebind the grid and
 * notify subscribers.
 */
using System;
using System.IO;
using System.Web;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.ComponentModel;

namespace Controls
{
	/// <summary>
	/// Called with the stored file name after a row is removed, and also used for the notification
	/// after a file is added.
	/// </summary>
	public delegate void DeletedItemHandler( string fileName );
	/// <summary>
	/// Receives the posted client file name and returns the name to save under; an empty result
	/// cancels the upload.
	/// </summary>
	public delegate string GetFileNameHandler(string fileName );
	[
		DefaultProperty("FilePath"),
			ToolboxData("<{0}:Sc_list runat=server></{0}:Sc_list>")
	]
	public class Sc_list : System.Web.UI.WebControls.WebControl, IPostBackEventHandler,INamingContainer
	{		  
		
		/// <summary>
		/// Upper bound on listed rows: once the table holds this many, further uploads are refused.
		/// It is a plain field rather than view state, so a value set at runtime lasts only for the
		/// current request.
		/// </summary>
		private int maxCount = 5;
		/// <summary>
		/// When false, Render leaves out the grid, but the table and uploads still work.
		/// </summary>
		private bool displayList=true;

		private DeletedItemHandler DeletedItemHandlerDelegate; 

		[Bindable(true), 
		Category("Appearance"), 
		DefaultValue("")] 
		public string FilePath 
		{
			get 
			{ 
				// Reads null until assigned; the value is passed to MapPath both when saving and
				// when deleting.
				return (string)ViewState["FilePath"]; 
			} 

			set 
			{ 
				ViewState["FilePath"] = value; 
			}
		}

		public int MaxCount
		{
			get { return maxCount; }
			set {maxCount=value;}
		}
		public bool DisplayList
		{
			get { return displayList;}
			set {displayList=value;}
		}
		
		public event DeletedItemHandler OnDeletedItemHandler
		{
			add { DeletedItemHandlerDelegate += value;  }
			remove {DeletedItemHandlerDelegate -= value ;}
		}


		
		private DeletedItemHandler AddItemHandlerDelegate; 
		public event DeletedItemHandler OnAddItemHandler
		{
			add { AddItemHandlerDelegate += value;  }
			remove {AddItemHandlerDelegate -= value ;}
		}


		private GetFileNameHandler GetFileNameHandlerDelegate; 
		public event GetFileNameHandler OnGetFileName
		{
			add { GetFileNameHandlerDelegate += value;  }
			remove {GetFileNameHandlerDelegate -= value ;}
		}

		public const string FILE_NAME="FILE_NAME";
		public const string FILE_SIZE="FILE_SIZE";
		public DataSet DataSource
		{
			get 
			{
				DataSet ds=(DataSet)ViewState["DataSource"];
				// On first use the DataSet is built with one table holding a string name column
				// and a float size column. It is stored in view state before being filled, so
				// later reads get this same instance.
				if(ds==null)
				{
					ViewState["DataSource"]=new DataSet();
					ds=(DataSet)ViewState["DataSource"];
					ds.Tables.Add();
					ds.Tables[0].Columns.Add(FILE_NAME,typeof( string ));
					ds.Tables[0].Columns.Add(FILE_SIZE,typeof( float ));
				}
				return ds; 
			}
			set { ViewState["DataSource"]=value;}
		}
		

		private void OnDeletedItem(string e)
		{
			if(DeletedItemHandlerDelegate!=null)
				DeletedItemHandlerDelegate( e );
		}

		private void OnAddItem(string e)
		{
			if(AddItemHandlerDelegate!=null)
				AddItemHandlerDelegate( e );
		}

		/// <summary>
		/// Builds a style attribute from the WebControl's font, colors, border and size, then
		/// writes class and border attributes. Each value is written only when its string form is
		/// non-empty; the four positioning entries are copied from Style as they are.
		/// </summary>
		protected void RenderStyle(System.Web.UI.HtmlTextWriter output)
		{
			output.Write(" ");
			output.Write("style");
			output.Write('=');
			output.Write('"');
			string s;

			s=Font.Size.ToString();
			if(s!=string.Empty)
				output.WriteStyleAttribute("font-size",s);

			s=Font.Name;
			if(s!=string.Empty)
				output.WriteStyleAttribute("font-family",s);

			s=BackColor.Name;
			if(s!=string.Empty)
				output.WriteStyleAttribute("background-color",s);



			s=BorderColor.Name;
			if(s!=string.Empty)
				output.WriteStyleAttribute("border-color",s);

			s=ForeColor.Name;
			if(s!=string.Empty)
				output.WriteStyleAttribute("color",s);

			s=BorderStyle.ToString();
			if(s!=string.Empty)
				output.WriteStyleAttribute("border-style",s);

			s=Width.ToString();
			if(s!=string.Empty)
				output.WriteStyleAttribute("width",s);

			s=Height.ToString();
			if(s!=string.Empty)
				output.WriteStyleAttribute("height",s);


			output.WriteStyleAttribute("POSITION",Style["POSITION"]);
			output.WriteStyleAttribute("Z-INDEX",Style["Z-INDEX"]);
			output.WriteStyleAttribute("TOP",Style["TOP"]);
			output.WriteStyleAttribute("LEFT",Style["LEFT"]);


			// Closes the quoted style attribute; the class and border attributes that follow are
			// written without quotes.
			output.Write('"');
			output.Write(" ");

			s=CssClass;
			if(s!=string.Empty)
			{
				output.Write("class");
				output.Write('=');
				output.Write(s);
			}

			output.Write(" ");
			s=BorderWidth.ToString();
			if(s!=string.Empty)
			{
				output.Write("border");
				output.Write('=');
				output.Write(s);
			}

		}

		/// <summary>
		/// Columns are added by hand because AutoGenerateColumns is off: two bound columns on
		/// FILE_NAME and FILE_SIZE, and a link column whose CommandName is DEL.
		/// </summary>
		private void SetGrid()
		{						

			M_DataGrid.Width=Unit.Percentage(100);
			M_DataGrid.AutoGenerateColumns=false;

			M_DataGrid.Font.Size=FontUnit.Point(9);
			M_DataGrid.HeaderStyle.Font.Bold=true;			
			
			
			
			BoundColumn column=new BoundColumn();
			column.HeaderText="文件名";
			column.DataField=FILE_NAME;
			M_DataGrid.Columns.Add(column);

			column=new BoundColumn();
			column.HeaderText="文件大小";
			column.DataField=FILE_SIZE;
			M_DataGrid.Columns.Add(column);

			ButtonColumn c=new ButtonColumn();
			c.HeaderText="删除";
			c.CommandName="DEL";
			c.ButtonType=ButtonColumnType.LinkButton;
			c.Text="删除";
			M_DataGrid.Columns.Add(c);			
		}

		
		HtmlInputFile M_FJ;
		Button M_Button;
		public DataGrid M_DataGrid;
		
		/// <summary>
		/// The file input is written as raw HTML rather than as a child control. Its name must stay
		/// UniqueID_FJ, because OnBubbleEvent looks up the posted file under that id.
		/// </summary>
		protected override void Render(HtmlTextWriter output)
		{		
		
			output.Write("<table id="+UniqueID) ;	
			RenderStyle(output);
			output.WriteLine(">");
			
			output.WriteLine("<tr>");			
			output.WriteLine("<TD colSpan=2>");
			if(DisplayList)
				M_DataGrid.RenderControl(output);	
			output.WriteLine("</td>");
			output.WriteLine("</tr>");
			output.WriteLine("<tr>");			
			output.WriteLine("<TD width=90%>");			
			output.WriteLine("<input type='file' style='width:100%;' id='"+UniqueID+"_FJ' name='"+UniqueID+"_FJ'  />");
			output.WriteLine("</TD>");
			output.WriteLine("<td align='right'>");	
			M_Button.RenderControl(output);	
			output.WriteLine("</td>");
			output.WriteLine("</tr>");
			output.WriteLine("</table>");
		}	
	
		/// <summary>
		/// The clicked item's index selects the table row, so grid items and table rows must stay
		/// in the same order; the grid is only ever bound to this table.
		/// </summary>
		private void DataGrid1_DeleteCommand(object source, DataGridCommandEventArgs e)
		{			
			int index=e.Item.ItemIndex;
			DataRow R=DataSource.Tables[0].Rows[index]; 
			string fileName=R[FILE_NAME].ToString().Trim(); 
			string filePath=Page.Server.MapPath(FilePath)+"\\"+fileName;

			// The file is deleted only when its full path resolves inside the upload folder; the
			// row is removed either way.
			if(IsInFolder(Page.Server.MapPath(FilePath),filePath))
				File.Delete(filePath); 
			R.Delete(); 
			
			OnDeletedItem(fileName); 			
			M_DataGrid.DataSource=DataSource; 
			M_DataGrid.DataBind(); 
		}
	
	
		

		/// <summary>
		/// Wiring ItemCommand here lets the grid's delete links reach DataGrid1_DeleteCommand, and
		/// binding here shows the rows restored from view state.
		/// </summary>
		protected override void CreateChildControls()
		{
            M_DataGrid = new DataGrid();
            SetGrid();
            Controls.Add(M_DataGrid);
            M_DataGrid.ItemCommand += new  DataGridCommandEventHandler(DataGrid1_DeleteCommand);						
            M_DataGrid.DataSource = DataSource;
            M_DataGrid.DataBind();

            M_Button = new Button();
            M_Button.Text = "上传";
            Controls.Add(M_Button);


		}

		public void RaisePostBackEvent(string eventArgument)
		{
			M_Button.Text=eventArgument; 
			throw (new Exception(eventArgument));
				
				
		}

		
		/// <summary>
		/// Runs when a child control bubbles an event, such as the upload button's click. It
		/// returns false on every path, so the event keeps bubbling to the parent. With MaxCount 5
		/// and five rows, nothing is saved.
		/// </summary>
		protected override bool OnBubbleEvent(object source, EventArgs e)
		{			
			if(DataSource.Tables[0].Rows.Count>=MaxCount)
				return false;						

			// This control is not added to the control tree. Its ID is set to the name Render gave
			// the raw input, so PostedFile finds the upload under it.
			M_FJ=new HtmlInputFile();
			M_FJ.ID=UniqueID+"_FJ";													
			if(M_FJ.PostedFile.FileName.Trim()==string.Empty)
				return false;

			string fileName="";
			
			if(GetFileNameHandlerDelegate!=null)
			{
			
				fileName=GetFileNameHandlerDelegate( M_FJ.PostedFile.FileName.Trim() ); 
			
				if(fileName==string.Empty)
					return false;
			}
			else
			{
                // Only the part after the last backslash is kept, since the posted name may carry
                // a client path: C:\docs\my file.txt becomes myfile.txt once spaces are removed.
                string[] ss = M_FJ.PostedFile.FileName.Split('\\');
				fileName=ss[ss.Length-1];
                fileName = fileName.Replace(" ", "");
                // Names that the server would run as a page or handler are not stored.
                string ext = Path.GetExtension(fileName.TrimEnd('.', ' ')).ToLowerInvariant();
                if (Array.IndexOf(new string[] { ".aspx", ".asp", ".asa", ".ashx", ".asmx", ".cshtml", ".vbhtml", ".svc", ".cer", ".cdx", ".shtml", ".shtm", ".stm", ".php" }, ext) >= 0)
                    return false;
                // The time prefix, in the form (yy-MM-dd_HH-mm-ss), gives uploads of the same name
                // made in different seconds different paths.
                fileName = "(" + DateTime.Now.ToString("yy-MM-dd_HH-mm-ss") + ")" + fileName;
                
            }

			string folder=Page.MapPath(FilePath);
			string savePath=folder+"\\"+fileName;
			// This check runs for both naming paths, so a name that resolves outside the folder is
			// refused.
			if(!IsInFolder(folder,savePath))
				return false;

			M_FJ.PostedFile.SaveAs(savePath);
			DataRow R; 
			R=DataSource.Tables[0].NewRow();
			R[FILE_NAME]=fileName;
			// ContentLength is an int count of bytes stored in the float column; for example, 2048
			// becomes 2048.0.
			R[FILE_SIZE]=M_FJ.PostedFile.ContentLength;
			DataSource.Tables[0].Rows.Add(R);

			M_DataGrid.DataSource=DataSource; 
			M_DataGrid.DataBind(); 
			OnAddItem(fileName);

			return false;
		}

		private static bool IsInFolder(string folder, string path)
		{
			string root=Path.GetFullPath(folder).TrimEnd('\\','/')+"\\";
			return Path.GetFullPath(path).StartsWith(root,StringComparison.OrdinalIgnoreCase);
		}
		

	}
}
