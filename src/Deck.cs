/*
 * Shape of the card blueprint JSON: the CardJson list under Card.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Deck
{
    public List<CardJson> Card;
}
