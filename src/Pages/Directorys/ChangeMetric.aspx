<%@ Page Title="Показатель" Language="C#" MasterPageFile="~/Pages/MasterPage.Master" AutoEventWireup="true" CodeBehind="ChangeMetric.aspx.cs" Inherits="LANNOFEN.Pages.Directorys.ChangeMetricList" %>
<asp:Content ContentPlaceHolderID="ContentPlaceTitle" runat="server">
    <asp:Label ID="lblTitlePage" runat="server" Text="Показатель" CssClass="lblChangeUser" />
</asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceFrameMain" runat="server">
    <table>
        <tr>
            <td><asp:Label ID="lblName" runat="server" Text="Наименование" /></td>
            <td><asp:TextBox ID="tbName" runat="server" Width="400" />
                <asp:RequiredFieldValidator ID="rfvName" runat="server" ControlToValidate="tbName" ErrorMessage="Введите наименование" ForeColor="Red" Display="Dynamic" /></td>
        </tr>
        <tr>
            <td><asp:Label ID="lblSecondName" runat="server" Text="Второе наименование" /></td>
            <td><asp:TextBox ID="tbSecondName" runat="server" Width="400" /></td>
        </tr>
        <tr>
            <td><asp:Label ID="lblScreenCode" runat="server" Text="№ п/п" /></td>
            <td><asp:TextBox ID="tbScreenCode" runat="server" /></td>
        </tr>
        <tr>
            <td><asp:Label ID="lblCode" runat="server" Text="Код" /></td>
            <td><asp:TextBox ID="tbCode" runat="server" /></td>
        </tr>
        <tr>
            <td><asp:Label ID="lblSort" runat="server" Text="Сортировка" /></td>
            <td><asp:TextBox ID="tbSort" runat="server" />
                <asp:RequiredFieldValidator ID="rfvSort" runat="server" ControlToValidate="tbSort" ErrorMessage="Введите сортировку" ForeColor="Red" Display="Dynamic" /></td>
        </tr>
        <tr>
            <td><asp:Label ID="lblFarmID" runat="server" Text="Хозяйство" /></td>
            <td><asp:DropDownList ID="ddlFarm" runat="server" DataTextField="FarmName" DataValueField="FarmID" /></td>
        </tr>
        <tr>
            <td><asp:Label ID="lblCategoryID" runat="server" Text="Категория" /></td>
            <td><asp:DropDownList ID="ddlCategory" runat="server" DataTextField="MetricCategoryName" DataValueField="MetricCategoryID" />
                <asp:RequiredFieldValidator ID="rfvCategory" runat="server" ControlToValidate="ddlCategory" ErrorMessage="Выберите категорию" ForeColor="Red" Display="Dynamic" /></td>
        </tr>
        <tr>
            <td><asp:Label ID="lblParameter" runat="server" Text="Параметры показателя" /></td>
            <td><asp:RadioButtonList ID="rbParameter" runat="server">
                    <asp:ListItem Value="1" Text="Вводимый" />
                    <asp:ListItem Value="2" Text="Вычисляемый" />
                    <asp:ListItem Value="4" Text="Текстовый" />
                </asp:RadioButtonList></td>
        </tr>
        <tr>
            <td><asp:Label ID="lblColor" runat="server" Text="Цвет строки" /></td>
            <td><asp:RadioButtonList ID="rbColor" runat="server">
                    <asp:ListItem Value="16" Text="коричневый" />
                    <asp:ListItem Value="32" Text="зелёный" />
                    <asp:ListItem Value="64" Text="жёлтый" />
                    <asp:ListItem Value="128" Text="голубой" />
                </asp:RadioButtonList></td>
        </tr>
    </table>
    <asp:Label ID="lblExecuteError" runat="server" Text="Ошибка сохранения. Проверьте корректность данных." ForeColor="Red" Visible="false" /><br />
    <asp:Button ID="ButtonApply" runat="server" Text="Сохранить" OnClick="ButtonApply_Click" />
    <asp:Button ID="ButtonCancel" runat="server" Text="Отмена" CausesValidation="false" OnClick="ButtonCancel_Click" />
</asp:Content>
