using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.Common;
using System.Data.SqlClient; 

public class MasterForms_frmChallanMaster : System.Web.UI.Page
{
    /// <summary>
    /// ASP.NET fills these protected control fields from the markup controls that share their ids,
    /// so a rename on either side breaks that link.
    /// </summary>
    protected Label lblEnterUser;
    protected Label lblUserName;
    protected Label lblcname;
    /// <summary>
    /// BindCustomer always puts a "Select" entry at index 0, and that entry's value is also
    /// "Select". The save and update paths do nothing while it is selected.
    /// </summary>
    protected DropDownList ddlcustomer;
    protected AjaxControlToolkit.ListSearchExtender ListSearchExtender1;
    protected Label lblCustChallanNo;
    protected TextBox txtCustChallanNo;
    protected Label lblCustChallandate;
    protected TextBox txtCustChallanDate;
    protected Image Image1;
    protected AjaxControlToolkit.CalendarExtender CalendarExtender2;
    protected Label lblchallanDesc;
    protected TextBox txtChallanDescription;
    protected Label Label1;
    protected TextBox txtReportDeliveryDate;
    protected Image Image2;
    protected AjaxControlToolkit.CalendarExtender CalendarExtender1;
    protected Label Label2;
    /// <summary>
    /// Saving maps High to 1 and maps Low, or neither checked, to 0. On load a stored 1 checks High
    /// and anything else checks Low.
    /// </summary>
    protected RadioButton rdbtn_Low;
    protected RadioButton rdbtn_High;
    protected Button btnAddWitness;
    protected Button btnAddItem;
    protected Button btnSaveUser;
    protected Button btnClose;
    protected AjaxControlToolkit.ModalPopupExtender mdlPopup;
    protected AjaxControlToolkit.ModalPopupExtender mdlPopupChallanItem;
    protected Panel pnlUser;
    protected Label Label3;
    protected Label Label4;
    protected Label Label5;
    protected TextBox txtwitnessName;
    protected Button btnSavewitness;
    protected Button btncancelwitness;
    /// <summary>
    /// Bound from the "dtWitness" session table with string columns WitnessID and Witness. The
    /// update handler reads the edited name as the second control of the row's second cell.
    /// </summary>
    protected GridView Grdwitness;
    protected UpdatePanel UPGrdItemGrp;
    protected Panel pnlwitness;
    protected Panel pnlWitnessInfo;
    protected Label lblchallanitemInfo;
    protected Label lblUpdateName;
    protected Label lblcuname;
    protected TextBox txtItemNm;
    protected Label lblDescription;
    protected TextBox txtItemDesc;
    protected Label lblqty;
    protected TextBox txtQuantity;
    protected AjaxControlToolkit.FilteredTextBoxExtender flt_txtUpdatePhoneNo;
    protected Label Label6;
    /// <summary>
    /// For a new item, Yes is stored as "1", No as "0", and neither checked as an empty string.
    /// </summary>
    protected RadioButton rdbtn_Yes;
    protected RadioButton rdbtn_No;
    protected Button btnsaveChallanItem;
    protected Button btnItemCancel;
    /// <summary>
    /// Bound from the "ChallanItem" session table. The update code expects TextBoxes as the second
    /// control of cells 1 to 3, and grdbtn_Yes, grdbtn_No and hdnReturnable inside cell 4.
    /// </summary>
    protected GridView GrdItem;
    protected UpdatePanel UpdatePanel1;
    protected Panel pnlChallanItem;
    protected Panel pnlChallanItemInfo;
    protected AjaxControlToolkit.RoundedCornersExtender RoundedCornersExtender1;
    protected AjaxControlToolkit.RoundedCornersExtender RoundedCornersExtender2;

    private int newChallanId;
    private string stroperation = "";
    /// <summary>
    /// A new page object is built for each request, so these tables start empty. They are replaced
    /// by the session tables only when those entries exist, and are used as they are otherwise.
    /// </summary>
    private DataTable dtwitness = new DataTable();
    private DataTable dtItem = new DataTable();

    // Create Reference of class to Access Database.
    AccessDB dbobj = new AccessDB();

    protected void Page_Load(object sender, EventArgs e)
    {
        // A missing login session sends the user to the login page. Response.Redirect with only a
        // URL ends the response, so the rest of Page_Load does not run.
        if (Session.Count == 0 || Session["UserId"] == null || Session["UserRole"] == null)
        {
            Response.Redirect("~/frmLogin.aspx");
        }
        
        // First load only. Postbacks keep the typed values and take grid rows from the session
        // tables.
        if (!Page.IsPostBack == true)
        {
            // Edit mode is chosen by the query value Action=Edit, which keeps
            // Session["ChallanID"]. Any other value, or a missing key, clears the form and the
            // challan id so that a new challan is entered. A missing key gives null, which fails
            // the "Edit" test and takes the else branch.
            if (Request.QueryString["Action"] != "" && Request.QueryString["Action"] == "Edit")
            {
                btnSaveUser.Text = "Update";
            }
            else
            {
                txtChallanDescription.Text = "";
                txtCustChallanDate.Text = "";
                txtCustChallanNo.Text = "";
                txtReportDeliveryDate.Text = "";
                Session["ChallanID"] = null;
                Session["dtWitness"] = null;
                Session["ChallanItem"] = null;
                btnSaveUser.Text = "Save";
                
            }
            // Both paths start with no witness or item table in session. In edit mode the tables
            // are refilled from the database just below.
            Session["dtWitness"] = null;
            Session["ChallanItem"] = null;
            ViewState["sortOrder"] = "";
            BindCustomer();
            // Only the Edit branch leaves a challan id in place, so the reloads run only when
            // editing an existing challan.
            if (Session["ChallanID"] != null && Convert.ToString(Session["ChallanID"]) != "")
            {
                GetCustChallanDetails(Convert.ToInt32(Session["ChallanID"]));
                GetWitnessDetails(Convert.ToInt32(Session["ChallanID"]));
                GetChallanItemDetails(Convert.ToInt32(Session["ChallanID"]));
            }
        }
        // Runs on postbacks too, so the grids are bound from session before any click or row event
        // handler, which runs after Page_Load, changes the tables.
        bind();
    }
    /// <summary>
    /// Each grid is bound only when Convert.ToString of its session entry is not empty. A missing
    /// entry converts to an empty string and that grid is skipped.
    /// </summary>
    public void bind()
    {
        if (Convert.ToString(Session["dtWitness"]) != "")
        {
            dtwitness = (DataTable)Session["dtWitness"];
            Grdwitness.DataSource = dtwitness;
            Grdwitness.DataBind();
        }
        if (Convert.ToString(Session["ChallanItem"]) != "")
        {
            dtItem = (DataTable)Session["ChallanItem"];
            GrdItem.DataSource = dtItem;
            GrdItem.DataBind();
        }

    }

