/*
 * Turns left-button presses into card drags between the six Peli slots. Update converts the mouse
 * to Peli's unit coordinates (scaled by screen width, y flipped so it grows downward),
 * hiirenSijainti maps that point to a slot, AloitaRaahaus picks that slot's card as the dragged
 * one, and LopetaRaahaus passes the start and drop slots to Peli.VaihdaKortit. While the button is
 * held, the dragged card's HilluvaKortti is steered straight to the mouse, and the static
 * raahattuKortti tells HilluvaKortti.PaatteleSijainti to leave that card alone. raahauksenAlku
 * must be back at EiMikaan before a new drag can begin.
 */
using UnityEngine;


public class Hiiri : MonoBehaviour
{
    /// <summary>
    /// Static, so every Hiiri shares it and HilluvaKortti reads it; null whenever no card is being
    /// dragged.
    /// </summary>
    public static Kortti raahattuKortti = null;
    /// <summary>
    /// Last mouse point in Peli units; it is refreshed only on the press frame and while a card is
    /// dragged, so a drop is judged at the last held-frame position.
    /// </summary>
    public Vector2 hiirenPaikka = Vector2.zero;

    /// <summary>
    /// Slot where the current press began; EiMikaan means no drag is in progress.
    /// </summary>
    Sijainti raahauksenAlku = Sijainti.EiMikaan;

    /// <summary>
    /// Splits by y at oikeaAla.y (0.95) for the two offer slots and at keskiPiste.y (0.5) for the
    /// hand rows, then by x at 0.5 for left or right. Example: (0.3, 1.1) gives KorttiVasen and
    /// (0.7, 0.3) gives KorttiYO. Every point maps to one of these six slots, even off the board.
    /// </summary>
    public Sijainti hiirenSijainti
    {
        get
        {
            if (hiirenPaikka.y > Peli.oikeaAla.y)
            {
                if (hiirenPaikka.x < Peli.keskiPiste.x)
                {
                    return Sijainti.KorttiVasen;
                }
                else
                {
                    return Sijainti.KorttiOikea;
                }
            }

            if (hiirenPaikka.y < Peli.keskiPiste.y)
            {
                if (hiirenPaikka.x < Peli.keskiPiste.x)
                {
                    return Sijainti.KorttiYV;
                }
                else
                {
                    return Sijainti.KorttiYO;
                }
            }
            else
            {
                if (hiirenPaikka.x < Peli.keskiPiste.x)
                {
                    return Sijainti.KorttiAV;
                }
                else
                {
                    return Sijainti.KorttiAO;
                }
            }
        }
    }

    /// <summary>
    /// Draws a rectangle with Debug.DrawLine between corners (x, y) and (x2, y2); both coordinates
    /// are negated, so Peli's downward y becomes upward world y.
    /// </summary>
    private void DrawRect(float x, float y, float x2, float y2)
    {
        float a = 1f;
        x *= a;
        y *= -a;
        x2 *= a;
        y2 *= -a;

        Debug.DrawLine(Vector3.left * x + Vector3.up * y,
            Vector3.left * x2 + Vector3.up * y);
        Debug.DrawLine(Vector3.left * x + Vector3.up * y,
            Vector3.left * x + Vector3.up * y2);
        Debug.DrawLine(Vector3.left * x2 + Vector3.up * y2,
            Vector3.left * x2 + Vector3.up * y);
        Debug.DrawLine(Vector3.left * x2 + Vector3.up * y2,
            Vector3.left * x + Vector3.up * y2);
    }

    /// <summary>
    /// Outlines the area from vasenYla to keskiPiste plus a 0.04-unit square at the mouse;
    /// Debug.DrawLine shows only in the Scene view or with gizmos on.
    /// </summary>
    private void DebugDraw()
    {
        DrawRect(
            Peli.vasenYla.x,
            Peli.vasenYla.y,
            Peli.keskiPiste.x,
            Peli.keskiPiste.y);

        DrawRect(
            hiirenPaikka.x,
            hiirenPaikka.y,
            hiirenPaikka.x + 0.04f,
            hiirenPaikka.y + 0.04f);
    }

