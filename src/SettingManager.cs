/*
 * Keeps a single settings screen that is shown or hidden by enabling its root canvas. Sub-panels
 * at indexes 0 and 1 are switched through their canvas groups, and back closes the screen from
 * panel 0 or returns to panel 0 from panel 1. A companion component points a canvas at the main
 * camera on wake.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SetMainCameraOnCanvas : MonoBehaviour
{
    [SerializeField]
    private Canvas targetCs;
    void Awake()
    {
        targetCs.worldCamera = Camera.main;
    }
}

public class SettingManager : MonoBehaviour
{
    static SettingManager instance;
    public static SettingManager Instance => instance;

    [SerializeField]
    private Canvas rootCanvas;
    [SerializeField]
    private MuteControl bgmSc,otherSc;
    [SerializeField]
    private CanvasGroup[] controllingCgs;


    /// <summary>
    /// Index of the last panel made visible; it changes only when a panel is activated, so hiding a
    /// panel leaves it unchanged.
    /// </summary>
    int currentIndex = 0;
    void Awake()
    {
        if (instance)
        {
            DestroyImmediate(gameObject);
            return;
        }

        instance = this;
    }

    public void SetActiveSettingPanel(bool isActive)
    {
        rootCanvas.enabled = isActive;

        if (isActive)
        {
            // Mute controls refresh only on opening, so they show the current settings each time
            // the screen appears.
            bgmSc.UpdateUI();
            otherSc.UpdateUI();
        }
    }

    public bool IsSettingPanelOn => rootCanvas.enabled;

    public void OnClickBackBtn()
    {
        if (currentIndex == 0)
        {
            SetActiveSettingPanel(false);
        }
        else if(currentIndex == 1)
        {
            SetActivePanelByIndex(0, true);
            SetActivePanelByIndex(1, false);
        }
    }
    public void SetActivePanelByIndex(int index, bool IsActive)
    {
        controllingCgs[index].alpha = IsActive ? 1 : 0;
        controllingCgs[index].blocksRaycasts = IsActive;
        if (IsActive) currentIndex = index;
    }
    public void OnClickLanguageBtn()
    {
        SetActivePanelByIndex(1, true);
        SetActivePanelByIndex(0, false);
    }

    public void OnClickGpgs()
    {

    }

    public void OnClickCompanyPolicy()
    {
        Application.OpenURL("https://www.studio.example/terms-of-service");
    }
    public void OnClickUserDataPolicy()
    {
        Application.OpenURL("https://www.studio.example/privacy-policy");
    }
    public void OnClickCommunity()
    {
        Application.OpenURL("https://www.facebook.com/examplegamepage/");
    }
}
