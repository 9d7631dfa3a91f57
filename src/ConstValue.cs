/*
 * Shared constants for the whole game. It holds composite format strings, localized messages,
 * integer event codes used with EventManager, fade-canvas indices, localization tags and keys,
 * level caps and pricing factors. Each message property calls Language.Instance.Get(section, key)
 * on every read instead of caching, so Language.Instance must exist before any message is read.
 * The event codes only need to be distinct ints, and EventCode repeats some of them under shorter
 * names.
 */
using UnityEngine;
using AlsaVo;

public class ConstValue {
    /// <summary>
    /// Composite format: string.Format(speedFormat, 2) gives "x2".
    /// </summary>
    public static string speedFormat = "x{0}";
    public static string upgradeInfoFormat = "{0} + {1}"; // 상점에서 업그레이드 시 말풍선
    public static string obtainInfoFormat = "{0} / {1}"; // 상점에서 얻을 코인
    /// <summary>
    /// For example, string.Format(waveFormat, 3, 10) gives "WAVE : 3 / 10".
    /// </summary>
    public static string waveFormat = "WAVE : {0} / {1}";
    /// <summary>
    /// The lookup uses the key string, not the property name, so renaming the property changes
    /// nothing, while renaming the key in the language data breaks it.
    /// </summary>
    public static string notEnoughCoinMsg {
        get {
            return Language.Instance.Get("ConstValue", "notEnoughtCoin");
        }
    }
    public static string notEnoughDiaMsg {
        get {
            return Language.Instance.Get("ConstValue", "notEnoughtDia");
        }
    }
    /// <summary>
    /// Reads the "notEnoughAds" key even though the property is named noMoreAdsMsg.
    /// </summary>
    public static string noMoreAdsMsg {
        get {
            return Language.Instance.Get("ConstValue", "notEnoughAds");
        }
    }
    public static string alreadyMaxLevelMsg {
        get {
            return Language.Instance.Get("ConstValue", "alreadyMaxLevel");
        }
    }
    public static string maxObtainCountMsg {
        get {
            return Language.Instance.Get("ConstValue", "alreadyMaxObtainCount");
        }
    }
    /// <summary>
    /// Reads the "spawnBoostWithAds" key.
    /// </summary>
    public static string speedBoostWithAdsMsg {
        get {
            return Language.Instance.Get("ConstValue", "spawnBoostWithAds");
        }
    }
    public static string watchAdsMsg {
        get {
            return Language.Instance.Get("ConstValue", "watchAds");
        }
    }
    public static string ingnoreAdsMsg {
        get {
            return Language.Instance.Get("ConstValue", "ignoreAdsAndStart");
        }
    }
    public static string alertAtLeastOneWeaponMsg {
        get {
            return Language.Instance.Get("ConstValue", "plsEquipWeaponMsg");
        }
    }
    public static string slowMsg {
        get {
            return Language.Instance.Get("ConstValue", "slowState");
        }
    }
    /// <summary>
    /// Uses the static PopupTag and buyKey fields declared further down. They are read at call
    /// time, so reassigning them changes what these three properties return.
    /// </summary>
    public static string buyStr {
        get {
            return Language.Instance.Get(PopupTag, buyKey);
        }
    }
    public static string upgradeStr {
        get {
            return Language.Instance.Get(PopupTag, upgradeKey);
        }
    }
    public static string rewardStr {
        get {
            return Language.Instance.Get(PopupTag, rewardKey);
        }
    }
    public static string waitForUpdateMsg {
        get {
            return Language.Instance.Get("ConstValue", "waitForUpdate");
        }
    }
    public static string clearPrevPlanetMsg {
        get {
            return Language.Instance.Get("ConstValue", "clearPrevPlanetMsg");
        }
    }
    public static string adsRewardMsg {
        get {
            return Language.Instance.Get("ConstValue", "adsRewardArrivedMsg");
        }
    }
    /// <summary>
    /// Like the other messages, these lottery and close prompts come from the "ConstValue" section.
    /// </summary>
    public static string exitAfterUseLotteryAllMsg
    {
        get
        {            
            return Language.Instance.Get("ConstValue", "exitAfterUseLottery");
        }
    }
    public static string tryOtherLotteryMsg
    {
        get
        {
            return Language.Instance.Get("ConstValue", "tryOtherLottery");
        }
    }
    public static string lotteryRebuyMsg
    {
        get
        {
            return Language.Instance.Get("ConstValue", "lotteryRebuy");
        }
    }
    public static string rebuyMsg
    {
        get
        {
            return Language.Instance.Get("ConstValue", "rebuy");
        }
    }
    public static string clostMsg
    {
        get
        {
            return Language.Instance.Get("ConstValue", "close");
        }
    }
    /// <summary>
    /// Reads the "waitForEndOfRollingRoullet" key exactly as spelled.
    /// </summary>
    public static string waitForEndOfRollingRouletteMsg {
        get {
            return Language.Instance.Get("ConstValue", "waitForEndOfRollingRoullet");
        }
    }
    public static string exitTryMsg {
        get {
            return Language.Instance.Get("ConstValue", "exitTryMsg");
        }
    }
    public static string cancelExit {
        get {
            return Language.Instance.Get("ConstValue", "cancelExit");
        }
    }
    public static string stillWantToExit {
        get {
            return Language.Instance.Get("ConstValue", "stillWantToExit");
        }
    }

