/*
 * Refreshes the task panel every frame. It picks the RooliTeksti whose rooli matches
 * Peli.ainoa.nykynenTehtava.rooli to set the text and the RooliKuva image. It then sets the
 * VasenKaveri and OikeaKaveri images from the roles of the current player's two neighbours in the
 * ring.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TehtavaSelit : MonoBehaviour
{
    public List<RooliTeksti> rooliTekstit = new List<RooliTeksti>();

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

        RooliTeksti valittu = null;

        // If several entries share a rooli, the last one in the list wins.
        foreach (var rooliTeksti in rooliTekstit)
        {
            if (Peli.ainoa.nykynenTehtava.rooli == rooliTeksti.rooli)
            {
                valittu = rooliTeksti;
            }
        }
        if(valittu != null) {
            GetComponentInChildren<Text>().text = valittu.selite;
            transform.Find("RooliKuva").GetComponent<Image>().sprite = valittu.kuva;
        }

        // GetLeft returns null while no state has arrived, so this panel needs a game state with
        // players to be present before it updates.
        Player vasen = BlackBoard.TitleScreenMenuManager.GetLeft(BlackBoard.TitleScreenMenuManager.currentPlayer);
        Player oikea = BlackBoard.TitleScreenMenuManager.GetRight(BlackBoard.TitleScreenMenuManager.currentPlayer);
        Rooli vasenRooli = Peli.RooliTekstista(vasen.role);
        Rooli oikeaRooli = Peli.RooliTekstista(oikea.role);

        foreach (var rooliTeksti in rooliTekstit)
        {
            if (rooliTeksti.rooli == vasenRooli) 
            {
                transform.Find("VasenKaveri").GetComponent<Image>().sprite = rooliTeksti.miniKuva;
            }

            if (rooliTeksti.rooli == oikeaRooli) 
            {
                transform.Find("OikeaKaveri").GetComponent<Image>().sprite = rooliTeksti.miniKuva;
            }
        }
    }
}
