/*
 * Serializable CardEffect record pairing an effect id with its name and description text, all set
 * by its constructor.
 */
using UnityEngine;

public class Effect
{
    

    [System.Serializable]
    public struct CardEffect
    {
        public int id;
        public string effectName;
        public string description;

        public CardEffect(int _id, string _effectName, string _description)
        {
            id = _id;
            effectName = _effectName;
            description = _description;
        }
    }
}
