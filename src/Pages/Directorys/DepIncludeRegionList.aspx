<%@ Page Title="Региональные дирекции" Language="C#" MasterPageFile="~/Pages/MasterPage.Master" AutoEventWireup="true" CodeBehind="DepIncludeRegionList.aspx.cs" Inherits="LANNOFEN.Pages.Directorys.DepIncludeRegionList" %>
<asp:Content ContentPlaceHolderID="ContentPlaceTitle" runat="server">
    <asp:Label ID="lblTitlePage" runat="server" Text="Региональные дирекции" CssClass="lblChangeUser" />
</asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceFrameMain" runat="server">
    <asp:CheckBox ID="cbOnlyActualDate" runat="server" Text="Только действующие на сегодня" AutoPostBack="true" OnCheckedChanged="cbOnlyActualDate_CheckedChanged" />
    <asp:GridView ID="gvDepIncludeRegionListHeader" runat="server" AutoGenerateColumns="false" ShowHeaderWhenEmpty="true" HeaderStyle-CssClass="ssCellHidden" OnDataBound="gvDepIncludeRegionListHeader_DataBound">
        <Columns>
            <asp:BoundField DataField="DepartmentName" />
        </Columns>
    </asp:GridView>
    <asp:GridView ID="gvDepIncludeRegionsList" runat="server" AutoGenerateColumns="false" ShowHeader="false" DataKeyNames="ID"
        OnRowDataBound="gvDepIncludeRegionsList_RowDataBound" OnSelectedIndexChanged="gvDepIncludeRegionsList_SelectedIndexChanged">
        <Columns>
            <asp:BoundField DataField="DepartmentName" ItemStyle-Width="300" />
            <asp:BoundField DataField="DepartmentCode" ItemStyle-Width="100" />
            <asp:BoundField DataField="YearName" ItemStyle-Width="80" />
            <asp:BoundField DataField="MounthName" ItemStyle-Width="100" />
            <asp:CommandField ShowSelectButton="true" SelectText="Изменить" ItemStyle-Width="32" />
        </Columns>
    </asp:GridView>
</asp:Content>
