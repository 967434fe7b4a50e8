// GameServer: a plain stand-in for the game's server. It listens on 127.0.0.1 only and logs each request on one
// line. A path is answered from the JSON file data/<path>.json (repeated slashes folded, so "//user/verify" reads
// data/user/verify.json; a path already ending .json, e.g. apk/reward.json, reads data/<path>), an image path
// (.png/.jpg/.jpeg) with a blank PNG made here, a file kept in the data folder under the path's own name as it is, the log report "a" with {"code":0}, anything else with 404.
// It keeps no game rules: a path answers whatever its file holds, whatever was sent.
// Usage: GameServer [port, default 22930] [data folder, default the data folder beside GameServer.csproj]
using System.Net;
using System.Net.Sockets;
using System.Text;

int port = args.Length > 0 ? int.Parse(args[0]) : 22930;
string dataDir = Path.GetFullPath(args.Length > 1 ? args[1] : DefaultDataDir());
byte[] blankPng = BlankPng(8, 8);
var listener = new TcpListener(IPAddress.Loopback, port);
listener.Start();
Console.WriteLine($"GameServer on http://127.0.0.1:{port}/ data: {dataDir}");
while (true)
{
    var client = await listener.AcceptTcpClientAsync();
    _ = Task.Run(() => Serve(client));
}

async Task Serve(TcpClient client)
{
    using var _ = client;
    try
    {
        var stream = client.GetStream();
        var buf = new MemoryStream();
        var chunk = new byte[8192];
        int headEnd;
        while ((headEnd = IndexOf(buf, "\r\n\r\n")) < 0)
        {
            int n = await stream.ReadAsync(chunk);
            if (n == 0) return;
            buf.Write(chunk, 0, n);
        }
        var all = buf.ToArray();
        var lines = Encoding.ASCII.GetString(all, 0, headEnd).Split("\r\n");
        var first = lines[0].Split(' ');
        string method = first[0], target = first.Length > 1 ? first[1] : "/";
        string Header(string name) => lines.Skip(1).Where(l => l.StartsWith(name + ":", StringComparison.OrdinalIgnoreCase))
            .Select(l => l[(name.Length + 1)..].Trim()).FirstOrDefault();
        int length = int.TryParse(Header("Content-Length"), out var cl) ? cl : 0;
        bool chunked = (Header("Transfer-Encoding") ?? "").Contains("chunked", StringComparison.OrdinalIgnoreCase);
        var body = new MemoryStream();
        body.Write(all, headEnd + 4, all.Length - headEnd - 4);
        while (chunked ? IndexOf(body, "0\r\n\r\n") < 0 : body.Length < length)
        {
            int n = await stream.ReadAsync(chunk);
            if (n == 0) break;
            body.Write(chunk, 0, n);
        }
        var (code, type, bytes, note) = Answer(target);
        string bodyText = Encoding.UTF8.GetString(body.ToArray()).ReplaceLineEndings(" ");
        Console.WriteLine($"{method} {target} {bodyText} -> {code} {note}");
        var head = $"HTTP/1.1 {code} {(code == 200 ? "OK" : "Not Found")}\r\nContent-Type: {type}\r\n" +
                   $"Content-Length: {bytes.Length}\r\nConnection: close\r\n\r\n";
        await stream.WriteAsync(Encoding.ASCII.GetBytes(head));
        await stream.WriteAsync(bytes);
    }
    catch (Exception e) when (e is IOException or SocketException)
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

static int IndexOf(MemoryStream s, string pattern)
{
    var hay = s.GetBuffer().AsSpan(0, (int)s.Length);
    return hay.IndexOf(Encoding.ASCII.GetBytes(pattern));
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