    /// <summary>
    /// Reads from the "itemType" section, the same string held in ItemTypeTag.
    /// </summary>
    public static string coinTitleStr {
        get {
            return Language.Instance.Get("itemType", "coin");
        }
    }

    public static string diaTitleStr {
        get {
            return Language.Instance.Get("itemType", "dia");
        }
    }

    /// <summary>
    /// Returns a format string from the language data, not finished text.
    /// </summary>
    public static string adsToDiaDetailStrFormat {
        get {
            return Language.Instance.Get("ConstValue", "watchAdsGetDia0");
        }
    }

    public static string adsToDiaPriceFormat {
        get {
            return Language.Instance.Get("ConstValue", "adsCount");
        }
    }

    /// <summary>
    /// The level, max-level and delay entries are format strings, filled in by the caller.
    /// </summary>
    public static string levelFormat {
        get {
            return Language.Instance.Get("ConstValue", "levelForm");
        }
    }

    public static string maxlevelFormat {
        get {
            return Language.Instance.Get("ConstValue", "maxLevelForm");
        }
    }

    public static string delayFormat {
        get {
            return Language.Instance.Get("ConstValue", "delayForm");
        }
    }

    public static string soldOutString {
        get {
            return Language.Instance.Get("ConstValue", "soldOut");
        }
    }

    public static string maxLevelString {
        get {
            return Language.Instance.Get("ConstValue", "maxLevel");
        }
    }

    public static string previewString {
        get {
            return Language.Instance.Get("ConstValue", "preview");
        }
    }

    /// <summary>
    /// Two kill-count forms: one for normal kills only, one for normal plus boss kills.
    /// </summary>
    public static string normalZombieKillCountFormat {
        get {
            return Language.Instance.Get("ConstValue", "zombieKillForm0");
        }
    }

    public static string normalAndBossZombieKillCountFormat {
        get {
            return Language.Instance.Get("ConstValue", "zombieKillForm01");
        }
    }

    public static string rewardGetFormat {
        get {
            return Language.Instance.Get("ConstValue", "rewardGetForm");
        }
    }

    public static string bossAlmostMadStateMsg {
        get {
            return Language.Instance.Get("ConstValue", "bossAlomstMadState");
        }
    }

    public static string bossMadStateMsg {
        get {
            return Language.Instance.Get("ConstValue", "bossTotallyMadState");
        }
    }

    /// <summary>
    /// Remaining-time forms in three units; the caller picks the unit.
    /// </summary>
    public static string leftHourFormat {
        get {
            return Language.Instance.Get("ConstValue", "leftHourForm");
        }
    }

    public static string leftMinFormat {
        get {
            return Language.Instance.Get("ConstValue", "leftMinForm");
        }
    }

    public static string leftSecondsFormat {
        get {
            return Language.Instance.Get("ConstValue", "leftSecondsForm");
        }
    }

    public static string rouletteGuideMsg {
        get {
            return Language.Instance.Get("ConstValue", "rouletteGuideMsg");
        }
    }

    /// <summary>
    /// Reads the "dataLoading" key.
    /// </summary>
    public static string loadingTextFormat {
        get {
            return Language.Instance.Get("ConstValue", "dataLoading");
        }
    }

    /// <summary>
    /// The three review-prompt strings share the "ConstValue" section.
    /// </summary>
    public static string plzReview {
        get {
            return Language.Instance.Get("ConstValue", "plzReview");
        }
    }

    public static string okReview {
        get {
            return Language.Instance.Get("ConstValue", "okReview");
        }
    }

    public static string noReview {
        get {
            return Language.Instance.Get("ConstValue", "noReview");
        }
    }

    /// <summary>
    /// Event ids run from 1 to 29 without gaps. A listener registered under one id receives only
    /// posts made with that same id, so a new event needs an unused number.
    /// </summary>
    public const int EventInGameStart = 1;
    public const int EventInGameEnd = 2;
    public const int EventInGameForcedEnd = 3;
    public const int EventBossDestory = 4;
    public const int EventEnemyDestory = 5;
    public const int EventTankDestory = 6;
    public const int EventItemEquip = 7;
    public const int EventItemUnequip = 8;

