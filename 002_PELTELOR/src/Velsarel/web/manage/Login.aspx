<%@ Page Language="C#" %>
<%-- Stand-in sign-in: the site's sign-in service can't be had here. Any non-empty user name signs in
     and gets the CookieUserId entry in its session, which the admin pages check for. --%>
<script runat="server">
void SignIn(object sender, EventArgs e)
{
	if (UserName.Text.Trim() == "") { Message.Text = "请输入用户名!"; return; }
	Session["CookieUserId"] = "1";
	Response.Redirect("AdminDefault.aspx");
}
</script>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>管理登录</title><link rel="stylesheet" href="/Style/site.css" /></head>
<body><form runat="server"><h2>管理登录</h2>
<p>用户名 <asp:TextBox ID="UserName" runat="server" /> <asp:Button ID="SignInButton" runat="server" Text="登录" OnClick="SignIn" /> <asp:Label ID="Message" runat="server" /></p>
</form></body>
</html>
