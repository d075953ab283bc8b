<%@ Page Language="C#" AutoEventWireup="true" Inherits="MasterForms_frmChallanMaster" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Challan</title>
    <style type="text/css">.popup { position: fixed; top: 20%; left: 30%; background: #fff; border: 1px solid #888; padding: 10px; }</style>
</head>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:Panel ID="pnlUser" runat="server">
    <h2><asp:Label ID="lblEnterUser" runat="server" Text="Challan" /> <asp:Label ID="lblUserName" runat="server" Text="Entry" /></h2>
    <table>
        <tr><td><asp:Label ID="lblcname" runat="server" Text="Customer" /></td>
            <td><asp:DropDownList ID="ddlcustomer" runat="server" />
                <cc1:ListSearchExtender ID="ListSearchExtender1" runat="server" TargetControlID="ddlcustomer" /></td></tr>
        <tr><td><asp:Label ID="lblCustChallanNo" runat="server" Text="Customer Challan No" /></td>
            <td><asp:TextBox ID="txtCustChallanNo" runat="server" /></td></tr>
        <tr><td><asp:Label ID="lblCustChallandate" runat="server" Text="Customer Challan Date" /></td>
            <td><asp:TextBox ID="txtCustChallanDate" runat="server" /> <asp:Image ID="Image1" runat="server" AlternateText="(M/d/yyyy)" />
                <cc1:CalendarExtender ID="CalendarExtender2" runat="server" TargetControlID="txtCustChallanDate" /></td></tr>
        <tr><td><asp:Label ID="lblchallanDesc" runat="server" Text="Description" /></td>
            <td><asp:TextBox ID="txtChallanDescription" runat="server" TextMode="MultiLine" /></td></tr>
        <tr><td><asp:Label ID="Label1" runat="server" Text="Report Delivery Date" /></td>
            <td><asp:TextBox ID="txtReportDeliveryDate" runat="server" /> <asp:Image ID="Image2" runat="server" AlternateText="(M/d/yyyy)" />
                <cc1:CalendarExtender ID="CalendarExtender1" runat="server" TargetControlID="txtReportDeliveryDate" /></td></tr>
        <tr><td><asp:Label ID="Label2" runat="server" Text="Priority" /></td>
            <td><asp:RadioButton ID="rdbtn_Low" runat="server" GroupName="Priority" Text="Low" Checked="true" />
                <asp:RadioButton ID="rdbtn_High" runat="server" GroupName="Priority" Text="High" /></td></tr>
    </table>
    <asp:Button ID="btnAddWitness" runat="server" Text="Add Witness" />
    <asp:UpdatePanel ID="UPGrdItemGrp" runat="server"><ContentTemplate>
        <asp:GridView ID="Grdwitness" runat="server" AutoGenerateColumns="false" DataKeyNames="WitnessID"
            OnRowEditing="Grdwitness_RowEditing" OnRowUpdating="Grdwitness_RowUpdating"
            OnRowCancelingEdit="Grdwitness_RowCancelingEdit" OnRowDeleting="Grdwitness_RowDeleting">
            <Columns>
                <asp:CommandField ShowEditButton="true" />
                <asp:TemplateField HeaderText="Witness">
                    <ItemTemplate><%# Eval("Witness") %></ItemTemplate>
                    <EditItemTemplate>
                        <asp:TextBox ID="txtGrdWitness" runat="server" Text='<%# Eval("Witness") %>' />
                    </EditItemTemplate>
                </asp:TemplateField>
                <asp:CommandField ShowDeleteButton="true" />
            </Columns>
        </asp:GridView>
    </ContentTemplate></asp:UpdatePanel>
    <asp:Button ID="btnAddItem" runat="server" Text="Add Item" />
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
        <asp:GridView ID="GrdItem" runat="server" AutoGenerateColumns="false" DataKeyNames="ItemID"
            OnRowEditing="GrdItem_RowEditing" OnRowUpdating="GrdItem_RowUpdating"
            OnRowCancelingEdit="GrdItem_RowCancelingEdit" OnRowDeleting="GrdItem_RowDeleting">
            <Columns>
                <asp:CommandField ShowEditButton="true" />
                <asp:TemplateField HeaderText="Item">
                    <ItemTemplate><%# Eval("ItemNm") %></ItemTemplate>
                    <EditItemTemplate>
                        <asp:TextBox ID="txtGrdItemNm" runat="server" Text='<%# Eval("ItemNm") %>' />
                    </EditItemTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="Description">
                    <ItemTemplate><%# Eval("ItemDesc") %></ItemTemplate>
                    <EditItemTemplate>
                        <asp:TextBox ID="txtGrdItemDesc" runat="server" Text='<%# Eval("ItemDesc") %>' />
                    </EditItemTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="Quantity">
                    <ItemTemplate><%# Eval("Quantity") %></ItemTemplate>
                    <EditItemTemplate>
                        <asp:TextBox ID="txtGrdQuantity" runat="server" Text='<%# Eval("Quantity") %>' />
                    </EditItemTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="Returnable">
                    <ItemTemplate><%# Eval("Returnable") %></ItemTemplate>
                    <EditItemTemplate>
                        <asp:HiddenField ID="hdnReturnable" runat="server" Value='<%# Eval("Returnable") %>' />
                        <asp:RadioButton ID="grdbtn_Yes" runat="server" GroupName="grdReturnable" Text="Yes" />
                        <asp:RadioButton ID="grdbtn_No" runat="server" GroupName="grdReturnable" Text="No" />
                    </EditItemTemplate>
                </asp:TemplateField>
                <asp:CommandField ShowDeleteButton="true" />
            </Columns>
        </asp:GridView>
    </ContentTemplate></asp:UpdatePanel>
    <asp:Button ID="btnSaveUser" runat="server" Text="Save" OnClick="btnSaveUser_Click" />
    <asp:Button ID="btnClose" runat="server" Text="Close" OnClientClick="window.location.href='frmChallanList.aspx'; return false;" />
</asp:Panel>

<asp:Panel ID="pnlWitnessInfo" runat="server" CssClass="popup">
    <asp:Panel ID="pnlwitness" runat="server">
        <b><asp:Label ID="Label3" runat="server" Text="Witness" /></b><br />
        <asp:Label ID="Label4" runat="server" Text="Name" /> <asp:TextBox ID="txtwitnessName" runat="server" />
        <asp:Label ID="Label5" runat="server" Text="*" /><br />
        <asp:Button ID="btnSavewitness" runat="server" Text="Add" OnClick="btnSavewitness_Click" />
        <asp:Button ID="btncancelwitness" runat="server" Text="Cancel" />
    </asp:Panel>
</asp:Panel>
<cc1:ModalPopupExtender ID="mdlPopup" runat="server" TargetControlID="btnAddWitness" PopupControlID="pnlWitnessInfo" CancelControlID="btncancelwitness" />
<cc1:RoundedCornersExtender ID="RoundedCornersExtender1" runat="server" TargetControlID="pnlwitness" />

<asp:Panel ID="pnlChallanItemInfo" runat="server" CssClass="popup">
    <asp:Panel ID="pnlChallanItem" runat="server">
        <b><asp:Label ID="lblchallanitemInfo" runat="server" Text="Challan Item" /></b>
        <asp:Label ID="lblUpdateName" runat="server" /><br />
        <asp:Label ID="lblcuname" runat="server" Text="Item Name" /> <asp:TextBox ID="txtItemNm" runat="server" /><br />
        <asp:Label ID="lblDescription" runat="server" Text="Description" /> <asp:TextBox ID="txtItemDesc" runat="server" /><br />
        <asp:Label ID="lblqty" runat="server" Text="Quantity" /> <asp:TextBox ID="txtQuantity" runat="server" />
        <cc1:FilteredTextBoxExtender ID="flt_txtUpdatePhoneNo" runat="server" TargetControlID="txtQuantity" /><br />
        <asp:Label ID="Label6" runat="server" Text="Returnable" />
        <asp:RadioButton ID="rdbtn_Yes" runat="server" GroupName="Returnable" Text="Yes" />
        <asp:RadioButton ID="rdbtn_No" runat="server" GroupName="Returnable" Text="No" Checked="true" /><br />
        <asp:Button ID="btnsaveChallanItem" runat="server" Text="Add" OnClick="btnsaveChallanItem_Click" />
        <asp:Button ID="btnItemCancel" runat="server" Text="Cancel" />
    </asp:Panel>
</asp:Panel>
<cc1:ModalPopupExtender ID="mdlPopupChallanItem" runat="server" TargetControlID="btnAddItem" PopupControlID="pnlChallanItemInfo" CancelControlID="btnItemCancel" />
<cc1:RoundedCornersExtender ID="RoundedCornersExtender2" runat="server" TargetControlID="pnlChallanItem" />
</form>
</body>
</html>
