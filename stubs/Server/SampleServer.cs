// Stand-in for the app's update and model server (not available here): answers the app's requests from the data
// files in one folder. hosts.txt there is the setting that points the app's host names at it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine.Networking;

public class SampleServer : IWebServer
{
    private readonly string root;

    /// <summary>Every request it answered, as "METHOD url".</summary>
    public readonly List<string> Requests = new List<string>();

    public SampleServer(string root)
    {
        this.root = root;
    }

    /// <summary>The data folder copied beside the program.</summary>
    public static string DataFolder { get { return Path.Combine(AppContext.BaseDirectory, "ServerData"); } }

    /// <summary>Points every host name listed in the folder's hosts.txt, and no other, at a server over that folder.</summary>
    public static SampleServer MapHosts(string root)
    {
        var server = new SampleServer(root);
        WebHosts.Clear();
        foreach (var host in File.ReadAllLines(Path.Combine(root, "hosts.txt")))
        {
            if (host.Trim().Length > 0) WebHosts.Map(host.Trim(), server);
        }
        return server;
    }

    /// <summary>
    /// GET MobileClient/GetVersion gives version.json; POST Product/GetModelInfo gives Models/&lt;keywords&gt;.json;
    /// GET and HEAD of Files/&lt;name&gt; give that file with its Content-Length; anything else is 404.
    /// </summary>
    public WebResponse Handle(string method, Uri url, IDictionary<string, string> form)
    {
        Requests.Add(method + " " + url);
        var path = url.AbsolutePath.Trim('/');
        if (method == "GET" && path == "MobileClient/GetVersion")
            return Serve("version.json", false);
        if (method == "POST" && path == "Product/GetModelInfo" && form.TryGetValue("keywords", out var key))
            return Serve("Models/" + Path.GetFileName(key) + ".json", false);
        if ((method == "GET" || method == "HEAD") && path.StartsWith("Files/"))
            return Serve("Files/" + Path.GetFileName(path), method == "HEAD");
        return NotFound();
    }

    private WebResponse Serve(string file, bool headOnly)
    {
        var full = Path.Combine(root, file);
        if (!File.Exists(full)) return NotFound();
        var body = File.ReadAllBytes(full);
        var response = new WebResponse { body = headOnly ? new byte[0] : body };
        response.headers["Content-Length"] = body.Length.ToString();
        return response;
    }

    private static WebResponse NotFound()
    {
        return new WebResponse { status = 404, body = Encoding.UTF8.GetBytes("Not Found") };
    }
}
