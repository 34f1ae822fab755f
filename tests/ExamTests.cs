using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Net;
using System.Threading;
using Xunit;

using static Tests.Site;

namespace Tests
{
    /// <summary>
    /// The exam pages over HTTP (exame_Add, exame_manage, Exame_Edit, ExameClassStudentAdd, ExameClassAdd,
    /// ExameSubjectAdd) as the browser drives them; the database is checked through the BLL and plain counts.
    /// Classes, students and subjects carry a fresh number, so the tests run in any order on one database.
    /// </summary>
    public class ExamTests
    {

        class School { public string[] Classes; public string[][] Students; public string[] SubjectNames; public int[] Subjects; }

        // Two classes of three students and two subjects.
        static School NewSchool()
        {
            string u = (Math.Abs(Guid.NewGuid().GetHashCode()) % 900000 + 100000).ToString();
            var s = new School { Classes = new[] { "8" + u + "1", "8" + u + "2" }, SubjectNames = new[] { "语文" + u, "数学" + u } };
            var classes = new BLL.StudentClassBLL();
            s.Students = s.Classes.Select(c =>
            {
                classes.ClassAdd(c, "班" + c, "");
                var nums = new[] { c + "1", c + "2", c + "3" };
                foreach (string n in nums) classes.ADD_Student(c, "学生" + n, n);
                return nums;
            }).ToArray();
            var subjects = new BLL.SubjectBLL();
            s.Subjects = s.SubjectNames.Select(n => { subjects.SubjectAdd(n); return subjects.SubjectGetID(n); }).ToArray();
            return s;
        }

        // exame_Add as the browser does it: both list boxes send several values, and Button1's onclick
        // posts back with the argument "Click"; then the progress page is polled until the thread ends.
        static int CreateExam(Site site, School s, string name, bool onlyInSchool = false)
        {
            site.Get("Manage/exame_Add.aspx");
            var form = Fields("TextBox1", name).ToList();
            if (onlyInSchool) form.Add(new KeyValuePair<string, string>("CheckBox1", "on"));
            form.AddRange(s.Classes.Select(c => new KeyValuePair<string, string>("ListBox1", c)));
            form.AddRange(s.Subjects.Select(id => new KeyValuePair<string, string>("ListBox2", id.ToString())));
            Assert.Contains("../CommonWeb/Progress.aspx", site.PostBack(form, "Button1", "Click"));
            for (int i = 0; i < 120 && !site.Get("CommonWeb/Progress.aspx").Contains("returnValue='true'"); i++) Thread.Sleep(250);
            return Convert.ToInt32(new BLL.CommonBLL().GetPageTable(1, 1, "exam_name='" + name + "'", "Exame", "ID", "ID").Rows[0]["ID"]);
        }

        static readonly string[] ExamTables = { "ExameClass", "ExameSubject", "ExameSubjectTeacher", "ExameStudent", "ExameFensu", "ExameCount" };

        static int ExamRows(int id) =>
            Count("select count(0) from Exame where id=@p0", id) + ExamTables.Sum(t => Count("select count(0) from " + t + " where exam_id=@p0", id));

        static string InClass(string[] students) => "StudentNUM in ('" + string.Join("','", students) + "')";

        [Fact]
        public void CreatingAnExamGivesEveryStudentAMinusOneScoreForEachSubject()
        {
            var s = NewSchool();
            var site = Admin();
            site.Get("Manage/exame_Add.aspx");
            Assert.Contains("alert('请输入标题！')", site.PostBack(Fields("TextBox1", "", "ListBox1", s.Classes[0]), "Button1", "Click"));

            int id = CreateExam(site, s, "考试" + Unique());
            var bll = new BLL.ExameBLL();
            Assert.Equal(6, bll.GetExameStudentCount(id));
            Assert.Equal(2, bll.GetExameClassCount(id));
            Assert.Equal(s.SubjectNames, bll.ExameSubjectDTByEID(id).Rows.Cast<DataRow>().Select(r => r["SubjectName"].ToString()).ToArray());
            Assert.Equal(12, Count("select count(0) from ExameFensu where exam_id=@p0", id));
            foreach (string n in s.Students.SelectMany(x => x))
                foreach (int sub in s.Subjects)
                    Assert.Equal(-1.0, bll.GetFensuByEIDStNUMSid(id, n, sub));

            // 只加在校学生: a student who has left (attribute 1) is not taken.
            var classes = new BLL.StudentClassBLL();
            classes.StudentAttributeEditByIDNUM(Convert.ToInt32(classes.GetStudentTable(10, 1, "StudentNUM='" + s.Students[0][0] + "'", "ID").Rows[0]["ID"]), 1);
            int id2 = CreateExam(site, s, "考试" + Unique(), true);
            Assert.Equal(5, bll.GetExameStudentCount(id2));
            Assert.Equal(2, bll.GetExameStudentCount(id2, s.Classes[0]));
            Assert.Equal(10, Count("select count(0) from ExameFensu where exam_id=@p0", id2));
        }

