using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The lobby, the buttons, the screens, trading, the mission panel, the labels
/// and the cards' visuals.</summary>
public class PeliTests
{
    /// <summary>
    /// Viesti turns the single quotes into double ones, so this is a three-player lobby's game
    /// object in JSON.
    /// </summary>
    const string Kolme = "{'state':'lobby','joinCode':'ABCD','players':[{'index':'0','name':'Anna'},{'index':'1','name':'Bob'},{'index':'2','name':'Cecilia'}]}";

    [Fact]
    public void TheWaitListShowsThePlayersAsTheyComeAndGo()
    {
        using var poyta = new Poyta();
        poyta.Liity();
        poyta.Laheta(Poyta.Viesti("player-joined", "", Kolme));
        Assert.Equal(new[] { "Anna", "Bob", "Cecilia" }, poyta.Tekstit(poyta.scene.waitList));

        poyta.Laheta(Poyta.Viesti("player-removed", "", Kolme.Replace(",{'index':'2','name':'Cecilia'}", "")));
        Assert.Equal(new[] { "Anna", "Bob" }, poyta.Tekstit(poyta.scene.waitList));
        // Counting the children too shows Cecilia's row is gone, not just left without text.
        Assert.Equal(2, poyta.scene.waitList.transform.Cast<Transform>().Count());
    }

    [Fact]
    public void ReadyAndSkipSendTheirMessages()
    {
        using var poyta = new Poyta();
        poyta.Liity();
        poyta.Komento("ready");
        poyta.OdotaSaapunut("\"type\":\"all-players-connected\"");
        poyta.Laheta(Poyta.Viesti("new-state", "intro-cutscene", Kolme));
        poyta.Komento("skip");
        poyta.OdotaSaapunut("\"type\":\"cutscene-ended\"");
    }

    [Fact]
    public void TheStateChoosesTheScreen()
    {
        using var poyta = new Poyta();
        ExampleScene scene = poyta.scene;
        poyta.Liity();
        poyta.Laheta(Poyta.Viesti("new-state", "round1-resolving", Kolme));
        Assert.True(scene.lookTV.activeSelf);
        Assert.False(scene.menu.theGame.activeSelf || scene.menu.mainMenu.activeSelf);

        poyta.Laheta(Poyta.Viesti("new-state", "round1-trading", Poyta.Kauppa));
        Assert.True(scene.menu.theGame.activeSelf);
        Assert.False(scene.lookTV.activeSelf || scene.menu.mainMenu.activeSelf);
        Peli peli = scene.peli;
        Assert.Equal(new[] { Tavara.oljy, Tavara.ruusukimppu, Tavara.viini, Tavara.sanomalehti },
            new[] { peli.korttiYV, peli.korttiYO, peli.korttiAV, peli.korttiAO }.Select(k => k.nimi));
        // Slot numbers come from the cards' index strings: 5 is the radio Anna, on Bob's left,
        // offers to her right.
        Assert.Equal(5, peli.korttiVasen.numero);
        Assert.Null(peli.korttiOikea);
        Assert.Equal(Rooli.murhaaja, peli.nykynenTehtava.rooli);
        // Kauppa's missionCards are ase, radio, an empty entry and -viini: the plain names are
        // needed, the empty one adds nothing, the one with a leading minus is forbidden.
        Assert.Equal(new[] { Tavara.ase, Tavara.radio }, peli.nykynenTehtava.tarvii);
        Assert.Equal(new[] { Tavara.viini }, peli.nykynenTehtava.eiSaaOlla);

        poyta.Laheta(Poyta.Viesti("new-state", "game-over", Kolme));
        Assert.True(scene.menu.theGame.activeSelf);
        Assert.Contains("Warning: What to do if state is: game-over", poyta.log.ToString());
    }

    [Fact]
    public void DraggingACardIntoAnOfferSlotOffersIt()
    {
        using var poyta = new Poyta();
        poyta.Kauppaa();
        Peli peli = poyta.scene.peli;

        // Drag takes start and end screen points; these are the YV and Oikea slots as SaannotTests
        // maps them.
        poyta.Komento("drag 297 1200 880 280");
        poyta.OdotaSaapunut("\"type\":\"trade-offer-right\",\"eventData\":\"{\\\"index\\\":\\\"6\\\",\\\"type\\\":\\\"oljy\\\"}\"");
        Assert.Null(peli.korttiYV);

        // Dropping the offered card on YO swaps them: ruusukimppu, index 7, becomes the offer and
        // the oil card sits in YO.
        poyta.Komento("drag 880 280 783 1200");
        poyta.OdotaSaapunut("\"type\":\"trade-offer-right\",\"eventData\":\"{\\\"index\\\":\\\"7\\\",\\\"type\\\":\\\"ruusukimppu\\\"}\"");
        Assert.Equal(6, peli.korttiYO.numero);

        string before = poyta.server.ToString();
        // YV is empty after the first drag and the drop lands on the incoming left slot; nothing
        // reaches the server.
        poyta.Komento("drag 297 1200 200 280");
        Assert.Equal(before, poyta.server.ToString());
        Assert.Null(peli.korttiYV);

        // Cecilia, on Bob's right, now offers raha to her left, which shows as the card from the
        // right; Bob's hand in the state still holds öljy, so YV shows it again.
        poyta.Laheta(Poyta.Viesti("new-card-offer", "", Poyta.Kauppa.Replace(
            "'syötti','cardOfferLeft':{'index':'','type':''}", "'syötti','cardOfferLeft':{'index':'14','type':'raha'}")));
        Assert.Equal(Tavara.raha, peli.korttiOikea.nimi);
        Assert.Equal(Tavara.oljy, peli.korttiYV.nimi);
    }

