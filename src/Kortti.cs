/// <summary>
/// One item card in the player's view: its item and the server's index for it. Compared by
/// reference, so each one keeps its own visual in HilluvaKortti's map.
/// </summary>
public class Kortti
{
    public Tavara nimi;
    public int numero;

    public Kortti(Tavara nimi, int numero)
    {
        this.nimi = nimi;
        this.numero = numero;
    }

    public override string ToString()
    {
        return nimi + " " + numero;
    }
}
