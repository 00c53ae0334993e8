/*
 * Role values that TehtavaSelit matches against RooliTeksti entries to pick texts and pictures.
 */
using System;

[Serializable]
public enum Rooli
{
    murhaaja,
    kuski,
    muskelit,
    tarkkailija,
    syotti,
    aivot
};