    /// <summary>
    /// Returns false if a drag has already started; otherwise it records the start slot and tries
    /// to pick up that slot's card. The result is true even when nothing was picked, and Update
    /// ignores it.
    /// </summary>
    private bool AloitaRaahaus()
    {
        if (raahauksenAlku != Sijainti.EiMikaan)
        {
            return false;
        }
        Kortti k = null;

        Sijainti toinen = hiirenSijainti;
        raahauksenAlku = toinen;
        switch (toinen)
        {
            case Sijainti.KorttiYV:
                k = Peli.ainoa.korttiYV;
                break;
            case Sijainti.KorttiYO:
                k = Peli.ainoa.korttiYO;
                break;
            case Sijainti.KorttiAV:
                k = Peli.ainoa.korttiAV;
                break;
            case Sijainti.KorttiAO:
                k = Peli.ainoa.korttiAO;
                break;
            case Sijainti.KorttiVasen:
                k = Peli.ainoa.korttiVasen;
                break;
            case Sijainti.KorttiOikea:
                k = Peli.ainoa.korttiOikea;
                break;
            default:
                Debug.Log("Fail " + toinen);
                raahauksenAlku = Sijainti.EiMikaan;
                raahattuKortti = null;
                return false;
        }


        // A card is picked only when none is already dragged and the slot is occupied; in both
        // other cases raahauksenAlku is reset so the next press can start afresh.
        if (raahattuKortti == null)
        {
            if (k != null)
            {
                raahattuKortti = k;
            }
            else
            {
                raahauksenAlku = Sijainti.EiMikaan;
            }
        }
        else
        {
            raahauksenAlku = Sijainti.EiMikaan;
        }
        return true;
    }

    /// <summary>
    /// Peli.VaihdaKortit moves the cards in the model only; the card visuals then follow through
    /// HilluvaKortti.PaatteleSijainti. Dropping back on the start slot leaves every slot as it was.
    /// </summary>
    private void TeeLopetus(Sijainti s, ref Kortti k)
    {
        if (raahattuKortti != null)
        {
            Peli.ainoa.VaihdaKortit(raahauksenAlku, s);
            raahattuKortti = null;
        }
        // Reset even when nothing was dragged, so the next press can begin a drag.
        raahauksenAlku = Sijainti.EiMikaan;
    }

    /// <summary>
    /// Ends a drag at the slot under the last recorded mouse point. Update calls it on every frame
    /// the button is up, so the early return makes idle frames do nothing.
    /// </summary>
    private bool LopetaRaahaus()
    {
        if (raahauksenAlku == Sijainti.EiMikaan)
        {
            return false;
        }

        Sijainti toinen = hiirenSijainti;
        switch (toinen)
        {
            case Sijainti.KorttiYV:
                TeeLopetus(toinen, ref Peli.ainoa.korttiYV);
                break;
            case Sijainti.KorttiYO:
                TeeLopetus(toinen, ref Peli.ainoa.korttiYO);
                break;
            case Sijainti.KorttiAV:
                TeeLopetus(toinen, ref Peli.ainoa.korttiAV);
                break;
            case Sijainti.KorttiAO:
                TeeLopetus(toinen, ref Peli.ainoa.korttiAO);
                break;
            case Sijainti.KorttiVasen:
                TeeLopetus(toinen, ref Peli.ainoa.korttiVasen);
                break;
            case Sijainti.KorttiOikea:
                TeeLopetus(toinen, ref Peli.ainoa.korttiOikea);
                break;
            default:
                if (raahattuKortti != null)
                {
                    raahattuKortti = null;
                    raahauksenAlku = Sijainti.EiMikaan;
                }
                return false;
        }

        return true;
    }

    // Update is called once per frame
    void Update()
    {
        // Both axes are divided by screen width, so one unit equals the screen width in each
        // direction.
        float p = Screen.width;


        if (Input.GetMouseButtonDown(0))
        {
            // y is flipped and shifted by half the height-minus-width surplus. Example on a
            // 1080×1920 portrait screen: the bottom edge gives 0.95 + 0.389 = 1.339, the middle
            // row (960) gives 0.45, and the top edge gives -0.439.
            hiirenPaikka = new Vector2(Input.mousePosition.x / p,
                Peli.oikeaAla.y - Input.mousePosition.y / p + (Screen.height - Screen.width) / p / 2f);
            AloitaRaahaus();
        }
        else if (!Input.GetMouseButton(0))
        {
            // Runs on every frame the button is up, including the release frame, when hiirenPaikka
            // still holds the last held-frame position.
            LopetaRaahaus();
        }
        else if (raahattuKortti != null)
        {
            // While the button is held, the point is refreshed only when a card is being dragged,
            // and that card's visual is pointed straight at it.
            hiirenPaikka = new Vector2(Input.mousePosition.x / p,
                Peli.oikeaAla.y - Input.mousePosition.y / p + (Screen.height - Screen.width) / p / 2f);

            HilluvaKortti hl;
            // A dragged card with no registered visual is simply not moved.
            if (HilluvaKortti.kaikkiHilluvatKortit.TryGetValue(raahattuKortti, out hl))
            {
                hl.Mene(hiirenPaikka);
            }
        }
        DebugDraw();
    }

    private void OnGUI()
    {
    }
}
