<%@ Page Language="C#" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>网站管理</title><link rel="stylesheet" href="/Style/site.css" /><script type="text/javascript" src="/js/velsarel.js"></script></head>
<body><form runat="server">
<p><a href="AdminDefault.aspx">管理首页</a> | <a href="/Index.aspx">网站首页</a></p>
<velAdmin:AdminCategoryEdit runat="server" />
</form></body>
</html>
