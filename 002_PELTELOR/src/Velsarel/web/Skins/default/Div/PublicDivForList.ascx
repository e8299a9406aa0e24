<%@ Control Language="C#" %>
<div class="publicdiv"><h3>最新信息</h3><ul>
<asp:Repeater ID="Repeater1" runat="server"><ItemTemplate><li><asp:Literal ID="infoId" runat="server" Visible="false" Text='<%# Eval("ID") %>' /><asp:Literal ID="TopCategoryID" runat="server" Visible="false" Text='<%# Eval("TopCategoryID") %>' /><asp:Literal ID="PostDate" runat="server" Visible="false" Text='<%# Eval("PostDate", "[{0:MM-dd}] ") %>' /><asp:Literal ID="title" runat="server" Visible="false" Text='<%# Eval("Title") %>' /><asp:Literal ID="link" runat="server" /></li>
</ItemTemplate></asp:Repeater></ul></div>
