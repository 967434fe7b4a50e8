// GameServer: a plain stand-in for the game's server. It listens on 127.0.0.1 only and logs each request on one
// line. A path is answered from the JSON file data/<path>.json (repeated slashes folded, so "//user/verify" reads
// data/user/verify.json; a path already ending .json, e.g. apk/reward.json, reads data/<path>), an image path
// (.png/.jpg/.jpeg) with a blank PNG made here, a file kept in the data folder under the path's own name as it is, the log report "a" with {"code":0}, anything else with 404.
// It keeps no game rules: a path answers whatever its file holds, whatever was sent.
// Usage: GameServer [port, default 22930] [data folder, default the data folder beside GameServer.csproj]
using System.Net;
using System.Text;

int port = args.Length > 0 ? int.Parse(args[0]) : 22930;
string dataDir = Path.GetFullPath(args.Length > 1 ? args[1] : DefaultDataDir());
byte[] blankPng = BlankPng(8, 8);
var listener = new HttpListener();
listener.Prefixes.Add($"http://127.0.0.1:{port}/");
listener.Start();
Console.WriteLine($"GameServer on http://127.0.0.1:{port}/ data: {dataDir}");
while (true)
{
    var context = await listener.GetContextAsync();
    _ = Task.Run(() => Serve(context));
}

async Task Serve(HttpListenerContext context)
{
    try
    {
        string bodyText;
        using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) bodyText = await reader.ReadToEndAsync();
        var (code, type, bytes, note) = Answer(context.Request.RawUrl);
        Console.WriteLine($"{context.Request.HttpMethod} {context.Request.RawUrl} {bodyText.ReplaceLineEndings(" ")} -> {code} {note}");
        context.Response.StatusCode = code;
        context.Response.ContentType = type;
        context.Response.ContentLength64 = bytes.Length;
        await context.Response.OutputStream.WriteAsync(bytes);
        context.Response.Close();
    }
    catch (Exception e) when (e is IOException or HttpListenerException)
    {
        Console.WriteLine("connection error: " + e.Message);
    }
}

(int, string, byte[], string) Answer(string target)
{
    if (target.StartsWith("http://") || target.StartsWith("https://")) target = "/" + target.Split('/', 4).ElementAtOrDefault(3);
    var segments = Uri.UnescapeDataString(target.Split('?')[0]).Split('/', StringSplitOptions.RemoveEmptyEntries);
    string path = string.Join('/', segments), lower = path.ToLowerInvariant();
    if (lower.EndsWith(".png") || lower.EndsWith(".jpg") || lower.EndsWith(".jpeg"))
        return (200, "image/png", blankPng, "blank png");
    if (path == "a") return (200, "application/json; charset=utf-8", Encoding.UTF8.GetBytes("{\"code\":0}"), "log report");
    // A file kept under its own name (e.g. an APK to download) is served as it is.
    string file = Path.Combine(dataDir, lower.EndsWith(".json") || File.Exists(Path.Combine(dataDir, path)) ? path : path + ".json");
    if (path.Length > 0 && !segments.Contains("..") && File.Exists(file))
        return (200, "application/json; charset=utf-8", File.ReadAllBytes(file), Path.GetRelativePath(dataDir, file));
    return (404, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes("not found: " + path), "not found (no " + Path.GetRelativePath(dataDir, file) + ")");
}

static string DefaultDataDir()
{
    // Walks up from the binary (bin/…) and from the working folder to the folder holding GameServer.csproj.
    foreach (var start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
        for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
        {
            if (File.Exists(Path.Combine(d.FullName, "GameServer.csproj"))) return Path.Combine(d.FullName, "data");
            var inRepo = Path.Combine(d.FullName, "stubs", "GameServer", "data");
            if (Directory.Exists(inRepo)) return inRepo;
        }
    return Path.Combine(AppContext.BaseDirectory, "data");
}

static byte[] BlankPng(int w, int h)
{
    // Opaque white RGBA, encoded by StbImageWriteSharp.
    var png = new MemoryStream();
    new StbImageWriteSharp.ImageWriter().WritePng(Enumerable.Repeat((byte)255, w * h * 4).ToArray(), w, h,
        StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, png);
    return png.ToArray();
}
