<%@ Control Language="C#" %>
<div class="static" id="joinus"><h2>加入我们</h2><p>欢迎农业企业和合作社加入。</p></div>
