<%@ Page Title="Регионы" Language="C#" MasterPageFile="~/Pages/MasterPage.Master" AutoEventWireup="true" CodeBehind="RegionList.aspx.cs" Inherits="LANNOFEN.Pages.Directorys.RegionList" %>
<asp:Content ContentPlaceHolderID="ContentPlaceTitle" runat="server">
    <asp:Label ID="lblTitlePage" runat="server" Text="Регионы" CssClass="lblChangeUser" />
</asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceFrameMain" runat="server">
    <asp:GridView ID="gvRegionListHeader" runat="server" AutoGenerateColumns="false" ShowHeaderWhenEmpty="true" HeaderStyle-CssClass="ssCellHidden" OnDataBound="gvRegionListHeader_DataBound">
        <Columns>
            <asp:BoundField DataField="RegionName" />
        </Columns>
    </asp:GridView>
    <asp:GridView ID="gvRegionsList" runat="server" AutoGenerateColumns="false" ShowHeader="false" DataKeyNames="RegionID"
        OnRowDataBound="gvRegionsList_RowDataBound" OnSelectedIndexChanged="gvRegionsList_SelectedIndexChanged">
        <Columns>
            <asp:BoundField DataField="RegionName" ItemStyle-Width="300" />
            <asp:BoundField DataField="RegionCode" ItemStyle-Width="100" />
            <asp:BoundField DataField="RegionSort" ItemStyle-Width="100" />
            <asp:CommandField ShowSelectButton="true" SelectText="Изменить" ItemStyle-Width="32" />
        </Columns>
    </asp:GridView>
</asp:Content>
