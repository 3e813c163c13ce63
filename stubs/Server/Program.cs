// Stands in for the game's content server: the /v1 API, picture/icon images and story texts, computed from catalog.json.
using System.Net;
using System.Text;
using System.Text.Json.Nodes;

int port = args.Length > 0 ? int.Parse(args[0]) : 8642;
var dir = AppContext.BaseDirectory;
var catalog = new Catalog(JsonNode.Parse(File.ReadAllText(Path.Combine(dir, "catalog.json"))).AsObject(), dir);

var listener = new HttpListener();
listener.Prefixes.Add($"http://127.0.0.1:{port}/");
listener.Start();
Console.WriteLine($"content server stand-in on http://127.0.0.1:{port}/");
while (true)
{
	var ctx = listener.GetContext();
	try
	{
		var (status, type, body) = catalog.Answer(ctx.Request.Url.AbsolutePath, ctx.Request.QueryString);
		ctx.Response.StatusCode = status;
		ctx.Response.ContentType = type;
		ctx.Response.ContentLength64 = body.Length;
		ctx.Response.OutputStream.Write(body);
	}
	catch (Exception e)
	{
		Console.WriteLine(e);
		ctx.Response.StatusCode = 500;
	}
	ctx.Response.Close();
}
