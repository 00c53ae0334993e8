/*
 * Checks the title screen's three ways in: asking the server for a new game, joining room ABCD as
 * Bob, and joining with no server. Each test drives the scene with text commands, then polls the
 * server's printout or reads the scene's UI objects, so a step that never happens fails after
 * Odota's 300 frames with the log and printout attached.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>A new game, joining, and a connection error.</summary>
public class AloitusTests
{
    [Fact]
    public void NewGameAsksForACodeShowsItAndJoinsWithIt()
    {
        using var poyta = new Poyta();
        poyta.Komento("new");
        poyta.OdotaSaapunut("client connected to /");

        // The server prints "new game: " and the code it made; the capture takes the word
        // characters after it, so the next assertion can look for a connection to that code's
        // path.
        string code = Regex.Match(poyta.server.ToString(), "new game: (\\w+)").Groups[1].Value;
        Assert.Contains("client connected to /" + code, poyta.server.ToString());
        Assert.Equal("KOODI: " + code, poyta.scene.newGame.label.text);
        Assert.Equal(code, poyta.scene.menu.gameIndexInput.text);
        Assert.Equal("Testipelaaja", poyta.scene.menu.nameInput.text);
        Assert.False(poyta.scene.newGame.button.interactable);
    }

    [Fact]
    public void JoinShowsTheWaitMenuAndNamesThePlayer()
    {
        using var poyta = new Poyta();
        poyta.Liity();

        TitleScreenMenuManager menu = poyta.scene.menu;
        Assert.Equal("1", menu.currentPlayerIndex);
        Assert.True(menu.waitMenuGO.activeInHierarchy);
        Assert.Equal("MUUT PELAAJAT VOIVAT LIITTYÄ KOODILLA ABCD", poyta.Tekstit(menu.waitMenuGO).First());
        poyta.OdotaSaapunut("received from /ABCD: {\"status\":\"1\",\"type\":\"name-player\",\"eventData\":\"Bob\"}");
        poyta.Odota(() => menu.joinMenuGO.transform.localPosition.x < -Screen.width + 1);
    }

    [Fact]
    public void ASocketErrorShowsAndTheJoinMenuComesBack()
    {
        // No GameServer is started, so nothing listens on the port and the join ends in the error
        // path.
        using var poyta = new Poyta(withServer: false);
        TitleScreenMenuManager menu = poyta.scene.menu;
        poyta.Komento("code ABCD");
        poyta.Komento("join");
        Assert.True(menu.joinMenuGO.GetComponent<GoToLeft>().enabled);

        poyta.Odota(() => menu.errorLabel.text != string.Empty);
        Assert.Null(menu.ws);
        Assert.False(menu.joinMenuGO.GetComponent<GoToLeft>().enabled);
        Assert.True(menu.joinMenuGO.transform.localPosition.x > Screen.width / 2);
        poyta.Odota(() => menu.joinMenuGO.transform.localPosition.x < 1);
    }
}
