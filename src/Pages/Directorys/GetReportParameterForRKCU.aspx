<%@ Page Title="Отчет" Language="C#" MasterPageFile="~/Pages/MasterPage.Master" AutoEventWireup="true" CodeBehind="GetReportParameterForRKCU.aspx.cs" Inherits="LANNOFEN.Pages.Directorys.GetReportParameterForRKCU" %>
<asp:Content ContentPlaceHolderID="ContentPlaceTitle" runat="server">
    <asp:Label ID="lblTitlePage" runat="server" Text="Параметры отчета" CssClass="lblChangeUser" />
</asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceFrameMain" runat="server">
    <table>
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
    </table>
    <asp:Label ID="lblExecuteError" runat="server" Text="Нет филиалов для отчета за выбранный период" ForeColor="Red" Visible="false" /><br />
    <asp:Button ID="ButtonApply" runat="server" Text="Применить" OnClick="ButtonApply_Click" />
    <asp:Button ID="ButtonCancel" runat="server" Text="Отмена" CausesValidation="false" OnClick="ButtonCancel_Click" />
</asp:Content>
