/*
 * Tests sign-in, the session guard on both challan pages, and the form's witness and item grids
 * before anything is saved, all through Browser. AddWitness and AddItem are also used by the
 * challan tests. Each posts the current form as its Add button would, so the page must already be
 * loaded. The grids are read back as text, where returnable shows as 1 or 0 and an emptied grid
 * shows a placeholder row.
 */
using Xunit;

/// <summary>Sign-in, the session guard and the challan form's witness and item lists.</summary>
public class FormTests
{
    public static Task AddWitness(Browser browser, string name)
    {
        // Naming btnSavewitness in the post is what selects the Add handler, because Fields leaves
        // out every submit button.
        return browser.Post(new() { ["txtwitnessName"] = name, ["btnSavewitness"] = "Add" });
    }

    public static Task AddItem(Browser browser, string name, string description, string quantity, bool returnable)
    {
        // Returnable posts the chosen radio's value. The grid later shows rdbtn_Yes as 1 and
        // rdbtn_No as 0.
        return browser.Post(new()
        {
            ["txtItemNm"] = name, ["txtItemDesc"] = description, ["txtQuantity"] = quantity,
            ["Returnable"] = returnable ? "rdbtn_Yes" : "rdbtn_No", ["btnsaveChallanItem"] = "Add"
        });
    }

    static bool Checked(Browser browser, string id)
    {
        // Looks at the first input tag containing the id and reports whether it carries checked.
        return System.Text.RegularExpressions.Regex.Match(browser.Html, "<input[^>]*" + id + "[^>]*>").Value.Contains("checked");
    }

    [Fact]
    public async Task PagesWithoutSignInGoToLogin()
    {
        Browser browser = new Browser();
        await browser.Get("frmChallanMaster.aspx");
        // AbsolutePath is the path after the redirect, so ending in /frmLogin.aspx shows that the
        // guard sent the request there.
        Assert.EndsWith("/frmLogin.aspx", browser.Url.AbsolutePath);
        await browser.Get("frmChallanList.aspx");
        Assert.EndsWith("/frmLogin.aspx", browser.Url.AbsolutePath);
    }

    [Fact]
    public async Task SignInChecksThePassword()
    {
        Browser browser = new Browser();
        await browser.Get("frmLogin.aspx");
        // A wrong password keeps the page on login with its message and stores nothing in Session,
        // so the form still redirects afterwards.
        await browser.Post(new() { ["txtUserName"] = "admin", ["txtPassword"] = "wrong", ["btnLogin"] = "Sign in" });
        Assert.EndsWith("/frmLogin.aspx", browser.Url.AbsolutePath);
        Assert.Contains("Invalid user name or password.", browser.Html);
        await browser.Get("frmChallanMaster.aspx");
        Assert.EndsWith("/frmLogin.aspx", browser.Url.AbsolutePath);

        // A new Browser starts with an empty cookie container, so this sign-in does not depend on
        // the failed one.
        browser = await Browser.SignedIn();
        Assert.EndsWith("/frmChallanList.aspx", browser.Url.AbsolutePath);
    }

    [Fact]
    public async Task NewChallanFormListsCustomersAfterSelect()
    {
        Browser browser = await Browser.SignedIn();
        await browser.Get("frmChallanMaster.aspx");
        // The placeholder option Select comes first, followed by the customers in id order.
        Assert.Matches("<option value=\"Select\">Select</option>\\s*<option value=\"1\">Acme Traders</option>\\s*<option value=\"2\">Bharat Metals</option>", browser.Html);
        Assert.Equal("", browser.Fields()["txtCustChallanNo"]);
        Assert.Contains("value=\"Save\" id=\"btnSaveUser\"", browser.Html);
    }

    [Fact]
    public async Task WitnessesAreAddedEditedAndDeleted()
    {
        Browser browser = await Browser.SignedIn();
        await browser.Get("frmChallanMaster.aspx");
        await AddWitness(browser, "Ann");
        // The name box is empty again after an add, ready for the next entry.
        Assert.Equal("", browser.Fields()["txtwitnessName"]);
        await AddWitness(browser, "Bob");

        // Edit$1 opens the second row. Its text box is found by suffix because the grid prefixes
        // the input name, and UpdateTarget names that row's Update link.
        await browser.Post(new(), "Grdwitness", "Edit$1");
        await browser.Post(new() { [browser.NameEndingWith("txtGrdWitness")] = "Bobby" }, browser.UpdateTarget("Grdwitness"));
        Assert.Equal(new[] { "Edit | Ann | Delete", "Edit | Bobby | Delete" }, browser.Grid("Grdwitness"));

        await browser.Post(new(), "Grdwitness", "Edit$0");
        // Cancel leaves edit mode, so no txtGrdWitness input is rendered any more.
        await browser.Post(new(), "Grdwitness", "Cancel$0");
        Assert.Equal("", browser.NameEndingWith("txtGrdWitness"));
        await browser.Post(new(), "Grdwitness", "Delete$0");
        Assert.Equal(new[] { "Edit | Bobby | Delete" }, browser.Grid("Grdwitness"));
    }

