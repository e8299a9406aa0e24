<%@ Control Language="C#" %>
<div class="detail">
<h1><asp:Literal ID="Literal_Title" runat="server" /></h1>
<div class="source">来源: <asp:Literal ID="Literal_Origin" runat="server" /> 时间: <asp:Literal ID="literal_time" runat="server" /></div>
<div class="body"><asp:Literal ID="literal_Detail" runat="server" /></div>
<tz:Pager ID="Pagers" runat="server" CssClass="pager" />
</div>
