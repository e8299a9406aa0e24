<%@ Control Language="C#" %>
<div class="static" id="contact"><h2>联系我们</h2><p>电话 0762-0000000，地址 广东河源。</p></div>