        [Fact]
        public void ExamListLinksTheExamPagesAndDeletesOneOrTheTickedExamsLeavingNoRows()
        {
            var s = NewSchool();
            var site = Admin();
            int[] ids = Enumerable.Range(0, 3).Select(i => CreateExam(site, s, "考试" + Unique())).ToArray();

            string html = site.Get("Manage/exame_manage.aspx");
            foreach (string link in new[] { "Exame_Edit.aspx?id=", "ExameClassStudentAdd.aspx?exam_id=", "Exame_Fensu_keyin.aspx?exame_id=",
                "Exame_fensu_import.aspx?exame_id=", "Exame_Fensu_Show.aspx?exame_id=" })
                Assert.Contains(link + ids[0] + "'", html);
            Assert.True(ExamRows(ids[0]) > 0);
            site.PostBack(Fields(), Target(html, "value='" + ids[0] + "'", "删除"));
            Assert.Contains("alert('删除成功')", site.Html);
            Assert.Equal(0, ExamRows(ids[0]));
            Assert.True(ExamRows(ids[1]) > 0);

            // Nothing ticked: nothing is deleted.
            site.PostBack(Fields("HSelectID", "", "BtnAllDel", "删除选中"));
            Assert.True(ExamRows(ids[1]) > 0 && ExamRows(ids[2]) > 0);
            site.PostBack(Fields("HSelectID", ids[1] + "," + ids[2], "BtnAllDel", "删除选中"));
            Assert.Equal(0, ExamRows(ids[1]) + ExamRows(ids[2]));
        }

        [Fact]
        public void RandomExamNumbersAreOneToNWithoutRepeats()
        {
            var site = Admin();
            int id = CreateExam(site, NewSchool(), "考试" + Unique());
            site.Get("Manage/Exame_Edit.aspx?id=" + id);
            site.PostBack(Fields(), "Button1", "Click");

            var numbers = new List<int>();
            using (SqlDataReader r = new BLL.ExameBLL().ExameClassStudentByEID(id, ""))
                while (r.Read()) numbers.Add((int)r["ExameNUM"]);
            Assert.Equal(Enumerable.Range(1, 6), numbers.OrderBy(n => n));
            Assert.Contains("<tr><td>6</td>", site.Html);
        }

        [Fact]
        public void FullMarksAreSavedForTheChosenSubject()
        {
            var site = Admin();
            int id = CreateExam(site, NewSchool(), "考试" + Unique());
            site.Get("Manage/Exame_Edit.aspx?id=" + id);
            site.PostBack(Fields("RpPowerUser$ctl00$TextBox1", "120", "RpPowerUser$ctl00$TextBox1Save.x", "5", "RpPowerUser$ctl00$TextBox1Save.y", "5"));

            Assert.Contains("alert('修改成功')", site.Html);
            var rows = new BLL.ExameBLL().ExameSubjectDTByEID(id).Rows;
            Assert.Equal(120, Convert.ToInt32(rows[0]["fen100"]));
            Assert.Equal(100, Convert.ToInt32(rows[1]["fen100"]));

            // Another subject's box left blank doesn't stop the save; letters in the saved box are refused.
            site.PostBack(Fields("RpPowerUser$ctl00$TextBox1", "110", "RpPowerUser$ctl01$TextBox1", "", "RpPowerUser$ctl00$TextBox1Save.x", "5", "RpPowerUser$ctl00$TextBox1Save.y", "5"));
            Assert.Contains("alert('修改成功')", site.Html);
            site.PostBack(Fields("RpPowerUser$ctl00$TextBox1", "abc", "RpPowerUser$ctl00$TextBox1Save.x", "5", "RpPowerUser$ctl00$TextBox1Save.y", "5"));
            Assert.Contains("alert('满分输入不正确！')", site.Html);
            Assert.Equal(110, Convert.ToInt32(new BLL.ExameBLL().ExameSubjectDTByEID(id).Rows[0]["fen100"]));
        }

        [Fact]
        public void RemovingAClassFromAnExamRemovesItsStudentsAndScores()
        {
            var s = NewSchool();
            var site = Admin();
            int id = CreateExam(site, s, "考试" + Unique());
            string html = site.Get("Manage/Exame_Edit.aspx?id=" + id);
            site.PostBack(Fields(), Target(html, "ClassNUM=" + s.Classes[0] + "'", "删除"));

            Assert.Contains("alert('整个班级删除成功')", site.Html);
            Assert.Equal(1, new BLL.ExameBLL().GetExameClassCount(id));
            Assert.Equal(0, Count("select count(0) from ExameStudent where exam_id=@p0 and " + InClass(s.Students[0]), id));
            Assert.Equal(0, Count("select count(0) from ExameFensu where exam_id=@p0 and " + InClass(s.Students[0]), id));
            Assert.Equal(3, Count("select count(0) from ExameStudent where exam_id=@p0 and " + InClass(s.Students[1]), id));
            Assert.Equal(6, Count("select count(0) from ExameFensu where exam_id=@p0 and " + InClass(s.Students[1]), id));

            // One student of the other class: the class's count follows.
            site.PostBack(Fields(), Target(site.Html, "<td>" + s.Students[1][0] + "</td>", "删除"));
            Assert.Equal(0, Count("select count(0) from ExameStudent where exam_id=@p0 and StudentNUM='" + s.Students[1][0] + "'", id));
            Assert.Contains("<td>2人</td>", site.Html);
        }

