<%@ Page Title="Пользователь" Language="C#" MasterPageFile="~/Pages/MasterPage.Master" AutoEventWireup="true" CodeBehind="ChangeUser.aspx.cs" Inherits="LANNOFEN.Pages.Admin.ChangeUser" %>
<asp:Content ContentPlaceHolderID="ContentPlaceTitle" runat="server">
    <asp:Label ID="lblTitlePage" runat="server" Text="Пользователь" CssClass="lblChangeUser" />
</asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceFrameMain" runat="server">
    <table>
        <tr><td>Фамилия</td><td><asp:TextBox ID="tbFamily" runat="server" Width="300" /></td></tr>
        <tr><td>Имя</td><td><asp:TextBox ID="tbFirstName" runat="server" Width="300" /></td></tr>
        <tr><td>Отчество</td><td><asp:TextBox ID="tbSecondName" runat="server" Width="300" /></td></tr>
        <tr><td>Логин</td><td><asp:TextBox ID="tbLogin" runat="server" Width="300" /></td></tr>
        <tr><td>Пароль</td><td><asp:TextBox ID="tbPassword" runat="server" Width="300" /></td></tr>
        <tr><td>Роль</td><td><asp:DropDownList ID="ddlRole" runat="server" DataTextField="RoleName" DataValueField="RoleID" Width="300" /></td></tr>
        <tr><td>Филиал</td><td><asp:DropDownList ID="ddlDepartment" runat="server" DataTextField="DepartmentName" DataValueField="DepartmentID" Width="300" /></td></tr>
        <tr><td>Должность и отдел</td><td><asp:TextBox ID="tbOfficeName" runat="server" Width="300" /></td></tr>
        <tr><td>E-mail</td><td><asp:TextBox ID="tbEMail" runat="server" Width="300" /></td></tr>
        <tr><td>Телефон</td><td><asp:TextBox ID="tbPhone" runat="server" Width="300" /></td></tr>
        <tr><td></td><td><asp:CheckBox ID="cbCheckAutoPassword" runat="server" Text="Временный пароль (сменить при входе)" /></td></tr>
        <tr><td></td><td><asp:CheckBox ID="cbCheckAddNewReportParameter" runat="server" Text="Создание строк ввода данных" /></td></tr>
        <tr><td></td><td><asp:CheckBox ID="cbCheckEconomicDepartment" runat="server" Text="Подпись ЦА" /></td></tr>
        <tr><td></td><td><asp:CheckBox ID="cbCheckFilialDepartment" runat="server" Text="Подпись филиала/РЦКУ" /></td></tr>
        <tr><td></td><td><asp:CheckBox ID="cbCheckRegionDirection" runat="server" Text="Подпись региональной дирекции" /></td></tr>
        <tr><td></td><td><asp:CheckBox ID="cbCheckRKCU" runat="server" Text="Отчеты РЦКУ" /></td></tr>
    </table>
    <asp:Label ID="lblExecuteError" runat="server" ForeColor="Red" Visible="false" /><br />
    <asp:Button ID="ButtonApply" runat="server" Text="Сохранить" OnClick="ButtonApply_Click" />
    <asp:Button ID="ButtonCancel" runat="server" Text="Отмена" OnClick="ButtonCancel_Click" />
</asp:Content>
