<%@ Control Language="C#" %>
<div class="admin" id="adminsitesetting"><h2>网站设置</h2>
<table class="form">
<tr><td>皮肤</td><td><asp:TextBox ID="SkinPath" runat="server" /></td></tr>
<tr><td>列表条数</td><td><asp:TextBox ID="ListRecordAmount" runat="server" /></td></tr>
<tr><td>上传加水印</td><td><asp:CheckBox ID="IsUploadAddWatermark" runat="server" /> 水印图片 <asp:TextBox ID="WatermarkPath" runat="server" /></td></tr>
<tr><td>图片大小上限(KB)</td><td><asp:TextBox ID="ImageFileMaxSize" runat="server" /></td></tr>
<tr><td>首页标题/关键字/描述</td><td><asp:TextBox ID="Index_Title" runat="server" /><asp:TextBox ID="Index_Keywords" runat="server" /><asp:TextBox ID="Index_Description" runat="server" /></td></tr>
<tr><td>皮肤图片主机/上传主机</td><td><asp:TextBox ID="SkinImageHost" runat="server" /><asp:TextBox ID="UploadImageHost" runat="server" /><asp:TextBox ID="UploadImageHostNew" runat="server" Visible="false" /></td></tr>
</table>
<asp:Button ID="SaveButton" runat="server" Text="保存" /></div>
