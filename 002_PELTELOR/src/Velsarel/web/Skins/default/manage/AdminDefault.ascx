<%@ Control Language="C#" %>
<div class="admin" id="admindefault"><h2>网站管理</h2><ul>
<li><a href="AdminCategoryList.aspx">分类管理</a></li>
<li><a href="AdminGqInfoList.aspx?ParentId=1">供求信息</a></li>
<li><a href="AdminGqInfoList.aspx?ParentId=4">新闻资讯</a></li>
<li><a href="AdminTechnologyInfoList.aspx">农业技术</a></li>
<li><a href="AdminSiteSetting.aspx">网站设置</a></li></ul></div>
