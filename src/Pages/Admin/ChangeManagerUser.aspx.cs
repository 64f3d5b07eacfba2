/*
 * Lets an administrator view one user's details and edit that user's rights per region, one grid
 * row per region. On the first load the user comes from the ManagerUsers page through PreviousPage
 * and is then kept in ViewState, so later postbacks work on the same user. Apply packs each row's
 * four checkboxes into a bit mask, then updates or inserts the row depending on its hidden ID, and
 * rebinds the grid. The bulk buttons change checkboxes on screen only.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using LANNOFEN.Authentication;
using LANNOFEN.Models;

namespace LANNOFEN.Pages.Admin
{
    public partial class ChangeManagerUser : System.Web.UI.Page
    {
        /// <summary>
        /// The user is stored in ViewState, so the User object must be serializable and makes a
        /// round trip through the browser on each postback. It is null until Page_Load or
        /// InitFieldUser sets it.
        /// </summary>
        public User FChangeUser
        {
            get { return (User)ViewState["CheckedUser"]; }
            set { ViewState["CheckedUser"] = value; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // PreviousPage is non-null only after a cross-page post or Server.Transfer. When
                // the page is opened directly, FChangeUser stays null here.
                ManagerUsers pp = PreviousPage;
                if (pp != null)
                    FChangeUser = pp.CheckedUser;
                // This call must precede the bind below: it replaces a null user with a blank
                // User, so that FChangeUser.ID can be read.
                InitFieldUser();
                gvUserBalanceCheckList.DataSource = ModelsManager.GetUserBalanceCheckList(FChangeUser.ID);
                gvUserBalanceCheckList.DataBind();
            }
        }

        private void InitFieldUser()
        {
            if(FChangeUser == null)
                FChangeUser = new User();
            lblFamily.Text = FChangeUser.Family;
            lblFirstName.Text = FChangeUser.FirstName;
            lblSecondName.Text = FChangeUser.SecondName;
            lblOfficeName.Text = FChangeUser.OfficeName;
            lblPhone.Text = FChangeUser.Phone;
            lblMail.Text = FChangeUser.EMail;
            lblDepartmentName.Text = FChangeUser.UserDepartmentName;
        }

        /// <summary>
        /// Each time the grid creates its header, this adds two rows above it. In the first row,
        /// 'Регион' spans two rows, and 'Ввод данных' and 'Блокировки' each span two columns. The
        /// second row holds four sub-headings; it has no cell under 'Регион' because of that row
        /// span.
        /// </summary>
        protected void gvUserBalanceCheckList_RowCreated(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.Header)
            {
                GridViewRow row1 =
                    new GridViewRow(0, 0, DataControlRowType.Header, DataControlRowState.Normal);
                TableHeaderCell headGipro1 = new TableHeaderCell();
                headGipro1.Text = "Регион";
                headGipro1.RowSpan = 2;
                row1.Controls.Add(headGipro1);

                headGipro1 = new TableHeaderCell();
                headGipro1.Text = "Ввод данных";
                headGipro1.ColumnSpan = 2;
                row1.Controls.Add(headGipro1);

                headGipro1 = new TableHeaderCell();
                headGipro1.Text = "Блокировки";
                headGipro1.ColumnSpan = 2;
                row1.Controls.Add(headGipro1);
                // For making the rows look better when scrolling:
                row1.CssClass = "ssHeader";

                GridViewRow row2 =
                    new GridViewRow(0, 0, DataControlRowType.Header, DataControlRowState.Normal);

                headGipro1 = new TableHeaderCell();
                headGipro1.Text = "Чтение";
                row2.Controls.Add(headGipro1);

                headGipro1 = new TableHeaderCell();
                headGipro1.Text = "Редактирование";
                row2.Controls.Add(headGipro1);

                headGipro1 = new TableHeaderCell();
                headGipro1.Text = "Филиал";
                row2.Controls.Add(headGipro1);

                headGipro1 = new TableHeaderCell();
                headGipro1.Text = "Регион";
                row2.Controls.Add(headGipro1);
                // For making the rows look better when scrolling:
                row2.CssClass = "ssHeaderSecond";

                // Controls[0] is the grid's inner table. Inserting row2 at index 0 and then row1
                // at index 0 puts row1 on top, row2 beneath it, and the grid's own header last;
                // swapping the two calls would reverse the first two.
                gvUserBalanceCheckList.Controls[0].Controls.AddAt(0, row2);
                gvUserBalanceCheckList.Controls[0].Controls.AddAt(0, row1);
            }
        }

        protected void ButtonCancel_Click(object sender, EventArgs e)
        {
            // This returns to the list without saving anything.
            Server.Transfer("~/Pages/Admin/ManagerUsers.aspx");
        }

        protected void ButtonApply_Click(object sender, EventArgs e)
        {
            // When the grid is empty, nothing is saved and no rebind happens.
            if (gvUserBalanceCheckList != null && gvUserBalanceCheckList.Rows.Count > 0)
            {
                int balanceRegionID, userID, regionID;
                long balanceCheck;
                UserBalanceCheckLine ubcl;
                CheckBox cb;
                Label lbl;
                foreach (GridViewRow aRow in gvUserBalanceCheckList.Rows)
                {
                    // Если строка требуемого типа
                    if (aRow.RowType == DataControlRowType.DataRow)
                    {
                        balanceRegionID = 0; userID = 0; regionID = 0;// все нули - так как значения когда они еще не присвоились        
                        // The mask uses read = 1, write = 2, 'Филиал' block = 4 and 'Регион' block
                        // = 8. Example: read plus the region block gives 1 | 8 = 9. A row with
                        // nothing checked is still saved, with 0.
                        balanceCheck = 0;
                        ubcl = null;
                        cb = null;
                        cb = (CheckBox)(aRow.FindControl("cbCheckRead"));
                        if ((cb != null) && (cb.Checked))
                        {
                            balanceCheck = balanceCheck | 1L;
                        }
                        cb = null;
                        cb = (CheckBox)(aRow.FindControl("cbCheckWrite"));
                        if ((cb != null) && (cb.Checked))
                        {
                            balanceCheck = balanceCheck | 2L;
                        }
                        cb = null;
                        cb = (CheckBox)(aRow.FindControl("cbCheckDepartment"));
                        if ((cb != null) && (cb.Checked))
                        {
                            balanceCheck = balanceCheck | 4L;
                        }
                        cb = null;
                        cb = (CheckBox)(aRow.FindControl("cbCheckRegion"));
                        if ((cb != null) && (cb.Checked))
                        {
                            balanceCheck = balanceCheck | 8L;
                        }
                        lbl = null;
                        lbl = (Label)(aRow.FindControl("lblBalanceRegionID"));
                        // A hidden label that is missing or empty gives -1. Non-numeric text makes
                        // Int32.Parse throw, and rows earlier in the loop have already been saved.
                        if ((lbl != null) && (lbl.Text.Length > 0))
                            balanceRegionID = Int32.Parse(lbl.Text);
                        else
                            balanceRegionID = -1;
                        lbl = null;
                        lbl = (Label)(aRow.FindControl("lblUserID"));
                        if ((lbl != null) && (lbl.Text.Length > 0))
                            userID = Int32.Parse(lbl.Text);
                        else
                            userID = -1;
                        lbl = null;
                        lbl = (Label)(aRow.FindControl("lblRegionID"));
                        if ((lbl != null) && (lbl.Text.Length > 0))
                            regionID = Int32.Parse(lbl.Text);
                        else
                            regionID = -1;
                        ubcl = new UserBalanceCheckLine(regionID, userID, balanceRegionID, "", "", "",
                            balanceCheck);
                        // Rows with an ID above 0 are updated; 0 or -1 goes to insert.
                        if ((ubcl.BalanceRegionID > 0))
                            ModelsManager.UpdateUserBalanceCheck(ubcl);
                        else
                            ModelsManager.InsertUserBalanceCheck(ubcl);
                    }
                }
                ButtonUndo_Click(sender, e); // перечитать права: вставленные строки получают свои ID
            }
        }

        /// <summary>
        /// This reloads FChangeUser's rights from ModelsManager, dropping any unsaved checkbox
        /// changes.
        /// </summary>
        protected void ButtonUndo_Click(object sender, EventArgs e)
        {
            gvUserBalanceCheckList.DataSource = ModelsManager.GetUserBalanceCheckList(FChangeUser.ID);
            gvUserBalanceCheckList.DataBind();
        }

        /// <summary>
        /// This sets read and write on every data row, on screen only, until Apply.
        /// </summary>
        protected void CheckAllInputData_Click(object sender, EventArgs e)
        {
            if (gvUserBalanceCheckList != null && gvUserBalanceCheckList.Rows.Count > 0)
            {
                CheckBox cb;
                foreach (GridViewRow aRow in gvUserBalanceCheckList.Rows)
                {
                    // Если строка требуемого типа
                    if (aRow.RowType == DataControlRowType.DataRow)
                    {
                        cb = null;
                        cb = (CheckBox)(aRow.FindControl("cbCheckRead"));
                        if (cb != null)
                        {
                            cb.Checked = true;
                        }
                        cb = null;
                        cb = (CheckBox)(aRow.FindControl("cbCheckWrite"));
                        if (cb != null)
                        {
                            cb.Checked = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This clears read and write on every data row; the change is stored only by Apply.
        /// </summary>
        protected void UnCheckAllInputData_Click(object sender, EventArgs e)
        {
            if (gvUserBalanceCheckList != null && gvUserBalanceCheckList.Rows.Count > 0)
            {
                CheckBox cb;
                foreach (GridViewRow aRow in gvUserBalanceCheckList.Rows)
                {
                    // Если строка требуемого типа
                    if (aRow.RowType == DataControlRowType.DataRow)
                    {
                        cb = null;
                        cb = (CheckBox)(aRow.FindControl("cbCheckRead"));
                        if (cb != null)
                        {
                            cb.Checked = false;
                        }
                        cb = null;
                        cb = (CheckBox)(aRow.FindControl("cbCheckWrite"));
                        if (cb != null)
                        {
                            cb.Checked = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This sets both block flags ('Филиал' and 'Регион') on every data row until Apply.
        /// </summary>
        protected void CheckAllBlock_Click(object sender, EventArgs e)
        {
            if (gvUserBalanceCheckList != null && gvUserBalanceCheckList.Rows.Count > 0)
            {
                CheckBox cb;
                foreach (GridViewRow aRow in gvUserBalanceCheckList.Rows)
                {
                    // Если строка требуемого типа
                    if (aRow.RowType == DataControlRowType.DataRow)
                    {
                        cb = null;
                        cb = (CheckBox)(aRow.FindControl("cbCheckDepartment"));
                        if (cb != null)
                        {
                            cb.Checked = true;
                        }
                        cb = null;
                        cb = (CheckBox)(aRow.FindControl("cbCheckRegion"));
                        if (cb != null)
                        {
                            cb.Checked = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This clears both block flags on every data row, leaving the input flags untouched.
        /// </summary>
        protected void UnCheckAllBlock_Click(object sender, EventArgs e)
        {
            if (gvUserBalanceCheckList != null && gvUserBalanceCheckList.Rows.Count > 0)
            {
                CheckBox cb;
                foreach (GridViewRow aRow in gvUserBalanceCheckList.Rows)
                {
                    // Если строка требуемого типа
                    if (aRow.RowType == DataControlRowType.DataRow)
                    {
                        cb = null;
                        cb = (CheckBox)(aRow.FindControl("cbCheckDepartment"));
                        if (cb != null)
                        {
                            cb.Checked = false;
                        }
                        cb = null;
                        cb = (CheckBox)(aRow.FindControl("cbCheckRegion"));
                        if (cb != null)
                        {
                            cb.Checked = false;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// This hides Page.PreviousPage with a version typed as ManagerUsers. The direct cast
        /// throws InvalidCastException if the previous page is of another type, and gives null when
        /// there is no previous page.
        /// </summary>
        public new ManagerUsers PreviousPage
        {
            get
            {
                return (ManagerUsers)base.PreviousPage;
            }
        }


    }
}
