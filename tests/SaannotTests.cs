/*
 * Checks the rules under the screens on their own, mostly with no server: how item and role names
 * are read, who sits left and right of whom, and which slot a screen point falls in.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules the play rests on: item and role names, seating, and the finger's slot.</summary>
public class SaannotTests
{
    static Card C(string type, string index) => new Card { type = type, index = index };

    [Fact]
    public void ItemNamesTakeSynonymsAndUnknownNamesLeaveTheSlotEmpty()
    {
        using var poyta = new Poyta(withServer: false);
        Peli peli = poyta.scene.peli;

        // alkoholi and kukkia are read as viini and ruusukimppu, while pommi matches no item, so
        // its slot AO stays empty and a failure line is logged.
        peli.UpdateKorttiTilanne(new[] { C("alkoholi", "1"), C("kukkia", "2"), C("öljy", "3"), C("pommi", "4") },
            C("", ""), C("kukat", "5"), C("ase", "6"), C("raha", "7"));

        Assert.Equal(Tavara.viini, peli.korttiYV.nimi);
        Assert.Equal(Tavara.ruusukimppu, peli.korttiYO.nimi);
        Assert.Equal(Tavara.oljy, peli.korttiAV.nimi);
        // numero comes from the card's index string, here "3".
        Assert.Equal(3, peli.korttiAV.numero);
        Assert.Null(peli.korttiAO);
        Assert.Contains("TavaraTekstista Failed: pommi", poyta.log.ToString());
        // The own offer to the right goes before the one coming from the right; with no own offer
        // to the left, the one coming from the left shows.
        Assert.Equal(Tavara.ruusukimppu, peli.korttiOikea.nimi);
        Assert.Equal(Tavara.ase, peli.korttiVasen.nimi);
    }

    [Fact]
    public void RoleNamesTakeBothSpellingsAndFallBackToMurhaaja()
    {
        Assert.Equal(Rooli.syotti, Peli.RooliTekstista("syötti"));
        Assert.Equal(Rooli.syotti, Peli.RooliTekstista("syotti"));
        Assert.Equal(Rooli.tarkkailija, Peli.RooliTekstista("tarkkailija"));
        Assert.Equal(Rooli.murhaaja, Peli.RooliTekstista("kokki"));
        // An unknown name and null both give murhaaja.
        Assert.Equal(Rooli.murhaaja, Peli.RooliTekstista(null));
    }

    [Fact]
    public void SeatingWrapsAroundTheTable()
    {
        using var poyta = new Poyta(withServer: false);
        TitleScreenMenuManager menu = poyta.scene.menu;
        Player a = new Player { index = "0" }, b = new Player { index = "1" }, c = new Player { index = "2" };
        menu.latestState = new GameState { players = new[] { a, b, c } };

        Assert.Same(c, menu.GetLeft(a));
        // Seating follows the players' order and wraps: a's left is c, and c's right is a.
        Assert.Same(a, menu.GetLeft(b));
        Assert.Same(a, menu.GetRight(c));
        Assert.Same(c, menu.GetRight(b));
        // An index that matches no player still gets a left neighbour, here the last player.
        Assert.Same(c, menu.GetLeft(new Player { index = "9" }));
    }

    [Fact]
    public void AScreenPointPicksTheSlotUnderIt()
    {
        using var poyta = new Poyta(withServer: false);
        // The game screen is switched on directly, with no join or game state.
        poyta.scene.menu.theGame.SetActive(true);
        var pisteet = new (float x, float y, Sijainti ruutu)[]
        {
            (297, 1200, Sijainti.KorttiYV), (783, 1200, Sijainti.KorttiYO),
            (297, 700, Sijainti.KorttiAV), (783, 700, Sijainti.KorttiAO),
            (200, 280, Sijainti.KorttiVasen), (880, 280, Sijainti.KorttiOikea),
        };
        foreach (var (x, y, ruutu) in pisteet)
        {
            Input.mousePosition = new Vector3(x, y);
            // Each point is a fresh press: the button is down for one frame and released for the
            // next before the pointer moves on.
            Input.buttonHeld = true;
            poyta.scene.Frame();
            Assert.Equal(ruutu, poyta.scene.hiiri.hiirenSijainti);
            Input.buttonHeld = false;
            poyta.scene.Frame();
        }
    }
}
