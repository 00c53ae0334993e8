/*
 * Holds the current player's card model: four hand slots (YV, YO, AV, AO), two offer slots (Vasen,
 * Oikea), and the fixed layout of those slots in unit coordinates, which Hiiri and HilluvaKortti
 * treat as y growing downward. Hiiri reads the slots and layout and calls VaihdaKortit to move
 * cards, which also reports offers through TitleScreenMenuManager. HilluvaKortti reads the slots
 * every frame to place each card visual. UpdateKorttiTilanne and Vaihe1Alkaa rebuild the slots
 * from Card data, turning text into Tavara values and creating visuals for new cards. All of these
 * reach the instance through Peli.ainoa, so Awake must run first.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A role's requirements; tarvii and eiSaaOlla start as empty lists, so callers such as
/// Kombot.Awake can Add to them right away.
/// </summary>
[System.Serializable]
public class Tehtava
{
    public Rooli rooli;
    public List<Tavara> tarvii = new List<Tavara>();
    public List<Tavara> eiSaaOlla = new List<Tavara>();
}

public class Peli : MonoBehaviour
{
    public static Peli ainoa = null;
    public GameObject hilluvaKorttiPrefab;

    public Kortti korttiYV;
    public Kortti korttiYO;

    public Kortti korttiAV;
    public Kortti korttiAO;

    public Kortti korttiVasen;
    public Kortti korttiOikea;

    public static Vector3 paikkaViides;
    /// <summary>
    /// Layout in unit coordinates: the centre is (0.5, 0.5) and the board half-size is 0.45, so
    /// vasenYla is (0.05, 0.05) and oikeaAla is (0.95, 0.95).
    /// </summary>
    public static Vector3 korttiRuudunKoko { get { return new Vector3(0.45f, 0.45f, 0f); } }
    public static Vector3 keskiPiste { get { return new Vector3(0.5f, 0.5f, 0f); } }
    public static Vector3 vasenYla { get { return keskiPiste - korttiRuudunKoko; } }
    public static Vector3 oikeaAla { get { return keskiPiste + korttiRuudunKoko; } }
    /// <summary>
    /// Hand slots sit at the centres of the four board quadrants: YV (0.275, 0.275), YO (0.725,
    /// 0.275), AV (0.275, 0.725), AO (0.725, 0.725).
    /// </summary>
    public static Vector3 paikkaYV { get { return Vector3.right * (keskiPiste.x - korttiRuudunKoko.x * 0.5f) + Vector3.up * (keskiPiste.y - korttiRuudunKoko.y * 0.5f); } }
    public static Vector3 paikkaYO { get { return Vector3.right * (keskiPiste.x + korttiRuudunKoko.x * 0.5f) + Vector3.up * (keskiPiste.y - korttiRuudunKoko.y * 0.5f); } }
    public static Vector3 paikkaAV { get { return Vector3.right * (keskiPiste.x - korttiRuudunKoko.x * 0.5f) + Vector3.up * (keskiPiste.y + korttiRuudunKoko.y * 0.5f); } }
    public static Vector3 paikkaAO { get { return Vector3.right * (keskiPiste.x + korttiRuudunKoko.x * 0.5f) + Vector3.up * (keskiPiste.y + korttiRuudunKoko.y * 0.5f); } }
    /// <summary>
    /// Offer slots lie past the board at y 0.5 + 0.63 = 1.13, with x 0.185 for Vasen and 0.815 for
    /// Oikea; Hiiri treats any y above 0.95 as an offer slot.
    /// </summary>
    public static Vector3 paikkaVasen { get { return Vector3.right * (keskiPiste.x - korttiRuudunKoko.x * 0.7f) + Vector3.up * (keskiPiste.y + korttiRuudunKoko.y * 1.4f); } }
    public static Vector3 paikkaOikea { get { return Vector3.right * (keskiPiste.x + korttiRuudunKoko.x * 0.7f) + Vector3.up * (keskiPiste.y + korttiRuudunKoko.y * 1.4f); } }

    /// <summary>
    /// Each lies one board half-size (0.45) further out than its offer slot: x -0.265 and 1.265.
    /// </summary>
    public static Vector3 paikkaVasenVaihtoaitio { get { return paikkaVasen - Vector3.right * korttiRuudunKoko.x * 1f; } }
    public static Vector3 paikkaOikeaVaihtoaitio { get { return paikkaOikea + Vector3.right * korttiRuudunKoko.x * 1f; } }

    /// <summary>
    /// Fallback point for any other slot value: (0.5, 0, 0).
    /// </summary>
    public static Vector3 paikkaEiMikaan { get { return Vector3.right * keskiPiste.x; } }

    public bool naytaDebuggii = false;
    GUIStyle style;

    /// <summary>
    /// Publishes the instance before other scene objects' Start or Update can reach it through
    /// Peli.ainoa or BlackBoard.Peli.
    /// </summary>
    private void Awake()
    {
        ainoa = this;
        BlackBoard.Peli = this;
    }
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Maps a slot to its layout point; any value without its own case, including EiMikaan, gives
    /// paikkaEiMikaan.
    /// </summary>
    public static Vector3 Paikka(Sijainti sijainti)
    {
        switch (sijainti)
        {
            case Sijainti.KorttiYV:
                return paikkaYV;
            case Sijainti.KorttiYO:
                return paikkaYO;
            case Sijainti.KorttiAV:
                return paikkaAV;
            case Sijainti.KorttiAO:
                return paikkaAO;
            case Sijainti.KorttiVasen:
                return paikkaVasen;
            case Sijainti.KorttiOikea:
                return paikkaOikea;
            case Sijainti.KorttiVasenVaihtoaitio:
                return paikkaVasenVaihtoaitio;
            case Sijainti.KorttiOikeaVaihtoaitio:
                return paikkaOikeaVaihtoaitio;
            default:
                return paikkaEiMikaan;
        }
    }


    void TarkistaKombot()
    {

    }

    /// <summary>
    /// fromA refers to slot a's field, so the final assignment writes slot b's old card back into
    /// slot a. Slot b is overwritten first; when a equals b, both names refer to one field and
    /// nothing changes. If b is not one of the six slots, the method returns before touching
    /// anything.
    /// </summary>
    void VaihdaKortit(ref Kortti fromA, Sijainti a, Sijainti b)
    {

        Kortti fromB = null;

        switch (b)
        {
            case Sijainti.KorttiYV:
                fromB = korttiYV;
                korttiYV = fromA;
                break;
            case Sijainti.KorttiYO:
                fromB = korttiYO;
                korttiYO = fromA;
                break;
            case Sijainti.KorttiAV:
                fromB = korttiAV;
                korttiAV = fromA;
                break;
            case Sijainti.KorttiAO:
                fromB = korttiAO;
                korttiAO = fromA;
                break;
            case Sijainti.KorttiVasen:
                fromB = korttiVasen;
                korttiVasen = fromA;
                break;
            case Sijainti.KorttiOikea:
                fromB = korttiOikea;
                korttiOikea = fromA;
                break;
            default:
                return;
        }

        // Builds Card data for both cards, with the number as a decimal string; an empty slot
        // becomes Card.EMPTY.
        Card cardA = fromA != null ? new Card { type = fromA.nimi.ToString(), index = string.Empty + fromA.numero} : Card.EMPTY;
        Card cardB = fromB != null ? new Card { type = fromB.nimi.ToString(), index = string.Empty + fromB.numero } : Card.EMPTY;

        // Whatever ends up in an offer slot is reported on that side. Example: dragging hand card
        // X from YV to an empty Oikea sets korttiOikea to X and offers X to the right; dragging it
        // from Oikea to an empty AV offers Card.EMPTY to the right.
        if (b == Sijainti.KorttiOikea) TitleScreenMenuManager.ainoa.CurrentPlayerMakesOfferToRight(cardA);
        if (b == Sijainti.KorttiVasen) TitleScreenMenuManager.ainoa.CurrentPlayerMakesOfferToLeft(cardA);
        if (a == Sijainti.KorttiOikea) TitleScreenMenuManager.ainoa.CurrentPlayerMakesOfferToRight(cardB);
        if (a == Sijainti.KorttiVasen) TitleScreenMenuManager.ainoa.CurrentPlayerMakesOfferToLeft(cardB);

        // Done last, after the offers are sent; the card visuals follow on their own in
        // HilluvaKortti.PaatteleSijainti.
        fromA = fromB;
    }

    /// <summary>
    /// Entry point for Hiiri: passes slot a's field by ref; a non-slot value for a does nothing.
    /// </summary>
    public void VaihdaKortit(Sijainti a, Sijainti b)
    {
        switch (a)
        {
            case Sijainti.KorttiYV:
                VaihdaKortit(ref korttiYV, a, b);
                break;
            case Sijainti.KorttiYO:
                VaihdaKortit(ref korttiYO, a, b);
                break;
            case Sijainti.KorttiAV:
                VaihdaKortit(ref korttiAV, a, b);
                break;
            case Sijainti.KorttiAO:
                VaihdaKortit(ref korttiAO, a, b);
                break;
            case Sijainti.KorttiVasen:
                VaihdaKortit(ref korttiVasen, a, b);
                break;
            case Sijainti.KorttiOikea:
                VaihdaKortit(ref korttiOikea, a, b);
                break;
            default:
                return;
        }
    }

    /// <summary>
    /// Swaps the chosen offer card with hand slot lahto. Only OtaTarjousKortti calls it, and always
    /// with one of the four hand slots.
    /// </summary>
    void VaihdaTarjousKorttia(Sijainti lahto, bool vasen)
    {
        // Read before any write, so the offer card survives the swap.
        Kortti tori = vasen ? korttiVasen : korttiOikea;

        Kortti tuoLahiVanhaKortti = null;

        switch (lahto)
        {
            case Sijainti.KorttiYV:
                tuoLahiVanhaKortti = korttiYV;
                korttiYV = tori;
                break;
            case Sijainti.KorttiYO:
                tuoLahiVanhaKortti = korttiYO;
                korttiYO = tori;
                break;
            case Sijainti.KorttiAV:
                tuoLahiVanhaKortti = korttiAV;
                korttiAV = tori;
                break;
            case Sijainti.KorttiAO:
                tuoLahiVanhaKortti = korttiAO;
                korttiAO = tori;
                break;
            default:
                break;
        }

        if (vasen)
        {
            korttiVasen = tuoLahiVanhaKortti;
        }
        else
        {
            korttiOikea = tuoLahiVanhaKortti;
        }
    }

    /// <summary>
    /// Moves an offer card into the first empty hand slot, searched in the order YV, YO, AV, AO.
    /// Example: with YV filled and YO empty, korttiVasen X becomes korttiYO and korttiVasen turns
    /// null. Nothing happens when the hand is full or the chosen offer slot is empty.
    /// </summary>
    void OtaTarjousKortti(bool vasen)
    {
        Sijainti lahto = Sijainti.EiMikaan;

        if (null == korttiYV)
        {
            lahto = Sijainti.KorttiYV;
        }
        else if (null == korttiYO)
        {
            lahto = Sijainti.KorttiYO;
        }
        else if (null == korttiAV)
        {
            lahto = Sijainti.KorttiAV;
        }
        else if (null == korttiAO)
        {
            lahto = Sijainti.KorttiAO;
        }
        else
        {
            return; // liikaa kortteja jo
        }

        if (vasen && korttiVasen == null)
        {
            return; // ei oo tarjousta
        }
        else if (!vasen && korttiOikea == null)
        {
            return; // ei oo tarjousta
        }
        VaihdaTarjousKorttia(lahto, vasen);
    }

    /// <summary>
    /// Replaces the chosen offer slot with k; a null k empties it.
    /// </summary>
    void HuomaaTarjous(Kortti k, bool vasen)
    {
        if (vasen)
        {
            korttiVasen = k;
        }
        else
        {
            korttiOikea = k;
        }
    }

    void HuomaaTarjousPoistettu(Kortti k, bool vasen)
    {
        if (vasen)
        {
            korttiVasen = null;
        }
        else
        {
            korttiOikea = null;
        }
    }

    /// <summary>
    /// Debug overlay of all six slots, drawn only when naytaDebuggii is set; empty slots show as
    /// blank text.
    /// </summary>
    void OnGUI()
    {
        if (!naytaDebuggii) return;
        GUI.contentColor = new Color(0, 0, 0);
        GUI.Label(new Rect(5, 200, 1000, 1000), "YV: " + korttiYV + ", " +
            "\nYO: " + korttiYO + ", " +
            "\nAV: " + korttiAV + ", " +
            "\nAO: " + korttiAO + ""
            );
        GUI.Label(new Rect(5, 260, 1000, 1000), "Vas: " + korttiVasen + ", " +
            "\nOik: " + korttiOikea + ""
            );
    }

    /// <summary>
    /// Maps item text to Tavara and accepts a few synonyms, such as "alkoholi" for viini and both
    /// "oljy" and "öljy". Null or empty text logs a warning and unknown text logs an error; both
    /// return Tavara.fail.
    /// </summary>
    static Tavara TavaraTekstista(string s)
    {
        if (s == null || s == string.Empty) { Debug.LogWarning("TavaraTekstista tyhja tai null"); return Tavara.fail; }

        if (s == "ase") return Tavara.ase;
        if (s == "radio") return Tavara.radio;
        if (s == "valepuku") return Tavara.valepuku;
        if (s == "viini" || s == "alkoholi") return Tavara.viini;
        if (s == "housut") return Tavara.housut;
        if (s == "ruusukimppu" || s == "kukat" || s == "kukkia") return Tavara.ruusukimppu;
        if (s == "raha") return Tavara.raha;
        if (s == "oljy" || s == "öljy") return Tavara.oljy;
        if (s == "sanomalehti") return Tavara.sanomalehti;

        Debug.LogError("TavaraTekstista Failed: " + s);
        return Tavara.fail;
    }

    /// <summary>
    /// Updates one slot from Card data; an empty or unknown type empties the slot. A slot that
    /// already holds the same Tavara keeps its Kortti object even if the number differs, so its
    /// visual is left as it is. Otherwise a new Kortti is made and TeeKortti gives it a visual.
    /// int.Parse throws a FormatException when the index is not an integer.
    /// </summary>
    static void KorttiTekstista(ref Kortti dest, Card card)
    {
        if (card.type == null || card.type == string.Empty)
        {
            dest = null;
            return;
        }

        Tavara t = TavaraTekstista(card.type);
        if (t == Tavara.fail)
        {
            dest = null;
            return;
        }

        if (dest != null && dest.nimi == t) return;

        dest = new Kortti(t, int.Parse(card.index));
        HilluvaKortti.TeeKortti(dest);
    }

    /// <summary>
    /// Rebuilds all six slots. The first four hand cards fill YV, YO, AV and AO in order, and any
    /// missing one empties its slot; missing first and second cards are also logged as errors.
    /// </summary>
    public void UpdateKorttiTilanne(Card[] kortitKadessa, Card korttiTarjousVasemmalle, Card korttiTarjousOikealle, Card korttiTarjousVasemmalta, Card korttiTarjousOikealta)
    {
        if (kortitKadessa.Length > 0) KorttiTekstista(ref korttiYV, kortitKadessa[0]);
        else
        {
            KorttiTekstista(ref korttiYV, Card.EMPTY);
            Debug.LogError("No 0th card");
        }
        if (kortitKadessa.Length > 1) KorttiTekstista(ref korttiYO, kortitKadessa[1]);
        else
        {
            KorttiTekstista(ref korttiYO, Card.EMPTY);
            Debug.LogError("No 1th card");
        }
        if (kortitKadessa.Length > 2) KorttiTekstista(ref korttiAV, kortitKadessa[2]);
        else KorttiTekstista(ref korttiAV, Card.EMPTY);
        if (kortitKadessa.Length > 3) KorttiTekstista(ref korttiAO, kortitKadessa[3]);
        else KorttiTekstista(ref korttiAO, Card.EMPTY);
        // Hand cards beyond the fourth are only logged, never placed.
        if (kortitKadessa.Length > 4) Debug.LogError("Too many center cards: " + kortitKadessa.Length);


        // Each offer slot shows the outgoing offer on that side if there is one, else the incoming
        // one. k starts null, so unlike the hand slots, a fresh Kortti and a TeeKortti call are
        // made every time. Because PaatteleSijainti matches by numero, an existing visual keeps
        // tracking a slot refilled with the same numero.
        Kortti k = null;
        KorttiTekstista(ref k, korttiTarjousOikealle);
        if (k == null)
        {
            KorttiTekstista(ref k, korttiTarjousOikealta);
        }
        korttiOikea = k;
        // Reset so the left side also starts from an empty Kortti.
        k = null;

        KorttiTekstista(ref k, korttiTarjousVasemmalle);
        if (k == null)
        {
            KorttiTekstista(ref k, korttiTarjousVasemmalta);
        }
        korttiVasen = k;

    }

    public Tehtava nykynenTehtava;

    /// <summary>
    /// Starts a round for current. Mission strings beginning with '-' become forbidden items, all
    /// others become required ones, and null or empty strings are skipped. Example: "ase" and
    /// "-viini" give tarvii [ase] and eiSaaOlla [viini]. TrimStart removes every leading '-', so
    /// "--ase" also becomes ase.
    /// </summary>
    public void Vaihe1Alkaa(Player current, Player playerOnLeft, Player playerOnRight)
    {
        Card[] kortit = current.cardsInHand;
        string rooli = current.role;
        List<string> missioCards = new List<string>();
        List<string> missioNotCards = new List<string>();

        foreach (string s in current.missionCards)
        {
            if (s == null || s.Length == 0)
            {
                continue;
            }

            if (s[0] == '-')
            {
                missioNotCards.Add(s.TrimStart('-'));
            }
            else
            {
                missioCards.Add(s);
            }
        }

        // Loads the hand and passes Card.EMPTY for all four offers.
        UpdateKorttiTilanne(kortit, Card.EMPTY, Card.EMPTY, Card.EMPTY, Card.EMPTY);

        nykynenTehtava = new Tehtava
        {
            rooli = RooliTekstista(rooli),
            tarvii = TavaratTekstista(missioCards),
            eiSaaOlla = TavaratTekstista(missioNotCards)
        };

    }

    /// <summary>
    /// Unknown names stay in the list as Tavara.fail, so the result has one entry per input string.
    /// </summary>
    public List<Tavara> TavaratTekstista(List<string> tavarat)
    {
        List<Tavara> tavarat2 = new List<Tavara>();
        foreach (string s in tavarat)
        {
            tavarat2.Add(TavaraTekstista(s));
        }
        return tavarat2;
    }

    /// <summary>
    /// Unknown role text, including null, falls back to murhaaja without logging.
    /// </summary>
    public static Rooli RooliTekstista(string s)
    {
        if (s == "murhaaja") return Rooli.murhaaja;
        if (s == "kuski") return Rooli.kuski;
        if (s == "tarkkailija") return Rooli.tarkkailija;
        if (s == "muskelit") return Rooli.muskelit;
        if (s == "syötti" || s == "syotti") return Rooli.syotti;
        if (s == "aivot") return Rooli.aivot;

        return Rooli.murhaaja;
    }
}
