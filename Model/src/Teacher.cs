/*
 * Holds one teacher record as plain settable properties with no behaviour; each property reads and
 * writes only its own backing field, so values come back exactly as set and nothing is checked or
 * derived between them.
 */
using System;
namespace Model
{
    public class Teacher
    {
        #region Model
        /// <summary>
        /// Numeric fields start at zero, so a new instance reports 0 until a value is assigned.
        /// </summary>
        private int _id = 0;
        /// <summary>
        /// String fields start as empty strings rather than null, though the setters still accept
        /// null if a caller assigns it.
        /// </summary>
        private string _UID = "";
        private string _TeacherName = "";
        private string _PWD = "";
        private int _TeacherGroupID = 0;
        private int _SubjectID = 0;
        /// <summary>
        /// DateTime.Now is read when the instance is constructed, so a new object carries its local
        /// creation time here and in _LastLoginTime until a value is assigned.
        /// </summary>
        private DateTime _UserRegDate = DateTime.Now;
        private int _UserScores = 0;
        /// <summary>
        /// DateTime.Now is read again for this field, so its default may differ from _UserRegDate
        /// by a few ticks.
        /// </summary>
        private DateTime _LastLoginTime = DateTime.Now;
        private string _LastLoginIP = "";
        private int _UserState = 0;
        /// <summary>
        /// id
        /// </summary>
        public int id
        {
            set { _id = value; }
            get { return _id; }
        }
        /// <summary>
        /// UID
        /// </summary>
        public string UID
        {
            set { _UID = value; }
            get { return _UID; }
        }
        /// <summary>
        /// TeacherName
        /// </summary>
        public string TeacherName
        {
            set { _TeacherName = value; }
            get { return _TeacherName; }
        }
        /// <summary>
        /// PWD
        /// </summary>
        public string PWD
        {
            // Stored and returned exactly as assigned, with no transformation in this class.
            set { _PWD = value; }
            get { return _PWD; }
        }
        /// <summary>
        /// TeacherGroupID
        /// </summary>
        public int TeacherGroupID
        {
            set { _TeacherGroupID = value; }
            get { return _TeacherGroupID; }
        }
        /// <summary>
        /// SubjectID
        /// </summary>
        public int SubjectID
        {
            set { _SubjectID = value; }
            get { return _SubjectID; }
        }
        /// <summary>
        /// UserRegDate
        /// </summary>
        public DateTime UserRegDate
        {
            set { _UserRegDate = value; }
            get { return _UserRegDate; }
        }
        /// <summary>
        /// UserScores
        /// </summary>
        public int UserScores
        {
            set { _UserScores = value; }
            get { return _UserScores; }
        }
        /// <summary>
        /// LastLoginTime
        /// </summary>
        public DateTime LastLoginTime
        {
            set { _LastLoginTime = value; }
            get { return _LastLoginTime; }
        }
        /// <summary>
        /// LastLoginIP
        /// </summary>
        public string LastLoginIP
        {
            set { _LastLoginIP = value; }
            get { return _LastLoginIP; }
        }
        /// <summary>
        /// UserState
        /// </summary>
        public int UserState
        {
            // Any int is accepted, and no range of states is enforced here.
            set { _UserState = value; }
            get { return _UserState; }
        }
        #endregion Model

    }
}
