<%@ Page Title="Формула показателя" Language="C#" MasterPageFile="~/Pages/MasterPage.Master" AutoEventWireup="true" CodeBehind="ChangeMetricFunction.aspx.cs" Inherits="LANNOFEN.Pages.Directorys.ChangeMetricFunction" %>
<asp:Content ContentPlaceHolderID="ContentPlaceTitle" runat="server">
    <asp:Label ID="lblTitlePage" runat="server" Text="Формула вычисляемого показателя" CssClass="lblChangeUser" />
</asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceFrameMain" runat="server">
    <table>
        <tr>
            <td colspan="2"><asp:Label ID="lblBasePeriodTitle" runat="server" Text="Период" CssClass="lblChangeUser" /></td>
        </tr>
        <tr>
            <td><asp:Label ID="lblBaseMounth" runat="server" Text="Месяц" /></td>
            <td><asp:Label ID="lblBaseMounthName" runat="server" /></td>
        </tr>
        <tr>
            <td><asp:Label ID="lblBaseYear" runat="server" Text="Год" /></td>
            <td><asp:Label ID="lblBaseYearName" runat="server" /></td>
        </tr>
        <tr>
            <td colspan="2"><asp:Label ID="lblCalcMetricTitle" runat="server" Text="Вычисляемый показатель" CssClass="lblChangeUser" /></td>
        </tr>
        <tr>
            <td><asp:Label ID="lblBaseCalcMetricScreenCodeTitle" runat="server" Text="№ п/п" /></td>
            <td><asp:Label ID="lblBaseCalcMetricScreenCode" runat="server" /></td>
        </tr>
        <tr>
            <td><asp:Label ID="lblBaseCalcMetricNameTitle" runat="server" Text="Наименование" /></td>
            <td><asp:Label ID="lblBaseCalcMetricName" runat="server" /></td>
        </tr>
        <tr>
            <td><asp:Label ID="lblBaseCalcMetricCodeTitle" runat="server" Text="Код" /></td>
            <td><asp:Label ID="lblBaseCalcMetriCode" runat="server" /></td>
        </tr>
    </table>
    <asp:Label ID="lblExecuteError" runat="server" ForeColor="Red" Visible="false" /><br />
    <asp:Button ID="btnGenLastMetric" runat="server" Text="Заполнить по последней структуре" OnClick="btnGenLastMetric_Click" />
    <asp:Button ID="ButtonApply" runat="server" Text="Сохранить" OnClick="ButtonApply_Click" />
    <asp:Button ID="ButtonUndo" runat="server" Text="Вернуть" OnClick="ButtonUndo_Click" />
    <asp:Button ID="ButtonCancel" runat="server" Text="Отмена" OnClick="ButtonCancel_Click" />
    <br />
    <asp:Label ID="GridTitle" runat="server" Text="Состав входящих показателей" CssClass="lblChangeUser" />
    <asp:GridView ID="gvMetricFunctionInPeriodCheckList" runat="server" AutoGenerateColumns="false" HeaderStyle-CssClass="ssCellHidden" OnRowCreated="gvMetricFunctionInPeriodCheckList_RowCreated">
        <Columns>
            <asp:BoundField DataField="SumMetricScreenCode" ItemStyle-Width="50" />
            <asp:BoundField DataField="SumMetricName" ItemStyle-Width="300" />
            <asp:BoundField DataField="SumMetricCode" ItemStyle-Width="100" />
            <asp:TemplateField ItemStyle-Width="90">
                <ItemTemplate>
                    <asp:CheckBox ID="cbCheckMetric" runat="server" Checked='<%# Eval("SumMetricIDCheckedInFunction") %>' />
                    <asp:Label ID="lblMetricID" runat="server" Text='<%# Eval("SumMetricID") %>' CssClass="ssRowLabelHiddenID" />
                </ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField ItemStyle-Width="90">
                <ItemTemplate>
                    <asp:CheckBox ID="cbMetricDK" runat="server" Checked='<%# Eval("SumMetricIDIsNegative") %>' />
                </ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
</asp:Content>
