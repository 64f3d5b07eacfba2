/*
 * Edits or creates a metric. On first load it fills the farm and category lists, takes the
 * selected metric from the list page and shows its fields. On Apply it copies the form back into
 * the metric kept in ViewState, rebuilds its Flag from the two radio lists, and updates or inserts
 * it by MetricID before returning to the list page.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using LANNOFEN.Models;

namespace LANNOFEN.Pages.Directorys
{
    public partial class ChangeMetricList : System.Web.UI.Page
    {
        #region Properties

        public MetricList PreviousPage
        {
            get { return (MetricList)base.PreviousPage; }
        }

        public MetricLine FChangeMetric
        {
            // Kept in ViewState so the metric, and the ID that chooses between update and insert,
            // survive postbacks.
            get { return (MetricLine)ViewState["CheckedMetric"]; }
            set { ViewState["CheckedMetric"] = value; }
        }
             

        #endregion Properties

        #region Event Handlers

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // The drop-downs are bound before InitFieldMetric because that method sets their
                // SelectedValue, which needs the items to be present.
                ddlFarm.DataSource = ModelsManager.GetFarmList(true);
                ddlFarm.DataBind();

                ddlCategory.DataSource = ModelsManager.GetMetricCategoryList(true);
                ddlCategory.DataBind();

                MetricList lMetricList = PreviousPage;
                if (lMetricList != null)
                    FChangeMetric = lMetricList.CheckedMetric;

                InitFieldMetric();
            }
        }

        private void InitFieldMetric()
        {           
            if(FChangeMetric == null)
                FChangeMetric = new MetricLine();

            tbName.Text = FChangeMetric.MetricName;
            tbSecondName.Text = FChangeMetric.MetricSecondName;
            tbScreenCode.Text = FChangeMetric.MetricScreenCode;
            tbCode.Text = FChangeMetric.MetricCode;
            tbSort.Text = FChangeMetric.MetricSort;
            ddlFarm.SelectedValue = FChangeMetric.MetricFarmID.ToString();
            ddlCategory.SelectedValue = FChangeMetric.MetricCategoryID.ToString();

            // The first true flag in this order picks the parameter option; if none is set, the
            // list keeps its default selection.
            if (FChangeMetric.FlagMetricWrite)
                rbParameter.SelectedIndex = 0;
            else if (FChangeMetric.FlagMetricCalculation)
                rbParameter.SelectedIndex = 1;
            else if (FChangeMetric.FlagMetricTextRow)
                rbParameter.SelectedIndex = 2;


            // Each color bit is checked in turn, so if several are set the highest of 16, 32, 64
            // and 128 wins; with Flag 48 the selection ends at index 1.
            if ((FChangeMetric.Flag & 16) == 16)
                rbColor.SelectedIndex = 0;
            if ((FChangeMetric.Flag & 32) == 32)
                rbColor.SelectedIndex = 1;
            if ((FChangeMetric.Flag & 64) == 64)
                rbColor.SelectedIndex = 2;
            if ((FChangeMetric.Flag & 128) == 128)
                rbColor.SelectedIndex = 3;
        }
       
        protected void ButtonCancel_Click(object sender, EventArgs e)
        {
            Server.Transfer("~/Pages/Directorys/MetricList.aspx");
        }

        protected void ButtonApply_Click(object sender, EventArgs e)
        {
            lblExecuteError.Visible = false;
            bool lCheckField = false;

            if (FChangeMetric == null)
                FChangeMetric = new MetricLine();

            FChangeMetric.MetricName = tbName.Text;
            FChangeMetric.MetricSecondName = tbSecondName.Text;
            FChangeMetric.MetricScreenCode = tbScreenCode.Text;
            FChangeMetric.MetricCode = tbCode.Text;            
            FChangeMetric.MetricSort = tbSort.Text;
            
            FChangeMetric.MetricFarmID = Int32.Parse(ddlFarm.SelectedValue);
            FChangeMetric.MetricFarmName = ddlFarm.SelectedItem.Text;
            FChangeMetric.MetricCategoryID = Int32.Parse(ddlCategory.SelectedValue);
            FChangeMetric.MetricCategoryName = ddlCategory.SelectedItem.Text;

            // Flag is rebuilt from zero, so bits of the old Flag not supplied by the two radio
            // lists are not kept; each selected value is parsed as a number and ORed in, so values
            // 2 and 32 give 34.
            long lFlag = 0;
            if (rbParameter != null && rbParameter.SelectedValue.Length > 0)
                lFlag = lFlag | long.Parse(rbParameter.SelectedValue);
            if (rbColor != null && rbColor.SelectedValue.Length > 0)
                lFlag = lFlag | long.Parse(rbColor.SelectedValue);
            FChangeMetric.SetFlag(lFlag);

            // A positive MetricID means an existing metric to update; any other value leads to an
            // insert.
            if (FChangeMetric.MetricID > 0)
                lCheckField = ModelsManager.UpdateMetricCheck(FChangeMetric);
            else
                lCheckField = ModelsManager.InsertMetric(FChangeMetric);
            
            // Leaves the page only on success; on failure the form stays filled and the error
            // label is shown.
            if (lCheckField)
                Server.Transfer("~/Pages/Directorys/MetricList.aspx");
            else            
                lblExecuteError.Visible = true;            
        }

        #endregion
    }
}