    public void BindCustomer()
    {
        ddlcustomer.Items.Clear();
        dbobj.dbManager.Open();
        dbobj.dbManager.CreateParameters(10);
        dbobj.dbManager.AddParameters(0, "@flag", 2, "Input", 0);
        dbobj.dbManager.AddParameters(1, "@CustID", 0, "Input", 0);
        dbobj.dbManager.AddParameters(2, "@CustNm", "", "Input", 0);
        dbobj.dbManager.AddParameters(3, "@CustAddress", "", "Input", 0);
        dbobj.dbManager.AddParameters(4, "@CustPhone", "", "Input", 0);
        dbobj.dbManager.AddParameters(5, "@CustEmail", "", "Input", 0);
        dbobj.dbManager.AddParameters(6, "@CustContactPerson", "", "Input", 0);
        dbobj.dbManager.AddParameters(7, "@ResultId", 0, "Output", 0);
        dbobj.dbManager.AddParameters(8, "@OutParaID", "inoutparam", "Output", 150);
        dbobj.dbManager.AddParameters(9, "@OutParaTable", "inoutparam", "Output", 150);
        DataSet ds = dbobj.dbManager.ExecuteDataSet(CommandType.StoredProcedure, "sp_tbCustMaster");
        // Whether the data set has no table, no rows or some customers, the list ends with
        // "Select" at index 0, so the save paths can test for it by value.
        if (ds.Tables.Count > 0)
        {
            if (ds.Tables[0].Rows.Count > 0)
            {
                ddlcustomer.DataSource = ds.Tables[0];
                ddlcustomer.DataTextField = "CustNm";
                ddlcustomer.DataValueField = "CustID";
                ddlcustomer.DataBind();
                ddlcustomer.Items.Insert(0, "Select");
            }
            else
            {
                ddlcustomer.Items.Insert(0, "Select");
            }

            
        }
        else
        {
            ddlcustomer.Items.Insert(0, "Select");
        }

    }

    #region "Witness"
    /// <summary>
    /// Appends the typed name as a new witness row with WitnessID "0", creates the two string
    /// columns when the table has none, then clears the box and rebinds. Nothing is written to the
    /// database here; fnSaveWitness or fnUpdateWitness sends the rows later.
    /// </summary>
    protected void btnSavewitness_Click(object sender, EventArgs e)
    {

        // A missing entry makes both tests true, so the columns are built on the page's empty
        // field table, which is then stored in session.
        if (Session["dtWitness"] == null && Convert.ToString(Session["dtWitness"]) == "")
        {
            dtwitness.Columns.Add("WitnessID", string.Empty.GetType());
            dtwitness.Columns.Add("Witness", string.Empty.GetType());
            dtwitness.Rows.Add(new object[] { "0", txtwitnessName.Text });
            Session["dtWitness"] = dtwitness;
        }
        else
        {
            dtwitness = (DataTable)Session["dtWitness"];
            // A stored table without columns gets the same two columns before its row is added.
            // Every row then has the WitnessID and Witness shape that the grid and the save code
            // read.
            if (dtwitness.Columns.Count > 0)
            {
                dtwitness.Rows.Add(new object[] { "0", txtwitnessName.Text });
                Session["dtWitness"] = dtwitness;
            }
            else
            {
                dtwitness.Columns.Add("WitnessID", string.Empty.GetType());
                dtwitness.Columns.Add("Witness", string.Empty.GetType());
                dtwitness.Rows.Add(new object[] { "0", txtwitnessName.Text });
                Session["dtWitness"] = dtwitness;
            }
        }
        txtwitnessName.Text = "";
        fnSetGrdwitnessval();
    }

    /// <summary>
    /// Binds the witness grid straight from the session entry, so the grid shows exactly the rows
    /// the handlers left there. A missing entry binds null and the grid shows no data rows.
    /// </summary>
    public void fnSetGrdwitnessval()
    {
        Grdwitness.DataSource = Session["dtWitness"];
        Grdwitness.DataBind();
    }

    /// <summary>
    /// Removes the clicked row from the session table and rebinds. e.RowIndex is used as the table
    /// index, which is only correct while the grid lists the table's rows in table order.
    /// </summary>
    protected void Grdwitness_RowDeleting(Object sender, GridViewDeleteEventArgs e)
    {
        DataTable dtwitness = (DataTable)Session["dtWitness"];
        if (dtwitness.Rows.Count != 0)
        {
            // Delete followed by AcceptChanges removes the row outright whatever its row state.
            // Rows.Count below already excludes it, and every later row's index drops by one.
            dtwitness.Rows[e.RowIndex].Delete();
            dtwitness.AcceptChanges();
            Session["dtWitness"] = dtwitness;
            Grdwitness.EnableViewState = true;
            // When the last row is gone, a display-only row reading "Not Witness" with a null id
            // is added and bound, then the rows are cleared again so the placeholder does not stay
            // in the table. For example, deleting the only witness leaves Rows.Count at 0, and the
            // grid shows the placeholder line.
            if (dtwitness.Rows.Count == 0)
            {
                System.Data.DataRow dr = dtwitness.NewRow();
                dr["Witness"] = "Not Witness";
                dtwitness.Rows.Add(dr);
                Grdwitness.DataSource = dtwitness;
                Grdwitness.DataBind();
                dtwitness.Rows.Clear(); 
            }
            else
            {
                fnSetGrdwitnessval();
            }
        }
        else
        {

            // The doubled backslash leaves \' in the script text, so the apostrophe does not end
            // the single-quoted JavaScript string built below.
            string alertMessage = "Can\\'t delete this row..";

            string alertScript = String.Format("alert('{0}');", alertMessage);

            // Registering through ScriptManager lets the alert run after an asynchronous postback
            // as well. The true argument makes the framework add the script tags.
            System.Web.UI.ScriptManager.RegisterStartupScript(Page, Page.GetType(), "MyScript", alertScript, true);
        }

    }


    /// <summary>
    /// Puts the clicked witness row into edit mode by setting EditIndex and rebinding. When the
    /// session table has no rows, an alert is shown instead.
    /// </summary>
    protected void Grdwitness_RowEditing(Object sender, GridViewEditEventArgs e)
    {

        DataTable dtwitness = (DataTable)Session["dtWitness"];
        if (dtwitness.Rows.Count != 0)
        {
            Grdwitness.EditIndex = e.NewEditIndex;
            fnSetGrdwitnessval();
        }
        else
        {

            string alertMessage = "Can\\'t Edit this row..";

            string alertScript = String.Format("alert('{0}');", alertMessage);

            System.Web.UI.ScriptManager.RegisterStartupScript(Page, Page.GetType(), "MyScript", alertScript, true);
        }
    }

