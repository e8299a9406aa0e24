<%@ Control Language="C#" %>
<div class="admin" id="admincategorylist"><h2>分类管理</h2>
<p><a href="AdminCategoryList.aspx">顶级分类</a> | <a href='AdminCategoryEdit.aspx'>添加分类</a></p>
<wc:CustomRepeater ID="DataList1" runat="server"><HeaderTemplate><table class="grid"><tr><th></th><th>编号</th><th>名称</th><th>上级路径</th><th>操作</th></tr></HeaderTemplate>
<ItemTemplate><tr><td><input type="checkbox" name="id" value='<%# Eval("CategoryID") %>' /></td><td><asp:Literal ID="ID" runat="server" Text='<%# Eval("CategoryID") %>' /></td>
<td><a href='AdminCategoryList.aspx?Parent=<%# Eval("Parent") %>.<%# Eval("CategoryID") %>'><%# Eval("CategoryName") %></a></td><td><%# Eval("Parent") %></td>
<td><a href='AdminCategoryEdit.aspx?Id=<%# Eval("CategoryID") %>'>编辑</a> <asp:LinkButton ID="DeleteOne" runat="server" CommandName="Delete" Text="删除" /></td></tr></ItemTemplate>
<FooterTemplate></table></FooterTemplate></wc:CustomRepeater>
<wc:ConfirmButton ID="Delete" runat="server" Text="删除选中" /> <wc:Pager ID="Page1" runat="server" CssClass="pager" /></div>
