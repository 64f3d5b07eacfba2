<%@ Page Title="Подписание отчета" Language="C#" MasterPageFile="~/Pages/MasterPage.Master" AutoEventWireup="true" CodeBehind="ChangeReportParameterBlock.aspx.cs" Inherits="LANNOFEN.Pages.Directorys.ChangeReportParameterBlock" %>
<asp:Content ContentPlaceHolderID="ContentPlaceTitle" runat="server">
    <asp:Label ID="lblTitlePage" runat="server" Text="Подписание отчета" CssClass="lblChangeUser" />
</asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceFrameMain" runat="server">
    <asp:Label ID="lblReportTitle" runat="server" Text="Отчет:" />
    <asp:Label ID="lblMonth" runat="server" />
    <asp:Label ID="lblYear" runat="server" />
    <asp:Label ID="lblType" runat="server" />
    <asp:Label ID="lblReportType" runat="server" />
    <asp:Label ID="lblDepartment" runat="server" />
    <br />
    <asp:Label ID="lblCheck" runat="server" />
    <br />
    <asp:Label ID="lblUnCheck" runat="server" Visible="false" />
    <br />
    <asp:Label ID="lblButtonTitle" runat="server" Text="Состояние отчета:" />
    <asp:Button ID="btnOne" runat="server" OnClick="ButtonCheckRegion_Click" />
    <asp:Button ID="btnTwo" runat="server" OnClick="ButtonUnCheckRegion_Click" />
    <asp:Button ID="btnThree" runat="server" OnClick="ButtonCheckFilial_Click" />
    <asp:Button ID="btnFour" runat="server" OnClick="ButtonUnCheckFilial_Click" />
    <asp:Button ID="btnFive" runat="server" />
    <asp:Button ID="btnSix" runat="server" Text="Выход" OnClick="ButtonExit_Click" />
    <br />
    <asp:Label ID="lblReportError" runat="server" Text="Не удалось изменить состояние отчета" ForeColor="Red" Visible="false" />
    <asp:GridView ID="gvGridBlokReportsParameterHistoryHeader" runat="server" AutoGenerateColumns="false" ShowHeaderWhenEmpty="true"
        HeaderStyle-CssClass="ssRowLabelHidden" OnDataBound="gvGridBlokReportsParameterHistoryHeader_DataBound">
        <Columns>
            <asp:BoundField HeaderText="" />
        </Columns>
    </asp:GridView>
    <asp:GridView ID="gvBlokReportsParameterHistoryList" runat="server" AutoGenerateColumns="false" ShowHeader="false">
        <Columns>
            <asp:BoundField DataField="OperationData" ItemStyle-Width="100" />
            <asp:BoundField DataField="OperationDesription" ItemStyle-Width="250" />
            <asp:BoundField DataField="UserFullName" ItemStyle-Width="300" />
            <asp:BoundField DataField="OfficeName" ItemStyle-Width="200" />
            <asp:BoundField DataField="DepartmentName" ItemStyle-Width="200" />
        </Columns>
    </asp:GridView>
</asp:Content>
