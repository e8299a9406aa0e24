<%@ Control Language="C#" %>
<div class="static" id="forgotpw"><h2>找回密码</h2><p>请联系管理员找回密码。</p></div>
