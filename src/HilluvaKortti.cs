/*
 * Animates one on-screen card and keeps a static map from each Kortti to its visual. Each frame
 * PaatteleSijainti finds this visual's Kortti in the map, looks for the Peli slot that holds a
 * card with the same numero, and sets the target with Mene; Update then eases the transform toward
 * that target. TeeKortti creates and registers visuals and VaihdaKortti re-keys a visual to
 * another Kortti. A visual whose card sits in no slot for over 0.1 seconds destroys itself and
 * leaves the map.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class HilluvaKortti : MonoBehaviour
{
    /// <summary>
    /// Keys use Kortti's Equals and GetHashCode; each key holds at most one visual.
    /// </summary>
    public static Dictionary<Kortti, HilluvaKortti> kaikkiHilluvatKortit = new Dictionary<Kortti, HilluvaKortti>();

    public delegate void ValmisEventti();
    public event ValmisEventti Valmis;

    /// <summary>
    /// Set on the first frame the card is found in no slot and cleared when it reappears;
    /// korttiHavinnytAika stores that first frame's time.
    /// </summary>
    bool korttiHavinnyt;
    /// <summary>
    /// Lerp fraction per frame at 60 fps.
    /// </summary>
    float speed = 0.3f;
    Vector3 loppu = Vector3.zero;
    float korttiHavinnytAika = 999999f;

    // Update is called once per frame
    public void Update()
    {
        if (gameObject == null)
        {
            return;
        }

        PaatteleSijainti();

        // Converts Peli units to world space around keskiPiste: x shifts by -0.5 and y is flipped.
        // Example: paikkaYV (0.275, 0.275) becomes (-0.225, 0.225, 0).
        Vector3 tmp = new Vector3(loppu.x - Peli.keskiPiste.x, -loppu.y + Peli.keskiPiste.y, 0f);
        if (this.transform.position != tmp)
        {
            // The fraction scales with frame time relative to 60 fps: 0.3 at 60 fps, 0.6 at 30
            // fps. Vector3.Lerp clamps it at 1, so below 18 fps the card jumps straight to the
            // target.
            this.transform.position = Vector3.Lerp(this.transform.position, tmp, speed * (Time.deltaTime / (1f / 60f)));
            // Valmis fires on every frame the card is within 0.003 of the target but not exactly
            // on it, so handlers may run several times.
            if ((this.transform.position - tmp).magnitude < 0.003f)
            {
                if (Valmis != null)
                {
                    this.Valmis();
                }
            }
        }
    }

    /// <summary>
    /// Moves a's visual over to b and redraws it as b. Nothing happens if a has no visual, and
    /// Dictionary.Add throws if b already has one.
    /// </summary>
    public static void VaihdaKortti(Kortti a, Kortti b)
    {
        HilluvaKortti k;
        if (HilluvaKortti.kaikkiHilluvatKortit.TryGetValue(a, out k))
        {
            HilluvaKortti.kaikkiHilluvatKortit.Remove(a);
            k.GetComponent<KorttiVisu>().Ole(b);

            HilluvaKortti.kaikkiHilluvatKortit.Add(b, k);
        }
    }

    /// <summary>
    /// Only sets the target, and Update does the moving; z is dropped.
    /// </summary>
    public void Mene(Vector3 kohde)
    {
        loppu = new Vector3(kohde.x, kohde.y);
    }

    public void Mene(Sijainti sijainti)
    {
        Mene(Peli.Paikka(sijainti));
    }

    /// <summary>
    /// Same as Mene: the card eases toward the point rather than jumping there.
    /// </summary>
    public void Ole (Vector3 kohde)
    {
        Mene(kohde);
    }

    /// <summary>
    /// Creates a visual from Peli's prefab only for a Kortti not yet in the map. It is parented to
    /// Peli's transform without keeping its world position and is registered before KorttiVisu.Ole
    /// draws it. It starts moving once its first Update resolves its slot.
    /// </summary>
    public static void TeeKortti(Kortti k)
    {
        if (kaikkiHilluvatKortit.ContainsKey(k))
        {
            return;
        }
        Debug.Log("Luodaan kortti: " + k);
        GameObject go = GameObject.Instantiate(Peli.ainoa.hilluvaKorttiPrefab);
        go.transform.SetParent(Peli.ainoa.transform, false);
        HilluvaKortti hv = go.GetComponent<HilluvaKortti>();
        kaikkiHilluvatKortit.Add(k, hv);

        go.GetComponent<KorttiVisu>().Ole(k);

    }

    public static void PoistaKortti(Kortti k, Sijainti sijainti)
    {
    }

    public void PaatteleSijainti()
    {
        Kortti me = null;
        // Finds this visual's key by scanning the whole map; with no match the object destroys
        // itself.
        foreach(var i in kaikkiHilluvatKortit)
        {
            if (i.Value == this)
            {
                me = i.Key;
            }
        }
        if (me == null)
        {
            Debug.LogError("Ei oo korttii");
            Destroy(this.gameObject);
            return;
        }

        // Matches by numero rather than by reference, so a slot refilled with a new Kortti of the
        // same numero keeps this visual.
        Func<Kortti, bool> TuHaluanKortin = (k) =>
        {
            return k != null && me.numero == k.numero;
        };

        // Hiiri moves the dragged card, so slot lookup stops here.
        if (TuHaluanKortin(Hiiri.raahattuKortti))
        {
            return; // Menee hiiren kusessa.
        }

        Peli peli = Peli.ainoa;
        Sijainti tagetti = Sijainti.EiMikaan;

        // Slots are checked in this order, and the first one whose card has this numero wins.
        if (TuHaluanKortin(peli.korttiYV)) { tagetti = Sijainti.KorttiYV; }
        else if (TuHaluanKortin(peli.korttiYO)) { tagetti = Sijainti.KorttiYO; }
        else if (TuHaluanKortin(peli.korttiAV)) { tagetti = Sijainti.KorttiAV; }
        else if (TuHaluanKortin(peli.korttiAO)) { tagetti = Sijainti.KorttiAO; }
        else if (TuHaluanKortin(peli.korttiVasen)) { tagetti = Sijainti.KorttiVasen; }
        else if (TuHaluanKortin(peli.korttiOikea)) { tagetti = Sijainti.KorttiOikea; }
        else
        {
            // Grace period: only after the card has been missing from every slot for more than 0.1
            // seconds is the visual destroyed and its key removed.
            if (!korttiHavinnyt)
            {
                korttiHavinnyt = true;
                korttiHavinnytAika = Time.time;
            }

            if (korttiHavinnytAika + 0.1f < Time.time)
            {
                Debug.Log("Kortti poistetaan: " + me);
                Destroy(this.gameObject);
                kaikkiHilluvatKortit.Remove(me);
            }

            return;
        }

        // Reset so that a later disappearance starts a fresh 0.1-second wait.
        korttiHavinnyt = false;

        Mene(tagetti);

    }


    void OnGUI()
    {
    }
}
