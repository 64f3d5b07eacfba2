<%@ Page Title="Права пользователей" Language="C#" MasterPageFile="~/Pages/MasterPage.Master" AutoEventWireup="true" CodeBehind="ManagerUsers.aspx.cs" Inherits="LANNOFEN.Pages.Admin.ManagerUsers" %>
<asp:Content ContentPlaceHolderID="ContentPlaceTitle" runat="server">
    <asp:Label ID="lblTitlePage" runat="server" Text="Права пользователей" CssClass="lblChangeUser" />
</asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceFrameMain" runat="server">
    <asp:GridView ID="GridViewUsersList" runat="server" AutoGenerateColumns="false" DataKeyNames="ID" OnSelectedIndexChanged="GridViewUsersList_SelectedIndexChanged">
        <HeaderStyle CssClass="ssHeader" />
        <Columns>
            <asp:BoundField DataField="Family" HeaderText="Фамилия" ItemStyle-Width="100" />
            <asp:BoundField DataField="FirstName" HeaderText="Имя" ItemStyle-Width="70" />
            <asp:BoundField DataField="SecondName" HeaderText="Отчество" ItemStyle-Width="80" />
            <asp:BoundField DataField="Name" HeaderText="Логин" ItemStyle-Width="80" />
            <asp:BoundField DataField="OfficeName" HeaderText="Должность и отдел" ItemStyle-Width="300" />
            <asp:BoundField DataField="UserDepartmentName" HeaderText="Филиал" ItemStyle-Width="150" />
            <asp:CommandField ShowSelectButton="true" SelectText="Права" />
        </Columns>
    </asp:GridView>
</asp:Content>
