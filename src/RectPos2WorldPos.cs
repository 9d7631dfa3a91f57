/*
 * Copies a RectTransform's world and anchored positions into public fields every frame; OnValidate
 * fills in the transform from this object.
 */
using UnityEngine;

public class RectPos2WorldPos : MonoBehaviour
{
    public Vector3 RectPos;
    public Vector3 AnchorPos;
    [SerializeField]
    RectTransform rectTrs;

    private void OnValidate()
    {
        if(rectTrs == null)
        {
            rectTrs = GetComponent<RectTransform>();
        }
    }

    private void Update()
    {
        RectPos = rectTrs.position;
        AnchorPos = rectTrs.anchoredPosition;
    }
}
