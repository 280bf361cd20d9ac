/*
 * Ticks down every status effect in the scene at the end of each enemy turn. Update watches the
 * static TurnEnd._EnemyTurnEnd flag. It decrements number on every AbnormalInformation and marks
 * those whose number or strength has reached zero. A coroutine then destroys the marked objects at
 * the end of the frame, and objectsToDestroy is the list shared between these two steps. Static
 * helpers let other code raise an effect's layers or strength.
 */
using UnityEngine;
using System.Collections.Generic;

public class AbnormalManager : MonoBehaviour
{
    private Coroutine destructionCoroutine;
    
    void Update()
    {
        if (TurnEnd._EnemyTurnEnd == true)
        {
            // 立即执行数值减少
            DecreaseAllAbnormalNumbers();
            
            // Clearing the flag right after the tick makes the decrement run once per enemy turn
            // end, not once per frame.
            TurnEnd._EnemyTurnEnd = false;

            // 如果有正在运行的销毁协程，先停止它
            if (destructionCoroutine != null)
            {
                // Only one delayed destruction is pending at a time, and a new one works on the
                // list that was just rebuilt.
                StopCoroutine(destructionCoroutine);
            }
            
            // 启动延迟销毁协程
            destructionCoroutine = StartCoroutine(DelayedDestruction());
        }
    }
    
    /// <summary>
    /// 立即减少所有异常状态的number值，并标记需要销毁的对象
    /// </summary>
    public void DecreaseAllAbnormalNumbers()
    {
        // 直接查找所有AbnormalInformation组件，不管父对象是什么
        AbnormalInformation[] abnormalInformations = FindObjectsOfType<AbnormalInformation>();
        
        // 清空待销毁列表
        objectsToDestroy.Clear();
        
        // 遍历所有AbnormalInformation组件
        foreach (AbnormalInformation abnormalInfo in abnormalInformations)
        {   
            // 减少number值
            abnormalInfo.number--;
            
            // 检查是否需要标记为销毁
            if (abnormalInfo.number <= 0 || abnormalInfo.strength <= 0)
            {
                // Example: number 1 becomes 0 and the object is marked; strength 0 or below also
                // marks it, even with layers left.
                objectsToDestroy.Add(abnormalInfo.gameObject);
            }
        }
        
        Debug.Log(string.Format("已减少所有异常状态层数，共处理{0}个异常状态", abnormalInformations.Length));
    }
    
    /// <summary>
    /// 延迟销毁异常状态对象
    /// </summary>
    private System.Collections.IEnumerator DelayedDestruction()
    {
        // 等待一小段时间确保所有注销操作完成
        yield return new WaitForEndOfFrame();
        
        // 立即销毁标记的对象
        foreach (GameObject obj in objectsToDestroy)
        {
            // An entry may already have been destroyed elsewhere during the wait, and Unity's null
            // check then skips it.
            if (obj != null)
            {
                Destroy(obj);
            }
        }

        // The count is read before Clear, so the log reports how many objects were marked.
        int destroyedCount = objectsToDestroy.Count;
        objectsToDestroy.Clear();
        Debug.Log(string.Format("已销毁{0}个异常状态", destroyedCount));
    }
    
    // 用于存储待销毁物体的列表
    private List<GameObject> objectsToDestroy = new List<GameObject>();
    
    /// <summary>
    /// 增加指定异常状态对象的number值
    /// </summary>
    /// <param name="abnormalObject">异常状态GameObject</param>
    /// <param name="addedNumber">增加的数量</param>
    public static void AddAbnormalNumber(GameObject abnormalObject, int addedNumber)
    {
        // abnormalObject must not be null, because GetComponent is called on it directly; an
        // object without the component is ignored.
        AbnormalInformation abnormalInfo = abnormalObject.GetComponent<AbnormalInformation>();
        if (abnormalInfo != null)
        {
            // No bound is applied here; if the result is zero or less, removal only happens after
            // the next enemy-turn decrement.
            abnormalInfo.number += addedNumber;
            Debug.Log(string.Format("已增加{0}的层数为: {1}", abnormalObject.name, addedNumber));
        }
    }

    public static void AddAbnormalStrength(GameObject abnormalObject, int addedStrength)
    {
        AbnormalInformation abnormalInfo = abnormalObject.GetComponent<AbnormalInformation>();
        if (abnormalInfo != null)
        {
            // Strength may be lowered to zero or below through a negative argument, which marks
            // the effect for removal at the next enemy turn end.
            abnormalInfo.strength = abnormalInfo.strength + addedStrength;
            Debug.Log(string.Format("已增加{0}的层数为: {1}", abnormalObject.name, addedStrength));
        }
    }
}
