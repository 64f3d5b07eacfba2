<%@ Page Title="Активные показатели в периоде" Language="C#" MasterPageFile="~/Pages/MasterPage.Master" AutoEventWireup="true" CodeBehind="ChangeMetricListInPeriod.aspx.cs" Inherits="LANNOFEN.Pages.Directorys.ChangeMetricListInPeriod" %>
<asp:Content ContentPlaceHolderID="ContentPlaceTitle" runat="server">
    <asp:Label ID="lblTitlePage" runat="server" Text="Активные показатели в периоде" CssClass="lblChangeUser" />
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
    <asp:Button ID="btnGenLastMetric" runat="server" Text="Заполнить по действующему списку" CausesValidation="false" OnClick="btnGenLastMetric_Click" />
    <asp:Button ID="CheckAllMetric" runat="server" Text="Отметить все" CausesValidation="false"
        OnClientClick="var c = document.querySelectorAll('input[name$=cbCheckMetric]'); for (var i = 0; i < c.length; i++) c[i].checked = true; return false;" />
    <asp:Button ID="UnCheckAllMetric" runat="server" Text="Снять все" CausesValidation="false"
        OnClientClick="var c = document.querySelectorAll('input[name$=cbCheckMetric]'); for (var i = 0; i < c.length; i++) c[i].checked = false; return false;" />
    <asp:Button ID="ButtonApply" runat="server" Text="Сохранить" OnClick="ButtonApply_Click" />
    <asp:Button ID="ButtonUndo" runat="server" Text="Вернуть" CausesValidation="false" OnClick="ButtonUndo_Click" />
    <asp:Button ID="ButtonCancel" runat="server" Text="Отмена" CausesValidation="false" OnClick="ButtonCancel_Click" />
    <br />
    <asp:Label ID="GridTitle" runat="server" Text="Показатели" CssClass="lblChangeUser" />
    <asp:GridView ID="gvMetricListInPeriodCheckList" runat="server" AutoGenerateColumns="false" HeaderStyle-CssClass="ssCellHidden" DataKeyNames="MetricID"
        OnRowCreated="gvMetricListInPeriodCheckList_RowCreated" OnRowDataBound="gvMetricListInPeriodCheckList_RowDataBound"
        OnSelectedIndexChanged="gvMetricListInPeriodCheckList_SelectedIndexChanged">
        <Columns>
            <asp:BoundField DataField="MetricScreenCode" ItemStyle-Width="50" />
            <asp:BoundField DataField="MetricName" ItemStyle-Width="300" />
            <asp:BoundField DataField="MetricCode" ItemStyle-Width="100" />
            <asp:CheckBoxField DataField="FlagMetricCalculated" ReadOnly="true" ItemStyle-Width="90" />
            <asp:TemplateField ItemStyle-Width="90">
                <ItemTemplate>
                    <asp:CheckBox ID="cbCheckMetric" runat="server" Checked='<%# Eval("MetricIDCheckedInPeriod") %>' />
                    <asp:Label ID="lblMetricID" runat="server" Text='<%# Eval("MetricID") %>' CssClass="ssRowLabelHiddenID" />
                </ItemTemplate>
            </asp:TemplateField>
            <asp:CommandField ShowSelectButton="true" ButtonType="Image" SelectImageUrl="~/Images/unlock.png" SelectText="Формула" CausesValidation="false" ItemStyle-Width="50" />
        </Columns>
    </asp:GridView>
</asp:Content>
