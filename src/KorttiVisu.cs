/*
 * Draws a Kortti by finding the KortinKuva whose Tavara equals its nimi, falling back to the
 * failsafe texture and empty text.
 */
using UnityEngine;

public class KorttiVisu : MonoBehaviour
{
    public Texture failsafe;
    public TextMesh text;
    public bool showText = true;

    public void Ole(Kortti k)
    {
        KortinKuva found = Kombot.ainoa.korttienKuvat.Find(kortti => kortti.kortti == k.nimi);

        GetComponent<MeshRenderer>().material.mainTexture = found != null ? found.kuva : failsafe;
        text.text = showText && found != null ? found.nimi : string.Empty;
    }
}