    /// <summary>
    /// Copies the row's data key and the edited name back into the session row at the same index,
    /// then leaves edit mode. The name is cast from the second control of cell 1, so a template
    /// that moves the TextBox makes the cast fail.
    /// </summary>
    protected void Grdwitness_RowUpdating(Object sender, GridViewUpdateEventArgs e)
    {
        DataTable dtwitness = (DataTable)Session["dtWitness"];
        dtwitness.Rows[e.RowIndex]["WitnessID"] = Grdwitness.DataKeys[e.RowIndex].Value.ToString();
        dtwitness.Rows[e.RowIndex]["Witness"] = ((TextBox)Grdwitness.Rows[e.RowIndex].Cells[1].Controls[1]).Text;

        Session["dtWitness"] = dtwitness;
        fnSetGrdwitnessval();
        // EditIndex is set here, then the cancel handler resets it to -1 and rebinds. The grid
        // ends in read mode showing the updated row.
        Grdwitness.EditIndex = e.RowIndex;
        GridViewCancelEditEventArgs ce = new GridViewCancelEditEventArgs(e.RowIndex);
        Grdwitness_RowCancelingEdit(sender, ce);
    }


    /// <summary>
    /// An EditIndex of -1 puts no row in edit mode, and the rebind applies it.
    /// </summary>
    protected void Grdwitness_RowCancelingEdit(Object sender, GridViewCancelEditEventArgs e)
    {
        Grdwitness.EditIndex = -1;
        fnSetGrdwitnessval();
    }
    #endregion

    #region "ChallanItem"

    /// <summary>
    /// Unlike the witness binder, nothing is bound when the session entry is missing, and the item
    /// grid is left without a rebind.
    /// </summary>
    public void fnSetChallanItem()
    {
        if (Session["ChallanItem"] != null)
        {
            GrdItem.DataSource = Session["ChallanItem"];
            GrdItem.DataBind();
        }

    }

    /// <summary>
    /// Leaves edit mode for the item grid in the same way as the witness cancel handler.
    /// </summary>
    protected void GrdItem_RowCancelingEdit(Object sender, GridViewCancelEditEventArgs e)
    {
        GrdItem.EditIndex = -1;
        fnSetChallanItem();
    }

    /// <summary>
    /// Follows the same delete-and-placeholder flow as the witness grid. The placeholder has a null
    /// ItemID and fixed "No ..." texts in the other four columns, and it is cleared right after
    /// binding so that it only appears on screen.
    /// </summary>
    protected void GrdItem_RowDeleting(Object sender, GridViewDeleteEventArgs e)
    {
        dtItem = (DataTable)Session["ChallanItem"];


        if (dtItem.Rows.Count != 0)
        {
            dtItem.Rows[e.RowIndex].Delete();

            dtItem.AcceptChanges();
            Session["ChallanItem"] = dtItem;
            GrdItem.EnableViewState = true;
            if (dtItem.Rows.Count == 0)
            {
                System.Data.DataRow dr = dtItem.NewRow();
                dr["ItemNm"] = "No Item";
                dr["ItemDesc"] = "No Item Description";
                dr["Quantity"] = "No Quantity";
                dr["Returnable"] = "No Returnable";
                dtItem.Rows.Add(dr);
                GrdItem.DataSource = dtItem;
                GrdItem.DataBind();
                dtItem.Rows.Clear();
            }
            else
            {
                fnSetChallanItem();
            }
        }
        else
        {

            string alertMessage = "Can\\'t delete this row..";

            string alertScript = String.Format("alert('{0}');", alertMessage);

            System.Web.UI.ScriptManager.RegisterStartupScript(Page, Page.GetType(), "MyScript", alertScript, true);
        }
    }

    /// <summary>
    /// After the rebind, the edit row's template holds radio buttons that do not yet show the
    /// stored choice. Their state is set from the hidden field hdnReturnable: "1" checks Yes, and
    /// any other value, an empty string included, checks No.
    /// </summary>
    protected void GrdItem_RowEditing(Object sender, GridViewEditEventArgs e)
    {
        dtItem = (DataTable)Session["ChallanItem"];

        if (dtItem.Rows.Count != 0)
        {
            GrdItem.EditIndex = e.NewEditIndex;
            fnSetChallanItem();

            //Code to check radio button
            if (GrdItem.Rows.Count > 0)
            {
                // Only the row whose RowState carries the Edit flag is set. RowState is a flags
                // value, so an alternating row in edit mode also passes the bitwise test.
                foreach (GridViewRow gr in GrdItem.Rows)
                {
                    if (gr.RowType == DataControlRowType.DataRow && (gr.RowState & DataControlRowState.Edit) == DataControlRowState.Edit)
                    {
                        RadioButton rdbtnyes = (RadioButton)GrdItem.Rows[gr.RowIndex].Cells[4].FindControl("grdbtn_Yes");
                        RadioButton rdbtnno = (RadioButton)GrdItem.Rows[gr.RowIndex].Cells[4].FindControl("grdbtn_No");
                        HiddenField hdnrdbtn = (HiddenField)GrdItem.Rows[gr.RowIndex].Cells[4].FindControl("hdnReturnable");
                        if (hdnrdbtn.Value == "1")
                        {
                            rdbtnyes.Checked = true;
                            rdbtnno.Checked = false;
                        }
                        else
                        {
                            rdbtnyes.Checked = false;
                            rdbtnno.Checked = true;
                        }


                    }
                }
            }
        }
        else
        {

            string alertMessage = "Can\\'t Edit this row..";

            string alertScript = String.Format("alert('{0}');", alertMessage);

            System.Web.UI.ScriptManager.RegisterStartupScript(Page, Page.GetType(), "MyScript", alertScript, true);
        }
    }

