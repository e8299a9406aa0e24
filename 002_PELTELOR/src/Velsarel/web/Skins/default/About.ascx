<%@ Control Language="C#" %>
<div class="static" id="about"><h2>关于我们</h2><p>禾田网是河源本地的农产品交易平台。</p></div>
