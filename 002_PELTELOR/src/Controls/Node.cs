/*
 * Models one entry of a hierarchy and writes it, with its open descendants, as table rows of HTML.
 * AddChildNode and Delete keep each node's parent link, depth and "last child" flag up to date,
 * because RenderNode relies on them. RenderNode writes rows depth-first, and all nodes share the
 * static flagArray: each node records its own "last" flag at its depth before its children read
 * it. Clicks on the toggle icon or the label post back through Tree.AttachControl with a command
 * prefix followed by the node Id.
 */
using System;
using System.Drawing;
using System.Web;
using System.Web.UI;

namespace Controls
{
	/// <summary>
	/// Tree Node Class
	/// </summary>
	public class Node
	{
		#region Define UnChange Variables
		/// <summary>
		/// Also the size of flagArray, so RenderNode on a node whose Deepness is 108 or more would
		/// index past its end.
		/// </summary>
		private const int MAX_DEEPNESS = 108;
		private const string ImagePath = "image" ;
		private const string EndNoChildImage = "lastdots.gif" ;
		private const string MiddleNoChildImage = "dots.gif" ;	
		private const string EndPlusImage = "lastplus.gif" ;
		private const string MiddlePlusImage = "plus.gif" ;
		private const string EndMinusImage = "lastMinus.gif" ;
		private const string MiddleMinusImage = "minus.gif" ;
		private const string SpaceImage = "blank.gif" ;
		private const string LineImage = "blankdots.gif" ;
		#endregion

		#region Define Command
		/// <summary>
		/// Postback arguments are one of these prefixes followed directly by the node Id, for
		/// example "CO" + "42" gives "CO42" for a toggle click and "BO42" for a label click.
		/// </summary>
		public const string AFFIX_CLOSE_COMMAND = "CO";
		public const string AFFIX_BODY_COMMAND = "BO";
		#endregion		
				
		// Recorder The Node Is Or Not The Last Node In The List.
		// Used To Render Lines And Spaces
		[ThreadStatic]
		private static bool [] flagArray = new bool[MAX_DEEPNESS];	
		
		// Tree Node Variables
		private string text;		
		private string url;
		private string id;
		private string imageUrl;
		private Node parent = null;
		private int deepness = 0;

		// Child Node Collection
		public System.Collections.ArrayList childNodes = new System.Collections.ArrayList();

		// Expand Node And End Node flag
		private Boolean bOpen = false;
		private Boolean bEndNode = false;
		public Boolean IsOpen
		{
			get{ return bOpen; }
			set{ bOpen = value; }			
		}

		protected Boolean IsEndNode
		{
			get{ return bEndNode; }
			set{ bEndNode = value; }
		}
		
		public Node(  String _text, String _url,
					String _id, String _imageUrl)
		{	
			text = _text;			
			url = _url;
			id = _id;
			imageUrl = _imageUrl;
		}

		public Node Parent
		{
			get{ return parent; }
			set{ parent = value; }
		}

		public String Text
		{
			get{ return text; }
			set{ text = value; }
		}

		public String Id
		{
			get{ return id; }
			set{ id = value; }
		}

		public String Url
		{
			get{ return url; }
			set{ url = value; }
		}

		public String ImageUrl
		{
			get{ return imageUrl; }
			set{ imageUrl = value; }
		}
		
		public int Deepness
		{
			get{ return deepness; }
			// Setting the depth cascades through UpdateDeepness to every descendant, so a subtree
			// attached under a new parent gets consistent levels.
			set
			{
				deepness = value;
				UpdateDeepness();
			}
		}
		
		/// <summary>
		/// The new child always becomes the end node, and the child that was last loses that flag,
		/// so only the final entry in childNodes is marked last.
		/// </summary>
		public void AddChildNode(Node node)
		{
			node.Parent		= this;
			node.Deepness	= this.Deepness + 1;
			
			if( childNodes.Count  == 0 )
			{
				node.bEndNode = true;
				childNodes.Add( node );
			}					
			else
			{
				Node lastNode = (Node)childNodes[childNodes.Count-1];
				lastNode.bEndNode = false;
				node.bEndNode = true;

				childNodes.Add( node );
			}
		}

		public void BeginRender(HtmlTextWriter output)
		{
			output.WriteLine( "<tr><td nowrap style='font-size:11pt;cursor:hand;'>");
		}

		public void EndRender(HtmlTextWriter output)
		{
			output.WriteLine("</td></tr>");
		}

