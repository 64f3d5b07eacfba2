/*
 * Holds one user's profile, role, department and a bit mask of options, and is stored whole in
 * session state by the authentication code. Every constructor sets all properties and then calls
 * SetFlagFields, which turns bits of UserFlag into the read-only Check properties. An ID of -1
 * marks a user with no database identity, and the parameterless constructor gives the empty user
 * that session lookups fall back to.
 */
using System;
using System.Globalization;

namespace LANNOFEN.Authentication
{
    /// <summary>
    /// Serializable so the object can be kept in session state modes that serialize their contents.
    /// </summary>
    [Serializable]
    public class User
    {
        /// <summary>
        /// Written only by the constructors and SetUserID, since the setter is private; the
        /// parameterless and ID-less constructors use -1.
        /// </summary>
        private int m_ID;
        private string m_Family;
        private string m_FirstName;
        private string m_SecondName;
        private string m_Name;
        private string m_Password;
        private int m_UserRoleID;
        private string m_UserRoleName;
        private int m_UserDepartmentID;
        private string m_UserDepartmentName;
        private string m_OfficeName;
        private string m_EMail;
        private string m_Phone;
        /// <summary>
        /// Bit mask read by SetFlagFields; the six Check fields below are derived from it.
        /// </summary>
        private long m_UserFlag;
        private DateTime m_DatePassword;
        private bool m_IsDeleted;
        /// <summary>
        /// These six are set only by SetFlagFields through private setters, so they reflect
        /// UserFlag as it was at construction; assigning UserFlag afterwards does not update them.
        /// </summary>
        private bool m_CheckAutoPassword;
        private bool m_CheckAddNewReportParameter;
        private bool m_CheckRKCU;
        private bool m_CheckEconomicDepartment;
        private bool m_CheckFilialDepartment;
        private bool m_CheckRegionDirection;

        public int ID { get { return m_ID; } private set { m_ID = value; } }
        public string Family { get { return m_Family; } set { m_Family = value; } }
        public string FirstName { get { return m_FirstName; } set { m_FirstName = value; } }
        public string SecondName { get { return m_SecondName; } set { m_SecondName = value; } }
        public string Name { get { return m_Name; } set { m_Name = value; } }
        public string Password { get { return m_Password; } set { m_Password = value; } }
        public int UserRoleID { get { return m_UserRoleID; } set { m_UserRoleID = value; } }
        public string UserRoleName { get { return m_UserRoleName; } set { m_UserRoleName = value; } }
        public int UserDepartmentID { get { return m_UserDepartmentID; } set { m_UserDepartmentID = value; } }
        public string UserDepartmentName { get { return m_UserDepartmentName; } set { m_UserDepartmentName = value; } }
        public string OfficeName { get { return m_OfficeName; } set { m_OfficeName = value; } }
        public string EMail { get { return m_EMail; } set { m_EMail = value; } }
        public string Phone { get { return m_Phone; } set { m_Phone = value; } }
        public long UserFlag { get { return m_UserFlag; } set { m_UserFlag = value; } }
        public DateTime DatePassword { get { return m_DatePassword; } set { m_DatePassword = value; } }
        public bool IsDeleted { get { return m_IsDeleted; } set { m_IsDeleted = value; } }

        public bool CheckAutoPassword { get { return m_CheckAutoPassword; } private set { m_CheckAutoPassword = value; } }
        public bool CheckAddNewReportParameter { get { return m_CheckAddNewReportParameter; } private set { m_CheckAddNewReportParameter = value; } }
        public bool CheckRKCU { get { return m_CheckRKCU; } private set { m_CheckRKCU = value; } }
        public bool CheckEconomicDepartment { get { return m_CheckEconomicDepartment; } private set { m_CheckEconomicDepartment = value; } }
        public bool CheckFilialDepartment { get { return m_CheckFilialDepartment; } private set { m_CheckFilialDepartment = value; } }
        public bool CheckRegionDirection { get { return m_CheckRegionDirection; } private set { m_CheckRegionDirection = value; } }

