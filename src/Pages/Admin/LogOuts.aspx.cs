/*
 * Shows the application log for a date period and can clear that period first; the first load,
 * Select and Clear all go through LoadLogOutList.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using LANNOFEN.Contents;
using LANNOFEN.Models;

namespace LANNOFEN.Pages.Admin
{
    /// <summary>
    /// Журнал приложения за период
    /// </summary>
    public partial class LogOuts : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
                LoadLogOutList(false);
        }

        protected void btnSelect_Click(object sender, EventArgs e)
        {
            LoadLogOutList(false);
        }

        protected void btnClear_Click(object sender, EventArgs e)
        {
            LoadLogOutList(true);
        }

        /// <summary>
        /// Период из полей дат (по умолчанию последние LogOutDefultDateInterval дней), очистка журнала за период и вывод журнала
        /// </summary>
        private void LoadLogOutList(bool AClear)
        {
            DateTime lBeginDate, lEndDate;
            // An empty or unparsable box falls back to today minus LogOutDefultDateInterval days
            // for the start and to today for the end; both are written back so the page shows the
            // period actually used.
            if (!DateTime.TryParse(tbBeginDate.Text, out lBeginDate)) lBeginDate = DateTime.Today.AddDays(-LANNOFENConstants.LogOutDefultDateInterval);
            if (!DateTime.TryParse(tbEndDate.Text, out lEndDate)) lEndDate = DateTime.Today;
            tbBeginDate.Text = lBeginDate.ToShortDateString();
            tbEndDate.Text = lEndDate.ToShortDateString();

            // Clearing runs before the query, so the grid shows the period as it stands after
            // deletion.
            if (AClear) ModelsManager.ClearLogOut(lBeginDate.Date, lEndDate.Date);
            gvLogOutList.DataSource = ModelsManager.GetLogOutList(lBeginDate.Date, lEndDate.Date);
            gvLogOutList.DataBind();
        }
    }
}
