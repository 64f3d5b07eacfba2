<%@ Page Title="Состав филиалов в периоде" Language="C#" MasterPageFile="~/Pages/MasterPage.Master" AutoEventWireup="true" CodeBehind="ChangeDepListInPeriod.aspx.cs" Inherits="LANNOFEN.Pages.Directorys.ChangeDepListInPeriod" %>
<asp:Content ContentPlaceHolderID="ContentPlaceTitle" runat="server">
    <asp:Label ID="lblTitlePage" runat="server" Text="Состав филиалов в периоде" CssClass="lblChangeUser" />
</asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceFrameMain" runat="server">
    <table>
        <tr>
            <td><asp:Label ID="lblMounth" runat="server" Text="Месяц" /></td>
            <td><asp:DropDownList ID="ddlMounth" runat="server" DataTextField="MounthName" DataValueField="MounthID" />
                <asp:RequiredFieldValidator ID="rtfMounth" runat="server" ControlToValidate="ddlMounth" ErrorMessage="Выберите месяц" ForeColor="Red" Display="Dynamic" /></td>
        </tr>
        <tr>
            <td><asp:Label ID="lblYear" runat="server" Text="Год" /></td>
            <td><asp:DropDownList ID="ddlYear" runat="server" DataTextField="YearName" DataValueField="YearID" />
                <asp:RequiredFieldValidator ID="rtfYear" runat="server" ControlToValidate="ddlYear" ErrorMessage="Выберите год" ForeColor="Red" Display="Dynamic" /></td>
        </tr>
    </table>
    <asp:Label ID="lblExecuteError" runat="server" ForeColor="Red" Visible="false" /><br />
    <asp:Button ID="btnGenLastDepartment" runat="server" Text="Заполнить по действующему списку" CausesValidation="false" OnClick="btnGenLastDepartment_Click" />
    <asp:Button ID="CheckAllDepartment" runat="server" Text="Отметить все" CausesValidation="false"
        OnClientClick="var c = document.querySelectorAll('input[name$=cbCheckDepartment]'); for (var i = 0; i < c.length; i++) c[i].checked = true; return false;" />
    <asp:Button ID="UnCheckAllDepartment" runat="server" Text="Снять все" CausesValidation="false"
        OnClientClick="var c = document.querySelectorAll('input[name$=cbCheckDepartment]'); for (var i = 0; i < c.length; i++) c[i].checked = false; return false;" />
    <asp:Button ID="ButtonApply" runat="server" Text="Сохранить" OnClick="ButtonApply_Click" />
    <asp:Button ID="ButtonUndo" runat="server" Text="Вернуть" CausesValidation="false" OnClick="ButtonUndo_Click" />
    <asp:Button ID="ButtonCancel" runat="server" Text="Отмена" CausesValidation="false" OnClick="ButtonCancel_Click" />
    <br />
    <asp:Label ID="GridTitle" runat="server" Text="Филиалы" CssClass="lblChangeUser" />
    <asp:GridView ID="gvDepListInPeriodCheckList" runat="server" AutoGenerateColumns="false" HeaderStyle-CssClass="ssCellHidden" OnRowCreated="gvDepListInPeriodCheckList_RowCreated">
        <Columns>
            <asp:BoundField DataField="DepartmentName" ItemStyle-Width="300" />
            <asp:BoundField DataField="DepartmentCode" ItemStyle-Width="100" />
            <asp:TemplateField ItemStyle-Width="90">
                <ItemTemplate>
                    <asp:CheckBox ID="cbCheckDepartment" runat="server" Checked='<%# Eval("DepartmentIDCheckedInPeriod") %>' />
                    <asp:Label ID="lblDepartmentID" runat="server" Text='<%# Eval("DepartmentID") %>' CssClass="ssRowLabelHiddenID" />
                </ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
</asp:Content>
