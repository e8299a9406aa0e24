<%@ Control Language="C#" %>
<div class="list">
<div class="categories"><h3><asp:Literal ID="LT_Category" runat="server" /></h3>
<asp:Repeater ID="Rp_category" runat="server"><ItemTemplate>
<asp:Literal ID="CategoryID" runat="server" Visible="false" Text='<%# Eval("CategoryID") %>' /><asp:Literal ID="CategoryName" runat="server" Visible="false" Text='<%# Eval("CategoryName") %>' /><asp:Literal ID="Link" runat="server" />
<dd><asp:Repeater ID="Rp_subcategory" runat="server"><ItemTemplate><asp:Literal ID="CategoryID" runat="server" Visible="false" Text='<%# Eval("CategoryID") %>' /><asp:Literal ID="ParentID" runat="server" Visible="false" Text='<%# Eval("Parent") %>' /><asp:Literal ID="CategoryName" runat="server" Visible="false" Text='<%# Eval("CategoryName") %>' /><asp:Literal ID="Link" runat="server" /></ItemTemplate></asp:Repeater></dd></dl>
</ItemTemplate></asp:Repeater></div>
<div class="infos">
<asp:Repeater ID="Rp_List" runat="server"><ItemTemplate><asp:Literal ID="TopCategoryID" runat="server" Visible="false" Text='<%# Eval("TopCategoryID") %>' /><asp:Literal ID="InfoID" runat="server" Visible="false" Text='<%# Eval("ID") %>' /><asp:Literal ID="Title" runat="server" Visible="false" Text='<%# Eval("Title") %>' /><asp:Literal ID="Postdate" runat="server" Visible="false" Text='<%# Eval("PostDate", "{0:yyyy-MM-dd}") %>' /><asp:Literal ID="Link" runat="server" />
</ItemTemplate></asp:Repeater>
<tz:Pager ID="Pagers" runat="server" PageSize="10" CssClass="pager" /></div>
</div>
