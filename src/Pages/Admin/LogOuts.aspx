<%@ Page Title="Логи приложения" Language="C#" MasterPageFile="~/Pages/MasterPage.Master" AutoEventWireup="true" CodeBehind="LogOuts.aspx.cs" Inherits="LANNOFEN.Pages.Admin.LogOuts" %>
<asp:Content ContentPlaceHolderID="ContentPlaceTitle" runat="server">
    <asp:Label ID="lblTitlePage" runat="server" Text="Логи приложения" CssClass="lblChangeUser" />
</asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceFrameMain" runat="server">
    с <asp:TextBox ID="tbBeginDate" runat="server" Width="90" />
    по <asp:TextBox ID="tbEndDate" runat="server" Width="90" />
    <asp:Button ID="btnSelect" runat="server" Text="Показать" OnClick="btnSelect_Click" />
    <asp:Button ID="btnClear" runat="server" Text="Очистить журнал за период" OnClick="btnClear_Click" OnClientClick="return confirm('Удалить записи журнала за период?');" />
    <asp:GridView ID="gvLogOutList" runat="server" AutoGenerateColumns="false" EmptyDataText="Записей за период нет">
        <HeaderStyle CssClass="ssHeader" />
        <Columns>
            <asp:BoundField DataField="LogDate" HeaderText="Дата" DataFormatString="{0:dd.MM.yyyy HH:mm:ss}" ItemStyle-Width="130" />
            <asp:BoundField DataField="Family" HeaderText="Фамилия" ItemStyle-Width="100" />
            <asp:BoundField DataField="FirstName" HeaderText="Имя" ItemStyle-Width="70" />
            <asp:BoundField DataField="SecondName" HeaderText="Отчество" ItemStyle-Width="80" />
            <asp:BoundField DataField="RoleName" HeaderText="Роль" ItemStyle-Width="100" />
            <asp:BoundField DataField="DepartmentName" HeaderText="Филиал" ItemStyle-Width="150" />
            <asp:BoundField DataField="LogType" HeaderText="Тип" ItemStyle-Width="100" />
            <asp:BoundField DataField="LogMessage" HeaderText="Событие" ItemStyle-Width="400" />
        </Columns>
    </asp:GridView>
</asp:Content>