    [Fact]
    public void TheMissionPanelShowsTheRoleAndTheNeighbours()
    {
        using var poyta = new Poyta();
        poyta.Kauppaa();
        Transform tehtava = poyta.scene.tehtava.transform;

        Assert.Equal("Tehtävä: murhaaja", tehtava.GetComponent<Text>().text);
        Assert.Equal("murhaaja", tehtava.Find("RooliKuva").GetComponent<Image>().sprite.name);
        Assert.Equal("kuski-mini", tehtava.Find("VasenKaveri").GetComponent<Image>().sprite.name);
        Assert.Equal("syotti-mini", tehtava.Find("OikeaKaveri").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void TheLabelsShowScoreAndTimeAndTheScreensFitAndPulse()
    {
        using var poyta = new Poyta();
        poyta.Kauppaa();
        Transform game = poyta.scene.menu.theGame.transform;
        Assert.Equal("2:05", game.Find("Time").GetComponent<Text>().text);
        Assert.Equal(1920f / 1080f / 2f, poyta.scene.camera.orthographicSize);

        poyta.Laheta(Poyta.Viesti("new-score", "", Poyta.Kauppa.Replace("'timeLeft':125", "'timeLeft':0")));
        poyta.scene.Frame();
        // Bob's 4320.2 shows as 4 321 and the game's 1234.5 as 1 235; at timeLeft 0 the time label
        // empties.
        Assert.Equal("OMAT PISTEET 4 321 MURHARYHMÄ 1 235", game.Find("Score").GetComponent<Text>().text);
        Assert.Equal(string.Empty, game.Find("Time").GetComponent<Text>().text);

        poyta.Laheta(Poyta.Viesti("new-state", "round1-cutscene", Kolme));
        Vector3 scale = poyta.scene.lookTV.transform.localScale;
        poyta.scene.Frame();
        Assert.NotEqual(scale, poyta.scene.lookTV.transform.localScale);
    }

    [Fact]
    public void CardVisualsCarryTheirCardEaseToTheirSlotFollowTheFingerAndGo()
    {
        using var poyta = new Poyta();
        poyta.Kauppaa();
        Peli peli = poyta.scene.peli;
        HilluvaKortti oljy = HilluvaKortti.kaikkiHilluvatKortit[peli.korttiYV];
        Assert.Equal("oljy", oljy.GetComponent<TextMesh>().text);
        Assert.Equal("oljy", oljy.GetComponent<MeshRenderer>().material.mainTexture.name);
        Assert.Equal("radio", HilluvaKortti.kaikkiHilluvatKortit[peli.korttiVasen].GetComponent<MeshRenderer>().material.mainTexture.name);
        // The expected point maps the slot by x - 0.5 and 0.5 - y, so a slot at (0.5, 0.5) would
        // sit at the origin.
        Assert.Equal(new Vector3(Peli.paikkaYV.x - 0.5f, 0.5f - Peli.paikkaYV.y, 0f), oljy.transform.position);

        Input.buttonHeld = true;
        Input.mousePosition = new Vector3(297, 1200);
        poyta.scene.Frame();
        Input.mousePosition = new Vector3(540, 960);
        // The first held frame picks up the card at YV; it then follows the pointer to the screen
        // centre, 540 by 960, which after 30 frames lies within 0.06 of the origin.
        for (int i = 0; i < 30; i++) poyta.scene.Frame();
        Assert.True((oljy.transform.position - Vector3.zero).magnitude < 0.06f);
        Input.buttonHeld = false;
        poyta.scene.Frame();

        // Taking öljy out of Bob's hand destroys its visual, and Unity's == null is true for a
        // destroyed object.
        poyta.Laheta(Poyta.Viesti("new-card-offer", "", Poyta.Kauppa.Replace("{'index':'6','type':'öljy'}", "{'index':'','type':''}")));
        poyta.Odota(() => oljy == null);
        Assert.Null(peli.korttiYV);
    }
}
