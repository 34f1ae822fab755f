/*
 * Reads the exam ID from the id query parameter on first load and exposes it, together with a name
 * lookup, to the page markup.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Common;
using BLL;
using System.Data.SqlClient;
using Model;
namespace VELDATIX.Manage
{
    public partial class ExameClassAdd : System.Web.UI.Page
    {
        ExameBLL bll = new ExameBLL();
        public int htm_exame_id = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                LoadData();
            }
       }
        private void LoadData()
        {
            if (!string.IsNullOrEmpty(GetMes.GetRequestQuery(Request, "id")))
            {
                // htm_exame_id stays 0 when id is missing or on postback; a non-numeric id makes
                // Convert.ToInt32 throw.
                int id = Convert.ToInt32(GetMes.GetRequestQuery(Request, "id"));
                htm_exame_id = id;
            }
        }
        /// <summary>
        /// Calls ExameBLL each time, so every call from the markup does its own lookup.
        /// </summary>
        public string getExameName(int exame_id)
        {
            return bll.ExameGetName(exame_id);
        }
    }
}
