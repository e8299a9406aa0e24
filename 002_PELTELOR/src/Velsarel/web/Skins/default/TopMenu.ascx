<%@ Control Language="C#" %>
<div class="topmenu"><a href="/Index.aspx">首页</a>
<asp:Repeater ID="RpTopMenu" runat="server"><ItemTemplate>
<asp:Literal ID="CategoryID" runat="server" Visible="false" Text='<%# Eval("CategoryID") %>' /><asp:Literal ID="Parent" runat="server" Visible="false" Text='<%# Eval("Parent") %>' /><asp:Literal ID="CategoryName" runat="server" Visible="false" Text='<%# Eval("CategoryName") %>' /><asp:Literal ID="Link" runat="server" />
</ItemTemplate></asp:Repeater></div>