    [Fact]
    public async Task ItemsAreAddedEditedAndDeleted()
    {
        Browser browser = await Browser.SignedIn();
        await browser.Get("frmChallanMaster.aspx");
        await AddItem(browser, "Pump", "Blue", "3", true);
        Assert.Equal("", browser.Fields()["txtItemNm"] + browser.Fields()["txtItemDesc"] + browser.Fields()["txtQuantity"]);
        await AddItem(browser, "Valve", "Red", "5", false);
        await AddWitness(browser, "Ann");
        // A post that names no button and only changes another field checks that both grids
        // survive an ordinary postback.
        await browser.Post(new() { ["txtChallanDescription"] = "kept" });
        Assert.Equal(new[] { "Edit | Pump | Blue | 3 | 1 | Delete", "Edit | Valve | Red | 5 | 0 | Delete" }, browser.Grid("GrdItem"));

        await browser.Post(new(), "GrdItem", "Edit$1");
        // Opening a row for edit checks the radio that matches its stored value: the second item
        // was added as not returnable.
        Assert.True(Checked(browser, "grdbtn_No") && !Checked(browser, "grdbtn_Yes"));
        await browser.Post(new(), "GrdItem", "Edit$0");
        Assert.True(Checked(browser, "grdbtn_Yes") && !Checked(browser, "grdbtn_No"));
        // Changes name, quantity and returnable on the first row. The description it does not post
        // keeps its value, as the grid below shows.
        await browser.Post(new()
        {
            [browser.NameEndingWith("txtGrdItemNm")] = "Pump2", [browser.NameEndingWith("txtGrdQuantity")] = "4",
            [browser.NameEndingWith("grdReturnable")] = "grdbtn_No"
        }, browser.UpdateTarget("GrdItem"));
        Assert.Equal(new[] { "Edit | Pump2 | Blue | 4 | 0 | Delete", "Edit | Valve | Red | 5 | 0 | Delete" }, browser.Grid("GrdItem"));

        await browser.Post(new(), "GrdItem", "Delete$0");
        Assert.Equal(new[] { "Edit | Valve | Red | 5 | 0 | Delete" }, browser.Grid("GrdItem"));
    }

    [Fact]
    public async Task EmptyListsShowPlaceholdersThatRefuseEditAndDelete()
    {
        Browser browser = await Browser.SignedIn();
        await browser.Get("frmChallanMaster.aspx");
        await AddWitness(browser, "Ann");
        await browser.Post(new(), "Grdwitness", "Delete$0");
        // Deleting the last witness leaves a placeholder row rather than an empty grid. Edit and
        // Delete on that row answer with an alert instead of acting.
        Assert.Equal(new[] { "Edit | Not Witness | Delete" }, browser.Grid("Grdwitness"));
        await browser.Post(new(), "Grdwitness", "Edit$0");
        Assert.Contains("alert('Can\\'t Edit this row..');", browser.Html);
        await browser.Post(new(), "Grdwitness", "Delete$0");
        Assert.Contains("alert('Can\\'t delete this row..');", browser.Html);
        await AddWitness(browser, "Cy");
        Assert.Equal(new[] { "Edit | Cy | Delete" }, browser.Grid("Grdwitness"));

        await AddItem(browser, "Pump", "Blue", "3", true);
        await browser.Post(new(), "GrdItem", "Delete$0");
        // Items behave the same way: the placeholder fills every column, and the next add replaces
        // it rather than appearing beside it.
        Assert.Equal(new[] { "Edit | No Item | No Item Description | No Quantity | No Returnable | Delete" }, browser.Grid("GrdItem"));
        await browser.Post(new(), "GrdItem", "Edit$0");
        Assert.Contains("alert('Can\\'t Edit this row..');", browser.Html);
        await AddItem(browser, "Hose", "Green", "1", false);
        Assert.Equal(new[] { "Edit | Hose | Green | 1 | 0 | Delete" }, browser.Grid("GrdItem"));
    }
}
