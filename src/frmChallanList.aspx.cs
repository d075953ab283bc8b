/*
 * Shows the challan list to a signed-in user. Page_Load sends anyone lacking a user id or role in
 * Session to the login page. On the first request only, it fills the grid from the first table the
 * stored procedure returns with flag 2. Choosing Edit on a row stores that row's key in Session
 * and opens the challan form in edit mode, which reads the key back.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;

/// <summary>
/// Lists the challans with flag 2 of sp_tbChallanMaster. Edit opens one in the challan form.
/// </summary>
public class frmChallanList : System.Web.UI.Page
{
    protected HyperLink lnkNewChallan;
    protected GridView grdChallan;

    // Create Reference of class to Access Database.
    AccessDB dbobj = new AccessDB();

    protected void Page_Load(object sender, EventArgs e)
    {
        // Session.Count == 0 covers a new session at once. Response.Redirect with one argument
        // ends the request, so a guest never reaches the query below.
        if (Session.Count == 0 || Session["UserId"] == null || Session["UserRole"] == null)
        {
            Response.Redirect("~/frmLogin.aspx");
        }
        // Postbacks such as an Edit click skip the query and rely on the grid as it stands from
        // the first load.
        if (!Page.IsPostBack)
        {
            dbobj.dbManager.Open();
            // The procedure is always called with all fourteen parameters. With flag 2 the others
            // carry filler values, and the three outputs are declared even though this page does
            // not read them.
            dbobj.dbManager.CreateParameters(14);
            dbobj.dbManager.AddParameters(0, "@flag", 2, "Input", 0);
            dbobj.dbManager.AddParameters(1, "@ChallanID", 0, "Input", 0);
            dbobj.dbManager.AddParameters(2, "@ChallanDate", DateTime.Now, "Input", 0);
            dbobj.dbManager.AddParameters(3, "@CustID", "", "Input", 0);
            dbobj.dbManager.AddParameters(4, "@Cust_Challanno", "", "Input", 0);
            dbobj.dbManager.AddParameters(5, "@Cust_ChallanDate", "", "Input", 0);
            dbobj.dbManager.AddParameters(6, "@Challan_Description", "", "Input", 0);
            dbobj.dbManager.AddParameters(7, "@ReportDeliveryDate", "", "Input", 0);
            dbobj.dbManager.AddParameters(8, "@ReceivedBy", 0, "Input", 0);
            dbobj.dbManager.AddParameters(9, "@ReviewedBy", 0, "Input", 0);
            dbobj.dbManager.AddParameters(10, "@Priority", "", "Input", 0);
            dbobj.dbManager.AddParameters(11, "@ResultId", 0, "Output", 0);
            dbobj.dbManager.AddParameters(12, "@OutParaID", "inoutparam", "Output", 150);
            dbobj.dbManager.AddParameters(13, "@OutParaTable", "inoutparam", "Output", 150);
            DataSet ds = dbobj.dbManager.ExecuteDataSet(CommandType.StoredProcedure, "sp_tbChallanMaster");
            grdChallan.DataSource = ds.Tables[0];
            grdChallan.DataBind();
        }
    }

    /// <summary>
    /// The challan form loads the challan kept in Session["ChallanID"] when opened with Action=Edit.
    /// </summary>
    protected void grdChallan_RowEditing(object sender, GridViewEditEventArgs e)
    {
        // NewEditIndex is the row's position, for example 0 for the top row. DataKeys turns it
        // into that row's key value.
        Session["ChallanID"] = grdChallan.DataKeys[e.NewEditIndex].Value;
        Response.Redirect("~/frmChallanMaster.aspx?Action=Edit");
    }
}
