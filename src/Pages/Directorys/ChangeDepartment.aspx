<%@ Page Title="Филиал" Language="C#" MasterPageFile="~/Pages/MasterPage.Master" AutoEventWireup="true" CodeBehind="ChangeDepartment.aspx.cs" Inherits="LANNOFEN.Pages.Directorys.ChangeDepartment" %>
<asp:Content ContentPlaceHolderID="ContentPlaceTitle" runat="server">
    <asp:Label ID="lblTitlePage" runat="server" Text="Филиал" CssClass="lblChangeUser" />
</asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceFrameMain" runat="server">
    <table>
        <tr>
            <td><asp:Label ID="lblName" runat="server" Text="Наименование" /></td>
            <td><asp:TextBox ID="tbName" runat="server" Width="400" />
                <asp:RequiredFieldValidator ID="rfvName" runat="server" ControlToValidate="tbName" ErrorMessage="Введите наименование" ForeColor="Red" Display="Dynamic" /></td>
        </tr>
        <tr>
            <td><asp:Label ID="lblCode" runat="server" Text="Код" /></td>
            <td><asp:TextBox ID="tbCode" runat="server" />
                <asp:RequiredFieldValidator ID="rfvCode" runat="server" ControlToValidate="tbCode" ErrorMessage="Введите код" ForeColor="Red" Display="Dynamic" /></td>
        </tr>
        <tr>
            <td><asp:Label ID="lblSort" runat="server" Text="Сортировка" /></td>
            <td><asp:TextBox ID="tbSort" runat="server" />
                <asp:RequiredFieldValidator ID="rfvSort" runat="server" ControlToValidate="tbSort" ErrorMessage="Введите сортировку" ForeColor="Red" Display="Dynamic" /></td>
        </tr>
        <tr>
            <td><asp:Label ID="lblCategory" runat="server" Text="Только исполнитель" /></td>
            <td><asp:CheckBox ID="cbOnlyPerformerFlag" runat="server" /></td>
        </tr>
    </table>
    <asp:Label ID="lblExecuteError" runat="server" Text="Ошибка сохранения. Проверьте корректность данных." ForeColor="Red" Visible="false" /><br />
    <asp:Button ID="ButtonApply" runat="server" Text="Сохранить" OnClick="ButtonApply_Click" />
    <asp:Button ID="ButtonCancel" runat="server" Text="Отмена" CausesValidation="false" OnClick="ButtonCancel_Click" />
</asp:Content>
