/*
 * Listens for HTTP posts on a free loopback port, where a background loop decodes each request
 * body from base64 into UTF-8 JSON and queues it. Named filters the queue by each object's "event"
 * field and returns the "properties" values, and Wait repeats that check while stepping the
 * engine. Dispose closes the listener, which ends the loop.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using UnityEngine;

// A loopback sink in place of stubs/AnalyticsServer: keeps each posted event's decoded JSON.
public sealed class Sink : IDisposable
{
    private readonly HttpListener _listener = new HttpListener();
    private readonly ConcurrentQueue<JObject> _events = new ConcurrentQueue<JObject>();
    public readonly string Url;

    public Sink()
    {
        // Port 0 makes the system pick a free port; the probe is stopped so the HTTP listener can
        // take that port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        _listener.Prefixes.Add(Url);
        _listener.Start();
        Task.Run(Serve);
    }

    private async Task Serve()
    {
        while (_listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = await _listener.GetContextAsync();
            }
            catch (Exception)
            {
                // Once Dispose closes the listener, the pending GetContextAsync throws, and
                // returning here ends the loop.
                return;
            }
            using (var reader = new StreamReader(context.Request.InputStream))
            {
                _events.Enqueue(JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(reader.ReadToEnd()))));
            }
            context.Response.Close();
        }
    }

    /// <summary>
    /// With no match given, every event with that name is kept.
    /// </summary>
    public List<JToken> Named(string name, Func<JToken, bool> match = null) =>
        _events.Where(e => (string)e["event"] == name).Select(e => e["properties"]).Where(match ?? (e => true)).ToList();

    // Runs frames until count events of that name (and match) have arrived, for at most 5 s of real time.
    public List<JToken> Wait(string name, int count = 1, Func<JToken, bool> match = null)
    {
        // Sleeps 5 ms between frames; if the deadline passes first, it returns whatever has
        // arrived, which may be fewer than count.
        for (var deadline = DateTime.Now.AddSeconds(5); Named(name, match).Count < count && DateTime.Now < deadline; Thread.Sleep(5))
        {
            Engine.Step();
        }
        return Named(name, match);
    }

    public void Dispose() => _listener.Close();
}
