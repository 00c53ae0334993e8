/*
 * Serialisable enumeration of item kinds, with fail as its last member.
 */
using System;

[Serializable]
public enum Tavara
{
    ase ,
    valepuku,
    oljy,
    radio,
    raha,
    viini,
    housut,
    sanomalehti,
    ruusukimppu,
    fail,
};
