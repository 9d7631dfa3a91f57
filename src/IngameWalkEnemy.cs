/*
 * Enemy that walks straight along the direction given by SetMoveDirection, ignoring the target
 * passed to its move coroutine, and removes itself once TankManager reports its position as not
 * visible; the loop ends when the tank is no longer alive.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IngameWalkEnemy : IngameEnemy
{
    private Vector3 moveDirection;

    public override void Init(int stage_index)
    {
        base.Init(stage_index);
    }

    protected override IEnumerator IeMoveByTrs(Transform targetTrs)
    {
        while (TankManager.Instance.IsTankAlive)
        {
            if (!IsVisiable())
            {
                DestroySelf(false);
                yield break;
            }

            // The argument is not used; MoveByPos only moves the enemy along its facing.
            MoveByPos(Vector3.zero);
            yield return null;
        }
    }

    protected override void MoveByPos(Vector3 moveTo)
    {
        transform.Translate(transform.up * move_speed * Time.deltaTime, Space.World);
    }

    public override void SetMoveDirection(Vector3 _moveDirection)
    {
        moveDirection = _moveDirection;
        transform.up = moveDirection;
    }

    private bool IsVisiable()
    {
        return TankManager.Instance.CheckVisiable(transform.position);
    }
}
