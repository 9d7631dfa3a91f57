/*
 * Practice target with huge HP and power; it ignores writes to Current_Hp and skips base Start and
 * movement.
 */
using UnityEngine;

public class SimulationEnemy : IngameEnemy
{
    public override int Current_Hp {
        get { return base.Current_Hp; }
        set { }
    }

    private void OnEnable()
    {
        Max_Hp = 99999999;
        Current_Hp = Max_Hp;
        Power = 1999999999;
    }
    protected override void Start() { }
    protected override void MoveByTrs(Transform targetTrs) { }
}
