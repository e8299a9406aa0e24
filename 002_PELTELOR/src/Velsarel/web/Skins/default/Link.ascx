<%@ Control Language="C#" %>
<div class="static" id="link"><h2>友情链接</h2><p><a href='/Index.aspx'>禾田网</a></p></div>
