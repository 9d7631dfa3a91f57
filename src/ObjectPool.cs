using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps inactive copies of poolObj under this object. PopObject hands one out active and makes
/// allocateCount more when none is left; PushObject deactivates an object and keeps it again.
/// </summary>
public class ObjectPool : MonoBehaviour
{
    public PoolableObject poolObj;

    public int allocateCount = 10;

    protected Stack<PoolableObject> stack = new Stack<PoolableObject>();

    public PoolableObject PoolObj
    {
        get { return poolObj; }
    }

    protected virtual void Awake()
    {
        Allocate();
    }

    /// <summary>
    /// Makes allocateCount copies as children of the pool; Create records the pool and turns each
    /// copy off.
    /// </summary>
    public virtual void Allocate()
    {
        for (int i = 0; i < allocateCount; i++)
        {
            var obj = Instantiate(poolObj, transform);
            obj.Create(this);
            stack.Push(obj);
        }
    }

    public PoolableObject PopObject()
    {
        if (stack.Count < 1)
        {
            Allocate();
        }

        var obj = stack.Pop();
        obj.gameObject.SetActive(true);
        return obj;
    }

    public void PushObject(PoolableObject obj)
    {
        obj.gameObject.SetActive(false);
        stack.Push(obj);
    }
}
