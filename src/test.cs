/*
 * Resolves one exchange of blows between 我方 and 敌方 when the component starts, working only on the
 * class's integer fields. It first compares attacks: if 我方总攻击力 is below 敌方攻击力, 我方 is hit first and
 * 敌方 then takes 我方总攻击力3; otherwise 敌方 takes 我方总攻击力 first and 我方 is then hit with 敌方基础攻击力. Every
 * hit follows one pattern: attack minus defence, floored at zero, taken from armour while armour
 * is positive and from life otherwise, with any overflow past the armour carried into life.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class test : MonoBehaviour
{
    int 敌方攻击力;
    int 敌方基础攻击力;
    int 敌方护甲;
    int 敌方防御力;
    int 敌方生命值;
    /// <summary>
    /// Holds the last damage worked out for 敌方; it is assigned fresh each time, not added to.
    /// </summary>
    int 敌方要受到的伤害;

    int 我方总攻击力;
    int 我方总攻击力3;
    int 我方护甲;
    int 我方防御力;
    int 我方生命值;
    /// <summary>
    /// Holds 我方's damage; the combo loops add onto its current value instead of starting from zero.
    /// </summary>
    int 我方要受到的伤害;
    int 我方护甲1;
    /// <summary>
    /// Number of hits summed into 我方's damage in one exchange; every use resets it to 1.
    /// </summary>
    int 连击数;

// Start is called before the first frame update
    void Start()
    {
    // The fields are private and unserialized, so unless set elsewhere in the class they are all
    // zero here; then 0 >= 0 sends control to the second branch, and every result stays zero.
    if(我方总攻击力 < 敌方攻击力 )
        {
            
            
            //我方护甲为0
            if(我方护甲 == 0)
            {
                for(int i = 0; i < 连击数; i++)
                {
                    // Example: 敌方攻击力 10, 我方防御力 4, 连击数 3, damage starting at 0 gives 6, 12, then
                    // 18.
                    我方要受到的伤害 = 敌方攻击力 - 我方防御力 + 我方要受到的伤害;
                }
                // Resetting after the loop means the next exchange counts one hit unless 连击数 is
                // raised again.
                连击数 = 1;
                // A defence above the attack would make the damage negative and heal; flooring at
                // zero prevents that.
                if(我方要受到的伤害 < 0)
                {
                    我方要受到的伤害 = 0;
                }
                我方生命值 = 我方生命值 - 我方要受到的伤害;
            }
            //我方护甲不为0
            if(我方护甲 != 0)
            {
                //我方护甲为负数
                if(我方护甲 < 0)
                {
                    // Negative armour counts as none; zeroing it also keeps the positive-armour
                    // block below from running in the same call.
                    我方护甲 = 0;
                    for(int i = 0; i < 连击数; i++)
                    {
                        我方要受到的伤害 = 敌方攻击力 - 我方防御力 + 我方要受到的伤害;
                    }
                    连击数 = 1;
                    if(我方要受到的伤害 < 0)
                    {
                        我方要受到的伤害 = 0;
                    }
                    我方生命值 = 我方生命值 - 我方要受到的伤害;
                }
                //我方护甲为正数
                if(我方护甲 > 0)
                {
                    // Armour is only worn down when 敌方攻击力 is positive.
                    if(敌方攻击力 > 0)
                    {
                        for(int i = 0; i < 连击数; i++)
                        {
                            我方要受到的伤害 = 敌方攻击力 - 我方防御力 + 我方要受到的伤害;
                        }
                        连击数 = 1;
                        if(我方要受到的伤害 < 0)
                        {
                            我方要受到的伤害 = 0;
                        }
                        我方护甲 = 我方护甲 - 我方要受到的伤害;
                    }

                    if(我方护甲 < 0)
                    {
                        // Example: armour 5 hit for 18 becomes -13, so life 100 drops to 87 and
                        // armour is set back to 0.
                        我方生命值 = 我方生命值 + 我方护甲;
                        我方护甲 = 0;
                    }
                }





            }




            //敌方护甲无
            if(敌方护甲 == 0)
            {
                // 敌方 takes a single hit with no combo loop.
                敌方要受到的伤害 = 我方总攻击力3 - 敌方防御力;
                if(敌方要受到的伤害 < 0)
                {
                    敌方要受到的伤害 = 0;
                }
                敌方生命值 = 敌方生命值 - 敌方要受到的伤害;
            }
            //敌方护甲不为0
            if(敌方护甲 != 0)
            {
                //敌方护甲为负数
                if(敌方护甲 < 0)
                {
                    敌方护甲 = 0;
                    敌方要受到的伤害 = 我方总攻击力3 - 敌方防御力;
                    if(敌方要受到的伤害 < 0)
                    {
                        敌方要受到的伤害 = 0;
                    }
                    敌方生命值 = 敌方生命值 - 敌方要受到的伤害;
                }
                //敌方护甲为正数
                if(敌方护甲 > 0)
                {
                    // Armour is only worn down when 我方总攻击力3 is positive.
                    if(我方总攻击力3 > 0)
                    {
                        敌方要受到的伤害 = 我方总攻击力3 - 敌方防御力;
                        if(敌方要受到的伤害 < 0)
                        {
                            敌方要受到的伤害 = 0;
                        }
                        敌方护甲 = 敌方护甲 - 敌方要受到的伤害;
                    }

                    // Any amount beyond the armour passes into life, as for 我方 above.
                    if(敌方护甲 < 0)
                    {
                        敌方生命值 = 敌方生命值 + 敌方护甲;
                        敌方护甲 = 0;
                    }
                }





            }
        }
        else if(我方总攻击力 >= 敌方攻击力 )
        {




            //敌方护甲无
            if(敌方护甲 == 0)
            {
                // In this branch 敌方 uses 我方总攻击力 instead of 我方总攻击力3 and is resolved before 我方.
                敌方要受到的伤害 = 我方总攻击力 - 敌方防御力;
                
                if(敌方要受到的伤害 < 0)
                {
                    敌方要受到的伤害 = 0;
                }
                敌方生命值 = 敌方生命值 - 敌方要受到的伤害;
            }
            //敌方护甲不为0
            if(敌方护甲 != 0)
            {
                //敌方护甲为负数
                if(敌方护甲 < 0)
                {
                    敌方护甲 = 0;
                    敌方要受到的伤害 = 我方总攻击力 - 敌方防御力;
                    if(敌方要受到的伤害 < 0)
                    {
                        敌方要受到的伤害 = 0;
                    }
                    敌方生命值 = 敌方生命值 - 敌方要受到的伤害;
                }
                //敌方护甲为正数
                if(敌方护甲 > 0)
                {
                    if(我方总攻击力 > 0)
                    {
                        敌方要受到的伤害 = 我方总攻击力 - 敌方防御力;
                        if(敌方要受到的伤害 < 0)
                        {
                            敌方要受到的伤害 = 0;
                        }
                        敌方护甲 = 敌方护甲 - 敌方要受到的伤害;
                    }

                    if(敌方护甲 < 0)
                    {
                        敌方生命值 = 敌方生命值 + 敌方护甲;
                        敌方护甲 = 0;
                    }
                }



            }











            
            //我方护甲为无
            if(我方护甲 == 0)
            {
                for(int i = 0; i < 连击数; i++)
                {
                    // Here each hit uses 敌方基础攻击力 in place of 敌方攻击力.
                    我方要受到的伤害 = 敌方基础攻击力 - 我方防御力 + 我方要受到的伤害;
                }
                连击数 = 1;
                if(我方要受到的伤害 < 0)
                {
                    我方要受到的伤害 = 0;
                }
                我方生命值 = 我方生命值 - 我方要受到的伤害;
            }
            //我方护甲不为0
            if(我方护甲 != 0)
            {
                //我方护甲为负数
                if(我方护甲 < 0)
                {
                    我方护甲 = 0;
                    for(int i = 0; i < 连击数; i++)
                    {
                        我方要受到的伤害 = 敌方基础攻击力 - 我方防御力 + 我方要受到的伤害;
                    }
                    连击数 = 1;
                    if(我方要受到的伤害 < 0)
                    {
                        我方要受到的伤害 = 0;
                    }
                    我方生命值 = 我方生命值 - 我方要受到的伤害;
                }
                //我方护甲为正数
                if(我方护甲 > 0)
                {
                    // The check looks at 敌方攻击力, while the hits below are computed from 敌方基础攻击力.
                    if(敌方攻击力 > 0)
                    {
                        for(int i = 0; i < 连击数; i++)
                        {
                            我方要受到的伤害 = 敌方基础攻击力 - 我方防御力 + 我方要受到的伤害;
                        }
                        连击数 = 1;
                        if(我方要受到的伤害 < 0)
                        {
                            我方要受到的伤害 = 0;
                        }
                        我方护甲 = 我方护甲 - 我方要受到的伤害;
                    }

                    if(我方护甲 < 0)
                    {
                        // Overflow past the armour is taken from life, leaving armour at zero.
                        我方生命值 = 我方生命值 + 我方护甲;
                        我方护甲 = 0;
                    }
                }





            }






        }
    }
}
