<%@ Page Title="Филиалы" Language="C#" MasterPageFile="~/Pages/MasterPage.Master" AutoEventWireup="true" CodeBehind="DepartmentList.aspx.cs" Inherits="LANNOFEN.Pages.Directorys.DepartmentList" %>
<asp:Content ContentPlaceHolderID="ContentPlaceTitle" runat="server">
    <asp:Label ID="lblTitlePage" runat="server" Text="Филиалы" CssClass="lblChangeUser" />
</asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceFrameMain" runat="server">
    <asp:GridView ID="gvDepartmentListHeader" runat="server" AutoGenerateColumns="false" ShowHeaderWhenEmpty="true" HeaderStyle-CssClass="ssCellHidden" OnDataBound="gvDepartmentListHeader_DataBound">
        <Columns>
            <asp:BoundField DataField="DepartmentName" />
        </Columns>
    </asp:GridView>
    <asp:GridView ID="gvDepartmentsList" runat="server" AutoGenerateColumns="false" ShowHeader="false" DataKeyNames="DepartmentID"
        OnRowDataBound="gvDepartmentsList_RowDataBound" OnSelectedIndexChanged="gvDepartmentsList_SelectedIndexChanged">
        <Columns>
            <asp:BoundField DataField="DepartmentName" ItemStyle-Width="400" />
            <asp:BoundField DataField="DepartmentCode" ItemStyle-Width="100" />
            <asp:BoundField DataField="DepartmentSort" ItemStyle-Width="100" />
            <asp:CommandField ShowSelectButton="true" SelectText="Изменить" ItemStyle-Width="32" />
        </Columns>
    </asp:GridView>
</asp:Content>
