<%@ Page Title="Смена пароля" Language="C#" MasterPageFile="~/Pages/MasterPage.Master" AutoEventWireup="true" CodeBehind="ChangePassword.aspx.cs" Inherits="LANNOFEN.Pages.Admin.ChangePassword" %>
<asp:Content ContentPlaceHolderID="ContentPlaceTitle" runat="server">
    <asp:Label ID="lblTitlePage" runat="server" Text="Смена пароля" CssClass="lblChangeUser" />
</asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceFrameMain" runat="server">
    <table>
        <tr><td>Логин</td><td><asp:TextBox ID="tbLogin" runat="server" /></td></tr>
        <tr><td>Старый пароль</td><td><asp:TextBox ID="tbOldPassword" runat="server" TextMode="Password" /></td></tr>
        <tr><td>Новый пароль</td><td><asp:TextBox ID="tbNewPassword" runat="server" TextMode="Password" /></td></tr>
        <tr><td>Повторите пароль</td><td><asp:TextBox ID="tbConfirmPassword" runat="server" TextMode="Password" /></td></tr>
        <tr><td></td><td><asp:Button ID="ButtonApply" runat="server" Text="Сменить пароль" OnClick="ButtonApply_Click" /></td></tr>
    </table>
    <asp:Label ID="lblExecuteError" runat="server" ForeColor="Red" Visible="false" />
</asp:Content>
