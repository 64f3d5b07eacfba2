/*
 * Collects a month and year and turns them into a report-server address listing the signed-in
 * user's departments for that period. Page_Load fills both drop-downs and preselects the current
 * month and year. Apply reads the user from the session, builds the address with
 * GetReportStringByUserID and redirects to it. If the user or the address is missing, it shows the
 * error label instead.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using LANNOFEN.Models;
using LANNOFEN.Authentication;
using LANNOFEN.Contents;
namespace LANNOFEN.Pages.Directorys
{
    public partial class GetReportParameterForRKCU : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // Runs only on the first load; on postback the drop-downs keep their items and
                // selection through ViewState.
                List<MounthLine> lMounthList = LANNOFEN.Models.ModelsManager.GetMounthList();
                ddMounth.DataSource = lMounthList;
                ddMounth.DataBind();
                List<YearLine> lYearList = LANNOFEN.Models.ModelsManager.GetYearList(true);
                ddYear.DataSource = LANNOFEN.Models.ModelsManager.GetYearList(true);
                ddYear.DataBind();
                InitFieldUser(lMounthList, lYearList);
            }
        }

        private void InitFieldUser(List<MounthLine> AMonthList, List<YearLine> AYearList)
        {
            DateTime lNow = DateTime.Now;
            // Preselection is skipped for either list when no entry matches the current date. The
            // year is found by comparing YearName as text with the current year number, and that
            // entry's YearID becomes the selected value.
            MounthLine lMonthLine = AMonthList.Find(Line => Line.MounthID == lNow.Month);
            if (lMonthLine != null)
                ddMounth.SelectedValue = lMonthLine.MounthID.ToString();
            YearLine lYearLine = AYearList.Find(Line => Line.YearName.Equals(lNow.Year.ToString()));
            if (lYearLine != null)
                ddYear.SelectedValue = lYearLine.YearID.ToString();
        }


        protected void ButtonCancel_Click(object sender, EventArgs e)
        {
            Response.Redirect("~/Pages/Navigation.aspx");
        }

        protected void ButtonApply_Click(object sender, EventArgs e)
        {
            // Hidden first so the error label only reflects this click.
            lblExecuteError.Visible = false;
            User lUser = LANNOFEN.Authentication.AuthenticationManager.GetAuthenticationUserModel(Session);
            if (lUser != null)
            {
                String lReportString = GetReportStringByUserID(lUser);
                // An empty string is the only failure signal from GetReportStringByUserID,
                // covering bad input, no departments and caught exceptions alike.
                if(lReportString.Length > 0)
                    Response.Redirect(lReportString);
                else
                    lblExecuteError.Visible = true;
            }
            else
                lblExecuteError.Visible = true;
        }

        /// <summary>
        /// Returns an empty string unless both selections parse to positive numbers and the user
        /// has at least one department for that month and year. Any exception, such as a
        /// non-numeric selection, is caught and also yields an empty string.
        /// </summary>
        protected String GetReportStringByUserID(User AUser)
        {
            String lResultString = "";
            try
            {
                int lMonthValue = int.Parse(ddMounth.SelectedValue);
                int lYearValue = int.Parse(ddYear.SelectedValue);
                if (lMonthValue > 0 && lYearValue > 0)
                {
                    List<DepartmentLine> lDepartmentLineList = LANNOFEN.Models.ModelsManager.GetDepartmentListForRKCUReport(AUser.ID, lMonthValue, lYearValue);
                    if ((lDepartmentLineList != null) && (lDepartmentLineList.Count > 0))
                    {
                        foreach (DepartmentLine lDepLine in lDepartmentLineList)
                        {
                            // Each ID is prefixed with a comma and the leading comma is removed
                            // afterwards: IDs 3 and 7 give ",3,7" and then "3,7".
                            lResultString = lResultString + "," + lDepLine.DepartmentID.ToString();
                        }
                        if (lResultString.Length > 0)
                            lResultString = lResultString.Remove(0, 1);
                    }
                    if (lResultString.Length > 0)
                    {
                        // Base address, report name and parameter names come from constants. The
                        // department IDs go in as one comma-separated parameter after the year and
                        // month.
                        lResultString = LANNOFENConstants.REPORTSERVER_URL + LANNOFENConstants.REPORTSERVER_REPORTNAME
                                                    + "&" + LANNOFENConstants.REPORTSERVER_ALLDATAONLYACTIVE_YEAR + "=" + lYearValue.ToString()
                                                    + "&" + LANNOFENConstants.REPORTSERVER_ALLDATAONLYACTIVE_MONTH + "=" + lMonthValue.ToString()
                                                    + "&" + LANNOFENConstants.REPORTSERVER_ALLDATAONLYACTIVE_ACTIVE_DEPARTMENT_LIST + "=" + lResultString;
                    }
                }
            }
            catch (Exception)
            {
                lResultString = "";
            }
            return lResultString;
        }

    }
}