    /// <summary>
    /// Writes the data key, the three edited text boxes and the Returnable choice back into the
    /// session row at the same index, then leaves edit mode through the cancel handler. Returnable
    /// becomes "1" for Yes, "0" for No, and an empty string when neither is checked.
    /// </summary>
    protected void GrdItem_RowUpdating(Object sender, GridViewUpdateEventArgs e)
    {
        dtItem = (DataTable)Session["ChallanItem"];

        // The data key value becomes ItemID, so the id loaded from the database survives the edit
        // for the later update call. Rows added on this page keep "0".
        dtItem.Rows[e.RowIndex]["ItemID"] = GrdItem.DataKeys[e.RowIndex].Value.ToString();
        dtItem.Rows[e.RowIndex]["ItemNm"] = ((TextBox)GrdItem.Rows[e.RowIndex].Cells[1].Controls[1]).Text;
        dtItem.Rows[e.RowIndex]["ItemDesc"] = ((TextBox)GrdItem.Rows[e.RowIndex].Cells[2].Controls[1]).Text;
        dtItem.Rows[e.RowIndex]["Quantity"] = ((TextBox)GrdItem.Rows[e.RowIndex].Cells[3].Controls[1]).Text;

        RadioButton rdbtnyes = (RadioButton)GrdItem.Rows[e.RowIndex].Cells[4].FindControl("grdbtn_Yes");
        RadioButton rdbtnno = (RadioButton)GrdItem.Rows[e.RowIndex].Cells[4].FindControl("grdbtn_No");
        string rdbtnmode = "";
        if (rdbtnyes.Checked)
        {

            rdbtnmode = "1";
        }
        else if (rdbtnno.Checked)
        {

            rdbtnmode = "0";
        }

        dtItem.Rows[e.RowIndex]["Returnable"] = rdbtnmode;

        Session["ChallanItem"] = dtItem;
        fnSetChallanItem();
        GrdItem.EditIndex = e.RowIndex;
        GridViewCancelEditEventArgs ce = new GridViewCancelEditEventArgs(e.RowIndex);
        GrdItem_RowCancelingEdit(sender, ce);
    }

    /// <summary>
    /// Adds one item row built from the popup's fields with ItemID "0", creates the five string
    /// columns when needed, then clears the fields and rebinds. Quantity stays as typed text, and
    /// no number check is made here.
    /// </summary>
    protected void btnsaveChallanItem_Click(object sender, EventArgs e)
    {
        string rdbtnmode = "";
        if (rdbtn_Yes.Checked)
        {

            rdbtnmode = "1";
        }
        else if (rdbtn_No.Checked)
        {

            rdbtnmode = "0";
        }

        // A missing entry makes both tests true, so the columns are created on the page's empty
        // field table, which is then stored in session.
        if (Session["ChallanItem"] == null && Convert.ToString(Session["ChallanItem"]) == "")
        {
            dtItem.Columns.Add("ItemID", string.Empty.GetType());
            dtItem.Columns.Add("ItemNm", string.Empty.GetType());
            dtItem.Columns.Add("ItemDesc", string.Empty.GetType());
            dtItem.Columns.Add("Quantity", string.Empty.GetType());
            dtItem.Columns.Add("Returnable", string.Empty.GetType());
            dtItem.Rows.Add(new object[] { "0", txtItemNm.Text, txtItemDesc.Text, txtQuantity.Text, rdbtnmode });
            Session["ChallanItem"] = dtItem;
        }
        else
        {
            dtItem = (DataTable)Session["ChallanItem"];
            if (dtItem.Columns.Count > 0)
            {
                dtItem.Rows.Add(new object[] { "0", txtItemNm.Text, txtItemDesc.Text, txtQuantity.Text, rdbtnmode });
                Session["ChallanItem"] = dtItem;
            }
            else
            {
                dtItem.Columns.Add("ItemID", string.Empty.GetType());
                dtItem.Columns.Add("ItemNm", string.Empty.GetType());
                dtItem.Columns.Add("ItemDesc", string.Empty.GetType());
                dtItem.Columns.Add("Quantity", string.Empty.GetType());
                dtItem.Columns.Add("Returnable", string.Empty.GetType());
                dtItem.Rows.Add(new object[] { "0", txtItemNm.Text, txtItemDesc.Text, txtQuantity.Text, rdbtnmode });
                Session["ChallanItem"] = dtItem;
            }
        }
        txtItemDesc.Text = "";
        txtItemNm.Text = "";
        txtQuantity.Text = "";
        fnSetChallanItem();
    }
    #endregion

    #region "Challan"

    public void fnSaveChallanMaster()
    {

        string operationMsg = string.Empty;
        string strchallandate;
        // The current server time is appended to both typed dates. At a clock of 14:05:09 under
        // the en-US culture, each value becomes the box text, a space, and "2:05:09 PM".
        string strtime = DateTime.Now.ToLongTimeString();
        strchallandate = txtCustChallanDate.Text + " " + strtime;

        string strdeliverydate;
        strdeliverydate = txtReportDeliveryDate.Text + " " + strtime;

        // Priority starts at 0, so leaving both radios unchecked also saves 0. Only High gives 1.
        int priority = 0;
        if (rdbtn_High.Checked)
        {
            priority = 1;
        }
        else if (rdbtn_Low.Checked)
        {
            priority = 0;
        }

        // Nothing is sent while the "Select" entry is chosen, and no message is shown in that
        // case.
        if (ddlcustomer.SelectedValue != "Select")
        {
            {
                dbobj.dbManager.Open();
                dbobj.dbManager.CreateParameters(14);
                dbobj.dbManager.AddParameters(0, "@flag", 1, "Input", 0);
                dbobj.dbManager.AddParameters(1, "@ChallanID", 0, "Input", 0);
                // @ChallanDate is the server's current time, separate from the customer's challan
                // date that the user typed.
                dbobj.dbManager.AddParameters(2, "@ChallanDate", DateTime.Now, "Input", 0);
                dbobj.dbManager.AddParameters(3, "@CustID", Convert.ToInt32(ddlcustomer.SelectedValue), "Input", 0);
                dbobj.dbManager.AddParameters(4, "@Cust_Challanno", txtCustChallanNo.Text.Trim(), "Input", 0);
                dbobj.dbManager.AddParameters(5, "@Cust_ChallanDate", strchallandate, "Input", 0);
                dbobj.dbManager.AddParameters(6, "@Challan_Description", txtChallanDescription.Text.Trim(), "Input", 0);
                dbobj.dbManager.AddParameters(7, "@ReportDeliveryDate", strdeliverydate, "Input", 0);
                dbobj.dbManager.AddParameters(8, "@ReceivedBy", 0, "Input", 0);
                dbobj.dbManager.AddParameters(9, "@ReviewedBy", 0, "Input", 0);
                dbobj.dbManager.AddParameters(10, "@Priority", priority, "Input", 0);
                dbobj.dbManager.AddParameters(11, "@ResultId", 0, "Output", 0);
                dbobj.dbManager.AddParameters(12, "@OutParaID", "inoutparam", "Output", 150);
                dbobj.dbManager.AddParameters(13, "@OutParaTable", "inoutparam", "Output", 150);
                dbobj.dbManager.ExecuteNonQuery(CommandType.StoredProcedure, "sp_tbChallanMaster");

                // The result code comes from output index 11, the id from 12 and the operation
                // text from 13. A blank id or text leaves the field as it was, which is 0 or an
                // empty string on a fresh request.
                if (Convert.ToUInt32(dbobj.dbManager.Parameters[11].Value) == 1)
                {
                    if (dbobj.dbManager.Parameters[12].Value.ToString().Trim() != "")
                    {
                        newChallanId = Convert.ToInt32(dbobj.dbManager.Parameters[12].Value.ToString().Trim());
                    }
                    if (dbobj.dbManager.Parameters[13].Value.ToString().Trim() != "")
                    {
                        stroperation = dbobj.dbManager.Parameters[13].Value.ToString().Trim();
                    }

                    clsFunction fn = new clsFunction();
                    // The audit time has a two-digit month, day and year, then the hour on a
                    // 12-hour clock and the minutes.
                    string strdatetime = DateTime.Now.ToString("MM/dd/yy hh:mm");
                    fn.Insert_AuditData(Convert.ToInt32(Session["UserId"]), strdatetime, Convert.ToInt32(clsFunction.eActionCategory.ChallanMaster), newChallanId, stroperation, Convert.ToInt32(clsFunction.eActionComment.InsertChallanMaster), "Received");
                    // Witnesses and items are saved only after the master row exists, because both
                    // calls carry the id it returned.
                    fnSaveWitness(newChallanId);
                    fnSaveChallanItem(newChallanId);
                    operationMsg = "New Record Saved Successfully. ";
                    // The script carries its own script tags, so false is passed below. After the
                    // alert the browser moves to frmChallanList.aspx.
                    string msgToclient = "<script language=\"javascript\">" + "alert('" + operationMsg + "');" + "window.location.href='frmChallanList.aspx'; </script>";
                    ScriptManager.RegisterStartupScript(this.Page, typeof(Page), "UserMessage", msgToclient, false);

                }
                else if (Convert.ToUInt32(dbobj.dbManager.Parameters[11].Value) == 2)
                {
                    operationMsg = "Record Already Exists. ";
                    string msgToclient = "<script language=\"javascript\">" + "alert('" + operationMsg + "'); </script>";
                    ScriptManager.RegisterStartupScript(this.Page, typeof(Page), "UserMessage", msgToclient, false);

                }


            }
        }
    }

