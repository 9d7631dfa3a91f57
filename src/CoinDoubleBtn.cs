/*
 * Single-instance holder that waits until all player data is loaded, then keeps the object visible
 * only while the player does not have coin doubling.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoinDoubleBtn : MonoBehaviour
{
    private static CoinDoubleBtn instance;

    public static CoinDoubleBtn Instance => instance;

    private void Awake ()
    {
        if (instance)
        {
            DestroyImmediate (gameObject);
            return;
        }

        instance = this;
    }

    IEnumerator Start ()
    {
        yield return new WaitUntil (() => PlayerDataSaveManager.Instance.IsLoadAll);
        gameObject.SetActive (!PlayerDataSaveManager.Instance.PlayerData.IsCoinDouble);
    }
}
