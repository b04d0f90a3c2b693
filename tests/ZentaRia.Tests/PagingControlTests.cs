/*
 * Tests the paging control by running its load step against a fake web request whose query string
 * carries the page number, then checking the HTML navigation bar it writes into Text. Load sets
 * HttpContext.Current before it builds the control, so the control reads the query from that
 * request. The record count reaches the control only through a PageChanging handler, which the
 * control raises while loading.
 */
using System;
using System.IO;
using System.Web;
using Xunit;
using ZentaRia.Component;

namespace ZentaRia.Tests
{
    public class PagingControlTests
    {
        /// <summary>
        /// Subclass only to reach the protected OnLoad, so tests can trigger loading without a page
        /// lifecycle.
        /// </summary>
        private class Pager : PagingControl
        {
            public void RaiseLoad()
            {
                OnLoad(EventArgs.Empty);
            }
        }

        // 在给定的请求上加载控件，PageChanging 中设置记录总数
        private static Pager Load(string query, int recordCount, Action<Pager> setUp = null)
        {
            // The query is given twice, inside the URL and as the query-string argument, and the
            // context must exist before the control loads.
            HttpContext.Current = new HttpContext(
                new HttpRequest("list.aspx", "http://localhost/list.aspx?" + query, query),
                new HttpResponse(new StringWriter()));
            Pager pager = new Pager();
            // setUp runs before the record-count handler is attached, so handlers it adds run
            // first and properties it sets are in place when load reads them.
            setUp?.Invoke(pager);
            pager.PageChanging += (sender, e) => pager.RecordCount = recordCount;
            pager.RaiseLoad();
            return pager;
        }

        private static string Link(int page, string text)
        {
            // Expected link form keeps the other parameters, HTML-encodes the ampersand and puts
            // the page parameter last, e.g. Link(2, "2") ends in page=2'>2</a>.
            return string.Format("<a href='/list.aspx?q=a&amp;page={0}'>{1}</a>", page, text);
        }

        [Fact]
        public void OnLoad_WritesTheNavigationBar()
        {
            bool raised = false;
            Pager pager = Load("q=a&page=3", 57, p => p.PageChanging += (sender, e) => raised = true);

            Assert.True(raised);
            // 57 records make 6 pages here and page 3 starts after (3-1)*10 = 20 records; the bar
            // shows every page, with 3 as a plain span.
            Assert.Equal(20, pager.CurrentRecord);
            Assert.Equal("<div>" + Link(1, "首页") + Link(2, "上一页")
                + Link(1, "1") + Link(2, "2") + "<span>3</span>" + Link(4, "4") + Link(5, "5") + Link(6, "6")
                + Link(4, "下一页") + Link(6, "尾页") + "</div>", pager.Text);
        }

        [Fact]
        public void OnLoad_NoBarForOnePageOrNoHandler_BlankPageIsFirst()
        {
            // 10 records fill one page, so no bar is written; an empty page value falls back to
            // page 1.
            Assert.Empty(Load("page=3", 10).Text);
            Assert.StartsWith("<div><span>1</span>" + Link(2, "2"), Load("q=a&page=", 57).Text);

            // 没有订阅 PageChanging 的控件
            Pager alone = new Pager();
            alone.RaiseLoad();
            Assert.Empty(alone.Text);
        }

        [Fact]
        public void OnLoad_UsesCssClassesAndImages()
        {
            string text = Load("q=a&page=3", 57, p =>
            {
                p.CssClass = "bar";
                p.CssCurrent = "cur";
                p.CssFirst = "first";
                p.CssOther = "other";
                p.ImgPrev = "prev.png";
                p.ImgLast = "last.png";
            }).Text;

            // Only the classes and images set here appear: previous and last become img tags while
            // first keeps its text.
            Assert.StartsWith("<div class='bar'><a href='/list.aspx?q=a&amp;page=1' class='first'>首页</a>"
                + "<a href='/list.aspx?q=a&amp;page=2'><img src=prev.png></img></a>"
                + "<a href='/list.aspx?q=a&amp;page=1' class='other'>1</a>", text);
            Assert.Contains("<span class=cur>3</span>", text);
            Assert.EndsWith("<a href='/list.aspx?q=a&amp;page=6'><img src=last.png></img></a></div>", text);
        }

        [Fact]
        public void OnLoad_ParaNameWithCapitals_IsLeftOutOfLinks()
        {
            string text = Load("q=a&Page=3", 57, p => p.ParaName = "Page").Text;

            // Nine links are first, previous, pages 1, 2, 4, 5 and 6, next and last; each carries
            // Page= once, so the incoming Page=3 is dropped rather than repeated.
            Assert.Equal(9, text.Split(new[] { "<a " }, StringSplitOptions.None).Length - 1);
            Assert.Equal(9, text.Split(new[] { "Page=" }, StringSplitOptions.None).Length - 1);
        }
    }
}
