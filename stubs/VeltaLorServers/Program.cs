// Stand-in for the four servers VeltaLor talks to (www.helpdesk-portal.example, www.updates.example,
// www.crash-reports.example and www.scan-reports.example), which can't be had. It listens on
// 127.0.0.1 and is used as the program's HTTP proxy, so the program keeps its own addresses; the
// path alone decides the answer. It keeps its data in files in the folder it is started from:
// users.txt (install id and user id, one pair a line), release.xml (the release it offers) and
// reports/ (the crash and scan reports it receives).
using System.Text;

var port = args.Length > 0 ? args[0] : "8080";
var app = WebApplication.CreateBuilder().Build();
app.Urls.Add("http://127.0.0.1:" + port);
var dataDirectory = Directory.GetCurrentDirectory();
var usersFile = Path.Combine(dataDirectory, "users.txt");
var lockObject = new object();
var reportCount = 0;

// The user id kept for an install id; a new install id gets the next number.
app.MapGet("/iu/{installId}", (string installId) =>
{
    lock (lockObject)
    {
        var users = File.Exists(usersFile) ? File.ReadAllLines(usersFile).Select(x => x.Split(' ')).ToList() : new List<string[]>();
        var known = users.FirstOrDefault(x => x[0] == installId);
        if (known != null)
            return known[1];

        var userId = (1000 + users.Count).ToString();
        File.AppendAllLines(usersFile, new[] { installId + " " + userId });
        return userId;
    }
});

// A new install id for an installation of the given version.
app.MapGet("/is/{version}/{id}", (string version, string id) => Guid.NewGuid().ToString("N"));

app.MapGet("/uc/{user}/{version}", (string user, string version) =>
    Results.Text(File.ReadAllText(Path.Combine(dataDirectory, "release.xml")), "text/xml", Encoding.UTF8));

app.MapPost("/cr/{user}", (string user, HttpRequest request) => saveReport("crash", user, request));
app.MapPost("/si/{user}", (string user, HttpRequest request) => saveReport("scan", user, request));

app.MapGet("/s/{user}/{**page}", (string user, string page) =>
    Results.Content("<html><body><h1>VeltaLor help</h1><p>This is the page \"" + System.Net.WebUtility.HtmlEncode(page) + "\" for user " + System.Net.WebUtility.HtmlEncode(user) + ".</p></body></html>", "text/html"));

app.Run();

// The form field "report" holds the report's XML; it is saved as reports/<kind>-<user>-<time>-<n>.xml,
// n telling apart reports that come in the same millisecond.
async Task<string> saveReport(string kind, string user, HttpRequest request)
{
    var form = await request.ReadFormAsync();
    var reports = Directory.CreateDirectory(Path.Combine(dataDirectory, "reports"));
    var name = string.Format("{0}-{1}-{2:yyyyMMddHHmmssfff}-{3}.xml", kind, Path.GetFileName(user), DateTime.Now, Interlocked.Increment(ref reportCount));
    await File.WriteAllTextAsync(Path.Combine(reports.FullName, name), form["report"].ToString());
    return "OK";
}
