/*
 * Serializable card record. CardAttribute bundles a card's id, name, effect text, eff, grade,
 * sprite and point value, and its constructor fills every field from the matching argument.
 */
using UnityEngine;

[System.Serializable]
public class Card
{
    [System.Serializable]
    public struct CardAttribute
    {
        public int id;
        public string cardName;
        public string effect;
        public int eff;
        public int grade;
        public Sprite cardImage;
        public int point;

        public CardAttribute(int _id, string _cardName, string _effect, int _eff, int _grade, Sprite _cardImage, int _point)
        {
            id = _id;
            cardName = _cardName;
            effect = _effect;
            eff = _eff;
            grade = _grade;
            cardImage = _cardImage;
            point = _point;
        }

    }
}
