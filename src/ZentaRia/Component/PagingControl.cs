/*
 * Renders a page-number navigation bar as HTML into the Literal's Text, using a page number read
 * from the request query string. On load it works out the zero-based offset of the current page's
 * first record. It then raises PageChanging, so a handler can use that offset and set RecordCount.
 * Building the bar rebuilds a base URL from the current path and every query parameter except the
 * page parameter, computes the page count, and collects Tag links for first, previous, a window of
 * numbered pages, next and last. LoadControl wraps these in a div, and the current page is a
 * default Tag whose null HRef marks it for a plain span.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Collections.Generic;
using System.Text;
using System.Web.UI.WebControls;
namespace ZentaRia.Component
{
    /// <summary>
    /// 用于分页的控制操作
    /// </summary>

    [DefaultProperty("")]
    [ToolboxData("<{0}:PagingControl runat=\"server\"></{0}:PagingControl>")]
    public class PagingControl : Literal 
    {
        /// <summary>
        /// Records per page; the setter ignores zero or negative values, so it stays at least 1 and
        /// the page-count division in Initialization never divides by zero.
        /// </summary>
        private int pageSize = 10; //每页记录数
        /// <summary>
        /// Assigned only in Initialization; AddATarget reads it, so Initialization must run before
        /// AddATarget.
        /// </summary>
        private int pageCount = 0;  //总页数
        /// <summary>
        /// Query-string key that holds the page number; GetUrl() strips this key out and
        /// GetUrl(int) appends it again.
        /// </summary>
        private string paraName = "page";  //传送页面页的参数名称
        /// <summary>
        /// Width of the numbered window in AddATarget; the ShowPageCount setter keeps it positive.
        /// </summary>
        private int showPageCount = 11;  //显示页的个数


        /// <summary>
        /// 页面数据变化时需要传递的代理和事件
        /// </summary>
        public delegate void OnPageChangingHandler(object sender, EventArgs e);


        /// <summary>
        /// Raised in OnLoad after CurrentRecord is set and before the bar is built, so a handler
        /// can read CurrentRecord, load its data and set RecordCount in time for LoadControl.
        /// </summary>
        public event OnPageChangingHandler PageChanging;


        protected override void OnLoad(EventArgs e)
        {
            // CurrentRecord becomes the zero-based index of the page's first record: page 3 at 10
            // per page gives 10 * (3 - 1) = 20.
            base.OnLoad(e);

            //当前记录日
            currentRecord = pageSize * (PageIndex - 1);

            //在页面读取时调用的代理
            PageChanging?.Invoke(this, e);
            // Must follow the event, because it reads RecordCount to decide whether any bar is
            // shown.
            LoadControl();
        }
        public int PageSize
        {
            get
            {
                return pageSize;
            }
            set
            {
                if (value > 0)
                {
                    pageSize = value;
                }
            }
        }


        public int PageIndex
        {
            get
            {
                // Read from the request on every access rather than stored, so each use of
                // PageIndex parses the query string again.
                string page = HttpContext.Current.Request.QueryString[paraName];
                if (page == null || page.Trim() == "")
                {
                    return 1;
                }
                else
                {
                    // A value that int.Parse cannot read makes it throw.
                    return int.Parse(page);
                }
                
            }
        }
        /// <summary>
        /// 记录总数
        /// </summary>
        public int RecordCount
        {
            get { return recordCount; }
            set { recordCount = value; }
        }
       /// <summary>
       /// Set by the hosting page, for example in a PageChanging handler; if it is at or below
       /// PageSize, no bar is rendered.
       /// </summary>
       private int recordCount = 0;

        

        /// <summary>
        /// 当前导航栏样式名称
        /// </summary>
        public string CssClass
        {
            get { return cssClass; }
            set { cssClass = value; }
        }
        private string cssClass;

        /// <summary>
        /// 前一页按钮样式
        /// </summary>
        public string CssPrev
        {
            get { return cssPrev; }
            set { cssPrev = value; }
        }
        private string cssPrev;

        /// <summary>
        /// 下一页按钮样式
        /// </summary>
        public string CssNext
        {
            get { return cssNext; }
            set { cssNext = value; }
        }
        private string cssNext;

        /// <summary>
        /// 当前页按钮样式
        /// </summary>
        public string CssCurrent
        {
            get { return cssCurrent; }
            set { cssCurrent = value; }
        }
        private string cssCurrent;

        /// <summary>
        /// 首页按钮样式
        /// </summary>
        public string CssFirst
        {
            get { return cssFirst; }
            set { cssFirst = value; }
        }
        private string cssFirst;

        /// <summary>
        /// 尾页按钮样式
        /// </summary>
        public string CssLast
        {
            get { return cssLast; }
            set { cssLast = value; }
        }
        private string cssLast;

        /// <summary>
        /// 其他中间页按钮样式
        /// </summary>
        public string CssOther
        {
            get { return cssOther; }
            set { cssOther = value; }
        }
        private string cssOther;

        /// <summary>
        /// 第一页按钮图片路径
        /// </summary>
        public string ImgFirst
        {
            get { return imgFirst; }
            set { imgFirst = value; }
        }
        private string imgFirst;

        /// <summary>
        /// 前一页按钮图片路径
        /// </summary>
        public string ImgPrev
        {
            get { return imgPrev; }
            set { imgPrev = value; }
        }
        private string imgPrev;

        /// <summary>
        /// 下一页按钮图片路径
        /// </summary>
        public string ImgNext
        {
            get { return imgNext; }
            set { imgNext = value; }
        }
        private string imgNext;

        /// <summary>
        /// 最后一页按钮图片路径
        /// </summary>
        public string ImgLast
        {
            get { return imgLast; }
            set { imgLast = value; }
        }
        private string imgLast;
        private string atargetHref;
        /// <summary>
        /// Base URL built by GetUrl(): the path plus the kept query parameters, ending in '?' or
        /// '&amp;' so that a page pair can be appended directly.
        /// </summary>
        private string ATargetHref
        {
            get { return atargetHref; }
            set { atargetHref = value; }
        }
        /// <summary>
        /// 保存页的查询的参数名字
        /// </summary>
        public string ParaName
        {
            get
            {
                return paraName;
            }
            set
            {
                // Null or blank names are ignored, so the previous name stays; accepted names are
                // stored trimmed.
                if (value != null && value.Trim() != "")
                {
                    paraName = value.Trim();
                }
            }
        }
        /// <summary>
        /// 页面显示页个的个数
        /// </summary>
        public int ShowPageCount
        {
            get
            {
                return showPageCount;
            }
            set
            {
                if (value > 0)
                {
                    showPageCount = value;
                }
            }
        }

        /// <summary>
        /// Holds 0 until OnLoad has computed it.
        /// </summary>
        public int CurrentRecord
        {
            get
            {
                return currentRecord;
            }
        }
        private int currentRecord;
        /// <summary>
        /// 获取当前分页控件的所有查询参数
        /// </summary>
        private void GetUrl()
        {
            HttpContext http = HttpContext.Current;
            string tempUrl = http.Request.Url.ToString().Substring(http.Request.Url.ToString().IndexOf("/", 8));
            // Drops the old query and starts a new one, giving '/list.aspx?' in the example.
            string url = tempUrl.Split('?')[0] + "?";
            StringBuilder getValues = new StringBuilder(url);
            foreach (string para in http.Request.QueryString)
            {
                if (para != null )
                {
                    // The page parameter is skipped without regard to case so that the old page
                    // number is not carried over; the example yields '/list.aspx?a=1&'.
                    if (para.ToLower() != ParaName.ToLower())
                    {
                        // Both name and value are URL-encoded, and each pair ends with '&', ready
                        // for the page pair.
                        getValues.Append(string.Format("{0}={1}&", HttpUtility.UrlEncode(para), HttpUtility.UrlEncode(http.Request.QueryString[para])));
                    }
                }
            }
            ATargetHref = getValues.ToString();
        }


        /// <summary>
        /// 获取当前页的样式
        /// </summary>
        private string GetCurrentPage()
        {
            // Shows PageIndex as taken from the query string, so the span displays the requested
            // number.
            if (CssCurrent == null || CssCurrent.Trim() == "")
            {
                return string.Format("<span>{0}</span>", PageIndex);
            }
            return string.Format("<span class={0}>{1}</span>", CssCurrent, PageIndex);
        }


        /// <summary>
        /// 获取页的URL
        /// </summary>
        /// <param name="pageIndex">参数：当前页</param>
        private string GetUrl(int pageIndex)
        {
            // Appends the page pair to the base URL: with the example base, page 3 gives
            // '/list.aspx?a=1&page=3'. GetUrl() must have run first.
            return string.Format("{0}{1}={2}", ATargetHref, paraName, pageIndex);
        }
       

        /// <summary>
        /// 初始化对应的参数
        /// </summary>
        private void Initialization()
        {
            // Integer ceiling of RecordCount / PageSize: 25 records at 10 per page gives (25 - 1)
            // / 10 + 1 = 3.
            GetUrl();

            //总页数
            pageCount = (RecordCount - 1)/PageSize + 1;
        }


        /// <summary>
        /// 加载页面至控件
        /// </summary>
        private void LoadControl(List<Tag> divPaging)
        {
            // An empty list clears the output instead of writing an empty div.
            if (divPaging == null || divPaging.Count == 0)
            {
                Text = null;
                return;
            }


            StringBuilder div = new StringBuilder(256);
            if (CssClass == null || CssClass.Trim() == "")
            {
                div.Append("<div>");
            }
            else
            {
                div.Append(string.Format("<div class='{0}'>", CssClass));
            }
            for (int i = 0; i < divPaging.Count; i++)
            {
                // CreateATarget always sets HRef, so only the placeholder added by AddATarget has
                // a null HRef; it becomes the current-page span.
                if (divPaging[i].HRef == null)
                {
                    div.Append(GetCurrentPage());
                }
                else
                {
                    div.Append(divPaging[i].ToString());
                }
            }
            div.Append("</div>");
            Text = div.ToString();
        }


        /// <summary>
        /// 加载控件
        /// </summary>
        private void LoadControl()
        {
            //如果总记录数小于页的记录数
            if (RecordCount <= PageSize)
            {
                // One page or fewer shows no navigation bar, and Initialization is skipped.
                Text = null;
                return;
            }

            Initialization();
            // Initialization must come before AddATarget, which needs both the base URL and
            // pageCount.
            LoadControl(AddATarget());
        }


        /// <summary>
        /// 创建一个超链接Atarget
        /// </summary>
        /// <param name="img">按钮样式，img style</param>
        /// <param name="css">css name</param>
        /// <param name="pageIndex">当前页</param>
        /// <param name="content">文字</param>
        /// <returns>一个A标签</returns>
        private Tag CreateATarget(string img, string css, int pageIndex, string content)
        {
            Tag aTag = new Tag();
            aTag.HRef = GetUrl(pageIndex);
            // When an image is given, it replaces the text label entirely.
            if (img == null || img.Trim() == "")
            {
                aTag.InnerHtml = content;
            }
            else
            {
                aTag.InnerHtml = string.Format("<img src={0}></img>", img);
            }
            if (!(css == null || css.Trim() == ""))
            {
                aTag.CssClass = css;
            }
            return aTag;
        }


        /// <summary>
        /// 添加许多Atarget页
        /// </summary>
        private List<Tag> AddATarget()
        {
            // 结果页

            List<Tag> divTag = new List<Tag>();


            //添加前一页，和首页
            if (PageIndex > 1)
            {
                divTag.Add(CreateATarget(ImgFirst, CssFirst, 1, "首页"));
                divTag.Add(CreateATarget(ImgPrev, CssPrev, PageIndex - 1, "上一页"));
            }


            //Html显示的最大页
            int endPage = PageIndex + ShowPageCount / 2;
            // The window aims to centre on the current page. With ShowPageCount 11, page 8 gives 8
            // + 5 = 13. Near the start, page 2 gives 7, which is raised to 11 so that a full
            // window still shows.
            if (endPage < ShowPageCount)
            {
                endPage = ShowPageCount;
            }
            // Capped at the last page: with 20 pages 13 stays, and with 9 pages it becomes 9.
            if (endPage > pageCount)
            {
                endPage = pageCount;
            }


            //Html显示的最小页
            int startPage = endPage - ShowPageCount + 1 > 0 ? endPage - ShowPageCount + 1 : 1;



            // startPage backs off one full window from endPage but not below 1: endPage 13 gives 3
            // and endPage 9 gives 1, so pages 3 to 13 or 1 to 9 are listed.
            for (int pageIndex = startPage; pageIndex <= endPage; pageIndex++)
            {
                if (pageIndex == PageIndex)
                {
                    // Placeholder with a null HRef; LoadControl renders it as the current-page
                    // span instead of a link.
                    divTag.Add(default(Tag));
                }
                else
                {
                    divTag.Add(CreateATarget(null, CssOther, pageIndex, pageIndex.ToString()));
                }
            }


            //添加订一页，和尾页
            if (PageIndex < pageCount)
            {
                // Next and last links appear only when a later page exists, matching the
                // first/previous check above.
                divTag.Add(CreateATarget(ImgNext, CssNext, PageIndex + 1, "下一页"));
                divTag.Add(CreateATarget(ImgLast, CssLast, pageCount, "尾页"));
            }

            return divTag;
        }

       


        //标记
        private struct Tag
        {
            public string HRef { get; set; }
            public string InnerHtml { get; set; }
            public string CssClass { get; set; }


            /// <summary>
            /// CssClass is rewritten into attribute text before formatting; a null or blank class
            /// adds nothing to the tag.
            /// </summary>
            public override string ToString()
            {
                if (CssClass != null && CssClass.Trim() != "")
                {
                    CssClass = string.Format(" class='{0}'", CssClass);
                }
                // Only HRef is attribute-encoded; InnerHtml is inserted unencoded, so markup such
                // as the img element from CreateATarget renders as an image.
                return string.Format("<a href='{0}'{1}>{2}</a>", HttpUtility.HtmlAttributeEncode(HRef), CssClass, InnerHtml);
            }
        }

        
    }
}
