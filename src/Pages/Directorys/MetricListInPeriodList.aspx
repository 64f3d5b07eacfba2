<%@ Page Title="Активные показатели" Language="C#" MasterPageFile="~/Pages/MasterPage.Master" AutoEventWireup="true" CodeBehind="MetricListInPeriodList.aspx.cs" Inherits="LANNOFEN.Pages.Directorys.MetricListInPeriodList" %>
<asp:Content ContentPlaceHolderID="ContentPlaceTitle" runat="server">
    <asp:Label ID="lblTitlePage" runat="server" Text="Активные показатели" CssClass="lblChangeUser" />
</asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceFrameMain" runat="server">
    <asp:CheckBox ID="cbOnlyActualDate" runat="server" Text="Только действующий на сегодня" AutoPostBack="true" OnCheckedChanged="cbOnlyActualDate_CheckedChanged" />
    <asp:GridView ID="gvMetricListInPeriodListHeader" runat="server" AutoGenerateColumns="false" ShowHeaderWhenEmpty="true" HeaderStyle-CssClass="ssCellHidden" OnDataBound="gvMetricListInPeriodListHeader_DataBound">
        <Columns>
            <asp:BoundField DataField="Name" />
        </Columns>
    </asp:GridView>
    <asp:GridView ID="gvMetricListInPeriodsList" runat="server" AutoGenerateColumns="false" ShowHeader="false" DataKeyNames="ID"
        OnRowDataBound="gvMetricListInPeriodsList_RowDataBound" OnSelectedIndexChanged="gvMetricListInPeriodsList_SelectedIndexChanged">
        <Columns>
            <asp:BoundField DataField="Name" ItemStyle-Width="350" />
            <asp:BoundField DataField="YearName" ItemStyle-Width="90" />
            <asp:BoundField DataField="MounthName" ItemStyle-Width="110" />
            <asp:CommandField ShowSelectButton="true" SelectText="Изменить" ItemStyle-Width="32" />
        </Columns>
    </asp:GridView>
</asp:Content>
