-- VELDATIX database: tables, procedures and the rows a fresh site needs (Microsoft SQL Server).
--
-- For SQL Server 2012 or later (XP_Page pages with OFFSET/FETCH). Run it on an empty database
-- whose default collation is Chinese (code page 936), since the site sends all text as varchar:
--   CREATE DATABASE VELDATIX COLLATE Chinese_PRC_CI_AS
--   sqlcmd -S <server> -d VELDATIX -f 65001 -i VELDATIX.sql      (-f 65001: this file is UTF-8)
--
-- It already holds what Updata.aspx adds (Student_Attribute, Version, AdminLogs and the KeShi,
-- Student_Attribute_ID and LoginCount columns), so Updata.aspx need not run on a new database.
-- Administrator: UID admin, password admin (stored as the upper-case hex MD5 of its UTF-8 bytes).
-- The SQL Server stand-in (stubs/SqlServer) builds its SQLite file from this same script.

CREATE TABLE TeacherGroup (
    ID int IDENTITY(1,1) PRIMARY KEY,
    GroupName varchar(50) NULL,
    T_PowerMes varchar(50) NULL,
    T_Remark varchar(50) NULL
);

CREATE TABLE Teacher (
    id int IDENTITY(1,1) PRIMARY KEY,
    UID varchar(50) NOT NULL,
    TeacherName varchar(50) NULL,
    PWD varchar(50) NULL,
    TeacherGroupID int NOT NULL DEFAULT 0,
    SubjectID int NOT NULL DEFAULT 0,
    UserState int NOT NULL DEFAULT 0,
    UserRegDate datetime NULL DEFAULT CURRENT_TIMESTAMP,
    UserScores int NOT NULL DEFAULT 0,
    LastLoginTime datetime NULL,
    LastLoginIP varchar(50) NULL,
    LoginCount int NOT NULL DEFAULT 0
);

CREATE TABLE Subject (
    ID int IDENTITY(1,1) PRIMARY KEY,
    SubjectName varchar(50) NULL
);

CREATE TABLE Subject_teacher (
    C_ID varchar(50) NULL,
    Subject_id int NULL,
    Teacher_UID varchar(50) NULL,
    KeShi int NULL DEFAULT 0
);

CREATE TABLE SchoolClass (
    id int IDENTITY(1,1) PRIMARY KEY,
    ClassNUM varchar(50) NULL,
    ClassName varchar(50) NULL,
    TeacherUID varchar(50) NULL
);

-- ClassNUM '0' is the recycle bin; PWD is the student's plain-text password.
CREATE TABLE Student (
    id int IDENTITY(1,1) PRIMARY KEY,
    ClassNUM varchar(50) NULL,
    StudentName varchar(50) NULL,
    StudentNUM varchar(50) NULL,
    PWD varchar(50) NULL,
    Student_Attribute_ID int NOT NULL DEFAULT 0,
    LoginCount int NOT NULL DEFAULT 0
);

CREATE TABLE Student_Attribute (
    ID int NOT NULL DEFAULT 0 PRIMARY KEY,
    Attribute_Name varchar(50) NULL DEFAULT '默认值'
);

CREATE TABLE Exame (
    id int IDENTITY(1,1) PRIMARY KEY,
    exam_name varchar(50) NULL,
    build_teacher varchar(50) NULL,
    build_TeacherName varchar(50) NULL,
    ShowHtmlURL varchar(50) NOT NULL DEFAULT '',
    ResultExcelURL varchar(50) NOT NULL DEFAULT '',
    CountOrLock int NOT NULL DEFAULT 0
);

CREATE TABLE ExameSubject (
    ID int IDENTITY(1,1) PRIMARY KEY,
    exam_id int NOT NULL,
    Subject_id int NOT NULL,
    SubjectName varchar(50) NULL,
    fen100 int NOT NULL DEFAULT 100
);

CREATE TABLE ExameClass (
    exam_id int NOT NULL,
    Student_Sum int NOT NULL DEFAULT 0,
    ClassNUM varchar(50) NULL,
    ClassName varchar(50) NULL,
    TeacherUID varchar(50) NULL,
    TeacherName varchar(50) NULL
);

CREATE TABLE ExameSubjectTeacher (
    exam_id int NOT NULL,
    Subject_id int NOT NULL,
    C_ID varchar(50) NULL,
    TeacherUID varchar(50) NULL,
    TeacherName varchar(50) NULL
);

CREATE TABLE ExameStudent (
    id int IDENTITY(1,1) PRIMARY KEY,
    exam_id int NOT NULL,
    ClassNUM varchar(50) NULL,
    StudentNUM varchar(50) NULL,
    StudentName varchar(50) NULL,
    ExameNUM int NOT NULL DEFAULT 0,
    SumTotal float NOT NULL DEFAULT 0,
    fensu_average float NOT NULL DEFAULT 0,
    Class_PM int NOT NULL DEFAULT 0,
    Grade_PM int NOT NULL DEFAULT 0
);

-- fensu -1 means the score has not been entered.
CREATE TABLE ExameFensu (
    exam_id int NOT NULL,
    Subject_id int NOT NULL,
    StudentNUM varchar(50) NULL,
    fensu float NOT NULL DEFAULT -1,
    Input_TeacherUID varchar(50) NULL DEFAULT ''
);

