/*
 * Each status-effect icon gets one of these. It holds the effect's strength and its remaining
 * layers (number), and rewrites the labels and the optional description every frame. It also shows
 * a detail panel while the pointer hovers over the icon. Effect scripts on the same object read
 * strength, and AbnormalManager lowers number at each enemy turn end.
 */
using UnityEngine;
using TMPro;
using UnityEngine.EventSystems;

public class AbnormalInformation : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    /// <summary>
    /// Static, so it is shared by every icon; while it is false, pointer enter and exit leave the
    /// panel as it is.
    /// </summary>
    public static bool EnablePreview = true;
    public TextMeshProUGUI strengthText;
    public int strength = 1;
    public int strength1;
    public TextMeshProUGUI numberText;
    public int number = 1;
    public GameObject information;
    public TextMeshProUGUI informationText;
    public string Text_;
    
    void Awake()
    {
        // Inspector values are overwritten with 1, so every effect starts at strength 1 with one
        // layer; other code raises them afterwards.
        strength = 1;
        number = 1;
        // Starts equal to strength; the defense states rely on this copy to undo exactly what they added.
        strength1 = strength;
    }

    void Start()
    {
 
    }
    
    void Update()
    {
        RefreshCardDisplay();
    }
    
    // IPointerEnterHandler 接口实现
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (EnablePreview)
        {
            StartPreView();
        }
    }
    
    // IPointerExitHandler 接口实现
    public void OnPointerExit(PointerEventData eventData)
    {
        if (EnablePreview)
        {
            EndPreView();
        }
       
    }
    
    void StartPreView()
    {
        information.SetActive(true);
    }
    
    void EndPreView()
    {
        // 此处将Information设置为不显示
        information.SetActive(false);
    }
    
    void RefreshCardDisplay()
    {
        // 强度显示
        strengthText.text = strength.ToString();
        numberText.text = number.ToString();

        // 显示数值组件
        if (informationText != null)
            informationText.text = "强度："+strength.ToString()+" 层数："+number.ToString()+" 效果："+Text_.ToString();
    }

}
