/*
 * Inspector-editable pairing of a Rooli with its description, full picture and small picture.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class RooliTeksti {
    public Rooli rooli;
    public string selite;
    public Sprite kuva;
    public Sprite miniKuva;
}