CREATE TABLE ExameCount (
    id int IDENTITY(1,1) PRIMARY KEY,
    exam_id int NOT NULL,
    ClassNUM varchar(50) NULL,
    Subject_id int NOT NULL,
    StudentCount int NOT NULL DEFAULT 0,
    fensu_sum float NOT NULL DEFAULT 0,
    fensu_avg float NOT NULL DEFAULT 0,
    fensu_30n int NOT NULL DEFAULT 0,
    fensu_60uz int NOT NULL DEFAULT 0,
    fensu_80uz int NOT NULL DEFAULT 0,
    fensu_no50 int NOT NULL DEFAULT 0,
    fensu_50_60 int NOT NULL DEFAULT 0,
    fensu_60_70 int NOT NULL DEFAULT 0,
    fensu_70_80 int NOT NULL DEFAULT 0,
    fensu_80_90 int NOT NULL DEFAULT 0,
    fensu_90_100 int NOT NULL DEFAULT 0
);

CREATE TABLE Version (
    ID int NOT NULL DEFAULT 0 PRIMARY KEY,
    Version_Name varchar(50) NULL DEFAULT '1.02',
    New_Version_Name varchar(50) NULL DEFAULT '1.02',
    NewVerURL varchar(50) NULL DEFAULT '',
    Show varchar(50) NULL DEFAULT ''
);

CREATE TABLE AdminLogs (
    ID int IDENTITY(1,1) PRIMARY KEY,
    User_Name varchar(50) NULL DEFAULT '',
    User_Action varchar(50) NULL DEFAULT '',
    User_IP varchar(50) NULL DEFAULT '',
    Do_Time datetime NULL
);
GO

-- Roles. The menu tests IndexOf("b_a") > 0, so a permission string must not start with b_a.
-- Role 6 is the head teachers' role (TeacherDAL lists the teachers of group 6); 2-5 are spare.
SET IDENTITY_INSERT TeacherGroup ON;
INSERT INTO TeacherGroup (ID, GroupName, T_PowerMes, T_Remark) VALUES
    (1, '系统管理员', 'a_a,a_b,a_c,a_d,a_e,a_f,b_a,b_b,b_c,b_d,b_e,b_f', ''),
    (2, '预留角色2', 'b_c', '预留'),
    (3, '预留角色3', 'b_c', '预留'),
    (4, '预留角色4', 'b_c', '预留'),
    (5, '预留角色5', 'b_c', '预留'),
    (6, '班主任', 'a_f,b_c', '');
SET IDENTITY_INSERT TeacherGroup OFF;

INSERT INTO Teacher (UID, TeacherName, PWD, TeacherGroupID, SubjectID, UserState, LoginCount)
    VALUES ('admin', '管理员', '21232F297A57A5A743894A0E4A801FC3', 1, 0, 0, 0);

INSERT INTO Student_Attribute (ID, Attribute_Name) VALUES (0, '在校'), (1, '离校');

INSERT INTO Version (ID, Version_Name, New_Version_Name, NewVerURL, Show)
    VALUES (1, '示例软件成绩管理系统V1.05', '示例软件成绩管理系统V1.05', '', '');
GO

-- Teacher login. @UserPwd is the MD5 text the site computes. Every output is set on failure too;
-- on success the given @LastLoginTime and @LastLoginIP are stored and returned unchanged.
CREATE PROCEDURE Teacher_Login
    @UserId varchar(50),
    @UserPwd varchar(50),
    @isLogin int OUTPUT,
    @Message varchar(50) OUTPUT,
    @LastLoginTime datetime OUTPUT,
    @LastLoginIP varchar(50) OUTPUT,
    @TeacherName varchar(50) OUTPUT,
    @TeacherGroupID int OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    SELECT @TeacherName = TeacherName, @TeacherGroupID = TeacherGroupID
        FROM Teacher WHERE UID = @UserId AND PWD = @UserPwd;
    IF @@ROWCOUNT = 0
    BEGIN
        SET @isLogin = 0;
        SET @Message = '用户名或密码错误';
        SET @TeacherName = '';
        SET @TeacherGroupID = 0;
        RETURN 0;
    END
    UPDATE Teacher SET LastLoginTime = @LastLoginTime, LastLoginIP = @LastLoginIP WHERE UID = @UserId;
    SET @isLogin = 1;
    SET @Message = '登录成功';
    SET @TeacherName = ISNULL(@TeacherName, '');
    SET @TeacherGroupID = ISNULL(@TeacherGroupID, 0);
    RETURN 0;
END
GO

-- One page of SELECT * FROM @tablename [WHERE @strwhere] ORDER BY @orderby. @pageindex starts at 1;
-- @strwhere is a condition without WHERE (may be empty); @orderby is the ORDER BY body ("ID desc").
-- The key @primarkey is added as a tie-break unless @orderby already is that key.
CREATE PROCEDURE XP_Page
    @tablename varchar(50),
    @primarkey varchar(50),
    @pagesize int,
    @pageindex int,
    @strwhere varchar(1000),
    @orderby varchar(1000)
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @sql varchar(4000);
    IF @pageindex < 1 SET @pageindex = 1;
    SET @sql = 'SELECT * FROM ' + QUOTENAME(@tablename);
    IF LTRIM(RTRIM(ISNULL(@strwhere, ''))) <> ''
        SET @sql = @sql + ' WHERE ' + @strwhere;
    SET @sql = @sql + ' ORDER BY ' + @orderby;
    IF LTRIM(RTRIM(REPLACE(REPLACE(@orderby, ' desc', ''), ' asc', ''))) <> @primarkey
        SET @sql = @sql + ', ' + @primarkey;
    SET @sql = @sql + ' OFFSET ' + CAST((@pageindex - 1) * @pagesize AS varchar(20)) + ' ROWS FETCH NEXT '
        + CAST(@pagesize AS varchar(20)) + ' ROWS ONLY';
    EXEC (@sql);
END
GO
