// Stand-in for the report server that LANNOFEN sends the browser to. The real one renders reports; this one
// does not: it answers the report folder and the report viewer addresses with a plain page naming the report
// (or folder) and the parameters it was asked for.
using System.Net;
using System.Text;

int port = 8081;
for (int i = 0; i + 1 < args.Length; i++) if (args[i] == "--port") port = int.Parse(args[i + 1]);

var listener = new HttpListener();
listener.Prefixes.Add($"http://127.0.0.1:{port}/");
listener.Start();
Console.WriteLine($"report server stand-in listening on 127.0.0.1:{port}");

while (true)
{
    var context = listener.GetContext();
    var url = context.Request.Url;
    // The viewer address is ReportViewer.aspx?/Folder/Report&name=value&...; the folder address is Folder.aspx?ItemPath=/Folder
    string title, report = "";
    var parameters = new List<(string Name, string Value)>();
    foreach (var part in url.Query.TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries))
    {
        int eq = part.IndexOf('=');
        if (eq < 0) report = WebUtility.UrlDecode(part);
        else parameters.Add((WebUtility.UrlDecode(part[..eq]), WebUtility.UrlDecode(part[(eq + 1)..])));
    }
    if (url.AbsolutePath.EndsWith("/Folder.aspx", StringComparison.OrdinalIgnoreCase))
        title = "Папка отчетов " + parameters.FirstOrDefault(p => p.Name == "ItemPath").Value;
    else if (url.AbsolutePath.EndsWith("/ReportViewer.aspx", StringComparison.OrdinalIgnoreCase))
        title = "Отчет " + report;
    else
    {
        context.Response.StatusCode = 404;
        context.Response.Close();
        continue;
    }
    var html = new StringBuilder("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>")
        .Append(WebUtility.HtmlEncode(title)).Append("</title></head><body><h1 id=\"report\">")
        .Append(WebUtility.HtmlEncode(title)).Append("</h1><p>Сервер отчетов (заглушка): отчет не строится.</p><table id=\"parameters\">");
    foreach (var (name, value) in parameters)
        html.Append("<tr><td>").Append(WebUtility.HtmlEncode(name)).Append("</td><td>").Append(WebUtility.HtmlEncode(value)).Append("</td></tr>");
    html.Append("</table></body></html>");
    var body = Encoding.UTF8.GetBytes(html.ToString());
    context.Response.ContentType = "text/html; charset=utf-8";
    context.Response.OutputStream.Write(body);
    context.Response.Close();
}
