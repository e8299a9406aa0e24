using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Web;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The Velsarel site as served by 002_PELTELOR/src/Velsarel/start-site.sh (nginx-light, mono-fastcgi-server4,
    /// PostgreSQL with schema and seed), driven like a browser: pages fetched, forms posted back with their fields.
    /// </summary>
    [Collection("Velsarel database")]
    public class VelsarelSiteTests
    {
        static readonly string Site = "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("VELSAREL_PORT") ?? "58080");

        readonly CookieContainer cookies = new CookieContainer();
        readonly HttpClient client;

        public VelsarelSiteTests()
        {
            client = new HttpClient(new HttpClientHandler { CookieContainer = cookies }) { BaseAddress = new Uri(Site), Timeout = TimeSpan.FromMinutes(3) };
        }

        string Get(string url)
        {
            HttpResponseMessage response = client.GetAsync(url).Result;
            string html = response.Content.ReadAsStringAsync().Result;
            Assert.True(response.IsSuccessStatusCode, url + ": " + (int)response.StatusCode + " " + Said(html));
            return html;
        }

        /// <summary>What an error page says, for a failed assertion's message.</summary>
        static string Said(string html)
        {
            string text = Regex.Replace(html, "<style.*?</style>|<script.*?</script>|<[^>]*>", "", RegexOptions.Singleline);
            int at = text.IndexOf("Exception");
            return text.Substring(Math.Max(0, at - 100), Math.Min(1200, text.Length - Math.Max(0, at - 100)));
        }

        /// <summary>The form's fields as a browser would post them: inputs (checked boxes only), text areas, selects.</summary>
        static Dictionary<string, string> Fields(string html)
        {
            var fields = new Dictionary<string, string>();
            foreach (Match input in Regex.Matches(html, "<input[^>]*>"))
            {
                string name = Attr(input.Value, "name"), type = (Attr(input.Value, "type") ?? "text").ToLowerInvariant();
                if (name == null || type == "submit" || type == "button" || type == "file") continue;
                if ((type == "checkbox" || type == "radio") && !input.Value.Contains("checked")) continue;
                fields[name] = Attr(input.Value, "value") ?? (type == "checkbox" ? "on" : "");
            }
            foreach (Match area in Regex.Matches(html, "<textarea[^>]*name=\"([^\"]+)\"[^>]*>(.*?)</textarea>", RegexOptions.Singleline))
                fields[area.Groups[1].Value] = HttpUtility.HtmlDecode(area.Groups[2].Value);
            foreach (Match select in Regex.Matches(html, "<select[^>]*name=\"([^\"]+)\"[^>]*>(.*?)</select>", RegexOptions.Singleline))
            {
                Match option = Regex.Match(select.Groups[2].Value, "<option[^>]*selected[^>]*value=\"([^\"]*)\"|<option[^>]*value=\"([^\"]*)\"");
                fields[select.Groups[1].Value] = option.Groups[1].Success ? option.Groups[1].Value : option.Groups[2].Value;
            }
            return fields;
        }

        static string Attr(string tag, string name)
        {
            Match m = Regex.Match(tag, "\\b" + name + "=\"([^\"]*)\"");
            return m.Success ? HttpUtility.HtmlDecode(m.Groups[1].Value) : null;
        }

        /// <summary>The field whose name ends with $id (a control of a skin), else id itself (a field a page script adds).</summary>
        static string Name(Dictionary<string, string> fields, string html, string id)
        {
            string name = fields.Keys.FirstOrDefault(k => k == id || k.EndsWith("$" + id));
            if (name != null) return name;
            Match found = Regex.Match(html, "name=\"((?:[^\"]*\\$)?" + id + ")\"");
            return found.Success ? found.Groups[1].Value : id;
        }

        /// <summary>Fetches url, sets the named controls, unticks the named check boxes, clicks button; returns the answer.</summary>
        string Post(string url, string button, Dictionary<string, string> values, params string[] unchecks)
        {
            string html = Get(url);
            var fields = Fields(html);
            foreach (var value in values) fields[value.Key.Contains("$") || value.Key == "id" ? value.Key : Name(fields, html, value.Key)] = value.Value;
            foreach (string box in unchecks) fields.Remove(Name(fields, html, box));
            fields[Name(fields, html, button)] = "x";
            string action = Attr(Regex.Match(html, "<form[^>]*>").Value, "action");
            return Send(url.Substring(0, url.LastIndexOf('/') + 1) + action.TrimStart('.', '/').Split('/').Last(), new FormUrlEncodedContent(fields));
        }

        /// <summary>Posts content to target; returns the answer.</summary>
        string Send(string target, HttpContent content)
        {
            HttpResponseMessage response = client.PostAsync(target, content).Result;
            string answer = response.Content.ReadAsStringAsync().Result;
            Assert.True(response.IsSuccessStatusCode, target + ": " + Said(answer));
            return answer;
        }

        /// <summary>Posts the form of html back as a client script would for target's event argument.</summary>
        string PostBack(string url, string html, string target, string argument)
        {
            var fields = Fields(html);
            fields["__EVENTTARGET"] = target;
            fields["__EVENTARGUMENT"] = argument;
            return Send(url, new FormUrlEncodedContent(fields));
        }

        void SignIn()
        {
            string page = Post("/manage/Login.aspx", "SignInButton", new Dictionary<string, string> { { "UserName", "admin" } });
            Assert.Contains("admindefault", page);
        }

        static string Block(string html, string id)
        {
            int start = html.IndexOf("id=\"" + id + "\"");
            Assert.True(start > 0, id + " missing");
            int end = html.IndexOf("<div class=\"", start + 10);
            return html.Substring(start, (end < 0 ? html.Length : end) - start);
        }

        static int Count(string text, string part)
        {
            return Regex.Matches(text, Regex.Escape(part)).Count;
        }

        [Fact]
        public void HomePage_PictureBlocksShowTheirCategoriesInfos()
        {
            string html = Get("/Index.aspx");
            Assert.Equal(4, Count(Block(html, "block-RepeaterTg"), "推广产品 第"));
            Assert.Equal(4, Count(Block(html, "block-RepeaterTj"), "<img src='/UploadFiels/seed/"));
            Assert.Equal(3, Count(Block(html, "block-Repeater2"), "Detail.aspx?parentid=0.3.115.428&InfoID="));
            Assert.Equal(3, Count(Block(html, "block-Repeater_Business4"), "排名服务 第"));
            Assert.Equal(4, Count(Block(html, "block-RepeaterOne"), "专题 第"));
            Assert.Contains("pubaner.jpg", html);
        }

        [Theory]
        [InlineData("block-images", "<img src='/UploadFiels/seed/", 5)]
        [InlineData("list-Gq", "[供]</span><a href='/Detail.aspx?parentid=0.1.2.", 8)]
        [InlineData("list-News", "<div class=tex><a href='/Detail.aspx?parentid=0.4.284.285", 8)]
        [InlineData("list-Technology", "<li><span>[病虫害]</span><a href='/Detail.aspx?parentid=0.3.115.428", 4)]
        [InlineData("list-Business", "<li><span>[广告服务]</span>", 3)]
        [InlineData("list-Company", "<div class=entArtTil>种植企业 第", 3)]
        [InlineData("list-Subject", "<div class=tit><dl><dt><a href='/Detail.aspx?parentid=0.7.426", 5)]
        [InlineData("list-Fortuney", "生活常识信息第", 3)]
        [InlineData("list-Example", "<li class=num><img src='/Style/images/home/rank_", 5)]
        public void HomePage_BlocksListTheirInfos(string block, string item, int count)
        {
            Assert.Equal(count, Count(Block(Get("/Index.aspx"), block), item));
        }

        [Fact]
        public void HomePage_NewsBlockLeadsWithItsNewestPicture()
        {
            string news = Block(Get("/Index.aspx"), "list-News");
            Assert.Contains("<a href='/Detail.aspx?parentid=0.4.284.285&InfoID=251'><img src='http://127.0.0.1:", news);
            Assert.Contains("<hr class=\"sep\" />", news);
        }

        [Fact]
        public void Menus_LinkTheCategoryLists()
        {
            string html = Get("/Index.aspx");
            Assert.Contains("<a href='/List.aspx?parentid=1&categoryid=1'>供求信息</a>", html);
            Assert.Contains("<a href='/List.aspx?parentid=11&categoryid=11'>成功案例</a>", html);
            string menus = html.Substring(html.IndexOf("id=\"list-GqSmallCategoryMenu\""));
            Assert.Contains("<li><a href='/List.aspx?parentid=0.1.2&categoryid=13'>蔬菜</a></li>", menus);
            Assert.Contains("<li class=proNam><strong>萝卜</strong></li>", menus);
            Assert.Matches("广告位 <span[^>]*>250</span>×<span[^>]*>250</span>", html);
        }

        [Fact]
        public void PageTitle_NamesTheCategoryOrTheInfo()
        {
            string list = Get("/List.aspx?parentid=0.1.2.13&categoryid=15");
            Assert.Contains("<title>河源白菜信息,河源白菜免费发布-禾田网</title>", list);
            Assert.Contains("<meta content=\"河源白菜信息\" name=\"keywords\">", list);
            string detail = Get("/Detail.aspx?parentid=0.1.2.13.15&InfoID=101");
            Assert.Contains("<title>白菜 第1条 资料编号：No.101—河源其它白菜</title>", detail);
            Assert.Contains("name=\"description\"", detail);
        }

        [Fact]
        public void PageNavigation_WalksTheCategoryPath()
        {
            Assert.Contains("<a href='../index.shtml'>首页</a> > 供求信息 > 供应 > 蔬菜 > 白菜</div>", Get("/List.aspx?parentid=0.1.2.13&categoryid=15"));
            Assert.Contains("首页</a> > 供求信息</div>", Get("/List.aspx?parentid=1&categoryid=1"));
            Assert.Contains("id=\"list-News\"", Get("/index.shtml"));
        }

        [Fact]
        public void List_PagesTheCategoryWithItsTree()
        {
            string page1 = Get("/List.aspx?parentid=0.1.2.13&categoryid=15");
            Assert.Equal(10, Count(page1, "<a target='_blank' href='/Detail.aspx?parentid=0.1.2.13.15&InfoID="));
            Assert.Contains("共 12 条 第 1/2 页", page1);
            Assert.Contains("<dt><a href='/List.aspx?parentid=0.1.2&categoryid=13'>蔬菜</a></dt>", page1);
            Assert.Contains("<span>|</span><a href='/List.aspx?parentid=0.1.2.13&categoryid=16'>萝卜</a>", page1);
            string page2 = Get("/List.aspx?parentid=0.1.2.13&categoryid=15&Page=2");
            Assert.Contains("白菜 第12条", page2);
            Assert.DoesNotContain("白菜 第1条<", page2);
            Assert.Contains("共 12 条 第 1/2 页", Get("/List.aspx?parentid=0.1.2.13&categoryid=15&Page=x"));
        }

        [Fact]
        public void Detail_PagesTheBodyWithItsPictures()
        {
            string page1 = Get("/Detail.aspx?parentid=0.1.2.13.15&InfoID=101");
            Assert.Contains("<h1>白菜 第1条</h1>", page1);
            Assert.Contains("<p>白菜信息第1条的正文。</p>", page1);
            Assert.Contains("/UploadFiels/seed/blue.svg\" width='400px'", page1);
            Assert.Contains("白菜田", page1);
            Assert.Contains("共 2 条 第 1/2 页", page1);
            string page2 = Get("/Detail.aspx?parentid=0.1.2.13.15&InfoID=101&Page=2");
            Assert.Contains("白菜信息第1条的第二页", page2);
            Assert.DoesNotContain("blue.svg", page2);
        }

        [Fact]
        public void PublicDivForList_ShowsTheNewestOfItsTable()
        {
            string div = Get("/List.aspx?parentid=1&categoryid=1");
            div = div.Substring(div.IndexOf("class=\"publicdiv\""));
            Assert.Equal(19, Count(div, "<a target='_blank' href='/Detail.aspx?parentid=0."));
            Assert.Contains("农业新闻 第1条</a>", div);
        }

        [Theory]
        [InlineData("/About.aspx", "about")]
        [InlineData("/Contact.aspx", "contact")]
        [InlineData("/Joinus.aspx", "joinus")]
        [InlineData("/Link.aspx", "link")]
        [InlineData("/Login.aspx", "login")]
        [InlineData("/Reg.aspx", "reg")]
        [InlineData("/ForgotPw.aspx", "forgotpw")]
        public void StaticPages_ShowTheirSkins(string url, string id)
        {
            Assert.Contains("<div class=\"static\" id=\"" + id + "\">", Get(url));
        }

        [Theory]
        [InlineData("/List.aspx", "参数错误,将返回首页！")]
        [InlineData("/manage/Admin_InfoDetail_Edit.aspx?ParentId=1", "缺少资讯参数！")]
        [InlineData("/manage/Admin_InfoDetail_Edit.aspx?ParentId=1&InfoID=1%20or%201=1", "缺少资讯参数！")]
        [InlineData("/manage/AdminCategoryList.aspx", "请先登陆!")]
        public void WrongOrMissingIds_TakeThePagesOwnErrorPath(string url, string alert)
        {
            Assert.Contains("alert('" + HttpUtility.JavaScriptStringEncode(alert) + "')", Get(url));
        }

        [Fact]
        public void Detail_WithAWrongIdShowsNoInfo()
        {
            foreach (string url in new[] { "/Detail.aspx?parentid=0.1.2.13.15&InfoID=abc", "/Detail.aspx?InfoID=abc" })
            {
                string html = Get(url);
                Assert.Contains("<h1></h1>", html);
                Assert.DoesNotContain("正文", html);
            }
        }

        [Fact]
        public void WebControlsExample_TreeOpensClosesAndRaisesItsClickBesideTheFileList()
        {
            string page = Get("/controls/");
            Assert.Contains("<td>cabbage.txt</td>", page);
            Assert.DoesNotContain("Apple", page);
            page = PostBack("/controls/Default.aspx", page, "Tree", "COfruit");
            Assert.Contains("Apple", page);
            page = PostBack("/controls/Default.aspx", page, "Tree", "BOpear");
            Assert.Contains("Clicked: pear", page);
            Assert.Contains("#0000aa;color:#ffffff;' onclick=javascript:__doPostBack('Tree','BOpear')", page);
            Assert.DoesNotContain("Apple", PostBack("/controls/Default.aspx", page, "Tree", "COfruit"));
            PostBack("/controls/Default.aspx", page, "Tree", "BOgrain");
            Assert.DoesNotContain("#0000aa", new HttpClient().GetStringAsync(Site + "/controls/").Result);
        }

        [Fact]
        public void SignIn_StandInSignsTheSessionInThatTheAdminPagesCheck()
        {
            Assert.Contains("location.href='Login.aspx'", Get("/manage/AdminDefault.aspx"));
            cookies.Add(new Uri(Site), new Cookie("CookieUserId", "1"));
            Assert.Contains("location.href='Login.aspx'", Get("/manage/AdminCategoryList.aspx"));
            SignIn();
            Assert.Contains("AdminCategoryList.aspx", Get("/manage/AdminDefault.aspx"));
        }

        [Fact]
        public void AdminCategories_ListedPagedAddedUpdatedDeleted()
        {
            SignIn();
            string top = Get("/manage/AdminCategoryList.aspx");
            Assert.Contains("共 9 条 第 1/1 页", top);
            Assert.Contains("AdminCategoryList.aspx?Parent=0.1'>供求信息</a>", top);

            string added = Post("/manage/AdminCategoryEdit.aspx", "Save0", new Dictionary<string, string> { { "CategoryValue", "0.1.2.14" }, { "CategoryName", "梨子" }, { "OrderBy", "5" } });
            string id = Regex.Match(added, "AdminCategoryEdit.aspx\\?Id=(\\d+)'>编辑</a>").Groups[1].Value;
            Assert.Contains("<h2>分类管理</h2>", added);
            string fruit = Get("/manage/AdminCategoryList.aspx?Parent=0.1.2.14");
            Assert.Contains(">梨子</a></td><td>0.1.2.14</td>", fruit);
            id = Regex.Match(fruit, "Parent=0.1.2.14.(\\d+)'>梨子").Groups[1].Value;

            Assert.Contains("value=\"梨子\"", Get("/manage/AdminCategoryEdit.aspx?Id=" + id));
            Post("/manage/AdminCategoryEdit.aspx?Id=" + id, "Save1", new Dictionary<string, string> { { "CategoryName", "雪梨" } });
            Assert.Contains(">雪梨</a></td><td>0.1.2.14</td>", Get("/manage/AdminCategoryList.aspx?Parent=0.1.2.14"));

            string deleted = Post("/manage/AdminCategoryList.aspx?Parent=0.1.2.14", "Delete", new Dictionary<string, string> { { "id", id } });
            Assert.DoesNotContain("雪梨", deleted);
            Assert.Contains("柑橘", deleted);
        }

        [Fact]
        public void AdminInfos_AddedWithPictureUpdatedSearchedPagedDeleted()
        {
            SignIn();
            string fruit = "沙糖桔" + DateTime.Now.Ticks % 1000000;
            string list = Get("/manage/AdminGqInfoList.aspx?ParentId=1");
            Assert.Contains("<h2>供求信息 信息管理</h2>", list);
            int total = Total(list);
            Assert.Contains("共 " + total + " 条 第 1/2 页", list);
            Assert.Equal(20, Count(list, "<input type=\"checkbox\" name=\"id\""));
            Assert.Equal(total - 20, Count(Get("/manage/AdminGqInfoList.aspx?ParentId=1&Page=2"), "<input type=\"checkbox\" name=\"id\""));

            string added = Post("/manage/AdminInfoEdit.aspx?ParentId=1", "Save0", new Dictionary<string, string> {
                { "CategoryValue", "17" }, { "TopCategoryValue", "0.1.2.14.17" }, { "Title", "新到" + fruit }, { "Description", "沙糖桔上市" },
                { "PictureUrlValue", "2" }, { "PictureTitle", "沙糖桔图" }, { "PicInfo", "on" } });
            Assert.Contains("alert('添加成功!');location.href='AdminGqInfoList.aspx?ParentId=1'", added);

            string found = Post("/manage/AdminGqInfoList.aspx?ParentId=1", "btnQuery", new Dictionary<string, string> { { "Title", fruit } });
            Assert.Equal(1, Count(found, "<input type=\"checkbox\" name=\"id\""));
            string id = Regex.Match(found, "name=\"id\" value='(\\d+)'").Groups[1].Value;
            Assert.Contains("<a href='/Detail.aspx?parentid=0.1.2.14.17&InfoID=" + id + "'", Get("/Index.aspx"));

            string edit = Get("/manage/AdminInfoEdit.aspx?ID=" + id + "&ParentId=1");
            Assert.Contains("value=\"新到" + fruit + "\"", edit);
            Assert.Contains("src=\"/UploadFiels/seed/orange.svg\"", edit);
            string updated = Post("/manage/AdminInfoEdit.aspx?ID=" + id + "&ParentId=1", "Save0", new Dictionary<string, string> { { "Title", fruit + "特价" } });
            Assert.Contains("alert('修改成功!')", updated);
            string edited = Get("/manage/AdminInfoEdit.aspx?ID=" + id + "&ParentId=1");
            Assert.Contains("value=\"" + fruit + "特价\"", edited);
            Assert.Contains("value=\"沙糖桔图\"", edited);

            string deleted = Post("/manage/AdminGqInfoList.aspx?ParentId=1", "Delete", new Dictionary<string, string> { { "id", id } });
            Assert.Equal(total, Total(deleted));
            Assert.DoesNotContain(fruit, deleted);
        }

        [Fact]
        public void AdminNewsList_CategoryPickerListsNewsCategories()
        {
            SignIn();
            string dialog = Regex.Match(Get("/manage/AdminGqInfoList.aspx?ParentId=4"), "openDialog\\('(/Dialogs/SelectInfoCategory[^']*)'\\)").Groups[1].Value;
            Assert.Contains("ChooseInfoCategory(284, \"0.4.284\", \"本地新闻\")", Get(dialog));
        }

        static int Total(string html)
        {
            return int.Parse(Regex.Match(html, "共 (\\d+) 条").Groups[1].Value);
        }

        [Fact]
        public void AdminTechnologyInfos_SearchedAndDeleted()
        {
            SignIn();
            int total = Total(Get("/manage/AdminTechnologyInfoList.aspx"));
            string found = Post("/manage/AdminTechnologyInfoList.aspx", "btnQuery", new Dictionary<string, string> { { "Title", "养殖" }, { "CategoryValue", "429" } });
            int rows = Count(found, "<input type=\"checkbox\" name=\"id\"");
            Assert.True(rows > 0);
            Assert.Equal(rows, Count(found, "养殖技术 第"));
            string id = Regex.Match(found, "name=\"id\" value='(\\d+)'").Groups[1].Value;
            string deleted = Post("/manage/AdminTechnologyInfoList.aspx", "Delete", new Dictionary<string, string> { { "id", id } });
            Assert.Equal(total - 1, Total(deleted));
            Assert.DoesNotContain("name=\"id\" value='" + id + "'", deleted);
        }

        [Fact]
        public void AdminInfoDetails_PageAddedUpdatedDeleted()
        {
            SignIn();
            string list = Get("/manage/Admin_InfoDetail_List.aspx?InfoID=103&ParentId=1");
            Assert.Contains("白菜 第3条</span>", list);
            Assert.Equal(1, Count(list, "name=\"id\""));

            string added = Post("/manage/Admin_InfoDetail_Edit.aspx?InfoID=103&ParentId=1", "Save0", new Dictionary<string, string> {
                { "Title", "第二页" }, { "Detail", "<p>白菜第三条第二页</p>" }, { "OrderBy", "1" }, { "PostDate", DateTime.Now.AddMinutes(5).ToString("yyyy-MM-dd HH:mm:ss") } });
            Assert.Equal(2, Count(added, "name=\"id\""));
            Match edit = Regex.Match(added, "Admin_InfoDetail_Edit.aspx\\?InfoID=103&amp;ID=(\\d+)&amp;DetailId=(\\d+)&amp;ParentId=1'>编辑</a>[^\\n]*\\n[^\\n]*第二页|Admin_InfoDetail_Edit.aspx\\?InfoID=103&amp;ID=(\\d+)&amp;DetailId=(\\d+)&amp;ParentId=1'>编辑</a>(?![\\s\\S]*Admin_InfoDetail_Edit.aspx\\?InfoID=103&amp;ID)");
            string id = edit.Groups[3].Success ? edit.Groups[3].Value : edit.Groups[1].Value;
            string detailId = edit.Groups[4].Success ? edit.Groups[4].Value : edit.Groups[2].Value;
            Assert.Contains("白菜第三条第二页", Get("/Detail.aspx?parentid=0.1.2.13.15&InfoID=103&Page=2"));

            string url = "/manage/Admin_InfoDetail_Edit.aspx?InfoID=103&ID=" + id + "&DetailId=" + detailId + "&ParentId=1";
            Assert.Contains("value=\"第二页\"", Get(url));
            Post(url, "Save0", new Dictionary<string, string> { { "Title", "第二页(改)" }, { "Detail", "<p>改过的第二页</p>" } });
            Assert.Contains("改过的第二页", Get("/Detail.aspx?parentid=0.1.2.13.15&InfoID=103&Page=2"));
            // A page's picture stays when an edit's title count differs from its picture count.
            Post(url, "Save0", new Dictionary<string, string> { { "TxField", ",1,,u,t" }, { "PictureTitle", "图一" } });
            Assert.Contains("图片数与标题数不符", Post(url, "Save0", new Dictionary<string, string> { { "PictureTitle", "甲,乙" } }));
            Assert.Contains("green.svg,图一\"", Get(url));

            string deleted = Post("/manage/Admin_InfoDetail_List.aspx?InfoID=103&ParentId=1", "Delete", new Dictionary<string, string> { { "id", id } });
            Assert.Equal(1, Count(deleted, "name=\"id\""));
            Assert.DoesNotContain("第二页(改)", deleted);
        }

        [Fact]
        public void AdminSiteSetting_SavedAndReloaded()
        {
            SignIn();
            Assert.Contains("value=\"禾田网\"", Get("/manage/AdminSiteSetting.aspx"));
            Post("/manage/AdminSiteSetting.aspx", "SaveButton", new Dictionary<string, string> { { "Index_Title", "禾田农产品网" }, { "ImageFileMaxSize", "1024" } });
            string reloaded = Get("/manage/AdminSiteSetting.aspx");
            Assert.Contains("value=\"禾田农产品网\"", reloaded);
            Assert.Contains("value=\"1024\"", reloaded);
            Post("/manage/AdminSiteSetting.aspx", "SaveButton", new Dictionary<string, string> { { "Index_Title", "禾田网" }, { "ImageFileMaxSize", "2048" } });
        }

        [Fact]
        public void AdminSiteSetting_SavedSkinIsTheOneThePagesLoad()
        {
            SignIn();
            string skin = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../002_PELTELOR/src/Velsarel/web/Skins/saved"));
            Directory.CreateDirectory(skin);
            File.WriteAllText(Path.Combine(skin, "About.ascx"), "<%@ Control Language=\"C#\" %><div class=\"static\" id=\"saved-about\"></div>");
            try
            {
                Post("/manage/AdminSiteSetting.aspx", "SaveButton", new Dictionary<string, string> { { "SkinPath", "saved" } });
                Assert.Contains("id=\"saved-about\"", Get("/About.aspx"));
            }
            finally
            {
                Post("/manage/AdminSiteSetting.aspx", "SaveButton", new Dictionary<string, string> { { "SkinPath", "default" } });
                Directory.Delete(skin, true);
            }
        }

        [Fact]
        public void CategoryDialogs_ListAndChoose()
        {
            string categories = Get("/Dialogs/SelectCategory.aspx");
            Assert.Contains("<a href='javascript:ChooseCategory(1, \"0.1\", \"供求信息\")'>选择</a>", categories);
            Assert.Contains("共 9 条", categories);
            string infoCategories = Get("/Dialogs/SelectInfoCategory.aspx?Parent=0.1.2");
            Assert.Contains("ChooseInfoCategory(13, \"0.1.2.13\", \"蔬菜\")", infoCategories);
            Assert.Contains("ChooseInfoCategory(14, \"0.1.2.14\", \"水果\")", infoCategories);
            Assert.Contains("<a href='?Parent=0.1.2.13'>蔬菜</a>", infoCategories);
        }

        static byte[] Png(Color color, int width = 300, int height = 200)
        {
            using (var bitmap = new Bitmap(width, height))
            using (var g = Graphics.FromImage(bitmap))
            using (var stream = new MemoryStream())
            {
                g.Clear(color);
                bitmap.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        string Upload(string dialog, string name, Color color, int width = 300, Dictionary<string, string> values = null)
        {
            string html = Get(dialog);
            var content = new MultipartFormDataContent();
            var fields = Fields(html);
            foreach (var value in values ?? new Dictionary<string, string>()) fields[Name(fields, html, value.Key)] = value.Value;
            foreach (var field in fields) content.Add(new StringContent(field.Value), field.Key);
            content.Add(new StringContent(name), Name(fields, html, "PictureName"));
            content.Add(new StringContent("x"), Name(fields, html, "Save1"));
            content.Add(new ByteArrayContent(Png(color, width, width * 2 / 3)), Name(fields, html, "PictureUrl"), "photo.png");
            var none = new ByteArrayContent(new byte[0]);
            none.Headers.ContentDisposition = new System.Net.Http.Headers.ContentDispositionHeaderValue("form-data") { Name = "\"" + Name(fields, html, "SmallPictureUrl") + "\"", FileName = "\"\"" };
            content.Add(none);
            return Send(dialog, content);
        }

        [Fact]
        public void PictureDialogs_SearchUploadWithThumbnailAndPick()
        {
            string found = Post("/Dialogs/SelectPicture.aspx", "btnQuery", new Dictionary<string, string> { { "Title", "蓝" } });
            Assert.Contains("javascript:Select(\"3,/UploadFiels/seed/blue.svg\")", found);
            Assert.DoesNotContain("red.svg", found);

            string uploaded = Upload("/Dialogs/SelectPicture.aspx", "上传的绿图", Color.Green);
            Match picked = Regex.Match(uploaded, "Select\\('(\\d+),(/UploadFiels/PictureUrlImages/[^']+)'\\)");
            Assert.True(picked.Success, uploaded);
            byte[] picture = client.GetByteArrayAsync(picked.Groups[2].Value).Result;
            using (var image = Image.FromStream(new MemoryStream(picture))) Assert.Equal(300, image.Width);
            string thumbnail = picked.Groups[2].Value.Insert(picked.Groups[2].Value.LastIndexOf('/') + 1, "s_");
            using (var image = Image.FromStream(new MemoryStream(client.GetByteArrayAsync(thumbnail).Result))) Assert.Equal(120, image.Width);
            Assert.Contains("Select(\"" + picked.Groups[1].Value + "," + picked.Groups[2].Value + "\")", Post("/Dialogs/SelectPicture.aspx", "btnQuery", new Dictionary<string, string> { { "Title", "绿图" } }));

            string detailPicture = Upload("/Dialogs/SelectInfoDetailPicture.aspx", "内容图", Color.Red);
            Assert.Matches("Select\\(',\\d+,,/UploadFiels/PictureUrlImages/[^']+,'\\)", detailPicture);
        }

        [Fact]
        public void PictureDialog_DrawsTheWatermarkWhereAsked()
        {
            SignIn();
            string mark = Regex.Match(Upload("/Dialogs/SelectPicture.aspx", "水印", Color.Blue, 30), "Select\\('\\d+,([^']+)'\\)").Groups[1].Value;
            Post("/manage/AdminSiteSetting.aspx", "SaveButton", new Dictionary<string, string> { { "IsUploadAddWatermark", "on" }, { "WatermarkPath", mark } });
            try
            {
                string uploaded = Upload("/Dialogs/SelectPicture.aspx", "加水印", Color.Red, 300, new Dictionary<string, string> { { "ChBxMarkIf", "on" }, { "MarkPosition", "3" } });
                string url = Regex.Match(uploaded, "Select\\('\\d+,([^']+)'\\)").Groups[1].Value;
                using (var image = new Bitmap(new MemoryStream(client.GetByteArrayAsync(url).Result)))
                {
                    Assert.Equal(Color.Red.ToArgb(), image.GetPixel(0, 0).ToArgb());
                    Assert.Equal(Color.Blue.ToArgb(), image.GetPixel(299, 199).ToArgb());
                    Assert.Equal(Color.Red.ToArgb(), image.GetPixel(299, 150).ToArgb());
                }
            }
            finally
            {
                Post("/manage/AdminSiteSetting.aspx", "SaveButton", new Dictionary<string, string> { { "WatermarkPath", "" } }, "IsUploadAddWatermark");
            }
        }
    }
}
