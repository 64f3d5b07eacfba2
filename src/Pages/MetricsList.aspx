<%@ Page Title="Ввод данных" Language="C#" MasterPageFile="~/Pages/MasterPage.Master" AutoEventWireup="true" CodeBehind="MetricsList.aspx.cs" Inherits="LANNOFEN.Pages.MetricsList" %>
<asp:Content ContentPlaceHolderID="MainHead" runat="server">
    <style type="text/css">
        .ssCell span { display: none !important; }
    </style>
</asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceTitle" runat="server">
    <asp:Label ID="lblTitlePage" runat="server" Text="Ввод данных" CssClass="lblChangeUser" />
</asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceFrameMain" runat="server">
    <asp:ScriptManager ID="scriptManager" runat="server" EnablePageMethods="true" />
    <asp:Button ID="btnPrintReport" runat="server" Text="Печать" />
    <asp:Button ID="btnCheckReport" runat="server" Text="Изменить состояние отчета" />
    <asp:Button ID="btnCalculated" runat="server" Text="Пересчитать" />
    <br />
    <asp:CheckBoxList ID="cblRegion" runat="server" DataTextField="RegionName" DataValueField="RegionID" RepeatDirection="Horizontal" RepeatLayout="Flow" />
    <asp:Button ID="btnSelected" runat="server" Text="Показать выбранные" />
    <br />
    <asp:Label ID="lblSelectesRegion" runat="server" />
    <%-- copies of the fixed columns for a frozen-pane view; not shown in this plain layout --%>
    <div style="display: none">
        <asp:GridView ID="gvMetricsListHeaderFixedColumn" runat="server" AutoGenerateColumns="false" ShowHeaderWhenEmpty="true" OnDataBound="gvMetricsListHeaderFixedColumn_DataBound">
            <Columns>
                <asp:BoundField DataField="MetricScreenCode" />
                <asp:BoundField DataField="MetricName" />
                <asp:BoundField DataField="MetricCode" />
            </Columns>
        </asp:GridView>
        <asp:GridView ID="gvMetricsListFixedColumn" runat="server" AutoGenerateColumns="false" ShowHeaderWhenEmpty="true" OnDataBound="gvMetricsListFixedColumn_DataBound">
            <Columns>
                <asp:BoundField DataField="MetricScreenCode" />
                <asp:BoundField DataField="MetricName" />
                <asp:BoundField DataField="MetricCode" />
            </Columns>
        </asp:GridView>
    </div>
    <div style="width: max-content">
        <asp:GridView ID="gvMetricsListHeader" runat="server" AutoGenerateColumns="false" ShowHeaderWhenEmpty="true"
            HeaderStyle-CssClass="ssRowLabelHidden" OnDataBound="dvViewMetricsListHeader_DataBound">
            <Columns>
                <asp:BoundField HeaderText="" />
            </Columns>
        </asp:GridView>
        <div id="dvMetricsGrid">
            <asp:GridView ID="GridViewMetricsList" runat="server" AutoGenerateColumns="false" ShowHeader="false" />
        </div>
    </div>
    <script type="text/javascript">
        // Each value cell holds Label lbl<Field><RegionID> and TextBox tb<Field><RegionID>; the row's hidden labels give
        // MetricID, Flag (2 calculated, 4 text row) and FactFlag<RegionID> (1 = region closed for input).
        function GetServerID(AInput) { return AInput.name.substring(AInput.name.lastIndexOf("$") + 1); }
        function GetRowLabel(ARow, AField) {
            var lSpans = ARow.getElementsByTagName("span");
            for (var i = 0; i < lSpans.length; i++) if (new RegExp("_lbl" + AField + "(_\\d+)?$").test(lSpans[i].id)) return lSpans[i];
            return null;
        }
        function GetRowText(ARow, AField) { var l = GetRowLabel(ARow, AField); return l ? l.innerHTML : ""; }
        function GetRows() { return document.getElementById("dvMetricsGrid").getElementsByTagName("tr"); }

        // "Филиал (дирекция в целом)": the sum over the row's regions of each of the three values
        function CalcRow(ARow) {
            var lFields = [["FactYearPlan", "SumFact"], ["FactCumulativePlan", "SumCum"], ["FactMade", "SumMade"]];
            var lInputs = ARow.getElementsByTagName("input");
            for (var f = 0; f < lFields.length; f++) {
                var lSum = null;
                for (var i = 0; i < lInputs.length; i++) {
                    var lValue = parseFloat(lInputs[i].value.replace(",", "."));
                    if (/^\d+$/.test(GetServerID(lInputs[i]).replace("tb" + lFields[f][0], "")) && !isNaN(lValue)) lSum = (lSum || 0) + lValue;
                }
                var lLabel = GetRowLabel(ARow, lFields[f][1]);
                if (lLabel) lLabel.innerHTML = lSum == null ? "" : String(Math.round(lSum * 10000) / 10000).replace(".", ",");
            }
        }

        // A changed cell goes to the page method: UpdateCellData(MetricID, new value, server ID of the TextBox)
        function SaveCell(AInput) {
            var lRow = AInput.parentNode.parentNode;
            PageMethods.UpdateCellData(parseInt(GetRowText(lRow, "MetricID"), 10), AInput.value, GetServerID(AInput), ShowCells,
                function (AError) { alert(AError.get_message()); });
        }

        // The answer: "MetricID~<Field><RegionID>~value" items joined by "_": the cell itself, then the calculated metrics
        function ShowCells(AResult) {
            if (!AResult) return;
            var lItems = AResult.split("_");
            var lRows = GetRows();
            for (var i = 0; i < lItems.length; i++) {
                var lPart = lItems[i].split("~");
                for (var r = 0; r < lRows.length; r++) {
                    if (GetRowText(lRows[r], "MetricID") != lPart[0]) continue;
                    var lInputs = lRows[r].getElementsByTagName("input");
                    for (var k = 0; k < lInputs.length; k++) if (GetServerID(lInputs[k]) == "tb" + lPart[1]) lInputs[k].value = lPart[2];
                    CalcRow(lRows[r]);
                }
            }
        }

        (function () {
            var lRows = GetRows();
            for (var r = 0; r < lRows.length; r++) {
                var lFlag = parseInt(GetRowText(lRows[r], "Flag"), 10) || 0;
                var lInputs = lRows[r].getElementsByTagName("input");
                for (var i = 0; i < lInputs.length; i++) {
                    var lRegionID = GetServerID(lInputs[i]).replace(/^\D+/, "");
                    if ((lFlag & 4) == 4) lInputs[i].style.display = "none";
                    lInputs[i].readOnly = (lFlag & 6) != 0 || GetRowText(lRows[r], "FactFlag" + lRegionID) == "1";
                    lInputs[i].onchange = function () { SaveCell(this); };
                }
                CalcRow(lRows[r]);
            }
        })();
    </script>
</asp:Content>
