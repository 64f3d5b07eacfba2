<%@ Page Title="Главное меню" Language="C#" MasterPageFile="~/Pages/MasterPage.Master" AutoEventWireup="true" CodeBehind="Navigation.aspx.cs" Inherits="LANNOFEN.Pages.Navigation" %>
<asp:Content ContentPlaceHolderID="ContentPlaceTitle" runat="server">
    <asp:Label ID="lblTitlePage" runat="server" Text="Главное меню" CssClass="lblChangeUser" />
</asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceFrameMain" runat="server">
    <asp:Table ID="Administration" runat="server">
        <asp:TableRow>
            <asp:TableCell><asp:Label ID="lblFirst" runat="server" Text="Администрирование" CssClass="lblChangeUser" /></asp:TableCell>
            <asp:TableCell><asp:Label ID="lblSecond" runat="server" Text="Справочники" CssClass="lblChangeUser" /></asp:TableCell>
            <asp:TableCell><asp:Label ID="lblThree" runat="server" Text="Регионы" CssClass="lblChangeUser" /></asp:TableCell>
            <asp:TableCell><asp:Label ID="lblFour" runat="server" Text="Показатели" CssClass="lblChangeUser" /></asp:TableCell>
        </asp:TableRow>
        <asp:TableRow>
            <asp:TableCell><asp:Button ID="btnOne" runat="server" Width="220" /></asp:TableCell>
            <asp:TableCell><asp:Button ID="btnFour" runat="server" Width="220" /></asp:TableCell>
            <asp:TableCell><asp:Button ID="btnSix" runat="server" Width="220" /></asp:TableCell>
            <asp:TableCell><asp:Button ID="btnEight" runat="server" Width="220" /></asp:TableCell>
        </asp:TableRow>
        <asp:TableRow>
            <asp:TableCell><asp:Button ID="btnTwo" runat="server" Width="220" /></asp:TableCell>
            <asp:TableCell><asp:Button ID="btnFive" runat="server" Width="220" /></asp:TableCell>
            <asp:TableCell><asp:Button ID="btnSeven" runat="server" Width="220" /></asp:TableCell>
            <asp:TableCell><asp:Button ID="btnNine" runat="server" Width="220" /></asp:TableCell>
        </asp:TableRow>
        <asp:TableRow>
            <asp:TableCell><asp:Button ID="btnThree" runat="server" Width="220" /></asp:TableCell>
            <asp:TableCell></asp:TableCell>
            <asp:TableCell></asp:TableCell>
            <asp:TableCell><asp:Button ID="btnTen" runat="server" Width="220" /></asp:TableCell>
        </asp:TableRow>
    </asp:Table>
</asp:Content>
