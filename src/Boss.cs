/*
 * Declares a serializable boss record holding an id, a name, a description, an integer point value
 * and a sprite, all set together by its constructor.
 */
using UnityEngine;
using System;

public class Boss : MonoBehaviour
{
    // 卡牌属性
    [Serializable]
    public struct BossAttribute
    {
        public int id; // 编号
        public string effectName; // 卡牌名字
        public string description; // 描述
        public int point; // 攻击力
        public Sprite bossImage; // 图片

        public BossAttribute(int _id, string _effectName, string _description, int _point, Sprite _bossImage)
        {
            id = _id;
            effectName = _effectName;
            description = _description;
            point = _point;
            bossImage = _bossImage;
        }
    }
}
