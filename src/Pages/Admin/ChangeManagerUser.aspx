<%@ Page Title="Права пользователя" Language="C#" MasterPageFile="~/Pages/MasterPage.Master" AutoEventWireup="true" CodeBehind="ChangeManagerUser.aspx.cs" Inherits="LANNOFEN.Pages.Admin.ChangeManagerUser" %>
<asp:Content ContentPlaceHolderID="ContentPlaceTitle" runat="server">
    <asp:Label ID="lblTitlePage" runat="server" Text="Права пользователя по регионам" CssClass="lblChangeUser" />
</asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceFrameMain" runat="server">
    <table>
        <tr><td colspan="2"><asp:Label ID="lblFIO" runat="server" Text="Пользователь" CssClass="lblChangeUser" /></td></tr>
        <tr><td><asp:Label ID="lblTitleFamilt" runat="server" Text="Фамилия" /></td><td><asp:Label ID="lblFamily" runat="server" /></td></tr>
        <tr><td><asp:Label ID="lblTitleFirstName" runat="server" Text="Имя" /></td><td><asp:Label ID="lblFirstName" runat="server" /></td></tr>
        <tr><td><asp:Label ID="lblTitleSecondName" runat="server" Text="Отчество" /></td><td><asp:Label ID="lblSecondName" runat="server" /></td></tr>
        <tr><td colspan="2"><asp:Label ID="lblProperty" runat="server" Text="Сведения" CssClass="lblChangeUser" /></td></tr>
        <tr><td><asp:Label ID="lblTitleOfficeName" runat="server" Text="Должность и отдел" /></td><td><asp:Label ID="lblOfficeName" runat="server" /></td></tr>
        <tr><td><asp:Label ID="lblTitlePhone" runat="server" Text="Телефон" /></td><td><asp:Label ID="lblPhone" runat="server" /></td></tr>
        <tr><td><asp:Label ID="lblTitleMail" runat="server" Text="E-mail" /></td><td><asp:Label ID="lblMail" runat="server" /></td></tr>
        <tr><td><asp:Label ID="lblDepartmentTitle" runat="server" Text="Филиал" /></td><td><asp:Label ID="lblDepartmentName" runat="server" /></td></tr>
    </table>
    <asp:Label ID="lblExecuteError" runat="server" ForeColor="Red" Visible="false" /><br />
    <asp:Button ID="CheckAllInputData" runat="server" Text="Отметить ввод данных" OnClick="CheckAllInputData_Click" />
    <asp:Button ID="UnCheckAllInputData" runat="server" Text="Снять ввод данных" OnClick="UnCheckAllInputData_Click" />
    <asp:Button ID="CheckAllBlock" runat="server" Text="Отметить блокировки" OnClick="CheckAllBlock_Click" />
    <asp:Button ID="UnCheckAllBlock" runat="server" Text="Снять блокировки" OnClick="UnCheckAllBlock_Click" />
    <br />
    <asp:Label ID="GridTitle" runat="server" Text="Права по регионам" CssClass="lblChangeUser" />
    <asp:GridView ID="gvUserBalanceCheckList" runat="server" AutoGenerateColumns="false" ShowHeader="true" OnRowCreated="gvUserBalanceCheckList_RowCreated">
        <HeaderStyle CssClass="ssCellHidden" />
        <Columns>
            <asp:TemplateField ItemStyle-Width="250"><ItemTemplate><%# Eval("BalanceRegionName") %><asp:Label ID="lblBalanceRegionID" runat="server" Text='<%# Eval("BalanceRegionID") %>' Visible="false" /><asp:Label ID="lblUserID" runat="server" Text='<%# Eval("UserID") %>' Visible="false" /><asp:Label ID="lblRegionID" runat="server" Text='<%# Eval("RegionID") %>' Visible="false" /></ItemTemplate></asp:TemplateField>
            <asp:TemplateField ItemStyle-Width="100"><ItemTemplate><asp:CheckBox ID="cbCheckRead" runat="server" Checked='<%# Eval("CheckRead") %>' /></ItemTemplate></asp:TemplateField>
            <asp:TemplateField ItemStyle-Width="100"><ItemTemplate><asp:CheckBox ID="cbCheckWrite" runat="server" Checked='<%# Eval("CheckWrite") %>' /></ItemTemplate></asp:TemplateField>
            <asp:TemplateField ItemStyle-Width="100"><ItemTemplate><asp:CheckBox ID="cbCheckDepartment" runat="server" Checked='<%# Eval("CheckDepartment") %>' /></ItemTemplate></asp:TemplateField>
            <asp:TemplateField ItemStyle-Width="100"><ItemTemplate><asp:CheckBox ID="cbCheckRegion" runat="server" Checked='<%# Eval("CheckRegion") %>' /></ItemTemplate></asp:TemplateField>
        </Columns>
    </asp:GridView>
    <asp:Button ID="ButtonApply" runat="server" Text="Сохранить" OnClick="ButtonApply_Click" />
    <asp:Button ID="ButtonUndo" runat="server" Text="Отменить изменения" OnClick="ButtonUndo_Click" />
    <asp:Button ID="ButtonCancel" runat="server" Text="Назад" OnClick="ButtonCancel_Click" />
</asp:Content>
