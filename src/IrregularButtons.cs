/*
 * Sets the Image's alphaHitTestMinimumThreshold in Awake, so clicks on sprite pixels more
 * transparent than alpahThreshold pass through.
 */
using UnityEngine;
using UnityEngine.UI;

public class IrregularButtons : MonoBehaviour
{
    [Tooltip("设定Sprite响应的Alpha阈值")]
    [Range(0.0f, 0.5f)]
    public float alpahThreshold = 0.5f;

    private void Awake()
    {
        Image image = GetComponent<Image>();

        if (null != image)
        {
            image.alphaHitTestMinimumThreshold = alpahThreshold;
        }
    }
}
