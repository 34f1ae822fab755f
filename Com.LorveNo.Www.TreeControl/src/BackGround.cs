/*
 * Renders a hidden overlay div that covers the whole page, taking its color, opacity and z-index
 * from the DialogBox stored in Page.Items under typeof(DialogBox). During Init it stores itself in
 * Page.Items under its own type. When Page.Items holds no DialogBox at render time, it outputs
 * nothing at all.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Com.LorveNo.Www.TreeControl
{
    /// <summary>
    /// 遮盖层控件（DialogBox 显示时遮住整个页面）
    /// </summary>
    [ToolboxData("<{0}:BackGround runat=server />")]
    public class BackGround : WebControl
    {
        /// <summary>
        /// 把自己放入页面的Items字典（键为BackGround类型），供DialogBox查找
        /// </summary>
        /// <param name="e">事件参数</param>
        protected override void OnInit(EventArgs e)
        {
            // The entry is keyed by type, so if a page has two BackGround controls, the later one
            // to initialize replaces the earlier one.
            this.Page.Items[typeof(BackGround)] = this;
            base.OnInit(e);
        }

        /// <summary>
        /// 输出隐藏的遮盖层，由TreeDialogBoxShowMsg/TreeDialogBoxHiddenMsg显示和隐藏
        /// </summary>
        /// <param name="writer">HtmlTextWriter对象</param>
        protected override void Render(HtmlTextWriter writer)
        {
            //遮盖层的颜色、透明度和z轴取自页面上的DialogBox，没有DialogBox时不输出
            DialogBox pDialogBox = this.Page.Items[typeof(DialogBox)] as DialogBox;
            if (pDialogBox == null)
            {
                return;
            }
            // The opacity is used as a percentage. For example, 40 gives "alpha(opacity=40)" for
            // the old IE filter and "opacity: 0.4". InvariantCulture keeps the decimal point, so a
            // decimal-comma culture cannot produce "0,4".
            int iOpacity = pDialogBox.OverlayBackColorOpacity;
            // The id is fixed, so a second overlay on the same page would produce a duplicate id.
            writer.AddAttribute(HtmlTextWriterAttribute.Id, "TreeDialogBoxBackGround");
            writer.AddAttribute(HtmlTextWriterAttribute.Style, "display: none;position: absolute;top: 0px;left: 0px;width: 100%;height: 100%;"
                + "background-color: " + pDialogBox.OverlayBackColor + ";"
                + "filter: alpha(opacity=" + iOpacity + ");opacity: " + (iOpacity / 100.0).ToString(System.Globalization.CultureInfo.InvariantCulture) + ";"
                + "z-index: " + pDialogBox.BackColorz_index + ";");
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            writer.RenderEndTag();
        }
    }
}
