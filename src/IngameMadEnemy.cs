/*
 * Enemy that speeds up and turns red once badly hurt: the hp setter checks the mad threshold and
 * death on every change, Init resets the mad state before the base setup, and movement faces the
 * target and moves forward scaled by the mad multiplier.
 */
using UnityEngine;

public class IngameMadEnemy : IngameEnemy
{
    [SerializeField] private float madSpeedMul = 1.5f;

    [SerializeField] private SpriteRenderer sr;

    public override int Current_Hp
    {
        get => base.Current_Hp;
        set
        {
            current_hp = value;
            // The flag stays set only while hp is at or below zero, so raising hp above zero
            // clears it.
            isDeadAlready &= current_hp <= 0;

            //show Mad when current hp is below 30%
            if (current_hp < Max_Hp * 0.3f &&
                !isMad)
            {
                // With Max_Hp 100, hp 29 sets this but 30 does not; the isMad check keeps the
                // speed from being multiplied again.
                isMad = true;
                madSpeed *= madSpeedMul;
                sr.color = Color.red;
            }


            if (!isDeadAlready && current_hp <= 0)
            {
                isDeadAlready = true;

                EventManager.Instance.EventPost(EventType.Event_OnZombieDie);
                DestroySelf(true);
            }
        }
    }

    private bool isMad;
    private float madSpeed = 1.0f;

    public override void Init(int stage_index)
    {
        isMad = false;
        madSpeed = 1.0f;
        sr.color = Color.white;
        base.Init(stage_index);
    }

    /// <summary>
    /// turn toward the input position and move forward
    /// </summary>
    /// <param name="moveTo">moveTo</param>
    protected override void MoveByPos(Vector3 moveTo)
    {
        Vector3 dir = moveTo - transform.position;

        transform.up = dir;

        transform.Translate(transform.up * move_speed * madSpeed * Time.deltaTime, Space.World);
    }
}
