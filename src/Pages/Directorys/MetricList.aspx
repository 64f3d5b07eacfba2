<%@ Page Title="Показатели" Language="C#" MasterPageFile="~/Pages/MasterPage.Master" AutoEventWireup="true" CodeBehind="MetricList.aspx.cs" Inherits="LANNOFEN.Pages.Directorys.MetricList" %>
<asp:Content ContentPlaceHolderID="ContentPlaceTitle" runat="server">
    <asp:Label ID="lblTitlePage" runat="server" Text="Показатели" CssClass="lblChangeUser" />
</asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceFrameMain" runat="server">
    <asp:GridView ID="gvMetricListHeader" runat="server" AutoGenerateColumns="false" ShowHeaderWhenEmpty="true" HeaderStyle-CssClass="ssCellHidden" OnDataBound="gvMetricListHeader_DataBound">
        <Columns>
            <asp:BoundField DataField="MetricName" />
        </Columns>
    </asp:GridView>
    <asp:GridView ID="gvMetricsList" runat="server" AutoGenerateColumns="false" ShowHeader="false" DataKeyNames="MetricID"
        OnSelectedIndexChanged="gvMetricsList_SelectedIndexChanged">
        <Columns>
            <asp:BoundField DataField="MetricScreenCode" ItemStyle-Width="50" />
            <asp:BoundField DataField="MetricName" ItemStyle-Width="400" />
            <asp:BoundField DataField="MetricCode" ItemStyle-Width="50" />
            <asp:BoundField DataField="MetricSort" ItemStyle-Width="80" />
            <asp:BoundField DataField="MetricFarmName" ItemStyle-Width="200" />
            <asp:BoundField DataField="MetricCategoryName" ItemStyle-Width="50" />
            <asp:CheckBoxField DataField="FlagMetricWrite" ReadOnly="true" ItemStyle-Width="50" />
            <asp:CheckBoxField DataField="FlagMetricCalculation" ReadOnly="true" ItemStyle-Width="50" />
            <asp:CheckBoxField DataField="FlagMetricTextRow" ReadOnly="true" ItemStyle-Width="50" />
            <asp:CommandField ShowSelectButton="true" SelectText="Изменить" ItemStyle-Width="32" />
        </Columns>
    </asp:GridView>
</asp:Content>
