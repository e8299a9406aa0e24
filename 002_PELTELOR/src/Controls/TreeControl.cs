/*
 * Renders a clickable tree as an HTML table and turns its postbacks into a selection and open or
 * closed state. Tree holds the root node and writes the root row, and child rows come from each
 * node's RenderNode. TreeControl owns one Tree and keeps the selected id and the opened ids in
 * view state. Before rendering, it publishes itself and the selection through thread-static fields
 * that Tree.Render reads. Postback arguments are a two-letter prefix plus a node id, which
 * RaisePostBackEvent splits in order to select or toggle a node.
 */
using System.ComponentModel;
using System.Collections.Specialized;
using System.Web.UI;
using System.Web.UI.WebControls;




namespace Controls
{	
	/// <summary>
	/// Subscribers receive the id of the node whose body was clicked.
	/// </summary>
	public delegate void ClickBodyHandle(string id);
	
	public class Tree
    {
		public Node BootNode;				
		
		public Tree(string text,string id,string image)
		{	
			BootNode=new Node(text,string.Empty,id,image);					
		}
		
		/// <summary>
		/// The control being rendered and its selected node (kept in its view state), set by
		/// TreeControl.Render for the current thread, so each request renders its own.
		/// </summary>
		[System.ThreadStatic]
		public static string SelectedNodeId=string.Empty;

		[System.ThreadStatic]
		public static TreeControl AttachControl;

        public void Render(HtmlTextWriter output)
        {
		
				output.WriteLine("<table cellpadding=0 cellspacing=0  border=0 ");

				output.Write("style");
				output.Write('=');
				output.Write('"');
				output.WriteStyleAttribute("POSITION",AttachControl.Style["POSITION"]);
				output.WriteStyleAttribute("Z-INDEX",AttachControl.Style["Z-INDEX"]);
				output.WriteStyleAttribute("TOP",AttachControl.Style["TOP"]);
				output.WriteStyleAttribute("LEFT",AttachControl.Style["LEFT"]);
				output.Write('"');
				
				output.WriteLine(">");					

				// Clicking the root posts back to the attached control with BO followed by the
				// root id, which TreeControl.RaisePostBackEvent handles.
				string click=" onclick=javascript:" + AttachControl.Page.GetPostBackEventReference(AttachControl,"BO"+BootNode.Id);

				string selectedHtml="";
				// The highlight applies only when the selected id restored from view state equals
				// the root's id.
				if(SelectedNodeId==BootNode.Id)
					selectedHtml=" style='cursor:hand;background-color:#0000aa;color:ffffff;' ";
				
				output.WriteLine("<tr style='font-size:13pt'><td   nowrap"+click+selectedHtml+">");					
			
				if(BootNode.ImageUrl!=string.Empty)
					output.WriteLine("<img src="+ BootNode.ImageUrl+" align=absmiddle  />");
			
				output.WriteLine(BootNode.Text);				

				output.WriteLine("</td></tr>");											
				
				int count=BootNode.childNodes.Count; 

				for(int i=0;i<count;i++)
				{
					Node n =(Node)BootNode.childNodes[i]; 

					n.RenderNode(output);

				}
				
				output.WriteLine("</table>");
        }

		public Node FindNode(string id)
		{			
			return BootNode.FindNode(id);
		}

		
		
	}

	[
		DefaultProperty("Text"),
			ToolboxData("<{0}:TreeControl runat=server></{0}:TreeControl>")
	]
	public class TreeControl : System.Web.UI.WebControls.WebControl, IPostBackDataHandler, IPostBackEventHandler,INamingContainer
	{
		
		/// <summary>
		/// Each control instance has its own tree, whose root id is BOOT_NODE_ID; because that is a
		/// const, it can be used in this initializer although it is declared below.
		/// </summary>
		Tree tree=new Tree(string.Empty,BOOT_NODE_ID,string.Empty);
		public const string BOOT_NODE_ID="BOOT_NODE";
		
		private ClickBodyHandle ClickBodyHandleDelegate;
		public event ClickBodyHandle OnClickBody
		{
			add { ClickBodyHandleDelegate += value;  }
			remove {ClickBodyHandleDelegate -= value ;}
		}

		public string MainText
		{
			get{return tree.BootNode.Text;}
			set{tree.BootNode.Text=value;}
		}
		
		public Tree InnerTree
		{
			get{return tree;}

		}

		
		/// <summary>
		/// Ids of expanded nodes, kept in view state across postbacks; on the first read, the
		/// getter creates and stores an empty collection.
		/// </summary>
		public StringCollection OpenedItems
		{
			get
			{
				object c=ViewState["OpenedItems"];
				if(c==null)
					ViewState["OpenedItems"]=new StringCollection();

				return (StringCollection)ViewState["OpenedItems"];
			}
			set { ViewState["OpenedItems"]=value;}
		}

		private void InitNodeState()
		{			
			// Ids whose nodes no longer exist are dropped; the list is walked from the end,
			// so RemoveAt does not cause any id to be skipped.
			for(int i=OpenedItems.Count-1;i>=0;i--)
			{
				Node n=tree.FindNode(OpenedItems[i]);
				if(n!=null)
					n.IsOpen=true;
				else
					OpenedItems.RemoveAt(i);
			}
		}

		protected override void Render(HtmlTextWriter output)
		{
			// The static control and selection must be set before rendering, because Tree.Render
			// and the nodes read its style, page and selected id.
			Tree.AttachControl=this;
			Tree.SelectedNodeId=(string)ViewState["SelectedNodeId"];

			InitNodeState();
			tree.Render(output);			
		}		

		/// <summary>
		/// Because this returns false, the framework does not call RaisePostDataChangedEvent.
		/// </summary>
		public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			return false;
		}

		
		public void  RaisePostDataChangedEvent()
		{
			
		}


		public void RaisePostBackEvent(string eventArgument)
		{            

            // The first two characters name the action and the rest is the node id, so BOBOOT_NODE
            // selects the root.
            string head = eventArgument.Substring(0, 2);
			string id=eventArgument.Substring(2); 
			switch(head)
			{
				case "BO":
                    ViewState["SelectedNodeId"] = id;

					if(ClickBodyHandleDelegate!=null)
						ClickBodyHandleDelegate(id); 

					break;
				
				// Toggles the id: an id already in the list is removed, and a missing one is
				// added. At the next render, InitNodeState opens the listed nodes. Other prefixes
				// are ignored.
				case "CO":
					bool isFind=false;
					for(int i=0;i<OpenedItems.Count;i++)
						if(OpenedItems[i]==id)
						{
							OpenedItems.Remove(id); 							
							isFind=true; 
							break; 
						}
					if(!isFind)
						OpenedItems.Add(id); 
					break;
			}

		
		}		
	

		protected override void CreateChildControls()
		{
		}
	}
}
