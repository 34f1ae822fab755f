using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Xunit;

using static Tests.Site;

namespace Tests
{
    /// <summary>
    /// The database through the BLL, as the pages call it, against the database built from
    /// DAL/sql/VELDATIX.sql (the SQL Server stand-in when run by the test command).
    /// Test data carries a fresh suffix, so the tests run in any order on one database.
    /// </summary>
    public class DatabaseTests
    {
        static bool Login(string uid, string password, out string name, out string message, out int group)
        {
            var teacher = new Model.Teacher { UID = uid, PWD = Md5(password), LastLoginIP = "127.0.0.1", LastLoginTime = DateTime.Now };
            return new BLL.TeacherBLL().TeacherLogin(teacher, out name, out message, out group);
        }

        [Fact]
        public void TeacherLoginAcceptsTheRightPasswordAndRefusesAWrongOne()
        {
            Assert.True(Login("admin", "admin", out string name, out string message, out int group));
            Assert.Equal("管理员", name);
            Assert.Equal(1, group);

            Assert.False(Login("admin", "wrong" + Unique(), out name, out message, out group));
            Assert.Equal(0, group);
            Assert.False(string.IsNullOrEmpty(message));
        }

        [Fact]
        public void PagedListReturnsTheSecondPageNewestFirst()
        {
            var exams = new BLL.ExameBLL();
            for (int i = 0; i < 4; i++) exams.ExameAdd("分页" + Unique(), "admin", "管理员");
            var common = new BLL.CommonBLL();

            DataTable all = common.GetPageTable(1000, 1, "", "Exame", "ID", "ID desc");
            DataTable page = common.GetPageTable(2, 2, "", "Exame", "ID", "ID desc");

            Assert.Equal(2, page.Rows.Count);
            Assert.Equal((int)all.Rows[2]["ID"], (int)page.Rows[0]["ID"]);
            Assert.Equal((int)all.Rows[3]["ID"], (int)page.Rows[1]["ID"]);
            Assert.Equal(all.Rows[2]["exam_name"], page.Rows[0]["exam_name"]);
            Assert.True(page.Columns.Contains("CountOrLock"));
        }

        [Fact]
        public void CreatingAnExamReturnsItsNewId()
        {
            var exams = new BLL.ExameBLL();
            string first = "考试" + Unique(), second = "考试" + Unique();
            int id1 = exams.ExameAdd(first, "admin", "管理员");
            int id2 = exams.ExameAdd(second, "admin", "管理员");

            Assert.True(id1 > 0);
            Assert.True(id2 > id1);
            Assert.Equal(first, exams.ExameGetName(id1));
            Assert.Equal(second, exams.ExameGetName(id2));
        }

        [Fact]
        public void ChineseTextIsStoredUnchanged()
        {
            var subjects = new BLL.SubjectBLL();
            string name = "语文数学" + Unique();
            Assert.Equal(1, subjects.SubjectAdd(name));

            int id = subjects.SubjectGetID(name);
            Assert.True(id > 0);
            Assert.Equal(name, subjects.SubjectGetName(id));
        }

        [Fact]
        public void ClassStudentsAreListedByAClassNumberThatIsNotANumber()
        {
            var students = new BLL.StudentClassBLL();
            string cls = "c" + Unique(), num = "7" + new Random().Next(10000000, 99999999);
            students.ADD_Student(cls, "学生" + num, num);
            using (SqlDataReader dr = students.GetClassStudentByClassNUM(cls))
            {
                Assert.True(dr.Read());
                Assert.Equal(num, dr["StudentNUM"].ToString());
            }
        }

        [Fact]
        public void DistinctRandomNumbersCanFillTheWholeRange()
        {
            var common = new BLL.CommonBLL();
            int[] nums = null;
            var thread = new System.Threading.Thread(() => nums = common.getNum(5, 1, 5)) { IsBackground = true };
            thread.Start();
            Assert.True(thread.Join(10000));
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, nums.OrderBy(n => n));
            Assert.Throws<ArgumentOutOfRangeException>(() => common.getNum(6, 1, 5));
        }

        [Fact]
        public void UpdataStepsFailOnAnExistingDatabase()
        {
            var updata = new BLL.UpdataBLL();
            Assert.Throws<SqlException>(() => updata.Add_Subject_teacher_KeShi());
            Assert.Throws<SqlException>(() => updata.Add_Student_MyState());
            Assert.Throws<SqlException>(() => updata.Add_Student_Attribute());
            Assert.Throws<SqlException>(() => updata.Add_version());
            Assert.Throws<SqlException>(() => updata.Add_AdminLogs());
            Assert.Throws<SqlException>(() => updata.Add_S_TLoginCount());
            updata.UpdataVersion("示例软件成绩管理系统V1.05");
        }
    }
}
