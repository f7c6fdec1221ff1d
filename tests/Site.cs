/*
 * Runs a copy of the site as a shared test fixture and drives its pages over HTTP. Site copies the
 * src tree to a temporary directory, points its web.config at qlcauhoi_test, drops that database,
 * starts the site through start.sh on its own ports and waits until Default.aspx answers. xunit
 * shares one Site across the "site" collection and calls Dispose to stop it. Browser loads a page,
 * rebuilds the form fields from its HTML, lets a test change them, and posts them back, so every
 * Get, Click or PostBack replaces Html, Url and the fields.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Web;
using Npgsql;
using Xunit;

/// <summary>A copy of the built site on its own ports and database (qlcauhoi_test), started as
/// start.sh starts the site, on a fresh database made from db/schema.sql by the stand-in.</summary>
public sealed class Site : IDisposable
{
    public const string Address = "http://127.0.0.1:8181/";
    /// <summary>
    /// Bash runs every command in Root, so "cp -r src" copies the src folder that sits beside
    /// start.sh.
    /// </summary>
    public static readonly string Root = FindRoot();
    public static readonly string Dir = Path.Combine(Path.GetTempPath(), "qlcauhoi-test-site");
    private readonly string connectionString;

    public Site()
    {
        // Deleting first makes cp -r create Dir as a copy of src instead of nesting src inside an
        // existing Dir.
        if (Directory.Exists(Dir)) Directory.Delete(Dir, true);
        Bash("cp -r src " + Dir);
        string config = Path.Combine(Dir, "web.config");
        File.WriteAllText(config, File.ReadAllText(config).Replace("Database=qlcauhoi;", "Database=qlcauhoi_test;"));
        // The connection string is read back after the rewrite, so Sql uses the same database as
        // the copied site.
        connectionString = Regex.Match(File.ReadAllText(config), "connectionString=\"([^\"]*)\"").Groups[1].Value;
        // Errors from starting the cluster are discarded, and because ';' ignores that status,
        // only psql's exit code reaches the assertion in Bash.
        Bash("pg_ctlcluster 15 main start 2>/dev/null; su postgres -c \"psql -qc 'DROP DATABASE IF EXISTS qlcauhoi_test'\"");
        Bash(Env + "bash start.sh");
        // Attempts 0 to 59 that fail sleep a second and retry; a failure on attempt 60 stops the
        // site and rethrows, so startup gets about a minute.
        for (int i = 0; ; i++)
        {
            try { new Browser().Get("Default.aspx"); break; }
            catch (Exception) when (i < 60) { System.Threading.Thread.Sleep(1000); }
            catch (Exception) { Dispose(); throw; }
        }
    }

    /// <summary>
    /// The trailing space lets these assignments sit directly before the command they apply to;
    /// 8181 must match Address.
    /// </summary>
    private static string Env { get { return "SITE=" + Dir + " PORT=8181 FCGI_PORT=9191 RUN=/tmp/qlcauhoi-test-run "; } }

    public void Dispose() { Bash(Env + "bash start.sh stop"); }

    private static string FindRoot()
    {
        string dir = AppDomain.CurrentDomain.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "start.sh"))) dir = Path.GetDirectoryName(dir);
        return dir;
    }

    private static void Bash(string command)
    {
        // Backslashes are doubled before quotes are escaped; the reverse order would double the
        // backslashes added for the quotes.
        var p = Process.Start(new ProcessStartInfo("bash", "-c \"" + command.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"") { WorkingDirectory = Root, UseShellExecute = false });
        p.WaitForExit();
        // A nonzero exit fails the calling test or fixture through an xunit assertion.
        Assert.Equal(0, p.ExitCode);
    }

    /// <summary>Runs PostgreSQL's SQL on the test database; returns the rows.</summary>
    public List<object[]> Sql(string sql, params object[] values)
    {
        using (var conn = new NpgsqlConnection(connectionString))
        {
            conn.Open();
            var cmd = new NpgsqlCommand(sql, conn);
            // Values become parameters p0, p1, and so on in order, so the SQL refers to them as
            // @p0, @p1.
            for (int i = 0; i < values.Length; i++) cmd.Parameters.AddWithValue("p" + i, values[i]);
            using (var reader = cmd.ExecuteReader())
            {
                var rows = new List<object[]>();
                while (reader.Read())
                {
                    var row = new object[reader.FieldCount];
                    // Columns fill row in order; database NULLs arrive as DBNull.Value.
                    reader.GetValues(row);
                    rows.Add(row);
                }
                return rows;
            }
        }
    }

    /// <summary>Refills the category cache after categories were inserted here.</summary>
    public void RefreshCache()
    {
        Sql("DELETE FROM tblLoaiCauHoi_Cache; INSERT INTO tblLoaiCauHoi_Cache SELECT ID,Ma,Ten,NoiDung,GhiChu FROM tblLoaiCauHoi");
    }

    public object Scalar(string sql, params object[] values)
    {
        List<object[]> rows = Sql(sql, values);
        // Returns null only when there are no rows; a NULL cell comes back as DBNull.Value.
        return rows.Count == 0 ? null : rows[0][0];
    }
}

/// <summary>
/// Tests marked with the "site" collection share one Site, started before the first and disposed
/// after the last.
/// </summary>
[CollectionDefinition("site")]
public class SiteCollection : ICollectionFixture<Site> { }

/// <summary>Drives the pages as a browser does: keeps cookies, posts the form back with the clicked
/// button or __EVENTTARGET.</summary>
public class Browser
{
    /// <summary>
    /// The cookie container carries session cookies from each response into later requests made by
    /// this Browser.
    /// </summary>
    private readonly HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { Timeout = TimeSpan.FromMinutes(3) };
    /// <summary>
    /// form keeps page order and may hold one name several times, as checked boxes of a list do;
    /// each files entry is name, file name and bytes.
    /// </summary>
    private readonly List<KeyValuePair<string, string>> form = new List<KeyValuePair<string, string>>();
    private readonly List<Tuple<string, string, byte[]>> files = new List<Tuple<string, string, byte[]>>();
    public Uri Url { get; private set; }
    public string Html { get; private set; }

    public Browser Get(string path) { return Load(client.GetAsync(new Uri(new Uri(Site.Address), path)).Result); }

    private Browser Load(HttpResponseMessage response)
    {
        // The body is read before the status check so a failing assertion shows the returned page;
        // after redirects, Url is the final address, against which the form action is resolved.
        Html = response.Content.ReadAsStringAsync().Result;
        Url = response.RequestMessage.RequestUri;
        Assert.True(response.IsSuccessStatusCode, Html);
        form.Clear();
        files.Clear();
        Assert.True(Regex.Matches(Html, "<form").Count <= 1, "one page per response: " + Html);
        foreach (Match input in Regex.Matches(Html, "<input[^>]*>"))
        {
            string type = Attr(input.Value, "type"), name = Attr(input.Value, "name");
            // Buttons are skipped so that only the button named by Click is posted.
            if (name == null || new[] { "submit", "button" }.Contains(type)) continue;
            // Every file input is posted as an empty part unless Upload replaces it.
            if (type == "file") { files.Add(Tuple.Create(name, "", new byte[0])); continue; }
            // The check looks for " checked=", so a bare checked attribute without a value counts
            // as unchecked.
            if ((type == "checkbox" || type == "radio") && !input.Value.Contains(" checked=")) continue;
            form.Add(new KeyValuePair<string, string>(name, Attr(input.Value, "value") ?? (type == "checkbox" ? "on" : "")));
        }
        foreach (Match area in Regex.Matches(Html, "<textarea[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</textarea>", RegexOptions.Singleline))
            form.Add(new KeyValuePair<string, string>(area.Groups[1].Value, HttpUtility.HtmlDecode(Regex.Replace(area.Groups[2].Value, "^\r?\n", ""))));
        foreach (Match select in Regex.Matches(Html, "<select[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</select>", RegexOptions.Singleline))
        {
            // Takes the selected option, else the first; a select with no options posts nothing.
            Match option = Regex.Match(select.Groups[2].Value, "<option[^>]*selected[^>]*>");
            if (!option.Success) option = Regex.Match(select.Groups[2].Value, "<option[^>]*>");
            if (option.Success) form.Add(new KeyValuePair<string, string>(select.Groups[1].Value, Attr(option.Value, "value")));
        }
        return this;
    }

    private static string Attr(string tag, string name)
    {
        // Only double-quoted attributes preceded by whitespace match, and name is used as a regex
        // pattern.
        Match m = Regex.Match(tag, "\\s" + name + "=\"([^\"]*)\"");
        return m.Success ? HttpUtility.HtmlDecode(m.Groups[1].Value) : null;
    }

    /// <summary>The posted value of a field.</summary>
    public string Field(string name) { return form.Where(f => f.Key == name).Select(f => f.Value).FirstOrDefault(); }

    /// <summary>Sets a field; null leaves it out, as an unchecked check box.</summary>
    public Browser Set(string name, string value)
    {
        // Set replaces every value of the name, while Check adds one beside the existing ones.
        form.RemoveAll(f => f.Key == name);
        if (value != null) form.Add(new KeyValuePair<string, string>(name, value));
        return this;
    }

    /// <summary>Checks a check box of that name and value.</summary>
    public Browser Check(string name, string value)
    {
        form.Add(new KeyValuePair<string, string>(name, value));
        return this;
    }

    /// <summary>Chooses the option of that text in a select.</summary>
    public Browser Select(string name, string text)
    {
        string options = Regex.Match(Html, "<select[^>]*name=\"" + Regex.Escape(name) + "\".*?</select>", RegexOptions.Singleline).Value;
        // The option text must match exactly after HTML encoding, and value must be the option's
        // first attribute.
        Match option = Regex.Match(options, "<option value=\"([^\"]*)\"[^>]*>" + Regex.Escape(HttpUtility.HtmlEncode(text)) + "</option>");
        Assert.True(option.Success, text + " in " + options);
        return Set(name, option.Groups[1].Value);
    }

    public Browser Upload(string name, string fileName, byte[] content)
    {
        files.RemoveAll(f => f.Item1 == name);
        files.Add(Tuple.Create(name, fileName, content));
        return this;
    }

    /// <summary>
    /// The button's name is posted with the value "x".
    /// </summary>
    public Browser Click(string button) { return Set(button, "x").Post(); }

    public Browser PostBack(string target, string argument = "")
    {
        return Set("__EVENTTARGET", target).Set("__EVENTARGUMENT", argument).Post();
    }

    private Browser Post()
    {
        // Changes made through Set, Check or Upload last only until the next Load replaces the
        // fields.
        string tag = Regex.Match(Html, "<form[^>]*>").Value, action = Attr(tag, "action");
        if (Attr(tag, "enctype") != "multipart/form-data")
            return Load(client.PostAsync(new Uri(Url, action), new FormUrlEncodedContent(form)).Result);
        var content = new MultipartFormDataContent();
        // Ordinary fields go first as parts with a null file name, then the files; names are
        // quoted by hand in the header.
        foreach (var field in form.Select(f => Tuple.Create(f.Key, (string)null, System.Text.Encoding.UTF8.GetBytes(f.Value))).Concat(files))
        {
            var part = new ByteArrayContent(field.Item3);
            part.Headers.ContentDisposition = new System.Net.Http.Headers.ContentDispositionHeaderValue("form-data") { Name = "\"" + field.Item1 + "\"", FileName = field.Item2 == null ? null : "\"" + field.Item2 + "\"" };
            content.Add(part);
        }
        return Load(client.PostAsync(new Uri(Url, action), content).Result);
    }

    /// <summary>The text of the element of that id.</summary>
    public string Text(string id)
    {
        // Only text before the first '<' is taken, so an element that starts with a child tag, or
        // a missing id, yields an empty string.
        return HttpUtility.HtmlDecode(Regex.Match(Html, "id=\"" + id + "\"[^>]*>([^<]*)<").Groups[1].Value);
    }

    /// <summary>The index of the first row of the grid that shows that text.</summary>
    public int Row(string grid, string text)
    {
        string table = Regex.Match(Html, "<table id=\"" + grid + "\".*?</table>", RegexOptions.Singleline).Value;
        // Splitting on "<tr>" gives the text before the first row and then the header row;
        // skipping both makes index 0 the first data row, and -1 means no match.
        string[] rows = Regex.Split(table, "<tr>").Skip(2).ToArray();
        return Array.FindIndex(rows, r => r.Contains(">" + HttpUtility.HtmlEncode(text) + "<"));
    }
}
