/*
 * A singleton that pushes coin and dia totals to every active CoinView in its two serialized
 * arrays. On start it waits until player data has loaded, then shows TankManager's current
 * amounts. Other code calls UpdateCoinViews or UpdateDiaViews whenever a total changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 코인 수동적으로 바꿈, 매번 코인 뷰어 초기화
/// </summary>
public class CoinViewManager : MonoBehaviour {
    private static CoinViewManager instance;
    [SerializeField]
    private CoinView[] coinViewers;
    [SerializeField]
    private CoinView[] diaViewers;

    public static CoinViewManager Instance {
        get { return instance; }
    }

    private void Awake() {
        if (instance) {
            DestroyImmediate(gameObject);
            return;
        }
        instance = this;
    }

    IEnumerator Start() {
        // WaitUntil polls every frame, so the first display happens only after IsLoadAll turns
        // true.
        yield return new WaitUntil(() => PlayerDataSaveManager.Instance.IsLoadAll);
        UpdateCoinViews(TankManager.Instance.Coin); // 코인 뷰 업데이트
        UpdateDiaViews(TankManager.Instance.Dia);
    }

    public void UpdateCoinViews(int coin) {
        if (coinViewers == null)
            return;
        for(int i = 0; i < coinViewers.Length; i++) {
            // Inactive viewers are skipped and keep their old figure until they are updated again
            // while active. A null array returns early, but a null element inside it would throw.
            if (coinViewers[i].gameObject.activeInHierarchy)
                coinViewers[i].SetCoinView(coin, 19);
        }
    }

    public void UpdateDiaViews(int dia) {
        if (diaViewers == null)
            return;
        for (int i = 0; i < diaViewers.Length; i++) {
            if (diaViewers[i].gameObject.activeInHierarchy)
                diaViewers[i].SetCoinView(dia, 17);
        }
    }
}
