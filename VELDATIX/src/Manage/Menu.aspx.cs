/*
 * Builds the manage frame's navigation HTML and a sliding notice box. After the login check, the
 * decrypted permission cookie is searched for substrings. ManageMenu1 always gets the exam link,
 * and "b_a" adds the add-exam link. ManageMenu2 gets two table rows whose links depend on
 * "a_a"/"a_f", "a_c", "a_d" and "a_e", while ManageMenu stays empty. A script and a hidden div are
 * then written straight to the response; on load the div rises from below the bottom-right corner,
 * stays pinned there and hides after about 500 further timer ticks or when its close mark is
 * clicked.
 */
using Common;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using BLL;
namespace VELDATIX.Manage
{
    public partial class Menu : System.Web.UI.Page
    {
        VersionBLL bll = new VersionBLL();
        protected string ManageMenu = string.Empty;
        protected string ManageMenu1 = string.Empty;
        protected string ManageMenu2 = string.Empty;
        protected void Page_Load(object sender, EventArgs e)
        {
            CheckMes.CheckState("User_ID", "../UserLogin.aspx", "用户登录信息丢失，请重新登录...");
            string T_power = EncryptString.DeMyEnncrypt(GetMes.GetCookies("T_PowerMes"), 6);

            // The exam management link needs no permission; only the add-exam link is gated.
            ManageMenu1 += "<a href='exame_manage.aspx' target='main'>成绩管理</a>";
            if (T_power.IndexOf("b_a") >= 0)
            {
                ManageMenu1 += " | <a href=exame_Add.aspx target=main>添加考试</a>";
            }
            // Each row is opened and closed unconditionally, so a user with none of the matching
            // permissions still gets an empty row.
            ManageMenu2 += "<tr  align=center> <td height=20>";
            // Either substring is enough to show student management.
            if (T_power.IndexOf("a_a") >=0||T_power.IndexOf("a_f") >=0)
            {
                ManageMenu2 += "<a href=ClassList.aspx target=main>学生管理</a>";
            }
            if (T_power.IndexOf("a_c") >= 0)
            {
                // This link carries its own leading separator, so it shows as " | 学科教师" when
                // student management is absent.
                ManageMenu2 += " | <a href=ClassSubjectTeacher.aspx target=main>学科教师</a>";
            }
            ManageMenu2 += " </td></tr>";

            ManageMenu2 += "<tr  align=center> <td height=20>";
            if (T_power.IndexOf("a_d") >= 0)
            {
                ManageMenu2 += "<a href=TeacherInfo.aspx target=main>教师管理</a>";
            }
            if (T_power.IndexOf("a_e") >= 0)
            {
                // Same separator rule as above, relative to the teacher management link.
                ManageMenu2 += " | <a href=TeacherGroupManage.aspx target=main>权限管理</a>";
            }
            ManageMenu2 += " </td></tr>";

            string msg = "";
            msg += "<script language='JavaScript'> ";
            // Assigning onload replaces any onload handler set earlier on the page.
            msg += "window.onload = getMsg; ";
            msg += "window.onresize = resizeDiv; ";
            // The empty handler suppresses all script error reports on the page.
            msg += "window.onerror = function(){}; ";
            msg += "var divTop,divLeft,divWidth,divHeight,docHeight,docWidth,objTimer,i = 0; ";

            msg += "function getMsg() ";
            msg += "{ ";
            msg += "try{ ";
            msg += "divTop = parseInt(document.getElementById('eMeng').style.top,10) ;";
            msg += "divLeft = parseInt(document.getElementById('eMeng').style.left,10) ;";
            msg += "divHeight = parseInt(document.getElementById('eMeng').offsetHeight,10) ;";
            msg += "divWidth = parseInt(document.getElementById('eMeng').offsetWidth,10); ";
            msg += "docWidth = document.body.clientWidth; ";
            msg += "docHeight = document.body.clientHeight; ";
            // getMsg places the div 10px below the visible bottom edge and right-aligned, then
            // makes it visible and starts moveDiv every 10 ms.
            msg += "document.getElementById('eMeng').style.top = parseInt(document.body.scrollTop,10) + docHeight + 10;";
            msg += "document.getElementById('eMeng').style.left = parseInt(document.body.scrollLeft,10) + docWidth - divWidth ;";
            msg += "document.getElementById('eMeng').style.visibility='visible' ;";
            msg += "objTimer = window.setInterval('moveDiv()',10) ;";
            msg += "} ";
            msg += "catch(e){}";
            msg += "}";
            msg += "function resizeDiv() ";
            msg += "{ ";
            // resizeDiv also serves as the onresize handler, so window resizes add to the same
            // counter that closes the div after 500 calls.
            msg += "i+=1 ;";
            msg += "if(i>500) closeDiv() ;";
            msg += "try{ ";
            msg += "divHeight = parseInt(document.getElementById('eMeng').offsetHeight,10) ;";
            msg += "divWidth = parseInt(document.getElementById('eMeng').offsetWidth,10) ;";
            msg += "docWidth = document.body.clientWidth; ";
            msg += "docHeight = document.body.clientHeight; ";
            // Keeps the div pinned to the bottom-right corner of the visible area, allowing for
            // scrolling.
            msg += "document.getElementById('eMeng').style.top = docHeight - divHeight + parseInt(document.body.scrollTop,10) ;";
            msg += "document.getElementById('eMeng').style.left = docWidth - divWidth + parseInt(document.body.scrollLeft,10) ;";
            msg += "} ";
            msg += "catch(e){} ";
            msg += "}";
            msg += "function moveDiv() ";
            msg += "{ ";
            msg += "try ";
            msg += "{ ";
            // Once the top reaches the bottom-aligned position, the timer switches to resizeDiv
            // every 1 ms. With docHeight 600, divHeight 116 and no scroll, the div starts at 610
            // and stops at 484, after about 126 one-pixel steps.
            msg += "if(parseInt(document.getElementById('eMeng').style.top,10) <= (docHeight - divHeight + parseInt(document.body.scrollTop,10))) ";
            msg += "{ ";
            msg += "window.clearInterval(objTimer) ;";
            msg += "objTimer = window.setInterval('resizeDiv()',1) ;";
            msg += "} ";
            msg += "divTop = parseInt(document.getElementById('eMeng').style.top,10) ;";
            // Raises the div by one pixel per tick.
            msg += "document.getElementById('eMeng').style.top = divTop - 1 ;";
            msg += "} ";
            msg += "catch(e){} ";
            msg += "} ";
            msg += "function closeDiv() ";
            msg += "{ ";
            msg += "document.getElementById('eMeng').style.visibility='hidden'; ";
            // Clears whichever timer is running, moving or pinning.
            msg += "if(objTimer) window.clearInterval(objTimer) ";
            msg += "} ";
            msg += "</script> ";
            // The div starts hidden at 0,0 with a fixed 180×116 size, and its high z-index keeps
            // it above the page content.
            msg += "<DIV id=eMeng style='BORDER-RIGHT: #455690 1px solid; BORDER-TOP: #a6b4cf 1px solid; Z-INDEX:99999; LEFT: 0px; VISIBILITY: hidden; BORDER-LEFT: #a6b4cf 1px solid; WIDTH: 180px; BORDER-BOTTOM: #455690 1px solid; POSITION: absolute; TOP: 0px; HEIGHT: 116px; BACKGROUND-COLOR: #c9d3f3'> ";
            msg += "<TABLE style='BORDER-TOP: #ffffff 1px solid; BORDER-LEFT: #ffffff 1px solid' cellSpacing=0 cellPadding=0 width='100%' bgColor=#cfdef4 border=0> ";
            msg += "<TBODY> ";
            msg += "<TR> ";
            msg += "<TD style='FONT-SIZE: 12px; BACKGROUND-IMAGE: url(msgTopBg.gif); COLOR: #0f2c8c' width=30 height=24></TD> ";
            msg += "<TD style='FONT-WEIGHT: normal; FONT-SIZE: 12px; BACKGROUND-IMAGE: url(msgTopBg.gif); COLOR: #1f336b; PADDING-TOP: 4px;PADDING-left: 4px' vAlign=center width='100%'> 系统信息：</TD> ";
            // The × mark calls closeDiv, which hides the box before the 500-call limit.
            msg += "<TD style='BACKGROUND-IMAGE: url(msgTopBg.gif); PADDING-TOP: 2px;PADDING-right:2px' vAlign=center align=right width=19><span title=关闭 style='CURSOR: hand;color:red;font-size:12px;font-weight:bold;margin-right:4px;' onclick=closeDiv() >×</span><!-- <IMG title=关闭 style='CURSOR: hand' onclick=closeDiv() hspace=3 src='msgClose.jpg'> --></TD> ";
            msg += "</TR> ";
            msg += "<TR> ";            
            msg += "<TD style='PADDING-RIGHT: 1px; BACKGROUND-IMAGE: url(1msgBottomBg.jpg); PADDING-BOTTOM: 1px' colSpan=3 height=90> ";
            msg += "学业评价系统V1.05";
            msg += "</TD></TR></TBODY></TABLE></DIV>";
            // Writing during Page_Load places this markup ahead of the page's own rendered HTML.
            Response.Write(msg);


        }
}
}
