<%@ Page Language="C#" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><vel:PageTitle runat="server" /><link rel="stylesheet" href="/Style/site.css" /></head>
<body><form runat="server">
<vel:TopBar runat="server" />
<vel:TopMenu runat="server" />
<div class="nav">当前位置: <velNav:PageNavigation runat="server" /></div>
<velList:List runat="server" />
<velDiv:PublicDivForList runat="server" TableName="Table_NewsInfo" Where="Publish=1" />
</form></body>
</html>
