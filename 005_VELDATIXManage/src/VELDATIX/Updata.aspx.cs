using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace VELDATIX
{
    public partial class Updata : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {BLL.UpdataBLL bll = new BLL.UpdataBLL();
            try
            {
                bll.Add_Subject_teacher_KeShi();
            }
            catch (System.Data.SqlClient.SqlException ee) { }
            try
            {
                bll.Add_Student_MyState();
            }
            catch (System.Data.SqlClient.SqlException ee) { }
            try
            {
                bll.Add_Student_Attribute();
            }
            catch (System.Data.SqlClient.SqlException ee) { }
            try
            {
                bll.Add_version();
            }
            catch (System.Data.SqlClient.SqlException ee) { }
            try
            {
                bll.Add_AdminLogs();
            }
            catch (System.Data.SqlClient.SqlException ee) { }
            try
            {
                bll.Add_S_TLoginCount();
            }
            catch (System.Data.SqlClient.SqlException ee) { }

            try
            {
                bll.UpdataVersion("示例软件成绩管理系统V1.05");
            }
            catch (System.Data.SqlClient.SqlException ee) { }
        }
    }
}
