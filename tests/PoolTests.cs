using UnityEngine;
using Xunit;

[Collection("Engine")]
public class PoolTests
{
    // Pooled bullets, enemies and effects rest on this: an empty pool grows instead of failing,
    // hands out active copies, and an object pushed back is inactive until handed out again.
    [Fact]
    public void DryPoolGrowsAndPushedObjectComesBackInactive()
    {
        Engine.Reset();

        var prefabObj = new GameObject("prefab");
        var prefab = prefabObj.AddComponent<PoolableObject>();
        Engine.MarkAsAsset(prefabObj);

        Engine.DeferAwake = true;
        var pool = new GameObject("pool").AddComponent<ObjectPool>();
        pool.poolObj = prefab;
        pool.allocateCount = 2;
        Engine.DeferAwake = false;
        Engine.FlushAwake();

        var first = pool.PopObject();
        var second = pool.PopObject();
        var third = pool.PopObject();

        Assert.NotSame(first, second);
        Assert.NotSame(second, third);
        Assert.NotSame(first, third);
        Assert.NotSame(prefab, third);
        Assert.True(third.gameObject.activeInHierarchy);
        Assert.Same(pool.transform, third.transform.parent);

        third.Push();
        Assert.False(third.gameObject.activeInHierarchy);

        var again = pool.PopObject();
        Assert.Same(third, again);
        Assert.True(again.gameObject.activeInHierarchy);
    }
}
