/*
 * Base for pooled objects: Create records the owning pool and hides the object, and Push gives it
 * back to that pool.
 */
using UnityEngine;

public class PoolableObject : MonoBehaviour
{
    [SerializeField]
    protected ObjectPool Pool;

    public virtual void Create(ObjectPool pool)
    {
        Pool = pool;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The pool must be set first, through Create or the serialized field.
    /// </summary>
    public virtual void Push()
    {
        Pool.PushObject(this);
    }
}
