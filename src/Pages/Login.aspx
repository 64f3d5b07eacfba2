<%@ Page Title="Вход" Language="C#" MasterPageFile="~/Pages/MasterPage.Master" AutoEventWireup="true" CodeBehind="Login.aspx.cs" Inherits="LANNOFEN.Pages.Login" %>
<asp:Content ContentPlaceHolderID="ContentPlaceTitle" runat="server">
    <asp:Label ID="lblTitlePage" runat="server" Text="Вход в систему" CssClass="lblChangeUser" />
</asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceFrameMain" runat="server">
    <table>
        <tr>
            <td>Логин</td>
            <td><asp:TextBox ID="txtUserName" runat="server" />
                <asp:RequiredFieldValidator ID="rfvUserName" runat="server" ControlToValidate="txtUserName" ErrorMessage="Введите логин" ForeColor="Red" Display="Dynamic" /></td>
        </tr>
        <tr>
            <td>Пароль</td>
            <td><asp:TextBox ID="TextBox1" runat="server" Visible="false" />
                <asp:TextBox ID="txtPassword" runat="server" TextMode="Password" />
                <asp:RequiredFieldValidator ID="rfvPassword" runat="server" ControlToValidate="txtPassword" ErrorMessage="Введите пароль" ForeColor="Red" Display="Dynamic" /></td>
        </tr>
        <tr>
            <td></td>
            <td><asp:Button ID="btnLogin" runat="server" Text="Войти" OnClick="btnLogin_Click" /></td>
        </tr>
    </table>
    <asp:Label ID="lblAuthenticationError" runat="server" Text="Неверный логин или пароль" ForeColor="Red" Visible="false" />
    <asp:Label ID="lblPasswordDateFailed" runat="server" Text="Срок действия пароля истек. Обратитесь к администратору" ForeColor="Red" Visible="false" />
</asp:Content>
