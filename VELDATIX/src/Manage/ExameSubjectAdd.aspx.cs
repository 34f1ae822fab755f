/*
 * On the first request, copies the numeric id query parameter into htm_exame_id for the markup,
 * and exposes getExameName so the page can show that exam's name. A missing id leaves htm_exame_id
 * at 0, and a non-numeric id makes Convert.ToInt32 throw.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml.XPath;
namespace VELDATIX.Manage
{
    public class ExameSubjectAdd : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;

        public int htm_exame_id = 0;
        private BLL.ExameBLL bll = new BLL.ExameBLL();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {

                LoadData();
            }

        }

        private void LoadData()
        {
            if (!string.IsNullOrEmpty(Common.GetMes.GetRequestQuery(Request, "id")))
            {

                int exame_id = Convert.ToInt32(Common.GetMes.GetRequestQuery(Request, "id"));
                htm_exame_id = exame_id;

            }
        }

        public string getExameName(int exame_id)
        {
            return bll.ExameGetName(exame_id);
        }
    }
}
