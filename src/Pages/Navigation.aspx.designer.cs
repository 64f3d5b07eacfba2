namespace LANNOFEN.Pages
{
    public partial class Navigation
    {
        protected global::System.Web.UI.WebControls.Label lblTitlePage;

        protected global::System.Web.UI.WebControls.Table Administration;

        protected global::System.Web.UI.WebControls.Label lblFirst;

        protected global::System.Web.UI.WebControls.Label lblSecond;

        protected global::System.Web.UI.WebControls.Label lblThree;

        protected global::System.Web.UI.WebControls.Label lblFour;

        protected global::System.Web.UI.WebControls.Button btnOne;

        protected global::System.Web.UI.WebControls.Button btnFour;

        protected global::System.Web.UI.WebControls.Button btnEight;

        protected global::System.Web.UI.WebControls.Button btnThree;

        protected global::System.Web.UI.WebControls.Button btnTwo;

        protected global::System.Web.UI.WebControls.Button btnFive;

        protected global::System.Web.UI.WebControls.Button btnNine;

        protected global::System.Web.UI.WebControls.Button btnTen;

        protected global::System.Web.UI.WebControls.Button btnSix;

        protected global::System.Web.UI.WebControls.Button btnSeven;
    }
}
