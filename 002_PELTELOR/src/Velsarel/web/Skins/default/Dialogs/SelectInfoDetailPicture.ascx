<%@ Control Language="C#" %>
<div class="dialog" id="selectinfodetailpicture"><h2>选择图片</h2>
<p>名称 <asp:TextBox ID="Title" runat="server" /> 从 <lion:Calendar ID="InsertTime" runat="server" /> 到 <lion:Calendar ID="EndTime" runat="server" /> <asp:Button ID="btnQuery" runat="server" Text="查询" /></p>
<asp:Repeater ID="DataList1" runat="server"><HeaderTemplate><table class="grid"></HeaderTemplate>
<ItemTemplate><tr><td><asp:Literal ID="PictureId" runat="server" Text='<%# Eval("PictureId") %>' /></td><td><img src='<%# (int)Eval("PictureType") == 0 ? Eval("PictureUrl") : Eval("SmallPictureUrl") %>' width="80" /></td><td><%# Eval("PictureName") %></td>
<td><a href='javascript:Select(",<%# Eval("PictureId") %>,,<%# (int)Eval("PictureType") == 0 ? Eval("PictureUrl") : Eval("SmallPictureUrl") %>,")'>选择</a> <asp:LinkButton ID="DeleteOne" runat="server" CommandName="Delete" Text="删除" /></td></tr></ItemTemplate>
<FooterTemplate></table></FooterTemplate></asp:Repeater>
<wc:Pager ID="Page1" runat="server" CssClass="pager" />
<h3>上传图片</h3>
<p>名称 <asp:TextBox ID="PictureName" runat="server" /></p>
<p>图片 <input type="file" id="PictureUrl" runat="server" /><asp:TextBox ID="txtPictureUrl" runat="server" Visible="false" /></p>
<p>小图 <input type="file" id="SmallPictureUrl" runat="server" /><asp:TextBox ID="txtSmallPictureUrl" runat="server" Visible="false" /></p>
<p>水印 <asp:CheckBox ID="ChBxMarkIf" runat="server" /> <asp:RadioButtonList ID="MarkPosition" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow"><asp:ListItem Value="0">左上</asp:ListItem><asp:ListItem Value="1">右上</asp:ListItem><asp:ListItem Value="2">左下</asp:ListItem><asp:ListItem Value="3" Selected="True">右下</asp:ListItem><asp:ListItem Value="4">中间</asp:ListItem></asp:RadioButtonList></p>
<wc:MessageBox ID="UpLoadErrorMessage" runat="server" />
<asp:Button ID="Save1" runat="server" Text="上传" /></div>
