<%@ Page Title="Пользователи" Language="C#" MasterPageFile="~/Pages/MasterPage.Master" AutoEventWireup="true" CodeBehind="Users.aspx.cs" Inherits="LANNOFEN.Pages.Admin.Users" %>
<asp:Content ContentPlaceHolderID="ContentPlaceTitle" runat="server">
    <asp:Label ID="lblTitlePage" runat="server" Text="Пользователи" CssClass="lblChangeUser" />
</asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceFrameMain" runat="server">
    <asp:GridView ID="gvUserListHeader" runat="server" AutoGenerateColumns="false" ShowHeaderWhenEmpty="true" OnDataBound="gvUserListHeader_DataBound">
        <HeaderStyle CssClass="ssCellHidden" />
        <Columns><asp:BoundField HeaderText="" /></Columns>
    </asp:GridView>
    <asp:GridView ID="GridViewUsersList" runat="server" AutoGenerateColumns="false" ShowHeader="false" DataKeyNames="ID"
        OnRowDataBound="GridViewUsersList_RowDataBound" OnSelectedIndexChanged="GridViewUsersList_SelectedIndexChanged" OnRowDeleting="GridViewUsersList_RowDeleting">
        <Columns>
            <asp:BoundField DataField="Family" ItemStyle-Width="100" />
            <asp:BoundField DataField="FirstName" ItemStyle-Width="70" />
            <asp:BoundField DataField="SecondName" ItemStyle-Width="80" />
            <asp:BoundField DataField="Name" ItemStyle-Width="80" />
            <asp:BoundField DataField="OfficeName" ItemStyle-Width="300" />
            <asp:BoundField DataField="Phone" ItemStyle-Width="80" />
            <asp:BoundField DataField="EMail" ItemStyle-Width="80" />
            <asp:BoundField DataField="UserDepartmentName" ItemStyle-Width="150" />
            <asp:BoundField DataField="UserRoleName" ItemStyle-Width="100" />
            <asp:CommandField ShowSelectButton="true" SelectText="Изменить" ItemStyle-Width="45" />
            <asp:TemplateField ItemStyle-Width="22"><ItemTemplate><asp:ImageButton ID="ibBlockUser" runat="server" CommandName="Delete" ImageUrl="~/Images/unlock.png" ToolTip="Блокировать/разблокировать" /></ItemTemplate></asp:TemplateField>
        </Columns>
    </asp:GridView>
</asp:Content>
