<%@ Page Title="Ввод данных" Language="C#" MasterPageFile="~/Pages/MasterPage.Master" AutoEventWireup="true" CodeBehind="ReportsParameterList.aspx.cs" Inherits="LANNOFEN.Pages.ReportsParameterList" %>
<asp:Content ContentPlaceHolderID="ContentPlaceTitle" runat="server">
    <asp:Label ID="lblTitlePage" runat="server" Text="Отчеты" CssClass="lblChangeUser" />
</asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceFrameMain" runat="server">
    <asp:CheckBox ID="cbWithOutEconomicBlock" runat="server" Text="Без принятых ЦА" AutoPostBack="true" OnCheckedChanged="cbWithOutEconomicBlock_CheckedChanged" />
    <asp:CheckBox ID="cbWithOutFilialBlock" runat="server" Text="Без подписанных филиалом/РЦКУ" AutoPostBack="true" OnCheckedChanged="cbWithOutFilialBlock_CheckedChanged" />
    <asp:CheckBox ID="cbWithOutRegionBlock" runat="server" Text="Без подписанных дирекцией" AutoPostBack="true" OnCheckedChanged="cbWithOutRegionBlock_CheckedChanged" />
    <br />
    <asp:Label ID="lblReportError" runat="server" Text="Строка отчета не найдена" ForeColor="Red" Visible="false" />
    <asp:GridView ID="gvReportsParameterHeader" runat="server" AutoGenerateColumns="false" ShowHeaderWhenEmpty="true"
        HeaderStyle-CssClass="ssRowLabelHidden" OnDataBound="gvReportsParameterHeader_DataBound">
        <Columns>
            <asp:BoundField HeaderText="" />
        </Columns>
    </asp:GridView>
    <asp:GridView ID="gvReportsParameterList" runat="server" AutoGenerateColumns="false" ShowHeader="false" DataKeyNames="ReportParameterID"
        OnRowDataBound="gvReportsParameterList_RowDataBound" OnSelectedIndexChanged="gvReportsParameterList_SelectedIndexChanged"
        OnRowCommand="gvReportsParameterList_RowCommand">
        <Columns>
            <asp:BoundField DataField="YearName" ItemStyle-Width="30" />
            <asp:BoundField DataField="MonthName" ItemStyle-Width="50" />
            <asp:BoundField DataField="DepartmentName" ItemStyle-Width="200" />
            <asp:BoundField DataField="TypeReportName" ItemStyle-Width="250" />
            <asp:BoundField DataField="ViewType" ItemStyle-Width="80" />
            <asp:TemplateField ItemStyle-Width="60"><ItemTemplate><%# (bool)Eval("ReportIsCheckRegion") ? "Да" : "" %></ItemTemplate></asp:TemplateField>
            <asp:TemplateField ItemStyle-Width="60"><ItemTemplate><%# (bool)Eval("ReportIsCheckFilial") ? "Да" : "" %></ItemTemplate></asp:TemplateField>
            <asp:TemplateField ItemStyle-Width="60"><ItemTemplate><%# (bool)Eval("ReportIsCheckEconomic") ? "Да" : "" %></ItemTemplate></asp:TemplateField>
            <asp:BoundField DataField="Comment" ItemStyle-Width="250" />
            <asp:CommandField ShowSelectButton="true" SelectText="Ввод" ItemStyle-Width="34" />
            <asp:TemplateField ItemStyle-Width="34">
                <ItemTemplate><asp:LinkButton ID="lbShowReport" runat="server" Text="Отчет" CommandName="ShowReport" CommandArgument='<%# Eval("ReportParameterID") %>' /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField ItemStyle-Width="34">
                <ItemTemplate><asp:ImageButton ID="ibBlockReport" runat="server" ImageUrl="~/Images/unlock.png" ToolTip="Подписание" CommandName="BlockReport" CommandArgument='<%# Eval("ReportParameterID") %>' /></ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
</asp:Content>
