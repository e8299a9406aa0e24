<%@ Control Language="C#" %>
<div class="admin" id="admininfodetaillist"><h2>内容分页: <asp:Label ID="InfoTitle" runat="server" /></h2>
<p><a href='Admin_InfoDetail_Edit.aspx?InfoID=<%= Request.QueryString["InfoID"] %>&amp;ParentId=<%= Request.QueryString["ParentId"] %>'>添加一页</a></p>
<asp:Repeater ID="DataList1" runat="server"><HeaderTemplate><table class="grid"><tr><th></th><th>编号</th><th>标题</th><th>时间</th><th>操作</th></tr></HeaderTemplate>
<ItemTemplate><tr><td><input type="checkbox" name="id" value='<%# Eval("ID") %>' /></td><td><asp:Literal ID="ID" runat="server" Text='<%# Eval("ID") %>' /></td><td><%# Eval("Title") %></td><td><%# Eval("PostDate", "{0:yyyy-MM-dd}") %></td>
<td><a href='Admin_InfoDetail_Edit.aspx?InfoID=<%# Eval("InfoID") %>&amp;ID=<%# Eval("ID") %>&amp;DetailId=<%# Eval("DetailId") %>&amp;ParentId=<%# Request.QueryString["ParentId"] %>'>编辑</a> <asp:LinkButton ID="DeleteOne" runat="server" CommandName="Delete" Text="删除" /></td></tr></ItemTemplate>
<FooterTemplate></table></FooterTemplate></asp:Repeater>
<wc:ConfirmButton ID="Delete" runat="server" Text="删除选中" /> <wc:Pager ID="Page1" runat="server" CssClass="pager" /></div>
