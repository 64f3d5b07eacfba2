<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Error504.aspx.cs" Inherits="LANNOFEN.Pages.ErrorPage.Error504" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>Ошибка</title>
    <link href="~/Styles/Site.css" rel="stylesheet" type="text/css" />
</head>
<body>
    <form id="LANNOFENMaster" runat="server">
        <div id="navigation" runat="server">
            <asp:Label ID="lblName" runat="server" />
            <asp:LinkButton ID="lbLogout" runat="server" Text="Выход" Visible="false" />
        </div>
        <div id="dvNavigation" runat="server">
            <asp:LinkButton ID="lbNavigation" runat="server" Text="Главное меню" PostBackUrl="~/Pages/Navigation.aspx" />
        </div>
        <asp:Image ID="imgError" runat="server" ImageUrl="~/Images/emty.png" />
        <asp:Label ID="lblTitleError" runat="server" Text="Ошибка" CssClass="lblChangeUser" /><br />
        <asp:Label ID="lblErrotText" runat="server" Text="При обработке запроса произошла ошибка. Вернитесь в главное меню и попробуйте еще раз." /><br />
        <asp:Label ID="lblResult" runat="server" />
    </form>
</body>
</html>
