/*
 * Drives the site over HTTP the way a browser does, and reads the database directly for checks. A
 * single HttpClient with a cookie container keeps the ASP.NET session across calls. Each Get or
 * Post stores the returned HTML and final URL. Post rebuilds the form from that HTML through
 * Fields, so a page must be fetched before it is posted. Grid, NameEndingWith and UpdateTarget
 * pull values from the stored HTML with regular expressions.
 */
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using MySqlConnector;

/// <summary>
/// A browser-like client of the site on 127.0.0.1:8080: keeps the session cookie and posts a
/// page's form back with its own fields, as a browser would.
/// </summary>
public class Browser
{
    /// <summary>
    /// The cookie container carries the session cookie, so a sign-in made on one instance holds for
    /// its later requests.
    /// </summary>
    readonly HttpClient http = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() })
    {
        BaseAddress = new Uri("http://127.0.0.1:8080/")
    };

    public string Html { get; private set; }
    /// <summary>
    /// This is the URL after any redirects HttpClient followed. Tests use it to see where a request
    /// ended, and Post sends the form back to it.
    /// </summary>
    public Uri Url { get; private set; }

    public static async Task<Browser> SignedIn()
    {
        Browser browser = new Browser();
        // The login page is fetched first so the post carries that page's hidden fields.
        await browser.Get("frmLogin.aspx");
        await browser.Post(new() { ["txtUserName"] = "admin", ["txtPassword"] = "admin123", ["btnLogin"] = "Sign in" });
        return browser;
    }

    public async Task Get(string path)
    {
        await Read(await http.GetAsync(path));
    }

    /// <summary>Posts the form; target and argument stand for a __doPostBack link.</summary>
    public async Task Post(Dictionary<string, string> values, string target = "", string argument = "")
    {
        // Starts from every field the current page would submit, then sets the event fields, then
        // lets the passed values override. For example, target Grdwitness with argument Edit$1
        // acts like clicking Edit on the second row.
        Dictionary<string, string> form = Fields();
        form["__EVENTTARGET"] = target;
        form["__EVENTARGUMENT"] = argument;
        foreach (var pair in values) form[pair.Key] = pair.Value;
        await Read(await http.PostAsync(Url, new FormUrlEncodedContent(form)));
    }

    /// <summary>The grid's text, one line a row, cells split by " | ".</summary>
    public string[] Grid(string id)
    {
        string table = Regex.Match(Html, "<table[^>]*id=\"" + id + "\".*?</table>", RegexOptions.Singleline).Value;
        // Skip(1) drops the header row. Each cell has its tags stripped, its entities decoded and
        // its text trimmed.
        return Regex.Matches(table, "<tr.*?</tr>", RegexOptions.Singleline).Skip(1)
            .Select(row => string.Join(" | ", Regex.Matches(row.Value, "<td.*?</td>", RegexOptions.Singleline)
                .Select(cell => WebUtility.HtmlDecode(Regex.Replace(cell.Value, "<[^>]+>", "")).Trim())))
            .ToArray();
    }

    /// <summary>The full name of the rendered input whose name ends with suffix.</summary>
    public string NameEndingWith(string suffix)
    {
        // Returns an empty string when no input matches, which tests use to confirm that an edit
        // row is gone.
        return Regex.Match(Html, "name=\"([^\"]*" + Regex.Escape(suffix) + ")\"").Groups[1].Value;
    }

    /// <summary>The unique ID that the grid's Update link posts back.</summary>
    public string UpdateTarget(string grid)
    {
        // The quotes appear HTML-encoded as &#39; in the rendered link, and the first link
        // matching the row-control naming pattern is returned.
        return Regex.Match(Html, "__doPostBack\\(&#39;(" + grid + "\\$ctl\\d+\\$ctl00)&#39;").Groups[1].Value;
    }

    public Dictionary<string, string> Fields()
    {
        Dictionary<string, string> form = new Dictionary<string, string>();
        foreach (Match input in Regex.Matches(Html, "<input[^>]*>"))
        {
            string type = Attribute(input.Value, "type") ?? "text";
            // Submit buttons are skipped so that only the button named in the passed values posts.
            // Unchecked radios and checkboxes are skipped as a browser would skip them. A tag
            // without a type counts as text.
            if (type == "submit" || ((type == "radio" || type == "checkbox") && !input.Value.Contains("checked"))) continue;
            form[Attribute(input.Value, "name")] = Attribute(input.Value, "value") ?? "";
        }
        foreach (Match select in Regex.Matches(Html, "<select name=\"([^\"]*)\".*?</select>", RegexOptions.Singleline))
        {
            // A select posts its option marked selected or, when none is marked, its first option.
            Match option = Regex.Match(select.Value, "<option selected=\"selected\" value=\"([^\"]*)\"");
            if (!option.Success) option = Regex.Match(select.Value, "<option value=\"([^\"]*)\"");
            form[select.Groups[1].Value] = WebUtility.HtmlDecode(option.Groups[1].Value);
        }
        foreach (Match area in Regex.Matches(Html, "<textarea[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</textarea>", RegexOptions.Singleline))
        {
            // Drops a single leading newline, which HTML ignores right after an opening textarea
            // tag.
            form[area.Groups[1].Value] = Regex.Replace(WebUtility.HtmlDecode(area.Groups[2].Value), "^\r?\n", "");
        }
        return form;
    }

    /// <summary>Rows of a query as "a|b|c", with values as @p0, @p1 ...</summary>
    public static List<string> Query(string sql, params object[] values)
    {
        using MySqlConnection connection = new MySqlConnection("Server=127.0.0.1;Database=challandb;User ID=challan;Password=challan");
        connection.Open();
        MySqlCommand command = new MySqlCommand(sql, connection);
        // Values bind by position: values[0] as @p0, values[1] as @p1.
        for (int i = 0; i < values.Length; i++) command.Parameters.AddWithValue("@p" + i, values[i]);
        using MySqlDataReader reader = command.ExecuteReader();
        List<string> rows = new List<string>();
        while (reader.Read())
        {
            // Convert.ToString turns a NULL column into an empty string, so a missing date shows
            // as nothing between two bars.
            rows.Add(string.Join("|", Enumerable.Range(0, reader.FieldCount).Select(i => Convert.ToString(reader.GetValue(i)))));
        }
        return rows;
    }

    static string Attribute(string tag, string name)
    {
        // \b stops the name from matching the tail of a longer attribute name. A missing attribute
        // gives null.
        Match match = Regex.Match(tag, "\\b" + name + "=\"([^\"]*)\"");
        return match.Success ? WebUtility.HtmlDecode(match.Groups[1].Value) : null;
    }

    async Task Read(HttpResponseMessage response)
    {
        // A failing status throws here, so a server error fails the test at once rather than at a
        // later assertion.
        response.EnsureSuccessStatusCode();
        Html = await response.Content.ReadAsStringAsync();
        Url = response.RequestMessage.RequestUri;
    }
}
