// Replacement of the WebSocket client asset that the game's scripts use, not that asset: the
// members they call, on System.Net.WebSockets.ClientWebSocket.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public class WebSocket
{
    readonly Uri url;
    readonly ClientWebSocket socket = new ClientWebSocket();
    readonly ConcurrentQueue<string> received = new ConcurrentQueue<string>();
    volatile string failure = string.Empty;

    public WebSocket(Uri url)
    {
        this.url = url;
    }

    /// <summary>Empty until the connection fails or drops, then its message.</summary>
    public string error => failure;

    /// <summary>A coroutine: waits for the connection, then receives in the background.</summary>
    public IEnumerator Connect()
    {
        Task connecting = socket.ConnectAsync(url, CancellationToken.None);
        while (!connecting.IsCompleted)
        {
            yield return null;
        }
        if (connecting.IsFaulted)
        {
            failure = connecting.Exception.GetBaseException().Message;
            yield break;
        }
        _ = Receive();
    }

    async Task Receive()
    {
        var buffer = new byte[8192];
        var message = new MemoryStream();
        try
        {
            while (true)
            {
                WebSocketReceiveResult result = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                if (result.MessageType == WebSocketMessageType.Close)
                {
                    failure = "Connection closed by the server";
                    return;
                }
                message.Write(buffer, 0, result.Count);
                if (result.EndOfMessage)
                {
                    received.Enqueue(Encoding.UTF8.GetString(message.ToArray()));
                    message.SetLength(0);
                }
            }
        }
        catch (Exception e)
        {
            failure = e.GetBaseException().Message;
        }
    }

    public bool IsConnected()
    {
        return socket.State == WebSocketState.Open;
    }

    /// <summary>The next text message received, or null.</summary>
    public string RecvString()
    {
        return received.TryDequeue(out string message) ? message : null;
    }

    public void SendString(string str)
    {
        try
        {
            socket.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes(str)), WebSocketMessageType.Text, true, CancellationToken.None).Wait();
        }
        catch (Exception e)
        {
            failure = e.GetBaseException().Message;
        }
    }
}