		public void RenderNode(HtmlTextWriter output)
		{	
			// Ancestors render before their descendants, so slots 1 to Deepness-1 already hold
			// each ancestor's "last" flag when this node reaches this line.
			if( flagArray == null ) flagArray = new bool[MAX_DEEPNESS];
			flagArray[ this.Deepness ] = bEndNode;
			BeginRender(output);

			//Render Line And Blank
			int i;
			// Slot 0 is skipped. Under an ancestor that was a last child, no more siblings follow,
			// so a blank is drawn; otherwise a vertical line is drawn. Example: at depth 3, a last
			// ancestor at 1 and a non-last ancestor at 2 give blank, then line.
			for( i = 1; i <= this.Deepness - 1; i++ )
			{
				if( flagArray[i] == true )
					output.WriteLine("<img src=" + ImagePath + "/" + SpaceImage + " align=absmiddle  />");
				else
					output.WriteLine("<img src=" + ImagePath + "/" + LineImage + " align=absmiddle />");
			}
				
			//Set Node Image According To Its Parameter (Three Flags Condition)
			char[] imageFlag = new char[3] {'0', '0', '0'};
			// The key is end flag, has children, open, in that order. The open flag only matters
			// with children, so "001" and "101" draw the same icons as "000" and "100".
			if( bEndNode ) imageFlag[0] = '1';
			if( childNodes.Count > 0 ) imageFlag[1] = '1';
			if( bOpen ) imageFlag[2] = '1';

			string strImage = "";
			switch ( new string(imageFlag) )
			{
				case "000" : strImage = MiddleNoChildImage; break;
				case "001" : strImage = MiddleNoChildImage; break;
				case "010" : strImage = MiddlePlusImage; break;
				case "011" : strImage = MiddleMinusImage; break;
				case "100" : strImage = EndNoChildImage; break;
				case "101" : strImage = EndNoChildImage; break;
				case "110" : strImage = EndPlusImage; break;
				case "111" : strImage = EndMinusImage; break;
			}

			string addClick = "";
			// Only nodes with children get a clickable toggle icon.
			if( childNodes.Count > 0 )
				addClick = "onclick=\" javascript:"+ 
					Tree.AttachControl.Page.GetPostBackEventReference( Tree.AttachControl, AFFIX_CLOSE_COMMAND + this.Id  ) + "\"";

			output.WriteLine( "<img src=" + ImagePath + "/" + strImage + " align=absmiddle " + addClick + "/>");
			
			string addStyle = "";
			// The highlight is chosen by comparing Ids, so duplicate Ids would highlight more than
			// one entry.
			if( Tree.SelectedNodeId == this.Id  )
				addStyle = "style='background-color:#0000aa;color:#ffffff;'";

			output.WriteLine( "<span " + addStyle +" onclick=javascript:" + 
					Tree.AttachControl.Page.GetPostBackEventReference( Tree.AttachControl, AFFIX_BODY_COMMAND + this.Id  )  +">"); 
			
			// The picture URL and the text are HTML-encoded before they are written.
			if( this.ImageUrl != String.Empty )
				output.WriteLine( "<img src=\"" + HttpUtility.HtmlAttributeEncode( this.ImageUrl ) + "\"  align=absmiddle/>" );

			output.WriteLine( HttpUtility.HtmlEncode( this.Text ) );
			output.WriteLine("</span>");

			EndRender(output);

			//If Curent Node Does Have Childnodes, Then Render Childnode
			if( childNodes.Count > 0 && this.IsOpen)
			{
				for(int j=0; j < childNodes.Count; j++)	
					((Node)childNodes[j]).RenderNode(output);
			}	
		}
		
		/// <summary>
		/// Needs a Parent. When the removed node was last, its new final sibling is marked as the
		/// end node so its connector icon closes the branch.
		/// </summary>
		public void Delete()
		{
			Parent.childNodes.Remove( this );
			int count = Parent.childNodes.Count;

			//If Remove All Childnodes, Then Return
			if(count == 0 ) return;

			//Tailnode Will become Lastnode When Last Node Has Been Deleted
			Node newLast = (Node)Parent.childNodes[count - 1];
			newLast.IsEndNode = true;
		}


		//---------------------------------------------------------------------
		//	Set The Deepness Of ChildNodes
		//---------------------------------------------------------------------
		private void UpdateDeepness()
		{
			for(int i=0; i<childNodes.Count; i++)
			{
				Node node = (Node)childNodes[i];
				node.Deepness = this.Deepness + 1;
			}
		}
		
		/// <summary>
		/// Searches depth-first in pre-order, closed branches included, and returns the first match
		/// or null.
		/// </summary>
		public Node FindNode(string id)
		{
			if( this.Id == id ) return this;
			
			for(int i=0;i<childNodes.Count;i++)
			{
				Node node = (Node)childNodes[i];
				Node findNode = node.FindNode( id );
				
				if(findNode != null) return findNode;
			}	
		
			return null;
		}

	}//end of class node
}//end of namespace
