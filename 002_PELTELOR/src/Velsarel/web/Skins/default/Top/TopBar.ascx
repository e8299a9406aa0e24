<%@ Control Language="C#" %>
<div class="topbar"><a href="/Index.aspx">禾田网</a> | <a href="/Login.aspx">登录</a> | <a href="/Reg.aspx">注册</a> | <a href="/manage/AdminDefault.aspx">管理</a></div>
<asp:Literal ID="showtoppic" runat="server" Visible="false" />