        // The exports redirect to the file with a raw UTF-8 Location, which browsers follow and HttpClient
        // misreads, so the file is fetched from filetemp/ by its name.
        static string[] Download(string file) =>
            System.Text.Encoding.UTF8.GetString(new WebClient().DownloadData(Site.Url + "filetemp/" + file))
                .Replace("\r", "").Split('\n').Where(l => l != "").ToArray();

        [Fact]
        public void ExportedFilesHoldTheExamStudents()
        {
            var s = NewSchool();
            var site = Admin();
            int id = CreateExam(site, s, "考试" + Unique());
            site.Get("Manage/Exame_Edit.aspx?id=" + id);
            site.PostBack(Fields("Button3", "导出考生信息"));
            string[] lines = Download("考生信息" + id + ".xls");
            Assert.Equal("学号\t考号\t姓名\t所在班级", lines[0]);
            Assert.Equal(7, lines.Length);
            for (int c = 0; c < 2; c++)
                foreach (string n in s.Students[c])
                    Assert.Contains(n + "\t0\t学生" + n + "\t班" + s.Classes[c], lines);

            site.Get("Manage/Exame_Edit.aspx?id=" + id);
            site.PostBack(Fields(), "LinkButton1");
            lines = Download("学生考号导入模板" + id + ".xls");
            Assert.Equal("学号\t考号\t姓名", lines[0]);
            Assert.Contains(s.Students[1][2] + "\t0\t学生" + s.Students[1][2], lines);
            Assert.Equal(7, lines.Length);
        }

        [Fact]
        public void MembershipPageRemovesAndAddsAStudentKeepingTheClassCount()
        {
            var s = NewSchool();
            var site = Admin();
            int id = CreateExam(site, s, "考试" + Unique());
            string c = s.Classes[0], n = s.Students[0][1];
            var bll = new BLL.ExameBLL();
            string html = site.Get("Manage/ExameClassStudentAdd.aspx?exam_id=" + id + "&ClassNUM=" + c);
            Assert.Contains("ExameClassStudentAdd.aspx?exam_id=" + id + "&ClassNUM=" + s.Classes[1] + "'", html);

            site.PostBack(Fields(), Target(html, "<td>" + n + "</td>", "删除"));
            Assert.Equal(0, Count("select count(0) from ExameStudent where exam_id=@p0 and StudentNUM='" + n + "'", id));
            Assert.Equal(0, Count("select count(0) from ExameFensu where exam_id=@p0 and StudentNUM='" + n + "'", id));
            Assert.Equal(2, Count("select Student_Sum from ExameClass where exam_id=@p0 and ClassNUM='" + c + "'", id));

            site.PostBack(Fields(), Target(site.Html, "<td>" + n + "</td>", "添加"));
            Assert.Equal(3, bll.GetExameStudentCount(id, c));
            Assert.Equal(3, Count("select Student_Sum from ExameClass where exam_id=@p0 and ClassNUM='" + c + "'", id));

            // He comes back with a score row per subject: a score entered for him is stored, the other stays -1.
            bll.SetExameStudentExameNUMbySTNUM(id, n, 99);
            site.Get("Manage/Exame_Fensu_keyin.aspx?exame_id=" + id);
            site.PostBack(Fields("HSelectID", s.Subjects[0].ToString(), "TextBox1", "99", "TextBox2", "99", "BtnAllAction1", "列出学生"));
            site.PostBack(Fields("fens", "93", "StudentNUMs", n, "Fensukeyin", "保存成绩"));
            Assert.Equal(93, bll.GetFensuByEIDStNUMSid(id, n, s.Subjects[0]));
            Assert.Equal(-1, bll.GetFensuByEIDStNUMSid(id, n, s.Subjects[1]));
        }

        [Fact]
        public void ClassAndSubjectPagesShowTheExamName()
        {
            string name = "考试" + Unique();
            int id = new BLL.ExameBLL().ExameAdd(name, "admin", "管理员");
            var site = Admin();
            Assert.Contains(name, site.Get("Manage/ExameClassAdd.aspx?id=" + id));
            Assert.Contains(name, site.Get("Manage/ExameSubjectAdd.aspx?id=" + id));
        }

        [Fact]
        public void FreeVersionRefusesTheThirtyFirstExam()
        {
            var exams = new BLL.ExameBLL();
            while (exams.GetExameCount() < 30) exams.ExameAdd("考试" + Unique(), "admin", "管理员");
            Assert.Contains("免费版本只能添加30个考试", Admin().Get("Manage/exame_Add.aspx"));
        }
    }
}
