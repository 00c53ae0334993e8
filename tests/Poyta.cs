using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scripts share static state (BlackBoard, the card map) and the server's port: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The example's scene, loaded, with the stand-in game server on localhost:8080 when a test wants
/// it; the server's printout and the logs are kept for the test to read.
/// </summary>
public sealed class Poyta : IDisposable
{
    public readonly ExampleScene scene = new ExampleScene();
    public readonly StringWriter server = new StringWriter();
    public readonly StringWriter log = new StringWriter();
    readonly GameServer gameServer;
    readonly TextWriter console = Console.Out;

    public const string Aula = "{'state':'lobby','joinCode':'ABCD','players':[{'index':'0','name':'Anna'},{'index':'1','name':''}]}";
    const string Tyhja = "{'index':'','type':''}";
    public const string Kauppa = "{'state':'round1-trading','joinCode':'ABCD','score':1234.5,'timeLeft':125,'players':["
        + "{'index':'0','name':'Anna','role':'kuski','cardOfferLeft':" + Tyhja + ",'cardOfferRight':{'index':'5','type':'radio'}},"
        + "{'index':'1','name':'Bob','role':'murhaaja','score':4320.2,'cardsInHand':[{'index':'6','type':'öljy'},{'index':'7','type':'kukat'},"
        + "{'index':'8','type':'alkoholi'},{'index':'9','type':'sanomalehti'}],'cardOfferLeft':" + Tyhja + ",'cardOfferRight':" + Tyhja
        + ",'missionCards':['ase','radio','','-viini']},"
        + "{'index':'2','name':'Cecilia','role':'syötti','cardOfferLeft':" + Tyhja + ",'cardOfferRight':" + Tyhja + "}]}";

    public Poyta(bool withServer = true)
    {
        Console.SetOut(TextWriter.Synchronized(log));
        if (withServer)
        {
            gameServer = new GameServer("http://localhost:8080/", server);
            gameServer.Start();
        }
        scene.Frame();
    }

    public void Dispose()
    {
        gameServer?.Stop();
        Console.SetOut(console);
        Input.buttonHeld = false;
    }

    public static string Viesti(string type, string eventData, string game) =>
        ("{'status':'ok','type':'" + type + "','eventData':'" + eventData + "','game':" + game + "}").Replace('\'', '"');

    public void Komento(string line) => scene.Command(line, log);

    /// <summary>Runs frames until the condition holds, for five seconds at most.</summary>
    public void Odota(Func<bool> ehto)
    {
        for (int i = 0; i < 300 && !ehto(); i++) scene.Frame();
        Assert.True(ehto(), "still waiting; the log:\n" + log + "\nthe server:\n" + server);
    }

    /// <summary>The server sends the message, and the phone's frames run until it is handled.</summary>
    public void Laheta(string message)
    {
        GameState before = scene.menu.latestState;
        gameServer.Send(message);
        Odota(() => scene.menu.latestState != before);
    }

    public void OdotaSaapunut(string text) => Odota(() => server.ToString().Contains(text));

    /// <summary>Bob joins room ABCD, and the server answers you-joined with him as player 1.</summary>
    public void Liity()
    {
        Komento("name Bob");
        Komento("code ABCD");
        Komento("join");
        OdotaSaapunut("client connected to /ABCD");
        Laheta(Viesti("you-joined", "{\\'index\\':\\'1\\',\\'name\\':\\'\\'}", Aula));
    }

    /// <summary>After joining, the trading state arrives; the cards' visuals get a few frames.</summary>
    public void Kauppaa()
    {
        Liity();
        Laheta(Viesti("new-state", "round1-trading", Kauppa));
        for (int i = 0; i < 30; i++) scene.Frame();
    }

    public string[] Tekstit(GameObject go) =>
        go.transform.Cast<Transform>().Select(t => t.GetComponent<Text>()?.text).Where(t => t != null).ToArray();
}
