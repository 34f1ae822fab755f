/*
 * Renders a fixed-size message box as hidden HTML that client script can show, in alert, confirm
 * or prompt form, and turns its button clicks into one OnSelect event. Server code calls
 * ShowDialog during a request. The flag this sets makes Render register a startup call that shows
 * the box with the HTML-encoded message. The dialog type, message and prompt text are kept in
 * ViewState, so the button handlers can restore them on the postback before raising OnSelect;
 * subscribers then read ClickType and PromptText to learn what the user did. OnPreRender allows
 * only one box per page and requires a BackGround control.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Com.LorveNo.Www.TreeControl
{
    /// <summary>
    /// 提示框类型枚举
    /// </summary>
    public enum EDialogBoxType
    {
        /// <summary>
        /// 错误提示框
        /// </summary>
        Alert, 
        /// <summary>
        /// 询问提示框
        /// </summary>
        Confirm, 
        /// <summary>
        /// 获取用户输入文本框
        /// </summary>
        Prompt 
    }

    /// <summary>
    /// 按钮类型
    /// </summary>
    public enum EClickType { Confirm, Cancel };

    /// <summary>
    /// 提示框控件
    /// </summary>
    [ToolboxData("<{0}:DialogBox runat=server />")]
    public class DialogBox : CompositeControl, IPostBackEventHandler
    {
        /// <summary>
        /// Created once with the control instead of in CreateChildControls, so the PromptText
        /// setter can write its Text even before the child controls exist; CreateChildControls
        /// later sets its size, mode and initial text.
        /// </summary>
        private TextBox txtText = new TextBox();
        //确定按钮
        private Button btConfirm;
        //取消按钮
        private Button btCancel;

        //按键文本（确认）
        private string sConfirmButtonText = "确  定";
        /// <summary>
        /// 按钮点击类型
        /// </summary>
        private EClickType selectEventType;

        /// <summary>
        /// 按钮点击类型枚举（确认，取消）
        /// </summary>
        public EClickType ClickType
        {
            // Set by both button handlers and by RaisePostBackEvent just before OnSelect is
            // raised, so subscribers read it to tell which button was pressed; it is not kept in
            // ViewState.
            get
            {
                return selectEventType;
            }
            set
            {
                selectEventType = value;
            }
        }
        
        //按键文本（取消）
        private string sCancelButtonText = "取  消";
        //确定按键宽度
        private int iConfirmButtonWidth = 70;
        //取消按键宽度
        private int iCancelButtonWidth = 70;
        //消息框类型
        private EDialogBoxType eTreeDialogBoxType = EDialogBoxType.Alert;
        /// <summary>
        /// 消息框类型枚举
        /// </summary>
        public EDialogBoxType DialogType
        {
            // Reads only the field, which starts at Alert on each new control instance; the
            // ViewState copy written by the setter is read back only by the button handlers.
            get { return eTreeDialogBoxType; }
            // One chained assignment writes both the field and the TreeDialogBox_ShowType
            // ViewState entry.
            set { this.ViewState["TreeDialogBox_ShowType"] = eTreeDialogBoxType = value; }
        }
        //错误消息
        private string sMsg = "错误信息";
        /// <summary>
        /// 错误消息
        /// </summary>
        public string Msg
        {
            get
            {
                // The ViewState copy wins over the field, so a message stored on an earlier
                // request is still returned after a postback, while the field has fallen back to
                // its default.
                if (this.ViewState["TreeDialogBox_Msg"] == null)
                        return sMsg;
                return this.ViewState["TreeDialogBox_Msg"].ToString();
            }
            // Stores the same string in ViewState and in the field; Render and GetJavascript read
            // the field directly.
            set { this.ViewState["TreeDialogBox_Msg"] = sMsg = value; }
        }
        //标题
        private string sTitle = "【系统提示信息】";
        /// <summary>
        /// 标题
        /// </summary>
        public string Title
        {
            get
            {
                // Returns the bracketed form built by the setter, not the raw value that was
                // assigned.
                return sTitle;
            }
            set
            {
                // Wraps the value in full-width brackets, so assigning "Notice" stores "【Notice】";
                // the title is not kept in ViewState and must be set again on each request.
                sTitle = "【" + value + "】";
            }
        }
        //是否显示错误层
        private bool bShowType = false;
        //遮盖层透明度
        private int iOverlayBackColorOpacity = 30;
        //错误消息层z轴
        private int iBackColorz_index = 99999;
        //遮盖层背景颜色
        private string sOverlayBackColor = "#36CDFF";
        //消息头部背景图片
        private string sDialogBoxHeadImgUrl = "";
        //消息关闭图片
        private string sDialogBoxColseImgUrl = "";
        //关闭按钮图片高度
        private float fCloseImgHeight = 16f;
        //关闭按钮图片宽度
        private float fCloseImgWidth = 16f;
        //消息背景图片图片
        private string sDialogBoxBackImgUrl = "";
        //警告图片
        private string sDialogBoxAdmonitionImgUrl = "";
        //警告图片高度
        private float fAdmonitionImgHeight = 52f;
        //警告图片宽度
        private float fAdmonitionImgWidth = 64f;
        /// <summary>
        /// 控件构造函数
        /// </summary>
        public DialogBox()
        {
            // The constructor repeats the field initializer defaults; it runs after them, so its
            // values are the ones that take effect.
            eTreeDialogBoxType = EDialogBoxType.Alert;
            sConfirmButtonText = "确  定";
            sCancelButtonText = "取  消";
            iConfirmButtonWidth = 70;
            iCancelButtonWidth = 70;
            sMsg = "错误信息";
            sTitle = "【系统提示信息】";
            bShowType = false;
            iOverlayBackColorOpacity = 30;
            iBackColorz_index = 99999;
            sOverlayBackColor = "#36CDFF";
            sDialogBoxHeadImgUrl = "";
            sDialogBoxColseImgUrl = "";
            fCloseImgHeight = 16f;
            fCloseImgWidth = 16f;
            sDialogBoxBackImgUrl = "";
            sDialogBoxAdmonitionImgUrl = "";
            fAdmonitionImgHeight = 52f;
            fAdmonitionImgWidth = 64f;
            
            
            bShowType = false;
            sText = "请输入内容：";
            // Overrides the field initializer's true, so a new control starts with _bIsEvent
            // false, which gives an Alert box the plain client-only button unless ShowDialog
            // passes true.
            _bIsEvent = false;

        }
        /// <summary>
        /// 遮盖层透明度（大于20小于50较为合理）
        /// </summary>
        public int OverlayBackColorOpacity
        {
            get
            {
                return iOverlayBackColorOpacity;
            }
            set
            {
                // The range is inclusive: 0 and 100 are accepted, while -1 or 101 throw before the
                // field changes.
                if (value < 0 || value > 100)
                {
                    throw new Exception("DialogBox控件遮盖层透明度应在0～100之间");
                }
                iOverlayBackColorOpacity = value;
            }
        }
        /// <summary>
        /// 错误消息层z轴（一般无需修改）
        /// </summary>
        public int BackColorz_index
        {
            get
            {
                return iBackColorz_index;
            }
            set
            {
                // Render places the dialog div one layer above this value; the default 99999 gives
                // the div a z-index of 100000.
                iBackColorz_index = value;
            }
        }
        /// <summary>
        /// 遮盖层背景颜色（一般无需修改）
        /// </summary>
        public string OverlayBackColor
        {
            get
            {
                return sOverlayBackColor;
            }
            set
            {
                // Validation is left to Common.CheckColorStr; when it returns false the setter
                // throws and the previous colour stays.
                if (Common.CheckColorStr(value))
                {
                    sOverlayBackColor = value;
                }
                else
                {
                    throw new Exception("DialogBox控件请输入正确的颜色");
                }
            }
        }
        /// <summary>
        /// 消息标题头部背景图片地址
        /// </summary>
        public string DialogBoxHeadImgUrl
        {
            // Write-only; the default empty string makes Render use the embedded tit_dialog.gif
            // resource as the title bar background.
            set { sDialogBoxHeadImgUrl = value; }
        }
        /// <summary>
        /// 用户输入的文本
        /// </summary>
        public string PromptText
        {
            get
            {
                // Whether the ViewState key exists decides the result: without it the getter
                // returns an empty string even though sText holds the default prompt, and with it
                // the getter returns the field sText, not the ViewState value.
                if (this.ViewState["TreeDialogBox_Text"] == null)
                {
                    return "";
                }
                return sText;
            }
            // One assignment updates ViewState, the text box and the field, which keeps the
            // rendered text box and the getter in step.
            set { this.ViewState["TreeDialogBox_Text"] = txtText.Text = sText = value; }
        }
        /// <summary>
        /// 消息标题关闭图片地址
        /// </summary>
        /// <param name="sImgUrl">关闭图片地址</param>
        /// <param name="fHeight">关闭图片图片高度</param>
        /// <param name="fWidth">关闭图片图片宽度</param>
        public void DialogBoxColseImg(string sImgUrl, float fHeight, float fWidth)
        {
            // Both limits are inclusive, 0 to 20 pixels. Both are checked before any field is
            // written, so a rejected call leaves the previous image and size in place.
            if (fHeight < 0 || fHeight > 20)
            {
                throw new Exception("DialogBox控件关闭按钮图片高度应在0～20之间");
            }
            if (fWidth < 0 || fWidth > 20)
            {
                throw new Exception("DialogBox控件关闭按钮图片宽度应在0～20之间");
            }
            sDialogBoxColseImgUrl = sImgUrl;
            fCloseImgHeight = fHeight;
            fCloseImgWidth = fWidth;
        }
        /// <summary>
        /// 消息标题警告图片地址
        /// </summary>
        /// <param name="sImgUrl">警告图片地址</param>
        /// <param name="fHeight">警告图片图片高度</param>
        /// <param name="fWidth">警告图片图片宽度</param>
        public void sDialogBoxAdmonitionImg(string sImgUrl, float fHeight, float fWidth)
        {
            // Height may be 0 to 120 and width 0 to 70 pixels, both inclusive; all checks come
            // before the fields change, so a rejected call keeps the previous image.
            if (fHeight < 0 || fHeight > 120)
            {
                throw new Exception("DialogBox控件警告图片高度应在0～26之间");
            }
            if (fWidth < 0 || fWidth > 70)
            {
                throw new Exception("DialogBox控件警告图片宽度应在0～26之间");
            }
            sDialogBoxAdmonitionImgUrl = sImgUrl;
            fAdmonitionImgHeight = fHeight;
            fAdmonitionImgWidth = fWidth;

        }
        /// <summary>
        /// 消息标题背景图片地址
        /// </summary>
        public string sDialogBoxBackImg
        {
            // Write-only; an empty value makes Render fall back to the embedded bg_dialog.gif as
            // the body background.
            set { sDialogBoxBackImgUrl = value; }
        }
        /// <summary>
        /// 向内置对象Items加入TreeControlsDialogBox对象
        /// </summary>
        /// <param name="e">事件参数</param>
        protected override void OnPreRender(EventArgs e)
        {
            if (this.Page != null)
            {
                // A BackGround control must be found on the page through Common.GetBackGround;
                // without one, prerender stops with an exception.
                BackGround pBackGround = Common.GetBackGround(this.Page);
                if (pBackGround == null)
                {
                    throw new Exception("使用DiaogBox控件请先加入一个BackGround控件");
                }
                // Page.Items lives for one request, so an entry found here can only come from
                // another DialogBox whose OnPreRender already ran; whichever box arrives second
                // throws.
                DialogBox pDialogBox = GetCurrent(this.Page);
                if (pDialogBox != null)
                {
                    throw new Exception("每个页面只能存在一个DialogBox控件");
                }
                // Storing itself under its own type lets GetCurrent find it and makes any later
                // DialogBox on the same request fail the check above.
                this.Page.Items[typeof(DialogBox)] = this;
                // The embedded client script resource is registered only after every check above
                // has passed.
                this.Page.ClientScript.RegisterClientScriptResource(this.GetType(), "Com.LorveNo.Www.TreeControl.js.TreeControlsDialogBox.js");
            }
            else
            {
                throw new Exception("请验证页面");
            }
            // Base handling runs last, so a failed check aborts before the base prerender.
            base.OnPreRender(e);
        }
        /// <summary>
        /// 获取TreeControlsDialogBox对象
        /// </summary>
        /// <param name="page">当前页</param>
        /// <returns>Items中存储的DialogBox对象</returns>
        protected static DialogBox GetCurrent(Page page)
        {
            // A null page throws; otherwise the result is null until a DialogBox has stored itself
            // in Items for this request.
            if (page == null)
            {
                throw new Exception("请验证页面");
            }
            // The as-cast yields null, not an exception, when the entry is missing or holds
            // another type.
            return page.Items[typeof(DialogBox)] as DialogBox;
        }
        #region 重写 Render
        /// <summary>
        /// 重写 Render
        /// </summary>
        /// <param name="writer">HtmlTextWriter对象</param>
        protected override void Render(HtmlTextWriter writer)
        {
            // Records the current type in the ViewState entry that the button handlers read back
            // after a postback.
            this.ViewState["TreeDialogBox_ShowType"] = eTreeDialogBoxType;
            // Everything is wrapped in a span named after UniqueID; the style block and the dialog
            // markup follow inside it, and a literal write closes the span at the end.
            writer.WriteLine("<span name=" + this.UniqueID + ">");
            writer.WriteLine("<style type='text/css'>");
            //消息按钮
            writer.WriteLine("  .TreeControlsDialogBoxButton{");
            writer.WriteLine("      BORDER-RIGHT: #2C59AA 1px solid;");
            writer.WriteLine("      PADDING-RIGHT: 2px; ");
            writer.WriteLine("      BORDER-TOP: #2C59AA 1px solid;");
            writer.WriteLine("      PADDING-LEFT: 2px; ");
            writer.WriteLine("      FONT-SIZE: 12px; ");
            // The button style uses IE gradient filters and a CSS expression that attaches mouse
            // handlers; these swap the border colour and gradient on hover and press.
            writer.WriteLine("      FILTER: progid:DXImageTransform.Microsoft.Gradient(GradientType=0, StartColorStr=#ffffff, EndColorStr=#C3DAF5);");
            writer.WriteLine("      BORDER-LEFT: #2C59AA 1px solid; ");
            writer.WriteLine("      CURSOR: pointer;");
            writer.WriteLine("      COLOR: black;");
            writer.WriteLine("      PADDING-TOP: 2px; ");
            writer.WriteLine("      BORDER-BOTTOM: #2C59AA 1px solid;");
            writer.WriteLine("      event:expression(");
            writer.WriteLine("          onmouseout = function(){");
            writer.WriteLine("              this.style.borderColor=\"#2C59AA\";");
            writer.WriteLine("              this.style.filter=\"progid:DXImageTransform.Microsoft.Gradient(GradientType=0, StartColorStr=#ffffff, EndColorStr=#C3DAF5)\";");
            writer.WriteLine("          },");
            writer.WriteLine("          onmouseover = function(){");
            writer.WriteLine("              this.style.filter=\"progid:DXImageTransform.Microsoft.Gradient(GradientType=0, StartColorStr=#ffffff, EndColorStr=#D7E7FA)\";");
            writer.WriteLine("           },");
            writer.WriteLine("          onmousedown=function(){");
            writer.WriteLine("              this.style.borderColor=\"#FFE400\";");
            writer.WriteLine("              this.style.filter=\"progid:DXImageTransform.Microsoft.Gradient(GradientType=0, StartColorStr=#ffffff, EndColorStr=#C3DAF5)\";");
            writer.WriteLine("          },");
            writer.WriteLine("          onmouseup=function(){");
            writer.WriteLine("              this.style.borderColor=\"#2C59AA\";");
            writer.WriteLine("              this.style.filter=\"progid:DXImageTransform.Microsoft.Gradient(GradientType=0, StartColorStr=#ffffff, EndColorStr=#C3DAF5)\";");
            writer.WriteLine("          });");
            writer.WriteLine("  }");
            //消息文本框
            writer.WriteLine("  .TreeControlsDialogBoxTextOnblur{");
            writer.WriteLine("      border : #ABABAB 1px solid;");
            writer.WriteLine("      background-color : #F2F2F2;");
            writer.WriteLine("  }");
            writer.WriteLine("  .TreeControlsDialogBoxTextOnfocus{");
            writer.WriteLine("      border : #C7F0FF 1px solid;");
            writer.WriteLine("      background-color : #F0FAFE;");
            writer.WriteLine("  }");
            //消息框
            writer.WriteLine("  .TreeDialogBoxDivCss {");
            // The box is hidden with display:none and sized 398 by 206 pixels; its z-index is
            // BackColorz_index plus one, so 99999 becomes 100000.
            writer.WriteLine("      display: none;position: absolute;width:398px;z-index: " + (iBackColorz_index + 1).ToString() + ";height:206px; top:0px; left:0px;");
            writer.WriteLine("  }");
            writer.WriteLine("  .TreeDialogBoxTableCss {");
            writer.WriteLine("      border: 1px solid #000000;");
            writer.WriteLine("  }");
            writer.WriteLine("  .TreeDialogBoxHeadTdCss {");
            // An empty head image URL selects the embedded tit_dialog.gif resource; any other
            // value is written into the CSS url() unchanged.
            if (sDialogBoxHeadImgUrl == String.Empty)
            {
                writer.WriteLine("      background: url(" + this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "Com.LorveNo.Www.TreeControl.App_Themes.tit_dialog.gif") + ") repeat-x;");
            }
            else
            {
                writer.WriteLine("      background: url(" + sDialogBoxHeadImgUrl + ") repeat-x;");
            }
            writer.WriteLine("  }");
            writer.WriteLine("  .TreeDialogBoxHeadTableCss {");
            writer.WriteLine("      -moz-user-select:none;' onselectstart='return false;");
            writer.WriteLine("  }");
            writer.WriteLine("</style>");
            //输出错误层
            writer.AddAttribute(HtmlTextWriterAttribute.Id, "TreeDialogBoxDiv");
            // Element ids and names are fixed strings rather than derived from UniqueID; they stay
            // unique because OnPreRender allows only one DialogBox per page.
            writer.AddAttribute(HtmlTextWriterAttribute.Name, "TreeDialogBoxDiv");
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "TreeDialogBoxDivCss");
            // defaultButton points at the server confirm button's client id, so
            // CreateChildControls must have created btConfirm before Render runs.
            writer.AddAttribute("defaultButton", btConfirm.ClientID);
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            writer.AddAttribute(HtmlTextWriterAttribute.Id, "TreeDialogBoxTable");
            writer.AddAttribute(HtmlTextWriterAttribute.Name, "TreeDialogBoxTable");
            writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
            writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
            writer.AddAttribute(HtmlTextWriterAttribute.Width, "398px");
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "TreeDialogBoxTableCss");
            writer.RenderBeginTag(HtmlTextWriterTag.Table);
            writer.RenderBeginTag(HtmlTextWriterTag.Tbody);
            // The first row is the 26-pixel title bar. It holds a nested table with a spacer cell,
            // the title cell, the close cell and a second spacer.
            writer.AddStyleAttribute(HtmlTextWriterStyle.Height, "26px");
            writer.RenderBeginTag(HtmlTextWriterTag.Tr);

            writer.AddAttribute(HtmlTextWriterAttribute.Class, "TreeDialogBoxHeadTdCss");
            writer.RenderBeginTag(HtmlTextWriterTag.Td);
            writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
            writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
            writer.AddAttribute(HtmlTextWriterAttribute.Border, "0");
            writer.AddAttribute(HtmlTextWriterAttribute.Width, "100%");
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "TreeDialogBoxHeadTableCss");
            writer.RenderBeginTag(HtmlTextWriterTag.Table);
            writer.RenderBeginTag(HtmlTextWriterTag.Tbody);
            writer.RenderBeginTag(HtmlTextWriterTag.Tr);
            writer.AddAttribute(HtmlTextWriterAttribute.Style, "height: 20px; width: 6px;");
            writer.RenderBeginTag(HtmlTextWriterTag.Td);
            writer.RenderEndTag();
            writer.AddAttribute(HtmlTextWriterAttribute.Id, "TreeDialogBoxTable_Title");
            writer.AddAttribute(HtmlTextWriterAttribute.Name, "TreeDialogBoxTable_Title");
            writer.AddAttribute(HtmlTextWriterAttribute.Style, "height: 20px; font-size: 10pt; font-family: Arial, 宋体; text-align:left;");
            writer.RenderBeginTag(HtmlTextWriterTag.Td);
            writer.WriteLine(sTitle);
            writer.RenderEndTag();
            writer.AddAttribute(HtmlTextWriterAttribute.Id, "TreeDialogBoxTable_Close");
            writer.AddAttribute(HtmlTextWriterAttribute.Name, "TreeDialogBoxTable_Close");
            writer.AddAttribute(HtmlTextWriterAttribute.Valign, "middle");
            writer.AddAttribute(HtmlTextWriterAttribute.Align, "center");
            writer.AddAttribute(HtmlTextWriterAttribute.Style, "width: 27px; height: 20px;cursor: pointer;");
            // Clicking the close cell only calls the client hide function; no postback is made and
            // OnSelect is not raised.
            writer.AddAttribute(HtmlTextWriterAttribute.Onclick, "return TreeDialogBoxHiddenMsg();");
            writer.RenderBeginTag(HtmlTextWriterTag.Td);

            // The close image size comes from DialogBoxColseImg and is 16 by 16 by default; the
            // float is appended as is, so 16f renders as "16px".
            writer.AddAttribute(HtmlTextWriterAttribute.Width, fCloseImgWidth + "px");
            writer.AddAttribute(HtmlTextWriterAttribute.Height, fCloseImgHeight + "px");
            writer.AddAttribute(HtmlTextWriterAttribute.Border, "0");
            // An empty close image URL falls back to the embedded delete.gif resource.
            if (sDialogBoxColseImgUrl == String.Empty)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Src, this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "Com.LorveNo.Www.TreeControl.App_Themes.delete.gif"));
            }
            else
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Src, sDialogBoxColseImgUrl);
            }
            writer.RenderBeginTag(HtmlTextWriterTag.Img);
            writer.RenderEndTag();
            writer.RenderEndTag();
            writer.AddAttribute(HtmlTextWriterAttribute.Style, "height: 20px; width: 6px;");
            writer.RenderBeginTag(HtmlTextWriterTag.Td);
            writer.RenderEndTag();
            // These five end tags close, in order, the inner row, tbody and table of the title
            // bar, then the outer title cell and title row.
            writer.RenderEndTag();
            writer.RenderEndTag();
            writer.RenderEndTag();
            writer.RenderEndTag();
            writer.RenderEndTag();
            // The second outer row is the 180-pixel body. It is a centred table whose first and
            // last rows are 10-pixel spacers, with the icon and message row and the button row
            // between them.
            writer.RenderBeginTag(HtmlTextWriterTag.Tr);
            if (sDialogBoxBackImgUrl == String.Empty)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Style, "background: url(" + this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "Com.LorveNo.Www.TreeControl.App_Themes.bg_dialog.gif") + ") repeat-x; height: 180px;");
            }
            else
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Style, "background: url(" + sDialogBoxBackImgUrl + ") repeat-x; height: 180px;");
            }
            writer.RenderBeginTag(HtmlTextWriterTag.Td);
            writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
            writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
            writer.AddAttribute(HtmlTextWriterAttribute.Border, "0");
            writer.AddAttribute(HtmlTextWriterAttribute.Align, "center");
            writer.RenderBeginTag(HtmlTextWriterTag.Table);
            writer.RenderBeginTag(HtmlTextWriterTag.Tbody);
            writer.AddAttribute(HtmlTextWriterAttribute.Style, "height:10px;");
            writer.RenderBeginTag(HtmlTextWriterTag.Tr);
            // Colspan 4 spans the four cells of the message row: left spacer, icon, message and
            // right spacer.
            writer.AddAttribute(HtmlTextWriterAttribute.Colspan, "4");
            writer.RenderBeginTag(HtmlTextWriterTag.Td);
            writer.RenderEndTag();
            writer.RenderEndTag();
            writer.RenderBeginTag(HtmlTextWriterTag.Tr);
            writer.AddAttribute(HtmlTextWriterAttribute.Style, "width: 10px; height: 125px;");
            writer.RenderBeginTag(HtmlTextWriterTag.Td);
            writer.RenderEndTag();


            //Msg Start
            writer.AddAttribute(HtmlTextWriterAttribute.Style, "height: 125px;width : 10%;");
            writer.AddAttribute(HtmlTextWriterAttribute.Valign, "middle");
            writer.AddAttribute(HtmlTextWriterAttribute.Align, "center");
            writer.RenderBeginTag(HtmlTextWriterTag.Td);

            // An empty admonition URL uses the embedded icon_big_info.gif; its size comes from
            // sDialogBoxAdmonitionImg, 64 wide by 52 high by default.
            if (sDialogBoxAdmonitionImgUrl == String.Empty)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Src, this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "Com.LorveNo.Www.TreeControl.App_Themes.icon_big_info.gif"));
            }
            else
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Src, sDialogBoxAdmonitionImgUrl);
            }
            writer.AddAttribute(HtmlTextWriterAttribute.Alt, "Msg");
            writer.AddAttribute(HtmlTextWriterAttribute.Height, fAdmonitionImgHeight.ToString() + "px");
            writer.AddAttribute(HtmlTextWriterAttribute.Width, fAdmonitionImgWidth.ToString() + "px");
            writer.AddAttribute(HtmlTextWriterAttribute.Border, "0");
            writer.RenderBeginTag(HtmlTextWriterTag.Img);
            writer.RenderEndTag();

            writer.RenderEndTag();

            writer.AddAttribute(HtmlTextWriterAttribute.Style, "font-size: 9pt; font-family: Arial, 宋体;height: 125px;");
            writer.AddAttribute(HtmlTextWriterAttribute.Id, "TreeDialogBoxTable_MsgTd");
            writer.AddAttribute(HtmlTextWriterAttribute.Name, "TreeDialogBoxTable_MsgTd");
            writer.AddAttribute(HtmlTextWriterAttribute.Valign, "middle");
            writer.RenderBeginTag(HtmlTextWriterTag.Td);
            // The message sits in a div 280 pixels wide and 125 pixels high that scrolls
            // vertically when the text does not fit.
            writer.AddAttribute(HtmlTextWriterAttribute.Style, "height:125px; width: 280px; padding-right: 10px; overflow-y: auto; padding-left: 10px;azimuth: center; text-align: center;");
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            writer.AddAttribute(HtmlTextWriterAttribute.Width, "98%");
            writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
            writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
            writer.AddAttribute(HtmlTextWriterAttribute.Border, "0");
            writer.RenderBeginTag(HtmlTextWriterTag.Table);
            writer.RenderBeginTag(HtmlTextWriterTag.Tr);
            writer.AddAttribute(HtmlTextWriterAttribute.Id, "TreeDialogBoxTable_Table_MsgTd");
            writer.AddAttribute(HtmlTextWriterAttribute.Name, "TreeDialogBoxTable_Table_MsgTd");
            writer.AddAttribute(HtmlTextWriterAttribute.Valign, "middle");
            writer.AddAttribute(HtmlTextWriterAttribute.Align, "left");
            // For a prompt the message cell shrinks to 20 pixels to leave room for the text box
            // rows below it; the other types give it 120 pixels.
            if (eTreeDialogBoxType == EDialogBoxType.Prompt)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Style, "height:20px;");
            }
            else
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Style, "height:120px;");
            }
            writer.RenderBeginTag(HtmlTextWriterTag.Td);
            writer.AddAttribute(HtmlTextWriterAttribute.Id, "TreeDialogBoxTable_Table_MsgLb");
            writer.AddAttribute(HtmlTextWriterAttribute.Name, "TreeDialogBoxTable_Table_MsgLb");
            writer.RenderBeginTag(HtmlTextWriterTag.Label);
            // The message is HTML-encoded, so markup inside Msg is shown as text rather than
            // interpreted.
            writer.WriteLine(HttpUtility.HtmlEncode(sMsg));
            writer.RenderEndTag();
            writer.RenderEndTag();
            writer.RenderEndTag();
            // Only prompt boxes get the extra 10-pixel spacer row and the row that holds the
            // multi-line text box.
            if (eTreeDialogBoxType == EDialogBoxType.Prompt)
            {
                writer.RenderBeginTag(HtmlTextWriterTag.Tr);
                writer.AddAttribute(HtmlTextWriterAttribute.Height, "10px");
                writer.RenderBeginTag(HtmlTextWriterTag.Td);
                writer.RenderEndTag();
                writer.RenderEndTag();
                writer.RenderBeginTag(HtmlTextWriterTag.Tr);
                writer.AddAttribute(HtmlTextWriterAttribute.Id, "TreeDialogBoxTable_Table_TextTd");
                writer.AddAttribute(HtmlTextWriterAttribute.Name, "TreeDialogBoxTable_Table_TextTd");
                writer.AddAttribute(HtmlTextWriterAttribute.Valign, "middle");
                writer.AddAttribute(HtmlTextWriterAttribute.Align, "right");
                writer.RenderBeginTag(HtmlTextWriterTag.Td);
                // The text box is written out explicitly here because this Render never calls the
                // base implementation that would render child controls.
                txtText.RenderControl(writer);
                writer.RenderEndTag();
                writer.RenderEndTag();
            }

            // Closes the inner message table, the scrolling div and the message cell, in that
            // order.
            writer.RenderEndTag();
            writer.RenderEndTag();
            writer.RenderEndTag();
            writer.AddAttribute(HtmlTextWriterAttribute.Style, "width: 10px; height: 125px;");
            writer.RenderBeginTag(HtmlTextWriterTag.Td);
            writer.RenderEndTag();
            //Msg Over

            writer.RenderEndTag();
            // The end tag just before this closes the icon and message row; this row is the
            // 10-pixel spacer above the buttons.
            writer.AddAttribute(HtmlTextWriterAttribute.Style, "height:10px;");
            writer.RenderBeginTag(HtmlTextWriterTag.Tr);
            writer.AddAttribute(HtmlTextWriterAttribute.Align, "center");
            writer.AddAttribute(HtmlTextWriterAttribute.Colspan, "4");
            writer.RenderBeginTag(HtmlTextWriterTag.Td);
            writer.RenderEndTag();
            writer.RenderEndTag();
            writer.RenderBeginTag(HtmlTextWriterTag.Tr);
            writer.AddAttribute(HtmlTextWriterAttribute.Align, "center");
            writer.AddAttribute(HtmlTextWriterAttribute.Colspan, "4");
            // Choice of buttons: an Alert without an event gets a plain HTML button that only
            // hides the box on the client. Confirm gets the server confirm and cancel buttons,
            // separated by 20 non-breaking spaces. The remaining cases, an Alert shown with
            // IsEvent true or a Prompt, get only the server confirm button, whose click can post
            // back and raise OnSelect.
            writer.RenderBeginTag(HtmlTextWriterTag.Td);
            //判断显示的按钮类型
            if (eTreeDialogBoxType == EDialogBoxType.Alert && !_bIsEvent)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Onclick, "javascript:return TreeDialogBoxHiddenMsg();");
                writer.AddAttribute(HtmlTextWriterAttribute.Style, "width:" + iConfirmButtonWidth + "px;");
                writer.AddAttribute(HtmlTextWriterAttribute.Id, "treebtConfirm");
                writer.AddAttribute(HtmlTextWriterAttribute.Class, "TreeControlsDialogBoxButton");
                // With type=button this input does not submit the form, so this branch never
                // reaches the server click handlers.
                writer.AddAttribute(HtmlTextWriterAttribute.Type, "button");
                writer.AddAttribute(HtmlTextWriterAttribute.Value, sConfirmButtonText);
                writer.RenderBeginTag(HtmlTextWriterTag.Input);
                writer.RenderEndTag();
            }
            else if (eTreeDialogBoxType == EDialogBoxType.Confirm)
            {
                btConfirm.RenderControl(writer);
                for (int i = 0; i < 20; i++)
                {
                    writer.Write("&nbsp;");
                }
                btCancel.RenderControl(writer);
            }
            else
            {
                btConfirm.RenderControl(writer);
            }
            writer.RenderEndTag();
            writer.RenderEndTag();
            writer.AddAttribute(HtmlTextWriterAttribute.Style, "height:10px;");
            writer.RenderBeginTag(HtmlTextWriterTag.Tr);
            writer.AddAttribute(HtmlTextWriterAttribute.Align, "center");
            writer.AddAttribute(HtmlTextWriterAttribute.Colspan, "4");
            writer.RenderBeginTag(HtmlTextWriterTag.Td);
            writer.RenderEndTag();
            writer.RenderEndTag();
            // These seven end tags close the body tbody, table, cell and row, then the outer
            // tbody, the outer table and the hidden div.
            writer.RenderEndTag();
            writer.RenderEndTag();
            writer.RenderEndTag();
            writer.RenderEndTag();
            writer.RenderEndTag();
            writer.RenderEndTag();
            writer.RenderEndTag();
            writer.WriteLine("</span>");
            // The startup script is registered once per page under one key; its content reflects
            // bShowType at the moment this first runs.
            if (!this.Page.ClientScript.IsStartupScriptRegistered("_TreeDialogBox"))
            {
                this.Page.ClientScript.RegisterStartupScript(
                 this.GetType(), "_TreeDialogBox", GetJavascript(), false);
            }
        }
        #endregion
        #region 获取javascript
        /// <summary>
        /// 获取javascript
        /// </summary>
        /// <returns>javascript</returns>
        protected string GetJavascript()
        {
            // The show call is added only when ShowDialog ran on this request and
            // HiddenTreeDialogBox did not clear the flag afterwards.
            JavaScriptWriter pJavaScriptWriter = new JavaScriptWriter(true);
            //如果需要显示警告框
            if (bShowType)
            {
                pJavaScriptWriter.AddLine("TreeDialogBoxShowMsg(\"" + HttpUtility.JavaScriptStringEncode(HttpUtility.HtmlEncode(sMsg)) + "\");");
            }
            return pJavaScriptWriter.ToString();
        }
        #endregion
        #region 显示提示框
        /// <summary>
        /// 显示提示框
        /// </summary>
        /// <param name="_sMsg">要输出的消息</param>
        public void ShowDialog(string _sMsg, bool IsEvent)
        {
            // IsEvent only matters to Render for an Alert box: true replaces the client-only
            // button with the server button that posts back.
            _bIsEvent = IsEvent;
            // bShowType is not kept in ViewState and the constructor resets it. The box is
            // therefore shown only on the request where this is called, and only if the call
            // happens before Render registers the startup script.
            bShowType = true;
            // Going through the Msg setter also stores the message in ViewState, where the button
            // handlers read it back after the postback.
            Msg = _sMsg;
        }
        #endregion
        #region 隐藏提示框
        /// <summary>
        /// 隐藏提示框
        /// </summary>
        public void HiddenTreeDialogBox()
        {
            // Only the show flag is cleared; the message stays in ViewState and the type is
            // unchanged. The call has effect only before Render builds the startup script.
            bShowType = false;
        }
        #endregion
        #region CreateChildControls
        /// <summary>
        /// CreateChildControls
        /// </summary>
        protected override void CreateChildControls()
        {
            // Clearing first keeps a repeated call from adding the children a second time.
            this.Controls.Clear();
            btConfirm = new Button();
            btCancel = new Button();
            // The onclick returns the client function's result, so a false result cancels the
            // submit and the server Click handler below never runs.
            btConfirm.Attributes.Add("onclick", "javascript:return TreeDialogBoxHiddenMsg();"); //增加点击后隐藏提示框的事件
            btConfirm.Click += new EventHandler(TreeDialogBoxbtConfirm_Click); //点击服务器控件确定按钮
            // Fixed ids keep a posted-back button mapped to the same child control on the next
            // request, which is what lets its Click handler fire.
            btConfirm.ID = "TreeDialogBoxTable_Ok";
            // Width and text are copied from the fields once, at the moment the children are
            // built.
            btConfirm.Width = iConfirmButtonWidth;
            btConfirm.CssClass = "TreeControlsDialogBoxButton";
            btConfirm.Text = sConfirmButtonText;
            btCancel.Attributes.Add("onclick", "javascript:return TreeDialogBoxHiddenMsg();"); //增加点击后隐藏提示框的事件
            btCancel.Click += new EventHandler(TreeDialogBoxbtCancel_Click); //点击服务器控件取消按钮
            btCancel.ID = "TreeDialogBoxTable_No";
            btCancel.Width = iCancelButtonWidth;
            btCancel.CssClass = "TreeControlsDialogBoxButton";
            btCancel.Text = sCancelButtonText;
            //加入文本输入框
            txtText.ID = "TreeDialogBoxText";
            // Multi-line mode renders a textarea of 260 by 60 pixels; its initial text is sText,
            // which holds the default prompt unless PromptText was set.
            txtText.Width = 260;
            txtText.Height = 60;
            txtText.TextMode = TextBoxMode.MultiLine;
            txtText.Text = sText;
            txtText.CssClass = "TreeControlsDialogBoxTextOnblur";
            // Focus and blur switch between the two CSS classes written in Render's style block,
            // then return the result of the client functions.
            txtText.Attributes.Add("onfocus", "javascript:this.className='TreeControlsDialogBoxTextOnfocus';return TreeDialogBoxInputTextOnFocus(this);");
            txtText.Attributes.Add("onblur", "javascript:this.className='TreeControlsDialogBoxTextOnblur';return TreeDialogBoxInputTextOnBlur(this);");
            // Adding the text box and buttons to Controls puts them in the postback life cycle;
            // the posted textarea value is what the confirm and cancel handlers copy into
            // PromptText.
            this.Controls.Add(txtText);
            this.Controls.Add(btConfirm);
            this.Controls.Add(btCancel);
        }
        #endregion
        #region 加入事件处理
        /// <summary>
        /// 服务器控件确定按钮事件
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">EventArgs</param>
        protected void TreeDialogBoxbtConfirm_Click(object sender, EventArgs e)
        {
            // ClickType is set first, so it already holds the right value when OnSelect fires at
            // the end.
            ClickType = EClickType.Confirm;
            // The type is restored from ViewState because the field starts at Alert on each
            // request; without the entry the handler assumes Alert, and the setter stores the
            // value back into ViewState.
            if (this.ViewState["TreeDialogBox_ShowType"] != null)
            {
                DialogType = (EDialogBoxType)this.ViewState["TreeDialogBox_ShowType"];
            }
            else
            {
                DialogType = EDialogBoxType.Alert;
            }
            // The message is restored the same way: the ViewState copy goes back into the field
            // through the Msg setter, or the default message is used when none was stored.
            if (this.ViewState["TreeDialogBox_Msg"] != null)
            {
                Msg = this.ViewState["TreeDialogBox_Msg"].ToString();
            }
            else
            {
                Msg = "错误信息";
            }
            // For a prompt the posted text box value is copied into ViewState and then, through
            // PromptText, into the field, so the getter returns it to OnSelect subscribers.
            if (eTreeDialogBoxType == EDialogBoxType.Prompt)
            {
                this.ViewState["TreeDialogBox_Text"] = this.txtText.Text;
                PromptText = this.ViewState["TreeDialogBox_Text"].ToString();
            }
            // Subscribers run only after ClickType, DialogType, Msg and, for a prompt, PromptText
            // have been restored.
            this.Select(EventArgs.Empty); //触发自定义事件        
        }
        /// <summary>
        /// 服务器控件取消按钮事件
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">EventArgs</param>
        protected void TreeDialogBoxbtCancel_Click(object sender, EventArgs e)
        {
            // Follows the confirm handler step for step; the only difference is that Cancel is set
            // as the click type.
            ClickType = EClickType.Cancel;
            if (this.ViewState["TreeDialogBox_ShowType"] != null)
            {
                DialogType = (EDialogBoxType)this.ViewState["TreeDialogBox_ShowType"];
            }
            else
            {
                DialogType = EDialogBoxType.Alert;
            }
            if (this.ViewState["TreeDialogBox_Msg"] != null)
            {
                Msg = this.ViewState["TreeDialogBox_Msg"].ToString();
            }
            else
            {
                Msg = "错误信息";
            }
            if (eTreeDialogBoxType == EDialogBoxType.Prompt)
            {
                this.ViewState["TreeDialogBox_Text"] = this.txtText.Text;
                PromptText = this.ViewState["TreeDialogBox_Text"].ToString();
            }
            this.Select(EventArgs.Empty); //触发自定义事件        
        }
        #endregion
        #region 添加 OnSelect 事件
        /// <summary>
        /// 添加OnSelect事件
        /// </summary>
        private static readonly object EventSelect = new object();
        /// <summary>
        /// OnSelect事件
        /// </summary>
        public event EventHandler OnSelect
        {
            // Handlers are kept in the control's Events list under the static EventSelect key
            // rather than in a delegate field.
            add { this.Events.AddHandler(EventSelect, value); }
            remove { this.Events.RemoveHandler(EventSelect, value); }
        }
        /// <summary>
        /// Select
        /// </summary>
        /// <param name="e">事件参数</param>
        protected virtual void Select(EventArgs e)
        {
            // The lookup is null when no handler is attached, and then nothing is raised.
            EventHandler pTreeControlsDialogBoxSelectHandler = (EventHandler)this.Events[EventSelect];
            if (pTreeControlsDialogBoxSelectHandler != null)
            {
                pTreeControlsDialogBoxSelectHandler.Invoke(this, e);
            }
        }
        #endregion
        #region IPostBackEventHandler  成员
        /// <summary>
        /// 创建回发事件
        /// </summary>
        /// <param name="eventName">事件名称</param>
        public void RaisePostBackEvent(string eventName)
        {
            // Event names other than these two are ignored. Unlike the button handlers, these
            // paths set only ClickType before raising OnSelect, so DialogType, Msg and PromptText
            // keep whatever values they already have on this request.
            if (eventName == "OnConfirm")
            {
                ClickType = EClickType.Confirm;
                this.Select(EventArgs.Empty); //触发自定义事件        
            }
            else if (eventName == "OnCancel")
            {
                ClickType = EClickType.Cancel;
                this.Select(EventArgs.Empty); //触发自定义事件        
            }
        }
        #endregion
        //提示消息
        private string sText = "请输入内容：";
        //状态
        private bool _bIsEvent = true;
    }
}
