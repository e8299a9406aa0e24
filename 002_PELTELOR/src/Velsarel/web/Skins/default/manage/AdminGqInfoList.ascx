<%@ Control Language="C#" %>
<div class="admin" id="admingqinfolist"><h2><asp:Literal ID="literal_cateogryname" runat="server" /> 信息管理</h2>
<p><a href='AdminInfoEdit.aspx?ParentId=<%= Request.QueryString["ParentId"] ?? "1" %>'>添加信息</a></p>
<p>分类 <asp:TextBox ID="CategoryName" runat="server" ReadOnly="true" /><asp:HiddenField ID="CategoryValue" runat="server" /> <input type="button" value="选择" onclick="openDialog('/Dialogs/SelectInfoCategory.aspx?Parent=0.<%= Request.QueryString["ParentId"] ?? "1" %>')" />
标题 <asp:TextBox ID="Title" runat="server" /> <asp:Button ID="btnQuery" runat="server" Text="查询" /></p>
<wc:CustomRepeater ID="DataList1" runat="server"><HeaderTemplate><table class="grid"><tr><th></th><th>编号</th><th>标题</th><th>分类</th><th>时间</th><th>操作</th></tr></HeaderTemplate>
<ItemTemplate><tr><td><input type="checkbox" name="id" value='<%# Eval("ID") %>' /></td><td><%# Eval("ID") %></td><td><%# Eval("Title") %></td><td><%# Eval("TopCategoryID") %></td><td><%# Eval("PostDate", "{0:yyyy-MM-dd}") %></td>
<td><a href='AdminInfoEdit.aspx?ID=<%# Eval("ID") %>&amp;ParentId=<%# Request.QueryString["ParentId"] ?? "1" %>'>编辑</a> <a href='Admin_InfoDetail_List.aspx?InfoID=<%# Eval("ID") %>&amp;ParentId=<%# Request.QueryString["ParentId"] ?? "1" %>'>内容</a></td></tr></ItemTemplate>
<FooterTemplate></table></FooterTemplate></wc:CustomRepeater>
<wc:ConfirmButton ID="Delete" runat="server" Text="删除选中" /> <wc:Pager ID="Page1" runat="server" CssClass="pager" /></div>
