/*
 * Holds card artwork and the built-in task list. KortinKuva pairs a Tavara with textures and a
 * name that KorttiVisu looks up. On Awake, Kombot registers itself in three static references and
 * builds two Tehtava entries.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class KortinKuva
{
    public Tavara kortti;
    public Texture[] kuvat;
    public string nimi;
    static int laskuri = 0;

    /// <summary>
    /// Each read advances one counter shared by all KortinKuva instances, so successive reads cycle
    /// through the textures: with three textures, reads give indices 0, 1, 2, 0. An empty array
    /// throws DivideByZeroException.
    /// </summary>
    public Texture kuva { get { return kuvat[laskuri++ % kuvat.Length]; } }
}

public class Data
{
    public static Kombot ainoa = null;
}

public class Kombot: MonoBehaviour
{
    public static Kombot ainoa = null;

    public List<KortinKuva> korttienKuvat;
    public List<Tehtava> tehtavat;

    public GameObject liikkuvaKorttiPrefab;
    public GameObject hilluvaKorttiPrefab;

    private void Awake()
    {
        BlackBoard.Kombot = this;
        ainoa = this;
        Data.ainoa = this;

        // Awake always replaces tehtavat with the two tasks built below.
        tehtavat = null;

        if (tehtavat == null)
        {
            tehtavat = new List<Tehtava>();

            Tehtava murhaajaTehtava = new Tehtava();
            tehtavat.Add(murhaajaTehtava);
            murhaajaTehtava.rooli = Rooli.murhaaja;
            murhaajaTehtava.tarvii.Add(Tavara.ase);
            murhaajaTehtava.tarvii.Add(Tavara.radio);
            murhaajaTehtava.tarvii.Add(Tavara.valepuku);

            Tehtava kuskiTehtava = new Tehtava();
            tehtavat.Add(kuskiTehtava);
            kuskiTehtava.rooli = Rooli.kuski;
            kuskiTehtava.tarvii.Add(Tavara.sanomalehti);
            kuskiTehtava.tarvii.Add(Tavara.oljy);
            kuskiTehtava.tarvii.Add(Tavara.valepuku);
            kuskiTehtava.eiSaaOlla.Add(Tavara.viini);
        }

    }
}
