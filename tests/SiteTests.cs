/*
 * Drives the site over HTTP through Site and checks each outcome twice: in the returned HTML and
 * cookies, and through BLL calls and SQL run from the test process. Teachers and students are
 * created per test with random numbers or suffixes, so runs never depend on each other's data.
 * Each test starts its own Site, so cookies, and with them logins, are never shared between tests
 * unless a Site object is reused within one test.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

using static Tests.Site;

namespace Tests
{
    /// <summary>
    /// Login, logout, frames and menus, password, admin logs and the upgrade page, driven over HTTP
    /// through the site started by test.sh. Teachers and students carry a fresh suffix.
    /// </summary>
    public class SiteTests
    {

        // A teacher of the given role (2 = the spare role with only b_c).
        static string NewTeacher(string pwd, int group = 2)
        {
            // The uid is "t" plus eight hex characters, for example "t3f9a0c12".
            string uid = "t" + Unique();
            // The password is stored as its Md5 hash, while the tests log in with the plain text,
            // so a login succeeds only if the site hashes the same way.
            new BLL.TeacherBLL().TeacherAdd(new Model.Teacher { UID = uid, TeacherName = "教师" + uid, PWD = Md5(pwd), TeacherGroupID = group });
            return uid;
        }

        [Fact]
        public void AdministratorLogsInToTheFramesWithHisMenuAndVersion()
        {
            var site = new Site();
            string html = site.Login("admin", "admin");
            Assert.Contains("name=\"main\" src=\"Body.aspx\"", html);
            Assert.Equal("admin", site.Cookie("User_ID"));
            Assert.Equal("管理员", site.Cookie("User_Name"));
            // The power cookie is only readable after DeMyEnncrypt, and the administrator's codes
            // must include a_d.
            Assert.Contains("a_d", Common.EncryptString.DeMyEnncrypt(site.Cookie("T_PowerMes"), 6));

            string menu = site.Get("Manage/Menu.aspx");
            foreach (string link in new[] { "exame_Add.aspx", "TeacherInfo.aspx", "UpdatePass.aspx", "AdminLogs.aspx" })
                Assert.Contains(link, menu);
            Assert.Contains("版本", site.Get("Manage/top.aspx"));
        }

        [Fact]
        public void WrongPasswordShowsTheProcedureMessage()
        {
            // The expected alert text comes from TeacherLogin itself, called with the same wrong
            // hash, so the message is not hard-coded here; the name and group outputs go unused.
            var teacher = new Model.Teacher { UID = "admin", PWD = Md5("wrong"), LastLoginIP = "127.0.0.1", LastLoginTime = DateTime.Now };
            new BLL.TeacherBLL().TeacherLogin(teacher, out string name, out string message, out int group);

            var site = new Site();
            string html = site.Login("admin", "wrong");
            Assert.Contains("alert(\"" + message + "\")", html);
            Assert.Null(site.Cookie("User_ID"));
        }

        [Fact]
        public void StudentLogsInToHisHistoryPage()
        {
            // "9" plus eight digits gives a nine-digit number such as 912345678, whose first five
            // digits are passed as the first argument of ADD_Student.
            string num = "9" + new Random().Next(10000000, 99999999);
            var students = new BLL.StudentClassBLL();
            students.ADD_Student(num.Substring(0, 5), "学生" + num, num);
            // The new row's ID is found by its number, so that the password can then be set by ID.
            int id = Convert.ToInt32(students.GetStudentTable(10, 1, "StudentNUM='" + num + "'", "ID").Rows[0]["ID"]);
            students.StudentPWDEditByID(id, "1234");

            var site = new Site();
            string html = site.Login(num, "1234");
            Assert.Contains("Student_Fensu_All.aspx?StudentNUM=" + num, html);
            Assert.Equal(num, site.Cookie("User_ID"));
        }

        [Fact]
        public void RoleWithoutTheCodeIsRefusedItsPage()
        {
            string uid = NewTeacher("p1");
            var site = new Site();
            site.Login(uid, "p1");
            Assert.DoesNotContain("TeacherInfo.aspx", site.Get("Manage/Menu.aspx"));
            string html = site.Get("Manage/TeacherInfo.aspx");
            Assert.Contains("你没有权限", html);
            // The refusal page must not show the teacher list, which would include this new
            // teacher.
            Assert.DoesNotContain(uid, html);

            // Posting the form anyway runs none of the page's handlers.
            string subject = "学科" + uid;
            // The form is fetched first so the postback carries the page's hidden fields.
            site.Get("Manage/SubjectEdit.aspx");
            site.PostBack(Fields("SubjectName", subject, "BtnSavePowerInfo", "保存"));
            // Getting 0 for the subject's name shows the save handler did not run.
            Assert.Equal(0, new BLL.SubjectBLL().SubjectGetID(subject));
        }

        [Fact]
        public void LogoutRemovesTheCookies()
        {
            var site = new Site();
            site.Login("admin", "admin");
            site.Get("Manage/top.aspx");
            // No fields and LBQuit as event target post the logout link of the top frame.
            string html = site.PostBack(Fields(), "LBQuit");
            Assert.Contains("../UserLogin.aspx", html);
            foreach (string c in new[] { "User_ID", "User_Name", "GroupName", "T_PowerMes" })
                Assert.Null(site.Cookie(c));
            Assert.Contains("用户登录信息丢失", site.Get("Manage/UserCenter.aspx"));
        }

        [Fact]
        public void PasswordChangeLetsTheNewPasswordIn()
        {
            string uid = NewTeacher("old1");
            var site = new Site();
            site.Login(uid, "old1");
            site.Get("Manage/UpdatePass.aspx");
            // A wrong old password is tried first; the second post goes to whatever page the first
            // response came from.
            string html = site.PostBack(Fields("txtOldPass", "old2", "txtPassWord", "new2", "txtCheckPass", "new2", "BtnUpdateUserPass", "修改"));
            Assert.Contains("密码修改失败", html);
            html = site.PostBack(Fields("txtOldPass", "old1", "txtPassWord", "new2", "txtCheckPass", "new2", "BtnUpdateUserPass", "修改"));
            Assert.Contains("密码修改成功", html);

            Assert.Contains("name=\"main\"", new Site().Login(uid, "new2"));
            // The old password must now fail, so the frames page must be absent.
            Assert.DoesNotContain("name=\"main\"", new Site().Login(uid, "old1"));
        }

        [Fact]
        public void AdminLogListsLoginsAndDeletesOneAndASelection()
        {
            string uid = NewTeacher("p1");
            // Three separate logins should leave exactly three successful-login rows.
            for (int i = 0; i < 3; i++) new Site().Login(uid, "p1");

            var admin = new Site();
            admin.Login("admin", "admin");
            string html = admin.Get("Manage/AdminLogs.aspx");
            // Group 1 is the row's checkbox value, the log ID, and group 2 the target of the first
            // postback link after it in that row.
            var rows = Regex.Matches(html, "value=\"(\\d+)\" /></td><td>" + uid + "</td><td>登录成功！</td>.*?__doPostBack\\(&#39;([^&]+)&#39;", RegexOptions.Singleline)
                .Cast<Match>().ToList();
            Assert.Equal(3, rows.Count);

            // Deleting by that target removes only the first row; the second must still be listed.
            html = admin.PostBack(Fields(), rows[0].Groups[2].Value);
            Assert.DoesNotContain("value=\"" + rows[0].Groups[1].Value + "\"", html);
            Assert.Contains("value=\"" + rows[1].Groups[1].Value + "\"", html);

            // HSelectID takes the IDs joined by commas, for example "41,42".
            html = admin.PostBack(Fields("HSelectID", rows[1].Groups[1].Value + "," + rows[2].Groups[1].Value, "BtnAllDel", "删除所选"));
            Assert.DoesNotContain("<td>" + uid + "</td>", html);

            // Without a login the page reports lost login data, and a teacher of role 2 sees no
            // log rows.
            Assert.Contains("用户登录信息丢失", new Site().Get("Manage/AdminLogs.aspx"));
            var teacher = new Site();
            teacher.Login(uid, "p1");
            Assert.DoesNotContain("<td>" + uid + "</td>", teacher.Get("Manage/AdminLogs.aspx"));
        }

        [Fact]
        public void UpdataLeavesTheVersionNameSet()
        {
            var version = new BLL.VersionBLL();
            // A known old name is set so the test can tell whether Updata.aspx rewrote it: an
            // anonymous visit must leave it, an administrator's visit must set the current one.
            version.SQL("update Version set Version_Name='旧版本'");
            new Site().Get("Updata.aspx");
            Assert.Equal("旧版本", Scalar("select Version_Name from Version"));
            Admin().Get("Updata.aspx");
            // The reader from GetVersion is disposed by the using block after its first row is
            // checked.
            using (var dr = version.GetVersion())
            {
                Assert.True(dr.Read());
                Assert.Equal("示例软件成绩管理系统V1.05", dr["Version_Name"].ToString());
            }
        }
    }
}
