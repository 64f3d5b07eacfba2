using LANNOFEN.Contents;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.SessionState;
using System.Web.UI.WebControls;
using System.Web.UI;
using static LANNOFEN.Contents.LANNOFENConstants;

namespace LANNOFEN.Models
{
    [Serializable]
    public class BlockReportParameterHistoryLine
    {
        private int n_displayID;
        private int n_displayReportParameterID;
        private int n_displayUserID;
        private string n_displayUserFullName;
        private int n_displayRoleID;
        private string n_displayRoleName;
        private int n_displayDepartmentID;
        private string n_displayDepartmentName;
        private string n_displayOfficeName;
        private long n_displayBlockValue;
        private string n_displayOperationDesription;
        private string n_displayOperationData;
        private string n_displayComment;

        public int ID
        {
            get => n_displayID;
            private set => n_displayID = value;
        }
        public int ReportParameterID
        {
            get => n_displayReportParameterID;
            set => n_displayReportParameterID = value;
        }
        public int UserID
        {
            get => n_displayUserID;
            set => n_displayUserID = value;
        }
        public string UserFullName
        {
            get => n_displayUserFullName;
            set => n_displayUserFullName = value;
        }
        public int RoleID
        {
            get => n_displayRoleID;
            set => n_displayRoleID = value;
        }
        public string RoleName
        {
            get => n_displayRoleName;
            set => n_displayRoleName = value;
        }
        public int DepartmentID
        {
            get => n_displayDepartmentID;
            set => n_displayDepartmentID = value;
        }
        public string DepartmentName
        {
            get => n_displayDepartmentName;
            set => n_displayDepartmentName = value;
        }
        public string OfficeName
        {
            get => n_displayOfficeName;
            set => n_displayOfficeName = value;
        }
        public long BlockValue
        {
            get => n_displayBlockValue;
            set => n_displayBlockValue = value;
        }
        public string OperationDesription
        {
            get => n_displayOperationDesription;
            set => n_displayOperationDesription = value;
        }
        public string OperationData
        {
            get => n_displayOperationData;
            set => n_displayOperationData = value;
        }
        public string Comment
        {
            get => n_displayComment;
            set => n_displayComment = value;
        }

        public BlockReportParameterHistoryLine(int AID, int AReportParameterID, int AUserID, string AUserFullName, int ARoleID, string ARoleName, int ADepartmentID, string ADepartmentName, string AOfficeName, long ABlockValue, string AOperationDesription, string AOperationData, string AComment)
        {
            ID = AID;
            ReportParameterID = AReportParameterID;
            UserID = AUserID;
            UserFullName = AUserFullName;
            RoleID = ARoleID;
            RoleName = ARoleName;
            DepartmentID = ADepartmentID;
            DepartmentName = ADepartmentName;
            OfficeName = AOfficeName;
            BlockValue = ABlockValue;
            OfficeName = AOfficeName;
            OperationDesription = AOperationDesription;
            OperationData = AOperationData;
            Comment = AComment;
        }
        public BlockReportParameterHistoryLine(int AReportParameterID, int AUserID, string AUserFullName, int ARoleID, string ARoleName, int ADepartmentID, string ADepartmentName, string AOfficeName, long ABlockValue, string AOperationDesription, string AOperationData, string AComment)
        {
            ID = -1;
            ReportParameterID = AReportParameterID;
            UserID = AUserID;
            UserFullName = AUserFullName;
            RoleID = ARoleID;
            RoleName = ARoleName;
            DepartmentID = ADepartmentID;
            DepartmentName = ADepartmentName;
            OfficeName = AOfficeName;
            BlockValue = ABlockValue;
            OfficeName = AOfficeName;
            OperationDesription = AOperationDesription;
            OperationData = AOperationData;
            Comment = AComment;
        }

        public BlockReportParameterHistoryLine()
        {
            ID = -1;
            ReportParameterID = -1;
            UserID = -1;
            UserFullName = "";
            RoleID = -1;
            RoleName = "";
            DepartmentID = -1;
            DepartmentName = "";
            OfficeName = "";
            BlockValue = 0;
            OfficeName = "";
            OperationDesription = "";
            OperationData = "";
            Comment = "";
        }

        public void SetID(int AID)
        {
            if (AID > 0) ID = AID; else ID = -1;
        }
    }

    public class CellTemplate : System.Web.UI.ITemplate
    {
        private DataControlRowType templateType;
        private string columnName;
        private bool _onlyLabel;

        public CellTemplate(DataControlRowType type, string colname, bool onlyLabel = false)
        {
            templateType = type;
            columnName = colname;
            _onlyLabel = onlyLabel;
        }

        public void InstantiateIn(System.Web.UI.Control container)
        {
            switch (templateType)
            {
                case DataControlRowType.Header:
                    // Build the content for the header
                    // of the current cell.
                    Literal l = new Literal();
                    l.Text = "&lt;B>" + columnName + "&lt;/B>";
                    container.Controls.Add(l);
                    break;

                case DataControlRowType.DataRow:
                    // Display the label and, unless only the label is wanted,
                    // the textbox for each row; bind to the appropriate column.
                    Label lbl = new Label();
                    lbl.ID = "lbl" + columnName;
                    lbl.DataBinding += new EventHandler(this.lLabel_DataBinding);
                    container.Controls.Add(lbl);
                    if (!_onlyLabel)
                    {
                        TextBox tb = new TextBox();
                        tb.ID = "tb" + columnName;
                        tb.CssClass = "ssTextBox";
                        tb.DataBinding += new EventHandler(this.lTextBox_DataBinding);
                        container.Controls.Add(tb);
                    }
                    break;
            }
        }

        private void lLabel_DataBinding(Object sender, EventArgs e)
        {
            // Get the Label control, its owning row,
            // and then the underlying row data object.
            Label l = (Label)sender;
            GridViewRow row = (GridViewRow)l.NamingContainer;
            l.Text = DataBinder.Eval(row.DataItem, columnName).ToString();
        }

        private void lTextBox_DataBinding(Object sender, EventArgs e)
        {
            // Get the TextBox control, its owning row,
            // and then the underlying row data object.
            TextBox tb = (TextBox)sender;

            GridViewRow row = (GridViewRow)tb.NamingContainer;
            tb.Text = DataBinder.Eval(row.DataItem, columnName).ToString();
        }
    }

}
