<%@ Page Title="Региональные дирекции филиала" Language="C#" MasterPageFile="~/Pages/MasterPage.Master" AutoEventWireup="true" CodeBehind="ChangeDepIncludeRegion.aspx.cs" Inherits="LANNOFEN.Pages.Directorys.ChangeDepIncludeRegion" %>
<asp:Content ContentPlaceHolderID="ContentPlaceTitle" runat="server">
    <asp:Label ID="lblTitlePage" runat="server" Text="Региональные дирекции филиала" CssClass="lblChangeUser" />
</asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceFrameMain" runat="server">
    <table>
        <tr>
            <td><asp:Label ID="lblDepartmentName" runat="server" Text="Филиал" /></td>
            <td><asp:DropDownList ID="ddlDepartment" runat="server" DataTextField="DepartmentName" DataValueField="DepartmentID" />
                <asp:RequiredFieldValidator ID="rtfDepartment" runat="server" ControlToValidate="ddlDepartment" ErrorMessage="Выберите филиал" ForeColor="Red" Display="Dynamic" /></td>
        </tr>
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
    <asp:Button ID="btnGenLastDirection" runat="server" Text="Заполнить по действующему списку" CausesValidation="false" OnClick="btnGenLastDirection_Click" />
    <asp:Button ID="CheckAllRegion" runat="server" Text="Отметить все" CausesValidation="false"
        OnClientClick="var c = document.querySelectorAll('input[name$=cbCheckRegion]'); for (var i = 0; i < c.length; i++) c[i].checked = true; return false;" />
    <asp:Button ID="UnCheckAllRegion" runat="server" Text="Снять все" CausesValidation="false"
        OnClientClick="var c = document.querySelectorAll('input[name$=cbCheckRegion]'); for (var i = 0; i < c.length; i++) c[i].checked = false; return false;" />
    <asp:Button ID="ButtonApply" runat="server" Text="Сохранить" OnClick="ButtonApply_Click" />
    <asp:Button ID="ButtonUndo" runat="server" Text="Вернуть" CausesValidation="false" OnClick="ButtonUndo_Click" />
    <asp:Button ID="ButtonCancel" runat="server" Text="Отмена" CausesValidation="false" OnClick="ButtonCancel_Click" />
    <br />
    <asp:Label ID="GridTitle" runat="server" Text="Регионы" CssClass="lblChangeUser" />
    <asp:GridView ID="gvDepIncludeRegionCheckList" runat="server" AutoGenerateColumns="false" HeaderStyle-CssClass="ssCellHidden" OnRowCreated="gvDepIncludeRegionCheckList_RowCreated">
        <Columns>
            <asp:BoundField DataField="RegionName" ItemStyle-Width="250" />
            <asp:BoundField DataField="RegionCode" ItemStyle-Width="100" />
            <asp:TemplateField ItemStyle-Width="300">
                <ItemTemplate>
                    <asp:TextBox ID="tbRegionDirection" runat="server" Text='<%# Eval("RegionDirectionName") %>' Width="290" />
                </ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField ItemStyle-Width="90">
                <ItemTemplate>
                    <asp:CheckBox ID="cbCheckRegion" runat="server" Checked='<%# Eval("RegionDirectionCheckedInPeriod") %>' />
                    <asp:Label ID="lblRegionID" runat="server" Text='<%# Eval("RegionID") %>' CssClass="ssRowLabelHiddenID" />
                </ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
</asp:Content>