    public const int EventMainDragStart = 9;
    public const int EventMainDragEnd = 10;
    public const int EventDragableItemOn = 11;
    public const int EventDragableItemOff = 12;
    public const int EventDragableItemDestoryedForSure = 13;

    public const int EventCoinChanged = 14;
    public const int EventSkidMark = 15;
    public const int EventPushBullet = 16;
    public const int EventPushItemAll = 17;
    public const int EventEnemyPushed = 18;
    public const int EventTabClick = 19;
    public const int EventTutorialClear = 20;
    public const int EventNewWeaponBtnSelect = 21;
    public const int EventClickOther = 22;
    public const int EventSaveData = 23;
    public const int EventBossPushed = 24;
    public const int EventLastBossKilled = 25; // 보스가 마지막으로 죽을 때
    public const int EventChangedMountingTank = 26;
    public const int EventWeaponBtnNeedToUpdate = 27;
    public const int EventQuestRewardUpdate = 28; // 퀘스트 리워드 변경시
    public const int EventLotteryRewardPicked = 29;

    /// <summary>
    /// Aliases of the ids above, so EventCode.FailGame is the same value as EventInGameForcedEnd
    /// (3). Listening with either name catches the same posts.
    /// </summary>
    public static class EventCode {
        public const int StartGame = EventInGameStart;
        public const int ClearGame = EventInGameEnd;
        public const int FailGame = EventInGameForcedEnd;
        public const int TankDied = EventTankDestory;
        public const int EquipItem = EventItemEquip;
        public const int UnEquipItem = EventItemUnequip;
        public const int DragOnTankSlot = EventDragableItemOn;
        public const int DragOffTankSlot = EventDragableItemOff;
        public const int DragEnd = EventMainDragEnd;
        public const int GetGold = EventCoinChanged;
        public const int EquipTank = EventChangedMountingTank;
    }


    /// <summary>
    /// Animator trigger name; it must match the trigger defined in the animator controller.
    /// </summary>
    public const string TriggerTankDamaged = "Damaged";
    /// <summary>
    /// Fade canvas indices 0–4, presumably positions in a canvas list held by the fade code.
    /// </summary>
    public const int FadeFirstCanvasIndex = 0;
    public const int FadeSelectGameMenuCanvasIndex = 1;
    public const int FadeMainCanvasIndex = 2;
    public const int FadeInGameCanvasIndex = 3;
    public const int FadeGameOverCanvasIndex = 4;
    /// <summary>
    /// These tags and keys are static but not const, so they can be reassigned at runtime.
    /// </summary>
    public static string MainUiTag = "mainUi";
    public static string RouletteTag = "roulette";
    public static string PopupTag = "popup";
    public static string InfoGuideTag = "infoGuide";
    public static string ItemTypeTag = "itemType";
    public static string buyKey = "buy";
    public static string upgradeKey = "upgrade";
    public static string rewardKey = "reward";
    /// <summary>
    /// Standard .NET numeric format: 1234567 becomes "1,234,567" under an English culture. The
    /// separator depends on the current culture.
    /// </summary>
    public const string Number0Form = "N0";
    /// <summary>
    /// Level caps: 20 for items, 50 for tanks.
    /// </summary>
    public const int ItemMaxLevel = 20;
    public const int TankMaxLevel = 50;
    public const int LotteryPrice = 80;
    public const string MaxLevelText = "Max Level";

    // 빌드 설정 > 플레이어 설정 > PublishingSettings에 적혀있는 값과 값이 일치해야 테스트하기 편함
    public const string USER_GPGS_LOGIN_AGREE = "USER_GPGS_LOGIN_AGREE";
    /// <summary>
    /// Same naming style as the key above, value equal to its name.
    /// </summary>
    public const string USER_REVIEWED = "USER_REVIEWED";


    /// <summary>
    /// Tuning factors stored as floats. Their use in formulas happens elsewhere.
    /// </summary>
    public const float tankUpgradeHpAmount = 1.05f;
    public const float lotteryUniqueLuckTime = 5f;
    public const int goal_destroy_number = 100;
    public const float WeaponUpgradePowerRate = 1.1f;
    public const float ItemUpgradePriceUpRate = 1.25f;
    public const float ItemBuyPriceUpRate = 0.5f; // 무기 새로 살 때의 계산식

    /// <summary>
    /// Eight nines, which fits comfortably within int.
    /// </summary>
    public const int maxGoodValue = 99999999;
}
