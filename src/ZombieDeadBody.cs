/*
 * Holds the transforms and renderers of a dead body's parts, and InitPos records each part's
 * current world position in firstPos.
 */
using Nettle;
using UnityEngine;

public class ZombieDeadBody : MonoBehaviour
{
    public Transform[] parts;
    public SpriteRenderer[] partSrs;
    public Vector3[] firstPos;

    public void InitPos()
    {
        if(firstPos == null)
        {
            firstPos = new Vector3[parts.Length];
        }

        for (int i = 0; i < firstPos.Length; i++)
        {
            firstPos[i] = parts[i].position;
        }
    }

    public void StartDieEffect()
    {
        for (int i = 0; i < parts.Length; i++)
        {
        }
    }
}
