/*
 * Serialisable card made of index and type strings; EMPTY builds a new blank card on every access.
 */
using System;

[Serializable]
public class Card {

    public string index;
    public string type;

    public static Card EMPTY => new Card() {
        index = string.Empty,
        type = string.Empty
    };
}
