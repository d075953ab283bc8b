<%@ Page Language="C#" AutoEventWireup="true" Inherits="frmChallanList" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Challans</title></head>
<body>
<form id="form1" runat="server">
    <h2>Challans</h2>
    <asp:HyperLink ID="lnkNewChallan" runat="server" NavigateUrl="~/frmChallanMaster.aspx" Text="New Challan" />
    <asp:GridView ID="grdChallan" runat="server" AutoGenerateColumns="false" DataKeyNames="ChallanID" OnRowEditing="grdChallan_RowEditing">
        <Columns>
            <asp:CommandField ShowEditButton="true" />
            <asp:BoundField DataField="CustNm" HeaderText="Customer" />
            <asp:BoundField DataField="Cust_Challanno" HeaderText="Customer Challan No" />
            <asp:BoundField DataField="Cust_ChallanDate" HeaderText="Challan Date" DataFormatString="{0:d}" />
            <asp:BoundField DataField="ReportDeliveryDate" HeaderText="Report Delivery Date" DataFormatString="{0:d}" />
        </Columns>
    </asp:GridView>
</form>
</body>
</html>