    public void fnSaveChallanItem(int challanid)
    {

        if (Session["ChallanItem"] != null)
        {
            dtItem = (DataTable)Session["ChallanItem"];
        }

        if (dtItem.Rows.Count > 0)
        {
            for (int i = 0; i < dtItem.Rows.Count; i++)
            {
                int challanitemid = 0;
                dbobj.dbManager.Open();
                dbobj.dbManager.CreateParameters(10);
                dbobj.dbManager.AddParameters(0, "@flag", 1, "Input", 0);
                dbobj.dbManager.AddParameters(1, "@ItemID", 0, "Input", 0);
                dbobj.dbManager.AddParameters(2, "@ChallanID", challanid, "Input", 0);
                dbobj.dbManager.AddParameters(3, "@ItemNm", Convert.ToString(dtItem.Rows[i]["ItemNm"]), "Input", 0);
                dbobj.dbManager.AddParameters(4, "@ItemDescription", Convert.ToString(dtItem.Rows[i]["ItemDesc"]), "Input", 0);
                dbobj.dbManager.AddParameters(5, "@Qty", Convert.ToString(dtItem.Rows[i]["Quantity"]), "Input", 0);
                dbobj.dbManager.AddParameters(6, "@Returnable", Convert.ToString(dtItem.Rows[i]["Returnable"]), "Input", 0);
                dbobj.dbManager.AddParameters(7, "@ResultId", 0, "Output", 0);
                dbobj.dbManager.AddParameters(8, "@OutParaID", "inoutparam", "Output", 150);
                dbobj.dbManager.AddParameters(9, "@OutParaTable", "inoutparam", "Output", 150);
                dbobj.dbManager.ExecuteNonQuery(CommandType.StoredProcedure, "sp_tbChallanItem");
                // Here the result code is compared as trimmed text, while the master call converts
                // it to a number; both treat 1 as success.
                if (dbobj.dbManager.Parameters[7].Value.ToString().Trim() == "1")
                {
                    if (dbobj.dbManager.Parameters[8].Value.ToString().Trim() != "")
                    {
                        challanitemid = Convert.ToInt32(dbobj.dbManager.Parameters[8].Value.ToString().Trim());
                    }
                    if (dbobj.dbManager.Parameters[9].Value.ToString().Trim() != "")
                    {
                        stroperation = dbobj.dbManager.Parameters[9].Value.ToString().Trim();
                    }

                    clsFunction fn = new clsFunction();
                    string strdatetime = DateTime.Now.ToString("MM/dd/yy hh:mm");
                    fn.Insert_AuditData(Convert.ToInt32(Session["UserId"]), strdatetime, Convert.ToInt32(clsFunction.eActionCategory.ChallanItem), challanitemid, stroperation, Convert.ToInt32(clsFunction.eActionComment.InsertChallanItem), "Received");
                }
                else
                {
                    clsFunction fn = new clsFunction();
                    string strdatetime = DateTime.Now.ToString("MM/dd/yy hh:mm");
                    fn.Insert_AuditData(Convert.ToInt32(Session["UserId"]), strdatetime, Convert.ToInt32(clsFunction.eActionCategory.ChallanItem), challanitemid, stroperation, Convert.ToInt32(clsFunction.eActionComment.NoComments), "Received");
                }
            }
        }
    }

