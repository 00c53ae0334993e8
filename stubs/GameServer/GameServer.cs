// Stand-in of the TV's game server, not that server: no game logic. It hands out room codes, takes
// the phones' WebSockets, prints what they send, and sends each line typed on its standard input to
// every phone, so that whoever runs it plays the TV's part.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public class GameServer
{
    readonly HttpListener listener = new HttpListener();
    readonly List<WebSocket> sockets = new List<WebSocket>();
    readonly TextWriter output;

    public GameServer(string prefix, TextWriter output)
    {
        listener.Prefixes.Add(prefix);
        this.output = TextWriter.Synchronized(output);
    }

    public static void Main()
    {
        var server = new GameServer("http://localhost:8080/", Console.Out);
        server.Start();
        Console.WriteLine("Game server on http://localhost:8080/; each line typed here goes to every phone.");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            server.Send(line);
        }
        server.Stop();
    }

    public void Start()
    {
        listener.Start();
        _ = Accept();
    }

    public void Stop()
    {
        listener.Close();
    }

    /// <summary>Sends one text message to every open socket.</summary>
    public void Send(string message)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(message);
        List<WebSocket> open;
        lock (sockets) open = sockets.Where(s => s.State == WebSocketState.Open).ToList();
        foreach (WebSocket socket in open)
        {
            socket.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true, CancellationToken.None).Wait();
        }
        output.WriteLine("sent to " + open.Count + " client(s): " + message);
    }

    async Task Accept()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = await listener.GetContextAsync();
            }
            catch (Exception)
            {
                return;
            }
            _ = Handle(context);
        }
    }

    async Task Handle(HttpListenerContext context)
    {
        string path = context.Request.Url.AbsolutePath;
        if (path == "/api/game/new-game/")
        {
            string code = new string(Enumerable.Range(0, 4).Select(_ => (char)('A' + Random.Shared.Next(26))).ToArray());
            output.WriteLine("new game: " + code);
            byte[] body = Encoding.UTF8.GetBytes(code);
            context.Response.ContentType = "text/plain";
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
            return;
        }
        if (!context.Request.IsWebSocketRequest)
        {
            context.Response.StatusCode = 404;
            context.Response.Close();
            return;
        }
        WebSocket socket = (await context.AcceptWebSocketAsync(null)).WebSocket;
        lock (sockets) sockets.Add(socket);
        output.WriteLine("client connected to " + path);
        var buffer = new byte[8192];
        var message = new MemoryStream();
        try
        {
            while (true)
            {
                WebSocketReceiveResult result = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                if (result.MessageType == WebSocketMessageType.Close) break;
                message.Write(buffer, 0, result.Count);
                if (result.EndOfMessage)
                {
                    output.WriteLine("received from " + path + ": " + Encoding.UTF8.GetString(message.ToArray()));
                    message.SetLength(0);
                }
            }
        }
        catch (Exception)
        {
        }
        lock (sockets) sockets.Remove(socket);
        output.WriteLine("client left " + path);
    }
}
