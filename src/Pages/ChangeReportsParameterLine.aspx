<%@ Page Title="Строка отчета" Language="C#" MasterPageFile="~/Pages/MasterPage.Master" AutoEventWireup="true" CodeBehind="ChangeReportsParameterLine.aspx.cs" Inherits="LANNOFEN.Pages.ChangeReportsParameterLine" %>
<asp:Content ContentPlaceHolderID="ContentPlaceTitle" runat="server">
    <asp:Label ID="lblTitlePage" runat="server" Text="Строка отчета" CssClass="lblChangeUser" />
</asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceFrameMain" runat="server">
    <table>
        <tr>
            <td><asp:Label ID="lblDepartment" runat="server" Text="Департамент" /></td>
            <td><asp:DropDownList ID="ddDepartment" runat="server" DataTextField="DepartmentName" DataValueField="DepartmentID" Width="300" />
                <asp:RequiredFieldValidator ID="rtfDepartment" runat="server" ControlToValidate="ddDepartment" ErrorMessage="Выберите департамент" ForeColor="Red" Display="Dynamic" /></td>
        </tr>
        <tr>
            <td><asp:Label ID="lblMounth" runat="server" Text="Месяц" /></td>
            <td><asp:DropDownList ID="ddMounth" runat="server" DataTextField="MounthName" DataValueField="MounthID" />
                <asp:RequiredFieldValidator ID="rtfMounth" runat="server" ControlToValidate="ddMounth" ErrorMessage="Выберите месяц" ForeColor="Red" Display="Dynamic" /></td>
        </tr>
        <tr>
            <td><asp:Label ID="lblYear" runat="server" Text="Год" /></td>
            <td><asp:DropDownList ID="ddYear" runat="server" DataTextField="YearName" DataValueField="YearID" />
                <asp:RequiredFieldValidator ID="rfvddYear" runat="server" ControlToValidate="ddYear" ErrorMessage="Выберите год" ForeColor="Red" Display="Dynamic" /></td>
        </tr>
        <tr>
            <td><asp:Label ID="lblTypeID" runat="server" Text="Тип отчета" /></td>
            <td><asp:DropDownList ID="ddTypeID" runat="server" DataTextField="ViewType" DataValueField="TypeID" />
                <asp:RequiredFieldValidator ID="rfvTypeID" runat="server" ControlToValidate="ddTypeID" ErrorMessage="Выберите тип отчета" ForeColor="Red" Display="Dynamic" /></td>
        </tr>
        <tr>
            <td><asp:Label ID="lblReportComment" runat="server" Text="Примечание" /></td>
            <td><asp:TextBox ID="tbReportComment" runat="server" TextMode="MultiLine" Rows="3" Width="300" /></td>
        </tr>
    </table>
    <asp:Label ID="lblExecuteError" runat="server" Text="Не удалось сохранить строку отчета" ForeColor="Red" Visible="false" />
    <br />
    <asp:Button ID="ButtonApply" runat="server" Text="Сохранить" OnClick="ButtonApply_Click" />
    <asp:Button ID="ButtonCancel" runat="server" Text="Отмена" CausesValidation="false" OnClick="ButtonCancel_Click" />
</asp:Content>