    public void fnSaveWitness(int challanid)
    {

        if (Session["dtWitness"] != null)
        {
            dtwitness = (DataTable)Session["dtWitness"];
        }

        if (dtwitness.Rows.Count > 0)
        {
            for (int i = 0; i < dtwitness.Rows.Count; i++)
            {
                dbobj.dbManager.Open();
                dbobj.dbManager.CreateParameters(7);
                dbobj.dbManager.AddParameters(0, "@flag", 1, "Input", 0);
                dbobj.dbManager.AddParameters(1, "@WitnessID", "", "Input", 0);
                dbobj.dbManager.AddParameters(2, "@ChallanID", challanid, "Input", 0);
                dbobj.dbManager.AddParameters(3, "@Witness", Convert.ToString(dtwitness.Rows[i]["Witness"]), "Input", 0);
                dbobj.dbManager.AddParameters(4, "@ResultId", 0, "Output", 0);
                dbobj.dbManager.AddParameters(5, "@OutParaID", "inoutparam", "Output", 150);
                dbobj.dbManager.AddParameters(6, "@OutParaTable", "inoutparam", "Output", 150);
                dbobj.dbManager.ExecuteNonQuery(CommandType.StoredProcedure, "sp_tbWitness");
                if (dbobj.dbManager.Parameters[4].Value.ToString().Trim() == "1")
                {
                    if (dbobj.dbManager.Parameters[6].Value.ToString().Trim() != "")
                    {
                        stroperation = dbobj.dbManager.Parameters[6].Value.ToString().Trim();
                    }

                    clsFunction fn = new clsFunction();
                    string strdatetime = DateTime.Now.ToString("MM/dd/yy hh:mm");
                    fn.Insert_AuditData(Convert.ToInt32(Session["UserId"]), strdatetime, Convert.ToInt32(clsFunction.eActionCategory.Witness), challanid, stroperation, Convert.ToInt32(clsFunction.eActionComment.InsertWitness), "Received");
                }
                else
                {
                    clsFunction fn = new clsFunction();
                    string strdatetime = DateTime.Now.ToString("MM/dd/yy hh:mm");
                    fn.Insert_AuditData(Convert.ToInt32(Session["UserId"]), strdatetime, Convert.ToInt32(clsFunction.eActionCategory.Witness), challanid, stroperation, Convert.ToInt32(clsFunction.eActionComment.NoComments), "Received");
                }
            }
        }
    }

    /// <summary>
    /// The button caption, set on first load and kept across postbacks, picks the path. "Update"
    /// updates the challan in Session["ChallanID"], and anything else inserts a new one. An Update
    /// with no challan id in session does nothing.
    /// </summary>
    protected void btnSaveUser_Click(object sender, EventArgs e)
    {
        if (btnSaveUser.Text == "Update")
        {
            if (Convert.ToString(Session["ChallanID"]) != "")
            {
               fnUpdateChallanMaster(Convert.ToInt32(Session["ChallanID"]));
            }
        }
        else
        {
            fnSaveChallanMaster();
        }
    }