        /// <summary>
        /// For users with an existing ID; the ID is stored as given, without the positive check
        /// that SetUserID applies.
        /// </summary>
        public User(int AID, 
            string AFamily,            
            string AFirstName,
            string ASecondName,
            string AName,
            string APassword,
            int ARoleID,
            string ARoleName,
            int ADepartmentID,
            string ADepartmentName,
            string AOfficeName,
            string AEMail,
            string APhone,
            long AFlag,
            DateTime ADatePassword,
            bool AIsDeleted = false)
        {
            this.ID = AID;            
            this.Family = AFamily;
            this.FirstName = AFirstName;
            this.SecondName = ASecondName;
            this.Name = AName;
            this.Password = APassword;
            this.UserRoleID = ARoleID;
            this.UserRoleName = ARoleName;
            this.UserDepartmentID = ADepartmentID;
            this.UserDepartmentName = ADepartmentName;
            this.OfficeName = AOfficeName;
            this.EMail = AEMail;
            this.Phone = APhone;
            this.UserFlag = AFlag;
            this.DatePassword = ADatePassword;
            this.IsDeleted = AIsDeleted;

            this.SetFlagFields();
        }

        /// <summary>
        /// Same as the other full constructor, but ID is -1 until SetUserID gives a positive one.
        /// </summary>
        public User(string AFamily,
            string AFirstName,
            string ASecondName,
            string AName,
            string APassword,
            int ARoleID,
            string ARoleName,
            int ADepartmentID,
            string ADepartmentName,
            string AOfficeName,
            string AEMail,
            string APhone,
            long AFlag,
            DateTime ADatePassword,
            bool AIsDeleted = false)
        {
            this.ID = -1;
            this.Family = AFamily;
            this.FirstName = AFirstName;
            this.SecondName = ASecondName;
            this.Name = AName;
            this.Password = APassword;
            this.UserRoleID = ARoleID;
            this.UserRoleName = ARoleName;
            this.UserDepartmentID = ADepartmentID;
            this.UserDepartmentName = ADepartmentName;
            this.OfficeName = AOfficeName;
            this.EMail = AEMail;
            this.Phone = APhone;
            this.UserFlag = AFlag;
            this.DatePassword = ADatePassword;
            this.IsDeleted = AIsDeleted;

            this.SetFlagFields();
        }

        /// <summary>
        /// Builds the empty user: blank strings, -1 for the ID, role and department IDs, and no
        /// flag bits. DatePassword is parsed from two constants with the invariant culture;
        /// ParseExact throws FormatException if the date constant does not match the format
        /// constant.
        /// </summary>
        public User()
        {
            this.ID = -1;
            this.Family = "";
            this.FirstName = "";
            this.SecondName = "";
            this.Name = "";
            this.Password = "";
            this.UserRoleID = -1;
            this.UserRoleName = "";
            this.UserDepartmentID = -1;
            this.UserDepartmentName = "";
            this.OfficeName = "";
            this.EMail = "";
            this.Phone = "";
            this.UserFlag = 0;
            this.DatePassword = DateTime.ParseExact(Contents.LANNOFENConstants.DatePasswordDefault, Contents.LANNOFENConstants.DateCultureDefault, CultureInfo.InvariantCulture);
            this.IsDeleted = false;

            this.SetFlagFields();
        }


        /// <summary>
        /// Zero or negative values are stored as -1, so ID &gt; 0 stays the test for a saved user.
        /// </summary>
        public void SetUserID(int AUserID)
        {
            if (AUserID > 0) this.ID = AUserID;
            else this.ID = -1;
        }

        /// <summary>
        /// Each Check property is true only when every bit of its mask is set in UserFlag. Example:
        /// UserFlag 35 (32 + 2 + 1) sets CheckAutoPassword, CheckAddNewReportParameter and
        /// CheckRKCU; the last three checks use UserFlag enum members, so their result depends on
        /// those members' bits.
        /// </summary>
        private void SetFlagFields()
        {
            if((this.UserFlag & 1) == 1) this.CheckAutoPassword = true;
            else this.CheckAutoPassword = false;

            if ((this.UserFlag & 2) == 2) this.CheckAddNewReportParameter = true;
            else this.CheckAddNewReportParameter = false;

            if ((this.UserFlag & 32) == 32) this.CheckRKCU = true;
            else this.CheckRKCU = false;

            // The type is written as Authentication.UserFlag because inside this class the bare
            // name UserFlag refers to the property; the cast to long lets the mask combine with
            // the 64-bit field.
            if ((this.UserFlag & (long)Authentication.UserFlag.Economic) == (long)Authentication.UserFlag.Economic) this.CheckEconomicDepartment = true;
            else this.CheckEconomicDepartment = false;

            if ((this.UserFlag & (long)Authentication.UserFlag.Filial) == (long)Authentication.UserFlag.Filial) this.CheckFilialDepartment = true;
            else this.CheckFilialDepartment = false;

            if ((this.UserFlag & (long)Authentication.UserFlag.Region) == (long)Authentication.UserFlag.Region) this.CheckRegionDirection = true;
            else this.CheckRegionDirection = false;
        }
    }
}
