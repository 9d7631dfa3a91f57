/*
 * Drives the planet-select panel. One PlanetList is spawned per PlanetData under rootTrs and
 * locked past TankManager's best planet index, and a swiper moves through them. Each swiper index
 * change refreshes the title and the two state texts. Clicking the centred entry closes the panel
 * when it is the current planet and otherwise shows an alert. The panel is shown or hidden by
 * enabling rootCanvas, not by deactivating objects.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using AlsaVo;
public class PlanetManager : MonoBehaviour
{
    private static PlanetManager instance = null;
    public SwiperWrapper swiperWrapper = null;

    [SerializeField] Canvas rootCanvas = null;
    [SerializeField] Transform rootTrs = null;
    [SerializeField] PlanetList planetListPrefab = null;
    [SerializeField] List<PlanetData> planetDatas = null;

    const string topStateFormat = "{0} / {1}";
    /// <summary>
    /// Chosen by UpdateTextUI: index 0 for the best planet still open, 1 for planets before it, 2
    /// for planets after it, and 3 for the best planet when it is marked IsNeedToWaitUpdate.
    /// </summary>
    private string[] botStateStrs = new string[] { "정복 중", "정복 완료", "잠 김", "업데이트를 기다리세요" };
    [SerializeField] private Text planetTitleText = null;
    [SerializeField] private Text planetStateTopText = null;
    [SerializeField] private Text planetStateBottomText = null;
    private List<PlanetList> planetLists = null;

    public static PlanetManager Instance
    {
        get
        {
            return instance;
        }
    }

    private void Awake()
    {
        if (instance)
        {
            DestroyImmediate(gameObject);
            return;
        }
        instance = this;

        // Click handling is wired here in Awake, while index-change handling is added later in
        // InitSwiper; OnDestroy removes both.
        swiperWrapper.OnClickCurrentIndex += OnClickEnter;
    }

    private System.Collections.IEnumerator Start()
    {
        // Setup waits until saved player data has loaded.
        yield return new WaitUntil(() => PlayerDataSaveManager.Instance.IsLoadAll);

        InitSwiper();
        OnChanged();

        // The swiper starts at 0 in InitSwiper and then jumps to the planet currently being
        // played.
        swiperWrapper.Go(TankManager.Instance.CurrentPlanetIndex);
    }

    private void InitSwiper()
    {
        planetLists = new List<PlanetList>();
        for (int i = 0; i < planetDatas.Count; i++)
        {
            var planetList = Instantiate(planetListPrefab, rootTrs);
            // Only planets with an index above the best one are locked; for example, a best index
            // of 2 locks 3 and later.
            planetList.SetLock(i > TankManager.Instance.BestPlanetIndex);
            planetList.SetPlanetSprite(planetDatas[i].PlanetSprite);
            planetLists.Add(planetList);
        }

        swiperWrapper.Init(0);
        swiperWrapper.OnChangeIndex += OnChanged;

        OnChanged();
    }

    public void UpdateLockUI()
    {
        for (int i = 0; i < planetLists.Count; i++)
        {
            planetLists[i].SetLock(i > TankManager.Instance.BestPlanetIndex);
        }
    }

    public void UpdateTextUI()
    {
        int bestPlanetIndex = TankManager.Instance.BestPlanetIndex;
        int selectedPlanetIndex = swiperWrapper.CurrentIndex;
        int botTextSate = 0;
        PlanetData selecedPlanetData = planetDatas[selectedPlanetIndex];

        // Example: with best 2, selecting 1 gives state 1; selecting 2 gives 0, or 3 if that
        // planet waits for an update; selecting 4 gives 2.
        if (selectedPlanetIndex < bestPlanetIndex)
        {
            botTextSate = 1;
        }
        else if (selectedPlanetIndex == bestPlanetIndex)
        {
            botTextSate = selecedPlanetData.IsNeedToWaitUpdate ? 3 : 0;
        }
        else if (selectedPlanetIndex > bestPlanetIndex)
        {
            botTextSate = 2;
        }

        planetTitleText.text = selecedPlanetData.PlanetName;
        // Shows the planet's CurrentBestStage over LastStage, for example "5 / 20".
        planetStateTopText.text = string.Format(topStateFormat, selecedPlanetData.CurrentBestStage, selecedPlanetData.LastStage);
        planetStateBottomText.text = botStateStrs[botTextSate];
    }

    private void OnDestroy()
    {
        swiperWrapper.OnClickCurrentIndex -= OnClickEnter;
        swiperWrapper.OnChangeIndex -= OnChanged;
    }

    private void OnClickEnter()
    {
        // Planets past the best one cannot be entered.
        if (swiperWrapper.CurrentIndex > TankManager.Instance.BestPlanetIndex)
        {
            AlertManager.Instance.MsgAlert(ConstValue.clearPrevPlanetMsg);
            return;
        }

        // Entering the planet already in play just hides the panel; any other unlocked planet
        // falls through to the wait-for-update message.
        if (swiperWrapper.CurrentIndex == TankManager.Instance.CurrentPlanetIndex)
        {
            SetActiveCanvas(false);
            return;
        }
        //MsgAlert - Wait For Update
        AlertManager.Instance.MsgAlert(ConstValue.waitForUpdateMsg);
    }

    public void OnClickBackBtn()
    {
        SetActiveCanvas(false);
    }
    public void SetActiveCanvas(bool IsActive)
    {
        rootCanvas.enabled = IsActive;
    }

    public bool IsPlanetPanelOn
    {
        get
        {
            return rootCanvas.enabled;
        }
    }

    private void OnChanged()
    {
        UpdateTextUI();
    }
}
/// <summary>
/// Per-planet asset for the select panel; the name, sprite, stage counts and IsNeedToWaitUpdate are
/// read here, Index is not.
/// </summary>
[System.Serializable]
[CreateAssetMenu(menuName = "Data/PlanetData")]
public class PlanetData : ScriptableObject
{
    public int Index = 0;
    public int CurrentBestStage = 0;
    public string PlanetName = "EARTH";
    public int LastStage = 20;
    public Sprite PlanetSprite = null;
    public bool IsNeedToWaitUpdate = true;
}
