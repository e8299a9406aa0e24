<%@ Control Language="C#" %>
<div class="admin" id="admininfodetailedit"><h2>编辑内容: <asp:Label ID="InfoTitle" runat="server" /></h2>
<table class="form">
<tr><td>标题</td><td><asp:TextBox ID="Title" runat="server" /></td></tr>
<tr><td>正文</td><td><ftb:FreeTextBox ID="Detail" runat="server" /></td></tr>
<tr><td>排序/时间</td><td><asp:TextBox ID="OrderBy" runat="server" /><asp:TextBox ID="PostDate" runat="server" /></td></tr>
<tr><td>图片</td><td><asp:Image ID="Picture" runat="server" Visible="false" /><asp:TextBox ID="PictureUrl" runat="server" Visible="false" /><asp:HiddenField ID="PictureTitles" runat="server" />
<asp:TextBox ID="TxField" runat="server" CssClass="txfield" /> <input type="button" value="添加图片" onclick="openDialog('/Dialogs/SelectInfoDetailPicture.aspx')" /><div id="piclist"></div></td></tr>
</table>
<asp:Button ID="Save0" runat="server" Text="保存" /> <asp:Button ID="Save1" runat="server" Text="保存并返回" /></div>
