<%@ Control Language="C#" %>
<div class="static" id="login"><h2>会员登录</h2><p>会员登录暂未开放，管理员请从 <a href='/manage/Login.aspx'>管理登录</a> 进入。</p></div>
