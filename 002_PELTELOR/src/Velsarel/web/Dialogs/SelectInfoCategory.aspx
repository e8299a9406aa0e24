<%@ Page Language="C#" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>选择</title><link rel="stylesheet" href="/Style/site.css" /><script type="text/javascript" src="/js/velsarel.js"></script></head>
<body><form runat="server" enctype="multipart/form-data">
<velDialogs:SelectInfoCategory runat="server"  />
</form></body>
</html>
