using UnityEngine;

public class SpreadBullet : BaseBullet
{
    [SerializeField]
    private int cellCount = 20;
    [SerializeField]
    private int maxSpreadCount = 2;
    [SerializeField]
    private int currentSpreadCount = 2;
    [SerializeField]
    private float cellScale = 1;
    [SerializeField]
    private float cellSpeed = 1.5f;
    [SerializeField]
    private Transform spreadTrs;
    [SerializeField]
    private Vector3 spreadPos = Vector3.zero;

    private bool isAlreadySpread = false;

    public bool isFromTank = true;

    public override void TriggerCol()
    {
        base.TriggerCol();
        //이미 확산 됐다면 다시 확산 되지 않음
        if (isAlreadySpread)
        {
            return;
        }
        int spreadMax = maxSpreadCount;
        if(TankManager.Instance.IsSimulation)
        {
            // In simulation the maximum is 1 for this spread, which changes the extra cell count
            // below; the serialized maximum stays for the reset and for a normal game.
            spreadMax = 1;
        }

        if (currentSpreadCount < 1)
        {
            return;
        }

        // Deeper generations add two cells per level; with 20 cells, max 2 and current 1 this
        // gives 22.
        CreateCellByCount(cellCount + ((spreadMax - currentSpreadCount) * 2));
    }
    protected override void InitWhenDie()
    {
        base.InitWhenDie();
        currentSpreadCount = maxSpreadCount;
        isAlreadySpread = false;
        isFromTank = true;
    }
    private void CreateCellByCount(int count)
    {
        for (int i = 0; i < count; i++)
        {
            ShootFromMe();
            // This rotates the parent bullet after each fragment, so the next fragment is shot
            // along the new heading.
            SetRotationByCount(i + 1, count);
        }
    }
    public void SetSpreadCount(int spreadCount)
    {
        currentSpreadCount = spreadCount;
    }
    private void ShootFromMe()
    {
        SpreadBullet spreadBullet = ObjectPoolManager.Instance.bulletGroup.pools[data.bulletIndex].PopObject().GetComponent<SpreadBullet>();
        spreadBullet.linkedItem = linkedItem;
        spreadBullet.isFromTank = false;
        // Each fragment carries one less spread level, and spreading stops below 1.
        spreadBullet.SetSpreadCount(currentSpreadCount - 1);
        spreadBullet.SetBulletScale(cellScale);
        spreadBullet.SetNoDelay();
        // The spawn point is reset each time so every fragment starts from the same offset.
        spreadTrs.localPosition = spreadPos;
        spreadBullet.ShootTo(this.transform.up, spreadTrs.position);
        spreadBullet.LookAt(this.transform.up);
        spreadBullet.extraSpeed = cellSpeed;

        isAlreadySpread = true;
    }
    private void SetRotationByCount(int index, int count)
    {
        // With 22 cells each step is 360 / 22 ≈ 16.4 degrees, so the cells share the full circle.
        transform.localRotation = Quaternion.Euler(Vector3.forward * (360f / count * index));
    }
}
