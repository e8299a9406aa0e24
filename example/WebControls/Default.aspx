<%@ Page Language="C#" %>
<%@ Register TagPrefix="ctl" Namespace="Controls" Assembly="Velsarel" %>
<%@ Import Namespace="System.IO" %>
<%@ Import Namespace="Controls" %>
<script runat="server">
	// The ASP.NET controls of 002_PELTELOR/src/Controls: a TreeControl of a few nodes, and a Sc_list over files/.
	void Page_Load( object sender, EventArgs e )
	{
		Tree.MainText = "Produce";
		Node fruit = new Node( "Fruit", "", "fruit", "" );
		fruit.AddChildNode( new Node( "Apple", "", "apple", "" ) );
		fruit.AddChildNode( new Node( "Pear", "", "pear", "" ) );
		Node vegetables = new Node( "Vegetables", "", "vegetables", "" );
		vegetables.AddChildNode( new Node( "Cabbage", "", "cabbage", "" ) );
		vegetables.AddChildNode( new Node( "Radish", "", "radish", "" ) );
		Tree.InnerTree.BootNode.AddChildNode( fruit );
		Tree.InnerTree.BootNode.AddChildNode( vegetables );
		Tree.InnerTree.BootNode.AddChildNode( new Node( "Grain", "", "grain", "" ) );
		Tree.OnClickBody += delegate( string id ) { Clicked.Text = "Clicked: " + id; };

		if ( !IsPostBack )
			foreach ( FileInfo file in new DirectoryInfo( MapPath( Files.FilePath ) ).GetFiles() )
				Files.DataSource.Tables[0].Rows.Add( file.Name, file.Length );
	}
</script>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>Web controls</title></head>
<body><form runat="server" enctype="multipart/form-data">
<h2>TreeControl</h2>
<ctl:TreeControl ID="Tree" runat="server" />
<p><asp:Label ID="Clicked" runat="server" /></p>
<h2>Sc_list over files/</h2>
<ctl:Sc_list ID="Files" runat="server" FilePath="files" Width="500px" />
</form></body>
</html>
