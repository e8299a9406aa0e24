<%@ Page Language="C#" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><vel:PageTitle runat="server" /><link rel="stylesheet" href="/Style/site.css" /></head>
<body><form runat="server">
<vel:TopBar runat="server" />
<vel:TopMenu runat="server" />
<vel:About runat="server" />
</form></body>
</html>
