/*
 * Editor-time helper for a group of object pools. Validation fills the array from child pools when
 * it is empty. A one-shot inspector flag numbers each pool's bullet by its array position.
 */
using UnityEngine;

public class PoolGroup : MonoBehaviour
{
    public ObjectPool[] pools;
    public bool IsNeedBulletIndexReset;

    private void OnValidate()
    {
        if (pools.Length < 1)
        {
            pools = GetComponentsInChildren<ObjectPool>();
        }
        if (IsNeedBulletIndexReset)
        {
            // Each pool's bullet index becomes its array position, so the third pool's bullet gets
            // 2. Every pool object needs a BaseBullet. The flag then resets so this runs once per
            // tick.
            for (int i = 0; i < pools.Length; ++i)
            {
                pools[i].PoolObj.GetComponent<BaseBullet>().BulletData.bulletIndex = i;
            }
            IsNeedBulletIndexReset = false;
        }
    }
}
