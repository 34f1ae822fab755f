// Stand-in for the third-party pager control Wuqi.Webdiyer.AspNetPager (not served by NuGet):
// a small working replacement with only what the pages use (RecordCount, PageSize, CurrentPageIndex,
// PageChanged). It renders 首页/上一页/page numbers/下一页/尾页 links that post back.
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Wuqi.Webdiyer
{
    public class AspNetPager : WebControl, IPostBackEventHandler
    {
        //一次显示的页码个数
        private const int NumericCount = 10;

        public AspNetPager() : base(HtmlTextWriterTag.Div)
        {
        }

        /// <summary>记录总数</summary>
        public int RecordCount
        {
            get { return ViewState["RecordCount"] == null ? 0 : (int)ViewState["RecordCount"]; }
            set { ViewState["RecordCount"] = value; }
        }

        /// <summary>每页记录数，默认10</summary>
        public int PageSize
        {
            get { return ViewState["PageSize"] == null ? 10 : (int)ViewState["PageSize"]; }
            set { ViewState["PageSize"] = value; }
        }

        /// <summary>当前页，从1开始，回发时保留</summary>
        public int CurrentPageIndex
        {
            get { return ViewState["CurrentPageIndex"] == null ? 1 : (int)ViewState["CurrentPageIndex"]; }
            set { ViewState["CurrentPageIndex"] = value; }
        }

        /// <summary>点击页码后触发</summary>
        public event EventHandler PageChanged;

        public void RaisePostBackEvent(string eventArgument)
        {
            CurrentPageIndex = int.Parse(eventArgument);
            if (PageChanged != null)
            {
                PageChanged(this, EventArgs.Empty);
            }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            //只有一页时不显示
            if (RecordCount > PageSize)
            {
                base.Render(writer);
            }
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            int pageCount = (RecordCount + PageSize - 1) / PageSize;
            int current = Math.Max(1, Math.Min(CurrentPageIndex, pageCount));
            int first = Math.Max(1, current - NumericCount / 2);
            int last = Math.Min(pageCount, first + NumericCount - 1);
            first = Math.Max(1, last - NumericCount + 1);

            RenderLink(writer, "首页", 1, current > 1);
            RenderLink(writer, "上一页", current - 1, current > 1);
            for (int i = first; i <= last; i++)
            {
                RenderLink(writer, i.ToString(), i, i != current);
            }
            RenderLink(writer, "下一页", current + 1, current < pageCount);
            RenderLink(writer, "尾页", pageCount, current < pageCount);
        }

        //可点时输出回发链接，否则输出文字
        private void RenderLink(HtmlTextWriter writer, string text, int page, bool enabled)
        {
            if (enabled)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Href, Page.ClientScript.GetPostBackClientHyperlink(this, page.ToString()));
                writer.RenderBeginTag(HtmlTextWriterTag.A);
                writer.Write(text);
                writer.RenderEndTag();
            }
            else
            {
                writer.RenderBeginTag(HtmlTextWriterTag.Span);
                writer.Write(text);
                writer.RenderEndTag();
            }
            writer.Write("&nbsp;");
        }
    }
}
