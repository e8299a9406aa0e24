<%@ Control Language="C#" %>
<div class="dialog" id="selectinfocategory"><h2>选择分类</h2><p><a href="?Parent=0">顶级</a></p>
<wc:CustomRepeater ID="DataList1" runat="server"><HeaderTemplate><table class="grid"></HeaderTemplate>
<ItemTemplate><tr><td><a href='?Parent=<%# Eval("Parent") %>.<%# Eval("CategoryID") %>'><%# Eval("CategoryName") %></a></td>
<td><a href='javascript:ChooseInfoCategory(<%# Eval("CategoryID") %>, "<%# Eval("Parent") %>.<%# Eval("CategoryID") %>", "<%# Eval("CategoryName") %>")'>选择</a></td></tr></ItemTemplate>
<FooterTemplate></table></FooterTemplate></wc:CustomRepeater>
<wc:Pager ID="Page1" runat="server" CssClass="pager" /></div>
