/// <summary>
/// Enumeration of eight card slot names plus a final EiMikaan value.
/// </summary>
public enum Sijainti
{
    KorttiYV,
    KorttiYO,
    KorttiAV,
    KorttiAO,
    KorttiVasen,
    KorttiOikea,
    KorttiVasenVaihtoaitio,
    KorttiOikeaVaihtoaitio,
    EiMikaan
};
