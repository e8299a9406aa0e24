<%@ Control Language="C#" %>
<%-- The ad service can't be had here: a plain placeholder shows the ad's settings instead of the ad. --%>
<div class="adplaceholder" id="ad">广告位 <asp:Label ID="LblAdWidth" runat="server" />×<asp:Label ID="LblAdHeight" runat="server" />
<asp:Label ID="LblClientId" runat="server" Visible="false" /><asp:Label ID="LblConfig" runat="server" Visible="false" Text="" /><asp:Label ID="LblAdSlot" runat="server" Visible="false" /></div>
