/*
 * Per-bullet settings. In BaseBullet, a negative lifeTime means no time limit, and a non-positive
 * moveSpeed keeps the bullet still.
 */
using UnityEngine;

[System.Serializable]
public class DataBullet
{
    public int bulletIndex;
    public bool isThroughable = false;
    public int attackPower = 1;
    public float moveSpeed = 1;
    public float lifeTime = -1;
}
