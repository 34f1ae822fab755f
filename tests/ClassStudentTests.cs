/*
 * Drives the Manage pages for subjects, roles, teachers, class-subject teachers, classes and
 * students over HTTP through the shared Site helper, posting the same form fields the pages' own
 * postbacks send. After each step it checks the stored result with BLL calls and parameterised
 * Scalar and Count queries, not only with the returned HTML. The database is shared and already
 * holds other tests' rows, so names carry a fresh Unique or Digits suffix and list checks page
 * forward with PageTo instead of expecting a row on the first page. Most steps Get a page before
 * posting back to it.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

using static Tests.Site;

namespace Tests
{
    /// <summary>
    /// Teachers, roles, subjects, class-subject teachers, classes and students: the Manage pages over HTTP as the
    /// browser drives them (postbacks with the ticked ids in HSelectID), the database checked through the BLL and
    /// plain queries. Every test makes its own uniquely named rows.
    /// </summary>
    public class ClassStudentTests
    {
        /// <summary>
        /// A 7-digit string from 1000000 to 9999999: the absolute hash is taken modulo 9000000 and
        /// 1000000 is added, e.g. a hash of -12345678 gives 3345678 + 1000000 = 4345678. Only
        /// digits are used because class numbers must be numeric.
        /// </summary>
        static string Digits() => (Math.Abs(Guid.NewGuid().GetHashCode()) % 9000000 + 1000000).ToString();

        /// <summary>
        /// The tests read 0 as no such student, which is how they check a deletion went through for
        /// good.
        /// </summary>
        static int StudentId(string num) => new BLL.StudentClassBLL().CheckStudentNUM(num);
        /// <summary>
        /// Convert.ToString lets the class number be compared as a string, such as "0" for the
        /// class that deleted students are moved to.
        /// </summary>
        static string StudentClass(string num) => Convert.ToString(Scalar("select ClassNUM from Student where StudentNUM=@p0", num));

        /// <summary>
        /// The password is stored as Md5("123"), the one a later login in this file uses, and the
        /// new teacher's id is looked up again by UID. The display name is "师" plus the UID, which
        /// list assertions search for.
        /// </summary>
        static int AddTeacher(string uid, int group, int subject = 0)
        {
            new BLL.TeacherBLL().TeacherAdd(new Model.Teacher { UID = uid, TeacherName = "师" + uid, PWD = Md5("123"), TeacherGroupID = group, SubjectID = subject });
            return new BLL.TeacherBLL().CheckTeacherUID(uid);
        }

        /// <summary>
        /// The id is found by name, so callers give each subject a suffixed name to keep the lookup
        /// unique.
        /// </summary>
        static int AddSubject(string name)
        {
            new BLL.SubjectBLL().SubjectAdd(name);
            return new BLL.SubjectBLL().SubjectGetID(name);
        }

        // Pages the list on (AspNetPager1) until it shows `text`: other tests' rows may come first.
        static void PageTo(Site site, string text)
        {
            // Starts at page 2 because the HTML already held is the first page; it fails once page
            // 99 has been tried without a match.
            for (int page = 2; !site.Html.Contains(text); page++)
            {
                Assert.True(page < 100, "not listed: " + text);
                // An empty form posted with the pager as event target and the page number as
                // argument.
                site.PostBack(Fields(), "AspNetPager1", page.ToString());
            }
        }

        [Fact]
        public void SubjectsAreAddedRenamedListedAndDeleted()
        {
            string u = Unique();
            var site = Admin();
            site.Get("Manage/SubjectEdit.aspx");
            // An empty subject name is refused with an alert and nothing is saved.
            Assert.Contains("alert('学科名称不能为空！')", site.PostBack(Fields("SubjectName", "", "BtnSavePowerInfo", "保存")));
            foreach (string n in new[] { "语文" + u, "数学" + u })
            {
                site.Get("Manage/SubjectEdit.aspx");
                Assert.Contains("信息保存成功", site.PostBack(Fields("SubjectName", n, "BtnSavePowerInfo", "保存")));
            }
            int id = new BLL.SubjectBLL().SubjectGetID("数学" + u);
            // Opening the edit page with PID fills the text box with the stored name, and saving
            // it renames that same row.
            site.Get("Manage/SubjectEdit.aspx?PID=" + id);
            Assert.Contains("value=\"数学" + u + "\"", site.Html);
            Assert.Contains("信息修改成功", site.PostBack(Fields("SubjectName", "英语" + u, "BtnSavePowerInfo", "保存")));
            Assert.Equal("英语" + u, new BLL.SubjectBLL().SubjectGetName(id));

            site.Get("Manage/SubjectInfo.aspx");
            Assert.Contains("SubjectEdit.aspx?PID=" + id, site.Html);
            // The delete link of the row showing the new name is posted back; the other subject
            // must survive, proving only the targeted row went.
            Assert.Contains("学科信息成功删除", site.PostBack(Fields(), Target(site.Html, "英语" + u)));
            Assert.Equal(0, new BLL.SubjectBLL().SubjectGetID("英语" + u));
            Assert.NotEqual(0, new BLL.SubjectBLL().SubjectGetID("语文" + u));
        }

        [Fact]
        public void RolesAreAddedAndEditedWithTheirPermissionsAndDeleted()
        {
            string u = Unique();
            var site = Admin();
            site.Get("Manage/TeacherGroupEdit.aspx");
            // Ticked permission boxes arrive as "on"; they are stored as one comma-joined list,
            // here "a_a,b_f".
            Assert.Contains("信息保存成功", site.PostBack(Fields("txtPowerName", "角色" + u, "txtRemark", "备注", "a_a", "on", "b_f", "on", "BtnSavePowerInfo", "保存")));
            // Count is used here to read the single ID value of the new role.
            int id = Count("select ID from TeacherGroup where GroupName=@p0", "角色" + u);
            Assert.Equal("a_a,b_f", Scalar("select T_PowerMes from TeacherGroup where ID=@p0", id));

            site.Get("Manage/TeacherGroupManage.aspx");
            Assert.Contains("TeacherGroupEdit.aspx?PID=" + id, site.Html);
            site.Get("Manage/TeacherGroupEdit.aspx?PID=" + id);
            // The edit page ticks the stored permissions again.
            Assert.Matches("id=\"b_f\"[^>]*checked", site.Html);
            // The new set replaces the old one entirely: b_f, ticked before, is absent from the
            // stored list afterwards.
            Assert.Contains("信息修改成功", site.PostBack(Fields("txtPowerName", "角色改" + u, "txtRemark", "", "a_c", "on", "a_f", "on", "b_a", "on", "BtnSavePowerInfo", "保存")));
            Assert.Equal("a_c,a_f,b_a", Scalar("select T_PowerMes from TeacherGroup where ID=@p0", id));
            Assert.Equal("角色改" + u, new BLL.TeacherBLL().TeacherGroupGetName(id));

            site.Get("Manage/TeacherGroupManage.aspx");
            Assert.Contains("角色信息成功删除", site.PostBack(Fields(), Target(site.Html, "角色改" + u)));
            Assert.Equal(0, Count("select count(0) from TeacherGroup where ID=@p0", id));
        }

        [Fact]
        public void TeacherIsAddedAndEditedKeepingThePasswordAndADuplicateUidIsRefused()
        {
            string u = "t" + Unique();
            int subject = AddSubject("物理" + u);
            var site = Admin();
            site.Get("Manage/TeacherEdit.aspx");
            // A missing real name is refused with the message asking for login name and real name.
            Assert.Contains("请输入教师登录名称和教师真实姓名", site.PostBack(Fields("txtPerson", u, "TeacherName", "", "BtnSaveUserMes", "保存")));
            site.Get("Manage/TeacherEdit.aspx");
            Assert.Contains("信息保存成功", site.PostBack(Fields("txtPerson", u, "TeacherName", "张" + u, "txtPassWord", "123", "txtCheckPass", "123",
                "DDLPower", "6", "SubjectID", subject.ToString(), "DDLState", "0", "BtnSaveUserMes", "保存")));
            site.Get("Manage/TeacherEdit.aspx");
            // A second teacher with the same UID is refused; the count of one row below confirms
            // nothing was added.
            Assert.Contains("该教师登录名称已经存在", site.PostBack(Fields("txtPerson", u, "TeacherName", "重复", "BtnSaveUserMes", "保存")));
            int id = new BLL.TeacherBLL().CheckTeacherUID(u);
            Assert.Equal(1, Count("select count(0) from Teacher where UID=@p0", u));
            // The stored password is the MD5 of what was typed.
            Assert.Equal(Md5("123"), Scalar("select PWD from Teacher where id=@p0", id));

            site.Get("Manage/TeacherEdit.aspx?id=" + id);
            // The edit page shows the password as a mask, never the stored hash.
            Assert.Contains("value=\"******\"", site.Html);
            // Posting the mask back unchanged keeps the stored hash, as checked below, while name,
            // role 2 and state 1 are saved.
            Assert.Contains("信息修改成功", site.PostBack(Fields("TeacherName", "李" + u, "txtPassWord", "******", "txtCheckPass", "******",
                "DDLPower", "2", "SubjectID", subject.ToString(), "DDLState", "1", "BtnSaveUserMes", "保存")));
            Assert.Equal("李" + u, new BLL.TeacherBLL().TeacherGetName(u));
            Assert.Equal(Md5("123"), Scalar("select PWD from Teacher where id=@p0", id));
            Assert.Equal(2, Count("select TeacherGroupID from Teacher where id=@p0", id));
            Assert.Equal(1, Count("select UserState from Teacher where id=@p0", id));
        }

        [Fact]
        public void TeacherListPagesDeletesAndSetsTheSubjectAndRoleOfTickedTeachers()
        {
            string u = "t" + Unique();
            int subject = AddSubject("化学" + u);
            // Eleven teachers of role 2 ensure the list has more than ten rows, so a second page
            // exists.
            int[] ids = Enumerable.Range(0, 11).Select(i => AddTeacher(u + i, 2)).ToArray();
            var site = Admin();
            site.Get("Manage/TeacherInfo.aspx");
            var firstPage = Regex.Matches(site.Html, "name=\"chk\" value='(\\d+)'").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
            // Ten checkboxes on the first page: the page holds ten rows.
            Assert.Equal(10, firstPage.Count);
            site.PostBack(Fields(), "AspNetPager1", "2");
            var secondPage = Regex.Matches(site.Html, "name=\"chk\" value='(\\d+)'").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
            Assert.NotEmpty(secondPage);
            // No id shows on both pages.
            Assert.Empty(firstPage.Intersect(secondPage));

            site.Get("Manage/TeacherInfo.aspx");
            // The subject from ListBox1 is given to the two ticked teachers.
            site.PostBack(Fields("HSelectID", ids[0] + "," + ids[1], "ListBox1", subject.ToString(), "cp1", "x"));
            // Role 6 is given to the second and third teachers; the checks below show that the
            // subject and role changes each touched only their own ticked ids.
            site.PostBack(Fields("HSelectID", ids[1] + "," + ids[2], "ListBox2", "6", "Button2", "x"));
            Assert.Equal(subject, Count("select SubjectID from Teacher where id=@p0", ids[1]));
            Assert.Equal(0, Count("select SubjectID from Teacher where id=@p0", ids[2]));
            Assert.Equal(6, Count("select TeacherGroupID from Teacher where id=@p0", ids[2]));
            Assert.Equal(2, Count("select TeacherGroupID from Teacher where id=@p0", ids[0]));
            // No subject or role chosen, or no file to import: nothing changes and the list comes back.
            site.PostBack(Fields("HSelectID", ids[2].ToString(), "cp1", "x"));
            Assert.Contains("name=\"chk\"", site.PostBack(Fields("HSelectID", ids[2].ToString(), "Button2", "x")));
            Assert.Equal(6, Count("select TeacherGroupID from Teacher where id=@p0", ids[2]));
            Assert.Contains("请选择正确的文件名", site.PostBack(Fields("Button1", "导入")));

            site.Get("Manage/TeacherInfo.aspx");
            // Bulk delete of the fourth and fifth teachers through their ticked ids.
            site.PostBack(Fields("HSelectID", ids[3] + "," + ids[4], "BtnAllDel", "x"));
            site.Get("Manage/TeacherInfo.aspx");
            // The trailing "<" matches the end of the name cell, so u+"0" does not also match
            // u+"10".
            PageTo(site, u + "0<");
            Assert.Contains("成功删除", site.PostBack(Fields(), Target(site.Html, u + "0<")));
            // The row deleted by its link and the two deleted in bulk are gone, while an unticked
            // teacher stays.
            Assert.Equal(0, Count("select count(0) from Teacher where id in (@p0,@p1,@p2)", ids[0], ids[3], ids[4]));
            Assert.Equal(1, Count("select count(0) from Teacher where id=@p0", ids[1]));
        }

        [Fact]
        public void ClassSubjectTeacherIsChosenOrClearedAndASubjectIsDeletedFromTheGrid()
        {
            string u = Digits();
            var classes = new BLL.StudentClassBLL();
            // Class numbers start with a digit per test so that tests creating classes in this
            // file use different numbers.
            string c = "6" + u;
            // Markup in the class name checks that the grid shows it HTML-encoded.
            classes.ClassAdd(c, "<b>班</b>" + c, "");
            int s1 = AddSubject("生物" + u), s2 = AddSubject("地理" + u);
            // The teacher teaches s1, so the grid and the edit page offer links for s1.
            int t = AddTeacher("t" + u, 2, s1);
            var site = Admin();
            site.Get("Manage/ClassSubjectTeacher.aspx");
            Assert.Contains("ClassSubjectTeacherEdit.aspx?ClassNUM=" + c + "&sb_ID=" + s1, site.Html);
            Assert.Contains("<td>&lt;b&gt;班&lt;/b&gt;" + c + "(", site.Html);
            // A quote in ClassNUM comes back encoded as &#39; in the page's links.
            Assert.Contains("ClassNUM=a&#39;b&sb_ID=", site.Get("Manage/ClassSubjectTeacherEdit.aspx?ClassNUM=a'b&sb_ID=" + s1));
            site.Get("Manage/ClassSubjectTeacherEdit.aspx?ClassNUM=" + c + "&sb_ID=" + s1);
            Assert.Contains("ClassSubjectTeacherEditSet.aspx?ClassNUM=" + c + "&sb_ID=" + s1 + "&T_ID=" + t, site.Html);

            site.Get("Manage/ClassSubjectTeacherEditSet.aspx?ClassNUM=" + c + "&sb_ID=" + s1 + "&T_ID=" + t);
            // Setting the teacher for s2 as well; the page then shows the teacher's display name.
            site.Get("Manage/ClassSubjectTeacherEditSet.aspx?ClassNUM=" + c + "&sb_ID=" + s2 + "&T_ID=" + t);
            Assert.Contains("师t" + u, site.Html);
            Assert.Equal("t" + u, new BLL.SubjectBLL().SubjectGetTeacher(c, s1));
            // T_ID=0 clears the assignment, which SubjectGetTeacher then reports as "无".
            site.Get("Manage/ClassSubjectTeacherEditSet.aspx?ClassNUM=" + c + "&sb_ID=" + s1 + "&T_ID=0");
            Assert.Equal("无", new BLL.SubjectBLL().SubjectGetTeacher(c, s1));

            // DelID deletes the subject and, as the next check shows, its teacher assignments too.
            Assert.Contains("学科信息成功删除", site.Get("Manage/ClassSubjectTeacher.aspx?DelID=" + s2));
            Assert.Equal(0, Count("select count(0) from Subject_teacher where Subject_id=@p0", s2));
            Assert.Equal(0, new BLL.SubjectBLL().SubjectGetID("地理" + u));
        }

        [Fact]
        public void ClassIsAddedWithDigitsOnlyAndEditedAndListedWithCountAndHeadTeacher()
        {
            string u = Digits();
            string head = "h" + u;
            AddTeacher(head, 6);
            var site = Admin();
            site.Get("Manage/Class_Edit.aspx");
            // A class number with a letter is refused.
            Assert.Contains("班级编号格式要求是数字", site.PostBack(Fields("ClassNUM", "5a" + u, "ClassName", "班" + u, "TeacherUID", head, "Button1", "保存")));
            foreach (string c in new[] { "5" + u + "1", "5" + u + "2" })
            {
                site.Get("Manage/Class_Edit.aspx");
                Assert.Contains("信息保存成功", site.PostBack(Fields("ClassNUM", c, "ClassName", "班" + c, "TeacherUID", head, "Button1", "保存")));
            }
            site.Get("Manage/Class_Edit.aspx");
            // Reusing an existing class number is refused and no second row appears.
            Assert.Contains("该班级编号已经存在", site.PostBack(Fields("ClassNUM", "5" + u + "1", "ClassName", "重复", "TeacherUID", head, "Button1", "保存")));
            var classes = new BLL.StudentClassBLL();
            Assert.Equal(1, Count("select count(0) from SchoolClass where ClassNUM=@p0", "5" + u + "1"));

            int id = classes.CheckClassNUM("5" + u + "2");
            site.Get("Manage/Class_Edit.aspx?id=" + id);
            // Saving with an id in the query renames the class with that id.
            Assert.Contains("信息修改成功", site.PostBack(Fields("ClassName", "改名" + u, "TeacherUID", head, "Button1", "保存")));
            Assert.Equal("改名" + u, classes.ClassGetName("5" + u + "2"));

            classes.ADD_Student("5" + u + "2", "学生", "5" + u + "21");
            site.Get("Manage/ClassList.aspx");
            // The admin's class list links to class 0, where deleted students are kept.
            Assert.Contains("Class_Student.aspx?ClassNUM=0", site.Html);
            PageTo(site, "改名" + u);
            // The table row holding the renamed class is picked out, so the count, head teacher
            // and edit link below are checked in that row only.
            string row = Regex.Matches(site.Html, "<tr>.*?</tr>", RegexOptions.Singleline).Cast<Match>().Select(m => m.Value).First(r => r.Contains("改名" + u));
            Assert.Contains("1人", row);
            Assert.Contains("师" + head, row);
            Assert.Contains("Class_Edit.aspx?id=" + id, row);
        }

        [Fact]
        public void HeadTeacherSeesOnlyHisOwnClasses()
        {
            string u = Digits();
            // Role 6 is the role this test logs in with; the teacher's password is "123" from
            // AddTeacher.
            AddTeacher("h" + u, 6);
            var classes = new BLL.StudentClassBLL();
            classes.ClassAdd("4" + u + "1", "他的班" + u, "h" + u);
            // This class belongs to admin, so the teacher must not see it.
            classes.ClassAdd("4" + u + "2", "别人的班" + u, "admin");
            var site = new Site();
            site.Login("h" + u, "123");
            site.Get("Manage/ClassList.aspx");
            Assert.Contains("他的班" + u, site.Html);
            Assert.DoesNotContain("别人的班" + u, site.Html);
            // This teacher gets neither the class 0 link nor the class edit page.
            Assert.DoesNotContain("Class_Student.aspx?ClassNUM=0", site.Html);
            Assert.Contains("你没有权限", site.Get("Manage/Class_Edit.aspx"));
        }

        [Fact]
        public void DeletingAClassRemovesItsStudentsAndAssignments()
        {
            string u = Digits();
            string c = "3" + u;
            var classes = new BLL.StudentClassBLL();
            classes.ClassAdd(c, "删班" + u, "");
            classes.ADD_Student(c, "甲", c + "1");
            classes.ADD_Student(c, "乙", c + "2");
            int s = AddSubject("历史" + u);
            // Assigns admin as the class's teacher for subject s, so deleting the class must also
            // remove an assignment.
            new BLL.SubjectBLL().SubjectTeacherDelAddEdit(c, s, "admin");
            var site = Admin();
            site.Get("Manage/ClassList.aspx");
            PageTo(site, "删班" + u);
            site.PostBack(Fields(), Target(site.Html, "删班" + u));
            Assert.Equal(0, classes.CheckClassNUM(c));
            // No student row keeps the deleted class's number, and no assignment names it.
            Assert.Equal(0, Count("select count(0) from Student where ClassNUM=@p0", c));
            Assert.Equal(0, Count("select count(0) from Subject_teacher where C_ID=@p0", c));
        }

        [Fact]
        public void StudentIsAddedAndEditedAndADuplicateNumberIsRefused()
        {
            string u = Digits();
            string c1 = "2" + u + "1", c2 = "2" + u + "2";
            var classes = new BLL.StudentClassBLL();
            classes.ClassAdd(c1, "班" + c1, "");
            classes.ClassAdd(c2, "班" + c2, "");
            var site = Admin();
            site.Get("Manage/Student_Edit.aspx?ClassNUM=" + c1);
            // An empty student name is refused.
            Assert.Contains("请输入学号和学生姓名", site.PostBack(Fields("StudentNUM", c1 + "1", "StudentName", "", "ClassNUM", c1, "Btn_Edit", "保存")));
            foreach (string n in new[] { c1 + "1", c1 + "2" })
            {
                site.Get("Manage/Student_Edit.aspx?ClassNUM=" + c1);
                // The ClassNUM in the query preselects that class in the drop-down.
                Assert.Matches("selected=\"selected\" value=\"" + c1 + "\"", site.Html);
                Assert.Contains("信息保存成功", site.PostBack(Fields("StudentNUM", n, "StudentName", "生" + n, "ClassNUM", c1, "Btn_Edit", "保存")));
            }
            site.Get("Manage/Student_Edit.aspx");
            // A student number already used is refused even in another class; the first class
            // still has two students.
            Assert.Contains("该学号已经存在", site.PostBack(Fields("StudentNUM", c1 + "1", "StudentName", "重复", "ClassNUM", c2, "Btn_Edit", "保存")));
            Assert.Equal(2, classes.GetStudentCount(c1));

            site.Get("Manage/Class_Student.aspx?ClassNUM=" + c1);
            int id = StudentId(c1 + "2");
            // The edit link carries both id and ClassNUM, with "&" encoded in the HTML.
            Assert.Contains("Student_Edit.aspx?id=" + id + "&amp;ClassNUM=" + c1, site.Html);
            // A quote in ClassNUM is shown encoded in the label.
            Assert.Contains("<span id=\"Label1\">a&#39;b</span>", site.Get("Manage/Class_Student.aspx?ClassNUM=a'b"));
            site.Get("Manage/Student_Edit.aspx?id=" + id + "&ClassNUM=" + c1);
            // Saving a different ClassNUM moves the student to the other class while keeping the
            // number.
            Assert.Contains("信息修改成功", site.PostBack(Fields("StudentName", "新名" + u, "ClassNUM", c2, "Btn_Edit", "保存")));
            Assert.Equal("新名" + u, classes.StudentGetName(c1 + "2"));
            Assert.Equal(c2, StudentClass(c1 + "2"));
        }

        [Fact]
        public void DeletedStudentGoesToClassZeroAndIsDeletedForGoodFromThere()
        {
            string u = Digits();
            string c = "1" + u;
            var classes = new BLL.StudentClassBLL();
            classes.ClassAdd(c, "班" + c, "");
            foreach (string n in new[] { "1", "2", "3" }) classes.ADD_Student(c, "生" + c + n, c + n);
            var site = Admin();
            site.Get("Manage/Class_Student.aspx?ClassNUM=" + c);
            // One student deleted by its row link, then two deleted in bulk; all three move to
            // class "0" instead of being removed.
            Assert.Contains("删除成功", site.PostBack(Fields(), Target(site.Html, c + "1<")));
            site.PostBack(Fields("HSelectID", StudentId(c + "2") + "," + StudentId(c + "3"), "BtnAllDel", "x"));
            Assert.Equal(0, classes.GetStudentCount(c));
            Assert.Equal("0", StudentClass(c + "1"));
            Assert.Equal("0", StudentClass(c + "3"));

            // Deleting again from class 0, by link and in bulk, removes the rows for good; the
            // third student, not deleted here, stays in class 0.
            site.Get("Manage/Class_Student.aspx?ClassNUM=0");
            PageTo(site, c + "1<");
            site.PostBack(Fields(), Target(site.Html, c + "1<"));
            site.PostBack(Fields("HSelectID", StudentId(c + "2").ToString(), "BtnAllDel", "x"));
            Assert.Equal(0, StudentId(c + "1"));
            Assert.Equal(0, StudentId(c + "2"));
            Assert.Equal("0", StudentClass(c + "3"));
        }

        [Fact]
        public void TickedStudentsAreMovedGivenAPasswordAndAnAttributeAndShowInTheNewClass()
        {
            string u = Digits();
            string c1 = "9" + u + "1", c2 = "9" + u + "2";
            var classes = new BLL.StudentClassBLL();
            classes.ClassAdd(c1, "班" + c1, "");
            classes.ClassAdd(c2, "班" + c2, "");
            foreach (string n in new[] { "1", "2", "3" }) classes.ADD_Student(c1, "生" + c1 + n, c1 + n);
            string ticked = StudentId(c1 + "1") + "," + StudentId(c1 + "2");
            var site = Admin();
            site.Get("Manage/Class_Student.aspx?ClassNUM=" + c1);
            // The ticked students get password 8642 (BT2) and attribute 1 (BT3), then are moved to
            // the second class (BT1).
            site.PostBack(Fields("HSelectID", ticked, "TextBox1", "8642", "BT2", "x"));
            site.PostBack(Fields("HSelectID", ticked, "ListBox2", "1", "BT3", "x"));
            site.PostBack(Fields("HSelectID", ticked, "ListBox1", c2, "BT1", "x"));
            // The new password works for a ticked student, and the unticked third student keeps
            // attribute 0.
            Assert.Equal(1, classes.GetStudentCount_Login(c1 + "1", "8642"));
            Assert.Equal(1, classes.GetStudentStudent_Attribute_ID(c1 + "2"));
            Assert.Equal(0, classes.GetStudentStudent_Attribute_ID(c1 + "3"));

            site.Get("Manage/Class_Student.aspx?ClassNUM=" + c2);
            // The moved students, and the attribute text, now show in the second class's list; one
            // student remains in the first.
            Assert.Contains(c1 + "1<", site.Html);
            Assert.Contains(c1 + "2<", site.Html);
            Assert.Contains("离校", site.Html);
            Assert.Equal(2, classes.GetStudentCount(c2));
            Assert.Equal(1, classes.GetStudentCount(c1));
        }
    }
}