    public void GetCustChallanDetails(int ChallanID)
    {
        dbobj.dbManager.Open();
        dbobj.dbManager.CreateParameters(14);
        dbobj.dbManager.AddParameters(0, "@flag", 3, "Input", 0);
        dbobj.dbManager.AddParameters(1, "@ChallanID", ChallanID, "Input", 0);
        dbobj.dbManager.AddParameters(2, "@ChallanDate", DateTime.Now, "Input", 0);
        dbobj.dbManager.AddParameters(3, "@CustID", "", "Input", 0);
        dbobj.dbManager.AddParameters(4, "@Cust_Challanno", "", "Input", 0);
        dbobj.dbManager.AddParameters(5, "@Cust_ChallanDate", DateTime.Now, "Input", 0);
        dbobj.dbManager.AddParameters(6, "@Challan_Description", "", "Input", 0);
        dbobj.dbManager.AddParameters(7, "@ReportDeliveryDate", DateTime.Now, "Input", 0);
        dbobj.dbManager.AddParameters(8, "@ReceivedBy", 0, "Input", 0);
        dbobj.dbManager.AddParameters(9, "@ReviewedBy", 0, "Input", 0);
        dbobj.dbManager.AddParameters(10, "@Priority", "", "Input", 0);
        dbobj.dbManager.AddParameters(11, "@ResultId", 0, "Output", 0);
        dbobj.dbManager.AddParameters(12, "@OutParaID", "inoutparam", "Output", 150);
        dbobj.dbManager.AddParameters(13, "@OutParaTable", "inoutparam", "Output", 150);
        DataSet ds = dbobj.dbManager.ExecuteDataSet(CommandType.StoredProcedure, "sp_tbChallanMaster");
        if (ds.Tables.Count > 0)
        {
            if (ds.Tables[0].Rows.Count > 0)
            {
                txtCustChallanNo.Text = Convert.ToString(ds.Tables[0].Rows[0]["Cust_Challanno"]);
                // The dates are shown as the short date alone, as entered, because the update
                // appends the time of day again.
                txtCustChallanDate.Text = String.Format("{0:d}", ds.Tables[0].Rows[0]["Cust_ChallanDate"]);
                txtChallanDescription.Text = Convert.ToString(ds.Tables[0].Rows[0]["Challan_Description"]);
                txtReportDeliveryDate.Text = String.Format("{0:d}", ds.Tables[0].Rows[0]["ReportDeliveryDate"]);
                // Priority is compared as text, so a stored 1 checks High and any other value,
                // null included, checks Low.
                if (Convert.ToString(ds.Tables[0].Rows[0]["Priority"]) == "1")
                {
                    rdbtn_High.Checked = true;
                }
                else
                {
                    rdbtn_Low.Checked = true;
                }
                // BindCustomer must have filled the list first. Setting a value that is not among
                // the list values makes the setter throw ArgumentOutOfRangeException.
                ddlcustomer.SelectedValue = Convert.ToString(ds.Tables[0].Rows[0]["CustID"]);

            }
        }
    }
    public void GetWitnessDetails(int challanid)
    {

        DataTable dtwitness = new DataTable();
        dtwitness.Columns.Add("WitnessID", string.Empty.GetType());
        dtwitness.Columns.Add("Witness", string.Empty.GetType());
        dbobj.dbManager.Open();
        dbobj.dbManager.CreateParameters(7);
        dbobj.dbManager.AddParameters(0, "@flag", 3, "Input", 0);
        dbobj.dbManager.AddParameters(1, "@WitnessID", "", "Input", 0);
        dbobj.dbManager.AddParameters(2, "@ChallanID", challanid, "Input", 0);
        dbobj.dbManager.AddParameters(3, "@Witness", "", "Input", 0);
        dbobj.dbManager.AddParameters(4, "@ResultId", 0, "Output", 0);
        dbobj.dbManager.AddParameters(5, "@OutParaID", "inoutparam", "Output", 150);
        dbobj.dbManager.AddParameters(6, "@OutParaTable", "inoutparam", "Output", 150);
        DataSet ds = dbobj.dbManager.ExecuteDataSet(CommandType.StoredProcedure, "sp_tbWitness");
        if (ds.Tables.Count > 0)
        {
            if (ds.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {

                    dtwitness.Rows.Add(new object[] { Convert.ToString(ds.Tables[0].Rows[i][0]), Convert.ToString(ds.Tables[0].Rows[i][2])});

                }

            }

            Session["dtWitness"] = dtwitness;
        }
        fnSetGrdwitnessval();
    }
    /// <summary>
    /// Uses the same pattern for items, but reads columns by name. ItemID, ItemNm, ItemDesc,
    /// Quantity and Returnable must all exist in the result, or the lookup throws. Each value is
    /// converted to a string to match the string columns that the add and edit handlers write.
    /// </summary>
    public void GetChallanItemDetails(int challanid)
    {

        DataTable dtItem = new DataTable();
        dtItem.Columns.Add("ItemID", string.Empty.GetType());
        dtItem.Columns.Add("ItemNm", string.Empty.GetType());
        dtItem.Columns.Add("ItemDesc", string.Empty.GetType());
        dtItem.Columns.Add("Quantity", string.Empty.GetType());
        dtItem.Columns.Add("Returnable", string.Empty.GetType());
        dbobj.dbManager.Open();
        dbobj.dbManager.CreateParameters(10);
        dbobj.dbManager.AddParameters(0, "@flag", 3, "Input", 0);
        dbobj.dbManager.AddParameters(1, "@ItemID", 0, "Input", 0);
        dbobj.dbManager.AddParameters(2, "@ChallanID", challanid, "Input", 0);
        dbobj.dbManager.AddParameters(3, "@ItemNm", "", "Input", 0);
        dbobj.dbManager.AddParameters(4, "@ItemDescription", "", "Input", 0);
        dbobj.dbManager.AddParameters(5, "@Qty", "0", "Input", 0);
        dbobj.dbManager.AddParameters(6, "@Returnable", "", "Input", 0);
        dbobj.dbManager.AddParameters(7, "@ResultId", 0, "Output", 0);
        dbobj.dbManager.AddParameters(8, "@OutParaID", "inoutparam", "Output", 150);
        dbobj.dbManager.AddParameters(9, "@OutParaTable", "inoutparam", "Output", 150);
        DataSet ds = dbobj.dbManager.ExecuteDataSet(CommandType.StoredProcedure, "sp_tbChallanItem");
        if (ds.Tables.Count > 0)
        {
            if (ds.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {

                    dtItem.Rows.Add(new object[] { Convert.ToString(ds.Tables[0].Rows[i]["ItemID"]), Convert.ToString(ds.Tables[0].Rows[i]["ItemNm"]), Convert.ToString(ds.Tables[0].Rows[i]["ItemDesc"]), Convert.ToString(ds.Tables[0].Rows[i]["Quantity"]), Convert.ToString(ds.Tables[0].Rows[i]["Returnable"]) });

                }

            }

            Session["ChallanItem"] = dtItem;
        }
        fnSetChallanItem();
    }

   
    public void fnUpdateChallanMaster(int challanid)
    {

        string operationMsg = string.Empty;
        string strchallandate;
        string strtime = DateTime.Now.ToLongTimeString();
        strchallandate = txtCustChallanDate.Text + " " + strtime;

        string strdeliverydate;
        strdeliverydate = txtReportDeliveryDate.Text + " " + strtime;

        int priority = 0;
        if (rdbtn_High.Checked)
        {
            priority = 1;
        }
        else if (rdbtn_Low.Checked)
        {
            priority = 0;
        }

        if (ddlcustomer.SelectedValue != "Select")
        {
            dbobj.dbManager.Open();
            dbobj.dbManager.CreateParameters(14);
            dbobj.dbManager.AddParameters(0, "@flag", 4, "Input", 0);
            dbobj.dbManager.AddParameters(1, "@ChallanID", challanid, "Input", 0);
            dbobj.dbManager.AddParameters(2, "@ChallanDate", DateTime.Now, "Input", 0);
            dbobj.dbManager.AddParameters(3, "@CustID", Convert.ToInt32(ddlcustomer.SelectedValue), "Input", 0);
            dbobj.dbManager.AddParameters(4, "@Cust_Challanno", txtCustChallanNo.Text.Trim(), "Input", 0);
            dbobj.dbManager.AddParameters(5, "@Cust_ChallanDate", strchallandate, "Input", 0);
            dbobj.dbManager.AddParameters(6, "@Challan_Description", txtChallanDescription.Text.Trim(), "Input", 0);
            dbobj.dbManager.AddParameters(7, "@ReportDeliveryDate", strdeliverydate, "Input", 0);
            dbobj.dbManager.AddParameters(8, "@ReceivedBy", 0, "Input", 0);
            dbobj.dbManager.AddParameters(9, "@ReviewedBy", 0, "Input", 0);
            dbobj.dbManager.AddParameters(10, "@Priority", priority, "Input", 0);
            dbobj.dbManager.AddParameters(11, "@ResultId", 0, "Output", 0);
            dbobj.dbManager.AddParameters(12, "@OutParaID", "inoutparam", "Output", 150);
            dbobj.dbManager.AddParameters(13, "@OutParaTable", "inoutparam", "Output", 150);
            dbobj.dbManager.ExecuteNonQuery(CommandType.StoredProcedure, "sp_tbChallanMaster");

            // If @OutParaID comes back blank, newChallanId stays 0 for this request, and the item
            // and witness updates are sent with challan id 0.
            if (Convert.ToUInt32(dbobj.dbManager.Parameters[11].Value) == 1)
            {
                if (dbobj.dbManager.Parameters[12].Value.ToString().Trim() != "")
                {
                    newChallanId = Convert.ToInt32(dbobj.dbManager.Parameters[12].Value.ToString().Trim());
                }
                if (dbobj.dbManager.Parameters[13].Value.ToString().Trim() != "")
                {
                    stroperation = dbobj.dbManager.Parameters[13].Value.ToString().Trim();
                }

                clsFunction fn = new clsFunction();
                string strdatetime = DateTime.Now.ToString("MM/dd/yy hh:mm");
                fn.Insert_AuditData(Convert.ToInt32(Session["UserId"]), strdatetime, Convert.ToInt32(clsFunction.eActionCategory.UpdateChallanMaster), newChallanId, stroperation, Convert.ToInt32(clsFunction.eActionComment.UpdateChallanMaster), "Received");
                fnUpdateChallanItem(newChallanId);
                fnUpdateWitness(newChallanId);
                operationMsg = "Challan Updated Successfully. ";
                string msgToclient = "<script language=\"javascript\">" + "alert('" + operationMsg + "');" + "window.location.href='frmChallanList.aspx'; </script>";
                ScriptManager.RegisterStartupScript(this.Page, typeof(Page), "UserMessage", msgToclient, false);

            }
            else if (Convert.ToUInt32(dbobj.dbManager.Parameters[11].Value) == 2)
            {
                operationMsg = "Record Already Exists. ";
                string msgToclient = "<script language=\"javascript\">" + "alert('" + operationMsg + "'); </script>";
                ScriptManager.RegisterStartupScript(this.Page, typeof(Page), "UserMessage", msgToclient, false);

            }


        }
    }



