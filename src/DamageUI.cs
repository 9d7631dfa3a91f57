/*
 * Pooled floating label that shows either a number with group separators, such as 12345 as
 * "12,345" in an English culture, or a given message, placed at a world position.
 */
using UnityEngine;
using UnityEngine.UI;

public class DamageUI : PoolableObject
{
    [SerializeField]
    private Text damageText;

    [SerializeField]
    private RectTransform rect;

    public void Init (int damage, Vector3 pos)
    {
        damageText.text = damage.ToString ("N0");
        WorldToUI (pos);
    }

    public void Init (string msg, Vector3 pos)
    {
        damageText.text = msg;
        WorldToUI (pos);
    }

    void WorldToUI (Vector3 worldPos)
    {
        rect.position = worldPos;
    }
}
