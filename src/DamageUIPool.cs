/*
 * Fills the pool with allocateCount copies of poolObj, created under this object and pushed onto
 * the stack.
 */
using UnityEngine;

public class DamageUIPool : ObjectPool
{
    public override void Allocate ()
    {
        for (int i = 0; i < allocateCount; i++)
        {
            var obj = Instantiate (poolObj, transform);
            obj.Create (this);
            stack.Push (obj);
        }
    }
}
