<%@ Control Language="C#" %>
<div class="admin" id="admininfoedit"><h2>编辑信息</h2>
<table class="form">
<tr><td>分类</td><td><asp:TextBox ID="InfoCategory" runat="server" ReadOnly="true" /><asp:HiddenField ID="CategoryValue" runat="server" /><asp:HiddenField ID="TopCategoryValue" runat="server" /> <input type="button" value="选择" onclick="openDialog('/Dialogs/SelectInfoCategory.aspx?Parent=0.<%= Request.QueryString["ParentId"] %>')" /> 产品分类 <asp:TextBox ID="ProductCategory" runat="server" /></td></tr>
<tr><td>标题</td><td><asp:TextBox ID="Title" runat="server" /></td></tr>
<tr><td>图片显示</td><td><asp:DropDownList ID="DetailPicShowMode" runat="server"><asp:ListItem Value="0">正文上方</asp:ListItem><asp:ListItem Value="1">正文下方</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>来源/网址</td><td><asp:TextBox ID="Origin" runat="server" /><asp:TextBox ID="OriginURL" runat="server" /></td></tr>
<tr><td>标签</td><td><asp:TextBox ID="Label" runat="server" /></td></tr>
<tr><td>用户</td><td><asp:TextBox ID="UserID" runat="server" /><asp:TextBox ID="UserName" runat="server" /></td></tr>
<tr><td>点击/评论/长度</td><td><asp:TextBox ID="ClickAmount" runat="server" /><asp:TextBox ID="CommentAmount" runat="server" /><asp:TextBox ID="Length" runat="server" /></td></tr>
<tr><td>摘要</td><td><asp:TextBox ID="Description" runat="server" TextMode="MultiLine" /></td></tr>
<tr><td>属性</td><td>图片 <asp:CheckBox ID="PicInfo" runat="server" /> 审核 <asp:CheckBox ID="Auditing" runat="server" /> 推荐 <asp:CheckBox ID="Recommend" runat="server" /> 发布 <asp:CheckBox ID="Publish" runat="server" /></td></tr>
<tr><td>IP/时间</td><td><asp:TextBox ID="Ip" runat="server" /><asp:TextBox ID="PostDate" runat="server" /></td></tr>
<tr><td>图片</td><td><asp:Image ID="Picture" runat="server" /><asp:TextBox ID="PictureUrl" runat="server" /><asp:HiddenField ID="PictureUrlValue" runat="server" /><asp:HiddenField ID="PictureIdValue" runat="server" /> 图片标题 <asp:TextBox ID="PictureTitle" runat="server" /> <input type="button" value="选择图片" onclick="openDialog('/Dialogs/SelectPicture.aspx')" /></td></tr>
</table>
<asp:Button ID="Save0" runat="server" Text="保存" /> <asp:Button ID="Save1" runat="server" Text="保存并返回" /> <asp:Button ID="SaveRecommend" runat="server" Text="保存为推荐" /></div>
