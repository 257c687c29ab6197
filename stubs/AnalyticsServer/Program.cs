// Stand-in for the analytics backend: a loopback HTTP sink. Each POST body is the base64 text of one
// event's JSON; it prints the decoded JSON on one line and answers 200 (400 when the body is not base64).
// Port: first argument, else ANALYTICS_PORT, else 5080.
using System;
using System.IO;
using System.Net;
using System.Text;

public static class Program
{
    public static void Main(string[] args)
    {
        var port = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("ANALYTICS_PORT") ?? "5080";
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + int.Parse(port) + "/");
        listener.Start();
        Console.WriteLine("analytics server listening on http://127.0.0.1:" + port + "/");
        while (true)
        {
            var context = listener.GetContext();
            context.Response.StatusCode = Handle(context.Request);
            context.Response.Close();
        }
    }

    private static int Handle(HttpListenerRequest request)
    {
        using (var reader = new StreamReader(request.InputStream, Encoding.ASCII))
        {
            try
            {
                var json = Encoding.UTF8.GetString(Convert.FromBase64String(reader.ReadToEnd().Trim()));
                Console.WriteLine(json.Replace("\r", "").Replace("\n", " "));
                return 200;
            }
            catch (FormatException)
            {
                return 400;
            }
        }
    }
}
