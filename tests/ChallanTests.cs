/*
 * End-to-end tests of saving and updating challans. Each test signs in, drives the form through
 * Browser posts, then compares the rows the save wrote to the database. A fresh customer challan
 * number per test keeps runs from finding each other's rows. Dates are typed as month/day/year and
 * read back as year-month-day.
 */
using Xunit;
using static FormTests;

/// <summary>Saving, listing, opening and updating challans, checked in the database.</summary>
public class ChallanTests
{
    static string NewNumber()
    {
        // The first ten hex digits of a GUID give a number unlikely to repeat across runs. This
        // matters because the duplicate check keys on this number.
        return "T-" + Guid.NewGuid().ToString("N").Substring(0, 10);
    }

    static Task Save(Browser browser, string customer, string number, string challanDate, string deliveryDate)
    {
        // Priority posts the chosen radio's value, and the queries below expect rdbtn_High to be
        // stored as priority 1.
        return browser.Post(new()
        {
            ["ddlcustomer"] = customer, ["txtCustChallanNo"] = number, ["txtCustChallanDate"] = challanDate,
            ["txtChallanDescription"] = "first", ["txtReportDeliveryDate"] = deliveryDate,
            ["Priority"] = "rdbtn_High", ["btnSaveUser"] = "Save"
        });
    }

    /// <summary>
    /// Witnesses and items are added before Save because the form keeps them across postbacks. The
    /// save writes them together with the challan, and the queries below find them under its id.
    /// </summary>
    static async Task<Browser> SavedWithTwoWitnessesAndTwoItems(string customer, string number)
    {
        Browser browser = await Browser.SignedIn();
        await browser.Get("frmChallanMaster.aspx");
        await AddWitness(browser, "Ann");
        await AddWitness(browser, "Bob");
        await AddItem(browser, "Pump", "Blue", "3", true);
        await AddItem(browser, "Valve", "Red", "5", false);
        await Save(browser, customer, number, "12/3/2026", "12/20/2026");
        return browser;
    }

    /// <summary>
    /// DATE_FORMAT fixes the date text regardless of server settings, so 12/3/2026 reads back as
    /// 2026-12-03. A NULL date reads back as an empty field.
    /// </summary>
    const string Challan = "SELECT ChallanID, CustID, Challan_Description, DATE_FORMAT(Cust_ChallanDate, '%Y-%m-%d'), DATE_FORMAT(ReportDeliveryDate, '%Y-%m-%d'), Priority FROM tbChallanMaster WHERE Cust_Challanno = @p0";

    [Fact]
    public async Task SaveWritesTheChallanOnceAndOnlyForACustomer()
    {
        string number = NewNumber();
        Browser browser = await SavedWithTwoWitnessesAndTwoItems("1", number);
        // The page answers with an alert and a redirect in one script, so the whole string is
        // matched.
        Assert.Contains("alert('New Record Saved Successfully. ');window.location.href='frmChallanList.aspx';", browser.Html);

        string id = Assert.Single(Browser.Query(Challan, number)).Split('|')[0];
        Assert.Equal($"{id}|1|first|2026-12-03|2026-12-20|1", Browser.Query(Challan, number)[0]);
        Assert.Equal(new[] { "Ann", "Bob" }, Browser.Query("SELECT Witness FROM tbWitness WHERE ChallanID = @p0 ORDER BY WitnessID", id));
        Assert.Equal(new[] { "Pump|Blue|3|1", "Valve|Red|5|0" },
            Browser.Query("SELECT ItemNm, ItemDesc, Quantity, Returnable FROM tbChallanItem WHERE ChallanID = @p0 ORDER BY ItemID", id));
        // Expects one row per audit kind under user 1: category 1 with comment 1 once for the
        // master, category 3 with comment 3 for both items, and category 4 with comment 4 for both
        // witnesses.
        Assert.Equal(new[] { "1|1|1|Insert tbChallanMaster|1", "1|3|2|Insert tbChallanItem|3", "1|4|2|Insert tbWitness|4" },
            Browser.Query("SELECT UserID, ActionCategory, COUNT(*), Operation, ActionComment FROM tbAuditData WHERE (ActionCategory IN (1, 4) AND RecordID = @p0)"
                + " OR (ActionCategory = 3 AND RecordID IN (SELECT ItemID FROM tbChallanItem WHERE ChallanID = @p0)) GROUP BY UserID, ActionCategory, Operation, ActionComment ORDER BY ActionCategory", id));

        await browser.Get("frmChallanMaster.aspx");
        // Saving the same number again is refused and still leaves exactly one row.
        await Save(browser, "1", number, "12/4/2026", "");
        Assert.Contains("alert('Record Already Exists. ');", browser.Html);
        Assert.Single(Browser.Query(Challan, number));

        string other = NewNumber();
        await browser.Get("frmChallanMaster.aspx");
        // With the customer left on Select, nothing is saved and no alert appears. The next post,
        // from the same page with customer 2 and empty dates, saves a row whose date columns read
        // back empty.
        await Save(browser, "Select", other, "12/4/2026", "");
        Assert.DoesNotContain("alert(", browser.Html);
        Assert.Empty(Browser.Query(Challan, other));

        await Save(browser, "2", other, "", "");
        Assert.Contains("New Record Saved Successfully.", browser.Html);
        Assert.EndsWith("|2|first|||1", Assert.Single(Browser.Query(Challan, other)));
    }

