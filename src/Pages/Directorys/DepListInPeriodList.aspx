<%@ Page Title="Состав филиалов" Language="C#" MasterPageFile="~/Pages/MasterPage.Master" AutoEventWireup="true" CodeBehind="DepListInPeriodList.aspx.cs" Inherits="LANNOFEN.Pages.Directorys.DepListInPeriodList" %>
<asp:Content ContentPlaceHolderID="ContentPlaceTitle" runat="server">
    <asp:Label ID="lblTitlePage" runat="server" Text="Состав филиалов" CssClass="lblChangeUser" />
</asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceFrameMain" runat="server">
    <asp:CheckBox ID="cbOnlyActualDate" runat="server" Text="Только действующий на сегодня" AutoPostBack="true" OnCheckedChanged="cbOnlyActualDate_CheckedChanged" />
    <asp:GridView ID="gvDepListInPeriodListHeader" runat="server" AutoGenerateColumns="false" ShowHeaderWhenEmpty="true" HeaderStyle-CssClass="ssCellHidden" OnDataBound="gvDepListInPeriodListHeader_DataBound">
        <Columns>
            <asp:BoundField DataField="Name" />
        </Columns>
    </asp:GridView>
    <asp:GridView ID="gvDepListInPeriodsList" runat="server" AutoGenerateColumns="false" ShowHeader="false" DataKeyNames="ID"
        OnRowDataBound="gvDepListInPeriodsList_RowDataBound" OnSelectedIndexChanged="gvDepListInPeriodsList_SelectedIndexChanged">
        <Columns>
            <asp:BoundField DataField="Name" ItemStyle-Width="350" />
            <asp:BoundField DataField="YearName" ItemStyle-Width="90" />
            <asp:BoundField DataField="MounthName" ItemStyle-Width="110" />
            <asp:CommandField ShowSelectButton="true" SelectText="Изменить" ItemStyle-Width="32" />
        </Columns>
    </asp:GridView>
</asp:Content>
