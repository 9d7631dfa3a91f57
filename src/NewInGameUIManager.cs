using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// In-game HUD: wave, kill gauge (the boss's hp while a boss is out), tank hp, score, boss text,
/// warnings, the start animation, the damaged flash and the pause panel. When a run ends or is
/// quit it fades over to the results canvas.
/// </summary>
public class NewInGameUIManager : MonoBehaviour
{
    private static NewInGameUIManager instance;
    public static NewInGameUIManager Instance => instance;

    [SerializeField] private Text waveText;
    [SerializeField] private WaveView waveView;
    [SerializeField] private GageView enemyView;
    [SerializeField] private HpView tankHpView;
    [SerializeField] private Text scoreText;
    [SerializeField] private GameObject bossTextObj;
    [SerializeField] private Animator damagedEffectAnim;
    [SerializeField] private StartInGameAnimation startInGameAnimation;
    [SerializeField] private GameObject pausePanel;

    public WarningBackGroup warningBackGroup;
    public LastBossStatus lastBossStatus;

    public Color bossColor = Color.red;
    [SerializeField] private Color enemyColor = Color.white;

    // Seconds of real time between the end of a run and the fade to the results canvas, so the
    // tank's death can be seen.
    [SerializeField] private float gameOverDelay = 1.5f;

    private int currentWave;
    private int currentClearCount;
    private int currentHp;
    private int maxHp;
    private int score;
    private bool isPausePanelOn;
    private Coroutine gameOverCor;

    /// <summary>
    /// The gauge counts kills up to the boss, then shows the boss's hit points in bossColor.
    /// </summary>
    public GageView EnemyView
    {
        get { return enemyView; }
    }

    /// <summary>
    /// Zero-based stage index; shown one-based over the number of stages.
    /// </summary>
    public int CurrentWave
    {
        get { return currentWave; }
        set
        {
            currentWave = value;
            waveText.text = string.Format(ConstValue.waveFormat, currentWave + 1, DataManager.Instance.GetStageCount());
            waveView.PlayWaveAnimation(currentWave + 1);
        }
    }

    public int CurrentClearCount
    {
        get { return currentClearCount; }
        set
        {
            currentClearCount = value;
            enemyView.UpdateUI(currentClearCount, ConstValue.goal_destroy_number, enemyColor);
        }
    }

    public int CurrentHp
    {
        get { return currentHp; }
        set
        {
            currentHp = value;
            tankHpView.SetHp(currentHp, maxHp);
        }
    }

    public int Score
    {
        get { return score; }
        set
        {
            score = value;
            scoreText.text = score.ToString(ConstValue.Number0Form);
        }
    }

    public bool IsPausePanelOn
    {
        get { return isPausePanelOn; }
    }

    private void Awake()
    {
        if (instance)
        {
            DestroyImmediate(gameObject);
            return;
        }

        instance = this;
    }

    private void Start()
    {
        // A run that ends (tank dead, last boss dead) or is quit from the pause panel goes to the
        // results.
        EventManager.Instance.AddListener(ConstValue.EventInGameEnd, new EventData(gameObject, (poster) =>
        {
            ShowGameOver();
        }));
        EventManager.Instance.AddListener(ConstValue.EventInGameForcedEnd, new EventData(gameObject, (poster) =>
        {
            ShowGameOver();
        }));
    }

    /// <summary>
    /// Called by the tank at the start of each run: full hit points, first wave, no boss text,
    /// no pause.
    /// </summary>
    public void InitUI(int maxHp)
    {
        this.maxHp = maxHp;
        CurrentHp = maxHp;
        CurrentWave = 0;
        PlayBossTextAnim(false);
        SetActivePausePanel(false);

        if (gameOverCor != null)
        {
            StopCoroutine(gameOverCor);
            gameOverCor = null;
        }
    }

    public void PlayBossTextAnim(bool isBossOn)
    {
        bossTextObj.SetActive(isBossOn);
    }

    public void SetActiveStartAnim(bool isActive)
    {
        startInGameAnimation.gameObject.SetActive(isActive);
    }

    public void TankDamagedEffect()
    {
        damagedEffectAnim.SetTrigger(ConstValue.TriggerTankDamaged);
    }

    public void OnClickPauseBtn()
    {
        if (isPausePanelOn)
        {
            return;
        }

        SetActivePausePanel(true);
        Time.timeScale = 0f;
    }

    /// <summary>
    /// Closes the pause panel and resumes the run.
    /// </summary>
    public void OnClickBackBtn()
    {
        SetActivePausePanel(false);
        Time.timeScale = 1f;
    }

    /// <summary>
    /// The pause panel's home button: resumes time and quits the run, which then ends like a
    /// game over.
    /// </summary>
    public void OnClickHomeBtn()
    {
        SetActivePausePanel(false);
        Time.timeScale = 1f;
        EventManager.Instance.EventPost(ConstValue.EventInGameForcedEnd, this);
    }

    private void SetActivePausePanel(bool isActive)
    {
        isPausePanelOn = isActive;
        pausePanel.SetActive(isActive);
    }

    /// <summary>
    /// Only one fade per run, even when a run's end is heard under more than one event.
    /// </summary>
    private void ShowGameOver()
    {
        if (gameOverCor != null)
        {
            return;
        }

        gameOverCor = StartCoroutine(IeShowGameOver());
    }

    private IEnumerator IeShowGameOver()
    {
        // The field (enemies, bullets) and the tank go back at the run's end, not with the results,
        // so nothing is counted during the delay; a frame after the end's handlers (the guns'
        // damage), as the tank's slots are put away with it.
        yield return null;
        EventManager.Instance.EventPost(UnityEventType.EVENT_GAMEOVER_TO_UI, this);

        yield return new WaitForSecondsRealtime(gameOverDelay);

        FadeInOutManager.Instance.FadeFromTo(ConstValue.FadeInGameCanvasIndex, ConstValue.FadeGameOverCanvasIndex, () =>
        {
            GameOverUIManager.Instance.PlayGameOverIntroAnim();
        });
    }
}