    [Fact]
    public async Task ChallanOpenedFromTheListIsUpdated()
    {
        string number = NewNumber();
        Browser browser = await SavedWithTwoWitnessesAndTwoItems("2", number);
        string id = Browser.Query(Challan, number)[0].Split('|')[0];

        await browser.Get("frmChallanList.aspx");
        // The row is located by number because other runs leave challans in the list. Its index is
        // what Edit$ posts.
        int row = Array.FindIndex(browser.Grid("grdChallan"), r => r.Contains(number));
        Assert.StartsWith("Edit | Bharat Metals | " + number + " | 12/3/2026 | 12/20/2026", browser.Grid("grdChallan")[row]);
        // Edit on the list row stores the key in Session and redirects, so Url ends at the form in
        // edit mode.
        await browser.Post(new(), "grdChallan", "Edit$" + row);
        Assert.EndsWith("frmChallanMaster.aspx?Action=Edit", browser.Url.PathAndQuery);
        Dictionary<string, string> fields = browser.Fields();
        Assert.Equal(new[] { number, "first", "2", "rdbtn_High" },
            new[] { fields["txtCustChallanNo"], fields["txtChallanDescription"].Trim(), fields["ddlcustomer"], fields["Priority"] });
        Assert.Equal(new[] { "12/3/2026", "12/20/2026" }, new[] { fields["txtCustChallanDate"], fields["txtReportDeliveryDate"] });
        Assert.Equal(new[] { "Edit | Ann | Delete", "Edit | Bob | Delete" }, browser.Grid("Grdwitness"));
        Assert.Equal(new[] { "Edit | Pump | Blue | 3 | 1 | Delete", "Edit | Valve | Red | 5 | 0 | Delete" }, browser.Grid("GrdItem"));
        Assert.Contains("value=\"Update\" id=\"btnSaveUser\"", browser.Html);

        // Renames the second witness, then deletes the first, so the renamed one and the newly
        // added one remain, in id order.
        await browser.Post(new(), "Grdwitness", "Edit$1");
        await browser.Post(new() { [browser.NameEndingWith("txtGrdWitness")] = "Bobby" }, browser.UpdateTarget("Grdwitness"));
        await browser.Post(new(), "Grdwitness", "Delete$0");
        await AddWitness(browser, "Carl");
        // Deleting the second item keeps the first, and the newly added item gets a later id, so
        // the rows read first item then new item.
        await browser.Post(new(), "GrdItem", "Delete$1");
        await AddItem(browser, "Hose", "Green", "1", false);
        await browser.Post(new() { ["txtChallanDescription"] = "second", ["btnSaveUser"] = "Update" });
        Assert.Contains("alert('Challan Updated Successfully. ');window.location.href='frmChallanList.aspx';", browser.Html);

        Assert.Equal($"{id}|2|second|2026-12-03|2026-12-20|1", Assert.Single(Browser.Query(Challan, number)));
        Assert.Equal(new[] { "Bobby", "Carl" }, Browser.Query("SELECT Witness FROM tbWitness WHERE ChallanID = @p0 ORDER BY WitnessID", id));
        Assert.Equal(new[] { "Pump|3|1", "Hose|1|0" }, Browser.Query("SELECT ItemNm, Quantity, Returnable FROM tbChallanItem WHERE ChallanID = @p0 ORDER BY ItemID", id));
        // An update writes a single audit row with category 2 and comment 2.
        Assert.Equal(new[] { "1|2|Update tbChallanMaster" }, Browser.Query("SELECT UserID, ActionComment, Operation FROM tbAuditData WHERE ActionCategory = 2 AND RecordID = @p0", id));
    }
}
