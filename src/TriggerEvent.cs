using UnityEngine;

public class TriggerEvent : MonoBehaviour
{
    // Awake is called when the script instance is being loaded
    private void Awake()
    {

    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {


    }

    // 缓存各事件概率总权重
    private float _cachedTotalWeight;
}
