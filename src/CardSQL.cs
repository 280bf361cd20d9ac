/*
 * Fills a static card table on Awake that other scripts can read by index. Each entry is built
 * from an id, a name, an effect text, three numbers and a sprite loaded from Resources.
 */
using System.Collections.Generic;
using UnityEngine;

public class CardSQL : MonoBehaviour
{
    public static List<Card.CardAttribute> CardSql = new List<Card.CardAttribute>();
    public void Awake()
    {
        // Uses Awake rather than Start, so the table is ready before other objects' Start methods
        // run.
        AddCard();
    }
    public void Start()
    {
        
    }

    /// <summary>
    /// Clearing first keeps the static list from doubling when another CardSQL awakes, since the
    /// list outlives any one instance.
    /// </summary>
    private void AddCard()
    {

        //写法有一定规律并且符合习惯，使用场景分为“直接套用脚本属性”和“引用数据库里的卡牌信息“两种使用场景。

        CardSql.Clear();
        // Added first so that, with entries in id order, each card's list index equals its id; 0
        // is also the value deck slots use for empty.
        CardSql.Add(new Card.CardAttribute(0, "卡牌名字", "效果", 0, 0,
           Resources.Load<Sprite>("无"), 0));
        CardSql.Add(new Card.CardAttribute(1, "附魔小刀",
          "造成4点伤害", 1, 1,
          Resources.Load<Sprite>("CardImage/附魔小刀"), 4));
        CardSql.Add(new Card.CardAttribute(2, "古圣盾",
         "获得3点护甲", 2, 1,
         Resources.Load<Sprite>("CardImage/古圣盾"), 0));
        CardSql.Add(new Card.CardAttribute(3, "小恶魔",
           "再次结算这张卡的攻击力", 3, 1,
           Resources.Load<Sprite>("CardImage/小恶魔"), 4));
        CardSql.Add(new Card.CardAttribute(4, "青鬼头",
            "本次战斗其他牌攻击力+2", 4, 1,
            Resources.Load<Sprite>("CardImage/青鬼头"), 0));
        CardSql.Add(new Card.CardAttribute(5, "骑士幽灵",
            "攻击力等于你的护甲，获得2点护甲", 5, 1,
            Resources.Load<Sprite>("CardImage/骑士幽灵"), 0));
        CardSql.Add(new Card.CardAttribute(6, "辐射史莱姆",
           "敌方获得2层强度2防御力下降", 6, 1,
           Resources.Load<Sprite>("CardImage/辐射史莱姆"), 9));
        CardSql.Add(new Card.CardAttribute(7, "全知之书",
           "获得2层强度1攻击力上升，2层强度1防御力上升，2层强度1获得护甲值上升",
           7, 1, Resources.Load<Sprite>("CardImage/全知之书"), 0));
        CardSql.Add(new Card.CardAttribute(8, "眼镜鼠",
            "抽两张牌", 8, 1,
            Resources.Load<Sprite>("CardImage/眼镜鼠"), 0));
        CardSql.Add(new Card.CardAttribute(9, "小南瓜1号",
            "获得2层强度1攻击力下降", 9, 1,
            Resources.Load<Sprite>("CardImage/小南瓜1号"), 2));
        CardSql.Add(new Card.CardAttribute(10, "小南瓜2号",
           "获得2层强度1防御力下降", 10, 1,
           Resources.Load<Sprite>("CardImage/小南瓜2号"), 2));
        CardSql.Add(new Card.CardAttribute(11, "大南瓜1号",
            "获得2层强度1攻击力下降和2层强度1防御力下降", 11, 1,
            Resources.Load<Sprite>("CardImage/大南瓜1号"), 3));

    }





}
