/*
 * Lists users for the manager form and hands the chosen one to ChangeManagerUser. The list is
 * loaded once and kept in ViewState, and a grid selection looks the user up in it and transfers.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using LANNOFEN.Authentication;
using LANNOFEN.Contents;

namespace LANNOFEN.Pages.Admin
{
    /// <summary>
    /// Список пользователей для назначения прав по регионам
    /// </summary>
    public partial class ManagerUsers : System.Web.UI.Page
    {
        /// <summary>
        /// Выбранный пользователь, передается в ChangeManagerUser через Server.Transfer
        /// </summary>
        public User CheckedUser
        {
            get { return (User)ViewState["CheckedUser"]; }
            set { ViewState["CheckedUser"] = value; }
        }

        private List<User> FUserLine
        {
            get { return (List<User>)ViewState["UserLine"]; }
            set { ViewState["UserLine"] = value; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // Loaded only on the first request, for the signed-in user's ID; later postbacks
                // read the ViewState copy instead of querying again.
                FUserLine = UsersManager.GetUsers(LANNOFENConstants.FORM_USERS_FOR_MANAGER, AuthenticationManager.GetAuthenticationUserModel(Session).ID);
                GridViewUsersList.DataSource = FUserLine;
                GridViewUsersList.DataBind();
            }
        }

        /// <summary>
        /// Переход к правам выбранного пользователя
        /// </summary>
        protected void GridViewUsersList_SelectedIndexChanged(object sender, EventArgs e)
        {
            GridView lGridView = (GridView)sender;
            // The grid's selected data key is unboxed as int and matched to User.ID; Find yields
            // null when no user matches. Server.Transfer keeps this page object, so the target
            // page can read CheckedUser.
            CheckedUser = FUserLine.Find(x => x.ID == (int)lGridView.SelectedDataKey.Value);
            Server.Transfer("~/Pages/Admin/ChangeManagerUser.aspx");
        }
    }
}
