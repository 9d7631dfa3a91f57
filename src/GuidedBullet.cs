/*
 * Homing bullet: after firing, a coroutine gives it a random enemy as target and picks again every
 * half second once that target is gone or inactive, while the move coroutine steers toward the
 * current target or flies straight along its facing when it has none.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GuidedBullet : BaseBullet
{
    //Guided Scope
    public float detectionRadius = 5f;
    /// <summary>
    /// One instance is reused for every half-second wait of the detection loop.
    /// </summary>
    private WaitForSeconds waitForNextDetect = new WaitForSeconds(0.5f);

    [SerializeField] private float rotationSpeed = 1;
    [SerializeField] private Transform detectedTargetTrs;
    [SerializeField] private LayerMask targetLayer;
    private SimulationEnemy[] enemies;
    private Quaternion rotateToTarget;

    private Transform DetectedTargetTrs
    {
        set { detectedTargetTrs = value; }
        get { return detectedTargetTrs; }
    }

    private bool IsHaveTarget
    {
        // A target whose object was deactivated counts as lost, which lets the detection loop
        // choose a new one.
        get { return detectedTargetTrs != null && detectedTargetTrs.gameObject.activeInHierarchy; }
    }

    public override void ShootTo(Vector2 shootDir, Vector2 shootFrom)
    {
        base.ShootTo(shootDir, shootFrom);

        if (!isBulletAlive())
        {
            return;
        }

        // Clears any target left from earlier use before detection starts.
        DetectedTargetTrs = null;

        StartCoroutine(IeStartDetectEnemy());
    }

    private IEnumerator IeStartDetectEnemy()
    {
        // zombie detect
        if (TankManager.Instance.IsSimulation)
        {
            if (enemies == null)
            {
                // Found once and kept, so later shots of this bullet reuse the same array.
                enemies = FindObjectsOfType<SimulationEnemy>();
            }

            DetectedTargetTrs = enemies[UnityEngine.Random.Range(0, enemies.Length)].transform;
        }

        while (isBulletAlive())
        {
            if (!IsHaveTarget && MonsterSpawnManager.Instance.ingameEnemies.Count > 0)
            {
                var randomIndex = UnityEngine.Random.Range(0, MonsterSpawnManager.Instance.ingameEnemies.Count);
                var enemy = MonsterSpawnManager.Instance.ingameEnemies[randomIndex];

                DetectedTargetTrs = enemy.transform;
            }

            yield return waitForNextDetect;
        }
    }

    protected override IEnumerator IeMoveTo(Vector3 moveTo)
    {
        var dir = moveTo;
        while (isBulletAlive())
        {
            if (!IsHaveTarget)
            {
                dir = transform.up;

                transform.position += dir * data.moveSpeed * Time.deltaTime * extraSpeed;
            }
            else
            {
                var newDir = (DetectedTargetTrs.position - transform.position).normalized;

                // Turning is gradual: with rotationSpeed 1 at 60 fps, each frame moves the
                // direction about a sixtieth of the way toward the target.
                dir = Vector3.Lerp(dir, newDir, Time.deltaTime * rotationSpeed);

                transform.up = dir;

                transform.position += dir * data.moveSpeed * Time.deltaTime * extraSpeed;
            }


            yield return null;
        }
        
        // Reached once the bullet is no longer alive, returning it with the out-of-time state.
        PushBullet(EBulletState.OutOfTime);
    }

    protected override void ActionWhenOutOfTime()
    {
        linkedIngameBullet.ShowEffect(2, transform, 0.5f);
    }
}
