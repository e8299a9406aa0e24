<%@ Page Language="C#" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" />
<vel:PageTitle runat="server" />
<link rel="stylesheet" href="/Style/site.css" />
</head>
<body>
<form runat="server">
<vel:TopBar runat="server" />
<vel:TopMenu runat="server" />
<vel:Index runat="server" />
<div class="blocks">
  <vel:Index_images runat="server" />
  <vel:Index_List_News runat="server" NewsInfoCategroyId="285" />
  <vel:Index_List_Gq runat="server" GqInfoCategroyId="2" />
  <vel:Index_List_Gq runat="server" GqInfoCategroyId="12" />
  <vel:Index_List_GqSmallCategoryMenu runat="server" ParentId="0.1.2" />
  <vel:Index_List_PriceSmallCategoryMenu runat="server" ParentId="0.1.2.13" />
  <vel:IndexListTechnology runat="server" TechnologyInfoCategroyId="428" />
  <vel:Index_List_Business runat="server" BusinessInfoCategroyId="433" />
  <vel:Index_List_Company runat="server" CompanyInfoCategroyId="901" />
  <vel:Index_List_Subject runat="server" SubjectInfoCategroyId="426" />
  <vel:Index_List_Fortuney runat="server" FortuneyInfoCategroyId="801" />
  <vel:Index_List_Example runat="server" ExampleInfoCategroyId="1101" />
  <velAd:GooleAd runat="server" AdWidth="250" AdHeight="250" />
</div>
</form>
</body>
</html>
