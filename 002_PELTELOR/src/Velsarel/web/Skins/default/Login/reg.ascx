<%@ Control Language="C#" %>
<div class="static" id="reg"><h2>会员注册</h2><p>会员注册暂未开放。</p></div>
