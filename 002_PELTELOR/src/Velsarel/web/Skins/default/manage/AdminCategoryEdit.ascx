<%@ Control Language="C#" %>
<div class="admin" id="admincategoryedit"><h2>编辑分类</h2>
<table class="form">
<tr><td>上级分类</td><td><span id="ParentName">顶级</span><asp:HiddenField ID="CategoryValue" runat="server" /> <input type="button" value="选择" onclick="openDialog('/Dialogs/SelectCategory.aspx')" /></td></tr>
<tr><td>名称</td><td><asp:TextBox ID="CategoryName" runat="server" /></td></tr>
<tr><td>说明</td><td><asp:TextBox ID="Remark" runat="server" /></td></tr>
<tr><td>排序</td><td><asp:TextBox ID="OrderBy" runat="server" /></td></tr>
<tr><td>发布</td><td><asp:CheckBox ID="Publish" runat="server" /> 启用 <asp:CheckBox ID="EnableIf" runat="server" /></td></tr>
<tr><td>频道标题/关键字/描述</td><td><asp:TextBox ID="Channel_Title" runat="server" /><asp:TextBox ID="Channel_KeyWords" runat="server" /><asp:TextBox ID="Channel_Description" runat="server" /></td></tr>
<tr><td>列表标题/关键字/描述</td><td><asp:TextBox ID="List_Title" runat="server" /><asp:TextBox ID="List_KeyWords" runat="server" /><asp:TextBox ID="List_Description" runat="server" /></td></tr>
<tr><td>详细标题/关键字/描述</td><td><asp:TextBox ID="Detail_Title" runat="server" /><asp:TextBox ID="Detail_KeyWords" runat="server" /><asp:TextBox ID="Detail_Description" runat="server" /></td></tr>
<tr><td>拼写/SEO</td><td><asp:TextBox ID="SpellName" runat="server" /><asp:TextBox ID="SeoKey" runat="server" /></td></tr>
<tr><td>图片</td><td><asp:Image ID="Picture" runat="server" /><asp:TextBox ID="PictureUrl" runat="server" /><asp:HiddenField ID="PictureUrlValue" runat="server" /><asp:HiddenField ID="PictureIdValue" runat="server" /> <input type="button" value="选择图片" onclick="openDialog('/Dialogs/SelectPicture.aspx')" /></td></tr>
</table>
<asp:Button ID="Save0" runat="server" Text="保存" /> <asp:Button ID="Save1" runat="server" Text="保存并返回" /></div>
