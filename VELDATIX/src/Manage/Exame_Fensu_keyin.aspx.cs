/*
 * Enters scores for one subject of one exam across a range of student numbers, and requires the
 * "b_c" code. On first load, LoadData takes exame_id from the query, keeps it in the Exameidtemp
 * label and binds the subject list RpPowerUser. Button1_Click checks the range and the posted
 * subject choice HSelectID, stores the subject in Subject_idLabel and rebinds the subjects so
 * SubjectFont and Subjectcheckedradio can mark it. It then binds the students in range to
 * Repeater2. Button1_Click1 pairs the posted comma-joined scores and student numbers by position
 * and saves each score, using the exam and subject held in the labels.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using BLL;


namespace VELDATIX.Manage
{
    public partial class Exame_Fensu_keyin : System.Web.UI.Page
    {
        ExameBLL bll = new ExameBLL();
        /// <summary>
        /// Holds the query exam id. It is 0 unless LoadData ran and found exame_id during the
        /// current request; the save handler does not call LoadData.
        /// </summary>
        public int htm_exame_id = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            //检测用户权限
            Common.CheckMes.CheckState("User_ID", "../UserLogin.aspx", "用户登录信息丢失，请重新登录...");//检查用户登录状态
            string strPower = Common.EncryptString.DeMyEnncrypt(Common.GetMes.GetCookies("T_PowerMes"), 6);//得到系统菜单权限集
            if (strPower.IndexOf("b_c") < 0)
            { Common.MessageBox.ShowEnd(this.Page, "你没有权限...", "Body.aspx"); return; }

            if (!IsPostBack)
            {
                LoadData();
            }
        }


        private void LoadData()
        {
            if (!string.IsNullOrEmpty(Common.GetMes.GetRequestQuery(Request, "exame_id")))
            {
                int exame_id = Convert.ToInt32(Common.GetMes.GetRequestQuery(Request, "exame_id"));
                htm_exame_id=exame_id;
                 // The later handlers parse this label for the exam id; they never read the query
                 // string again.
                 Exameidtemp.Text = exame_id.ToString();
                 RpPowerUser.DataSource = bll.ExameSubjectByEID(exame_id);
                 RpPowerUser.DataBind();
            }
        }

        /// <summary>
        /// 返回考试名称
        /// </summary>
        /// <param name="exame_id"></param>
        /// <returns></returns>
        public string getExameName(int exame_id)
        { return bll.ExameGetName(exame_id); }

        /// <summary>
        /// 鼠标经过显示效果 
        /// </summary>
        /// <param name="Subject_id"></param>
        /// <param name="SubjectName"></param>
        /// <returns></returns>
        public string SubjectFont(int Subject_id, string SubjectName)
        {
            string str = "";
            // When this subject matches the stored subject id, it is shown red and bold. As a side
            // effect its name is also copied into SubjectLabel, so that label changes only while
            // RpPowerUser is being bound.
            if (Subject_idLabel.Text == Subject_id.ToString())
            {
                str = "<font color=#FF0000><b>"; //通过拼连字符产生的HTML进行传值
                str += SubjectName;
                str += "</b></font>";
                SubjectLabel.Text = SubjectName;

            }
            else
            {
                str = SubjectName;
            }
            return str;
        }

        /// <summary>
        /// 判断当前科目是否选中
        /// </summary>
        /// <param name="Subject_id"></param>
        /// <returns></returns>
        public string Subjectcheckedradio(int Subject_id, string SubjectName)
        {
            string str = "";
            if (Subject_idLabel.Text == Subject_id.ToString())
            {
                // Both branches write a checkbox named CheckMes that calls chooseOne. Only the
                // stored subject is rendered checked.
                str = "<input type='checkbox' value='" + Subject_id.ToString() + "' checked=checked name='CheckMes' onClick='chooseOne(this);'/>";
            }
            else
            {
                str = "<input type='checkbox' value='" + Subject_id.ToString() + "'  name='CheckMes'onClick='chooseOne(this);' />";
            }
            return str;
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            if ((TextBox1.Text == "") || (TextBox2.Text == ""))
            {Response.Write("<script>alert('请输入考号的范围！')</script>"); return;}

            // Both values must be integers, the start must be 0 or more, and the start must not
            // exceed the end. For example, 5 to 3 is rejected and 0 to 0 is accepted. Because of
            // short-circuiting, the Convert calls run only after both IsInt checks pass.
            if (!Common.CheckMes.IsInt(TextBox1.Text) || !Common.CheckMes.IsInt(TextBox2.Text) || (0 > Convert.ToInt32(TextBox1.Text)) || ((Convert.ToInt32(TextBox1.Text)) > Convert.ToInt32(TextBox2.Text)))
            { Response.Write("<script>alert('你输入的考号范围不正确！')</script>"); return; }

            if (HSelectID.Value == "")
            { Response.Write("<script>alert('请选择科目！')</script>"); return; }

            // The subject is set before LoadData rebinds RpPowerUser, so the helper methods mark
            // the newly chosen subject.
            Subject_idLabel.Text = HSelectID.Value;
            LoadData();

            Repeater2.DataSource = bll.ExameStudentByENUM(Convert.ToInt32(Exameidtemp.Text), Convert.ToInt32(TextBox1.Text), Convert.ToInt32(TextBox2.Text));
            Repeater2.DataBind();
            // The save button appears only after a student range has been loaded.
            Fensukeyin.Visible = true; 

        }

        public string GetClassNameByEIDClassNUM(int exam_id, string ClassNUM)
        {
            return bll.GetClassNameByEIDClassNUM(exam_id, ClassNUM);
        }

        public string GetFensuTextBox(int exam_id, string StudentNUM, int Subject_id)
        {
            string strstr = "";
            // -1 stands for "no score yet" and is shown as an empty box. Each row writes a "fen"
            // text box followed by a hidden StudentNUM with the same student number.
            string str =bll.GetFensuByEIDStNUMSid(exam_id, StudentNUM, Subject_id).ToString();

            if (str == "-1") { str = ""; }
            strstr = "<input value='" + str + "' type='text' name='fen' size='6' ><input name='StudentNUM' type='hidden' value='" + StudentNUM + "' size='1'>";

            return strstr;
        }
        protected void Button1_Click1(object sender, EventArgs e)
        {
            // The posted fields fens and StudentNUMs hold comma-joined values. Position i in one
            // list belongs to position i in the other.
            string[] temp_str = fens.Value.Trim().Split(',');

            string[] temp_StudentNUMs = StudentNUMs.Value.Trim().Split(',');

            // A comma inside a score adds an extra element. For example, scores "85,9,0" against
            // two students give 3 scores and 2 numbers, so the whole save is refused.
            if (temp_str.Length != temp_StudentNUMs.Length)//分数中有逗号时分不清是谁的分数
            { Response.Write("<script>alert('分数中不能有逗号！')</script>"); return; }

            int bad = 0;
            for (int i = 0; i < temp_str.Length; i++)
            {
                // An empty box becomes -1, so clearing a score stores the same -1 that
                // GetFensuTextBox shows as blank.
                if (temp_str[i] == "") { temp_str[i] = "-1"; }

                double fen;
                // A value that cannot be parsed is counted and skipped, and the remaining scores
                // are still saved.
                if (!double.TryParse(temp_str[i], out fen)) { bad++; continue; }//分数不正确的不更新

                // The subject comes from Subject_idLabel, which Button1_Click set when the range
                // was loaded.
                bll.SetFensuByEIDStNUMSid(Convert.ToInt32(Exameidtemp.Text), temp_StudentNUMs[i], Convert.ToInt32(Subject_idLabel.Text), fen);
            }

            // The range is rebound from TextBox1 and TextBox2 as they stand now; they are not
            // validated again here.
            Repeater2.DataSource = bll.ExameStudentByENUM(Convert.ToInt32(Exameidtemp.Text), Convert.ToInt32(TextBox1.Text), Convert.ToInt32(TextBox2.Text));
            Repeater2.DataBind();
            // For example, with 2 bad entries the alert adds that 2 scores were not updated. With
            // none, it shows only the success text.
            Response.Write("<script>alert('更新成功！" + (bad > 0 ? bad + "个分数输入不正确，没有更新！" : "") + "')</script>");
        }
    }
}
