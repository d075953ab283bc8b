using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;

/// <summary>
/// Checks the user name and password with sp_UserLogin and keeps the user in Session.
/// </summary>
public class frmLogin : System.Web.UI.Page
{
    protected TextBox txtUserName;
    protected TextBox txtPassword;
    protected Button btnLogin;
    protected Label lblMessage;

    // Create Reference of class to Access Database.
    AccessDB dbobj = new AccessDB();

    protected void btnLogin_Click(object sender, EventArgs e)
    {
        dbobj.dbManager.Open();
        dbobj.dbManager.CreateParameters(2);
        dbobj.dbManager.AddParameters(0, "@UserNm", txtUserName.Text.Trim(), "Input", 0);
        dbobj.dbManager.AddParameters(1, "@Password", txtPassword.Text, "Input", 0);
        DataSet ds = dbobj.dbManager.ExecuteDataSet(CommandType.StoredProcedure, "sp_UserLogin");
        if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            Session["UserId"] = ds.Tables[0].Rows[0]["UserID"];
            Session["UserRole"] = ds.Tables[0].Rows[0]["UserRole"];
            Response.Redirect("~/frmChallanList.aspx");
        }
        else
        {
            lblMessage.Text = "Invalid user name or password.";
        }
    }
}
