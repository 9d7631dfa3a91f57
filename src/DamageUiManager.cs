/*
 * Single-instance entry point that pops a label from the damage pool and sets it to a number or a
 * message at a world position; a later copy of the component destroys its own object.
 */
using UnityEngine;

public class DamageUiManager : MonoBehaviour
{
    private static DamageUiManager instance;
    public static DamageUiManager Instance => instance;

    [SerializeField]
    private ObjectPool damagePool;

    private void Awake ()
    {
        if (instance)
        {
            DestroyImmediate (gameObject);
            return;
        }

        instance = this;
    }

    public void ShowDamageUI (int damage, Vector3 pos)
    {
        damagePool.PopObject ().GetComponent<DamageUI> ().Init (damage, pos);
    }

    internal void ShowTextUI (string slowMsg, Vector3 position)
    {
        damagePool.PopObject ().GetComponent<DamageUI> ().Init (slowMsg, position);
    }
}