    //ChallanItem
    public void fnUpdateChallanItem(int challanid)
    {

        // Sends each session item row with @flag 4 and its own ItemID. Loaded rows carry the
        // database id, and rows added on this page carry "0". The audit uses InsertChallanItem on
        // result "1" and NoComments otherwise.
        if (Session["ChallanItem"] != null)
        {
            dtItem = (DataTable)Session["ChallanItem"];
        }

        if (dtItem.Rows.Count > 0)
        {
            for (int i = 0; i < dtItem.Rows.Count; i++)
            {
                int challanitemid = 0;
                dbobj.dbManager.Open();
                dbobj.dbManager.CreateParameters(10);
                dbobj.dbManager.AddParameters(0, "@flag", 4, "Input", 0);
                // Convert.ToInt32 throws FormatException on an ItemID that is not a whole number.
                // The loop then stops, and the rows before it have already been sent.
                dbobj.dbManager.AddParameters(1, "@ItemID", Convert.ToInt32(dtItem.Rows[i]["ItemID"]), "Input", 0);
                dbobj.dbManager.AddParameters(2, "@ChallanID", challanid, "Input", 0);
                dbobj.dbManager.AddParameters(3, "@ItemNm", Convert.ToString(dtItem.Rows[i]["ItemNm"]), "Input", 0);
                dbobj.dbManager.AddParameters(4, "@ItemDescription", Convert.ToString(dtItem.Rows[i]["ItemDesc"]), "Input", 0);
                dbobj.dbManager.AddParameters(5, "@Qty", Convert.ToString(dtItem.Rows[i]["Quantity"]), "Input", 0);
                dbobj.dbManager.AddParameters(6, "@Returnable", Convert.ToString(dtItem.Rows[i]["Returnable"]), "Input", 0);
                dbobj.dbManager.AddParameters(7, "@ResultId", 0, "Output", 0);
                dbobj.dbManager.AddParameters(8, "@OutParaID", "inoutparam", "Output", 150);
                dbobj.dbManager.AddParameters(9, "@OutParaTable", "inoutparam", "Output", 150);
                dbobj.dbManager.ExecuteNonQuery(CommandType.StoredProcedure, "sp_tbChallanItem");
                if (dbobj.dbManager.Parameters[7].Value.ToString().Trim() == "1")
                {
                    if (dbobj.dbManager.Parameters[8].Value.ToString().Trim() != "")
                    {
                        challanitemid = Convert.ToInt32(dbobj.dbManager.Parameters[8].Value.ToString().Trim());
                    }
                    if (dbobj.dbManager.Parameters[9].Value.ToString().Trim() != "")
                    {
                        stroperation = dbobj.dbManager.Parameters[9].Value.ToString().Trim();
                    }

                    clsFunction fn = new clsFunction();
                    string strdatetime = DateTime.Now.ToString("MM/dd/yy hh:mm");
                    fn.Insert_AuditData(Convert.ToInt32(Session["UserId"]), strdatetime, Convert.ToInt32(clsFunction.eActionCategory.ChallanItem), challanitemid, stroperation, Convert.ToInt32(clsFunction.eActionComment.InsertChallanItem), "Received");
                }
                else
                {
                    clsFunction fn = new clsFunction();
                    string strdatetime = DateTime.Now.ToString("MM/dd/yy hh:mm");
                    fn.Insert_AuditData(Convert.ToInt32(Session["UserId"]), strdatetime, Convert.ToInt32(clsFunction.eActionCategory.ChallanItem), challanitemid, stroperation, Convert.ToInt32(clsFunction.eActionComment.NoComments), "Received");
                }
            }
        }
    }


    public void fnUpdateWitness(int challanid)
    {
        // Sends each session witness row with @flag 4 and its WitnessID converted to a number, "0"
        // for rows added on this page. As in the insert path, the audit entry is keyed by the
        // challan id.
        if (Session["dtWitness"] != null)
        {
            dtwitness = (DataTable)Session["dtWitness"];
        }

        if (dtwitness.Rows.Count > 0)
        {
            for (int i = 0; i < dtwitness.Rows.Count; i++)
            {
                dbobj.dbManager.Open();
                dbobj.dbManager.CreateParameters(7);
                dbobj.dbManager.AddParameters(0, "@flag", 4, "Input", 0);
                dbobj.dbManager.AddParameters(1, "@WitnessID", Convert.ToInt32(dtwitness.Rows[i]["WitnessID"]), "Input", 0);
                dbobj.dbManager.AddParameters(2, "@ChallanID", challanid, "Input", 0);
                dbobj.dbManager.AddParameters(3, "@Witness", Convert.ToString(dtwitness.Rows[i]["Witness"]), "Input", 0);
                dbobj.dbManager.AddParameters(4, "@ResultId", 0, "Output", 0);
                dbobj.dbManager.AddParameters(5, "@OutParaID", "inoutparam", "Output", 150);
                dbobj.dbManager.AddParameters(6, "@OutParaTable", "inoutparam", "Output", 150);
                dbobj.dbManager.ExecuteNonQuery(CommandType.StoredProcedure, "sp_tbWitness");
                if (dbobj.dbManager.Parameters[4].Value.ToString().Trim() == "1")
                {
                    if (dbobj.dbManager.Parameters[6].Value.ToString().Trim() != "")
                    {
                        stroperation = dbobj.dbManager.Parameters[6].Value.ToString().Trim();
                    }

                    clsFunction fn = new clsFunction();
                    string strdatetime = DateTime.Now.ToString("MM/dd/yy hh:mm");
                    fn.Insert_AuditData(Convert.ToInt32(Session["UserId"]), strdatetime, Convert.ToInt32(clsFunction.eActionCategory.Witness), challanid, stroperation, Convert.ToInt32(clsFunction.eActionComment.InsertWitness), "Received");
                }
                else
                {
                    clsFunction fn = new clsFunction();
                    string strdatetime = DateTime.Now.ToString("MM/dd/yy hh:mm");
                    fn.Insert_AuditData(Convert.ToInt32(Session["UserId"]), strdatetime, Convert.ToInt32(clsFunction.eActionCategory.Witness), challanid, stroperation, Convert.ToInt32(clsFunction.eActionComment.NoComments), "Received");
                }
            }
        }
    }

    #endregion
}
