/*
 * Edits one region's name, code and sort text. On first load the region comes from the RegionList
 * page that led here, is kept in ViewState and is copied into three text boxes. Apply copies the
 * boxes back, then updates when RegionID is positive and inserts otherwise. On success it
 * transfers back to the list; on failure it shows the error label.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using LANNOFEN.Contents;
using LANNOFEN.Models;
using LANNOFEN.Authentication;

namespace LANNOFEN.Pages.Directorys
{
    public partial class ChangeRegion :  System.Web.UI.Page
    {
        //Для запроса при переходе к так == null
        public RegionLine FChangeRegion
        {
            get
            {
                // Kept in ViewState so the region, including the ID that decides update versus
                // insert, survives postbacks.
                return (RegionLine)ViewState["CheckedRegion"];
            }
            set
            {
                ViewState["CheckedRegion"] = value;
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                // Null when the page was opened directly; the form then starts from an empty
                // RegionLine.
                RegionList lRegionListPrevios = PreviousPage;

                if (lRegionListPrevios != null)
                    FChangeRegion = lRegionListPrevios.CheckedRegion;

                InitFieldRegion();
            }
        }

        private void InitFieldRegion()
        {
            if (FChangeRegion == null)
                FChangeRegion = new RegionLine();

            tbName.Text = FChangeRegion.RegionName;
            tbCode.Text = FChangeRegion.RegionCode;
            tbSort.Text = FChangeRegion.RegionSort;
        }

        protected void ButtonCancel_Click(object sender, EventArgs e)
        {
            Server.Transfer("~/Pages/Directorys/RegionList.aspx");
        }

        protected void ButtonApply_Click(object sender, EventArgs e)
        {
            lblExecuteError.Visible = false;
            Boolean lExecuteOk = false;

            // Covers a postback whose ViewState holds no region.
            if (FChangeRegion == null)
                FChangeRegion = new RegionLine();

            FChangeRegion.RegionName = tbName.Text;
            
            FChangeRegion.RegionCode = tbCode.Text;
            FChangeRegion.RegionSort = tbSort.Text;

            if (FChangeRegion.RegionID > 0)
                lExecuteOk = ModelsManager.UpdateRegionCheck(FChangeRegion);
            else
                lExecuteOk = ModelsManager.InsertRegion(FChangeRegion);

            if (lExecuteOk)
                Server.Transfer("~/Pages/Directorys/RegionList.aspx");
            else
                lblExecuteError.Visible = true;
        }

        public RegionList PreviousPage
        {
            get
            {
                // Casts the base PreviousPage, so a previous page of another type makes the cast
                // throw.
                return (RegionList)base.PreviousPage;
            }
        }
        
    }
}
