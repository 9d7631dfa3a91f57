// Event ids for EventManager. The code names one moment under several holders; each member takes
// the id of the moment it stands for (ConstValue numbers the moments 1-29), so that every poster
// and listener of one moment meet.

public static class EventNumber
{
    /// <summary>
    /// GameStart shares its id with EVENT_TYPE.StartGame, GameEvent.IngameStart and INIT_INGAME,
    /// EventType.Event_Tank_StartGame and EventName.GAME_START, so a post through any one of them
    /// reaches listeners registered through the others.
    /// </summary>
    public const int GameStart = ConstValue.EventInGameStart;
    public const int CH_Coin = ConstValue.EventCoinChanged;
    /// <summary>
    /// OnMainBtnClick, ON_CLICK_OTHER, ClickedClosePopupBtn and GoToNextMap all carry
    /// EventClickOther, so a listener on one hears all four kinds of post and cannot tell them
    /// apart by id.
    /// </summary>
    public const int OnMainBtnClick = ConstValue.EventClickOther;
    public const int OnWannaSaveGameData = ConstValue.EventSaveData;
    /// <summary>
    /// Same id as GameEvent.LastBossDead.
    /// </summary>
    public const int IN_tutorial25 = ConstValue.EventLastBossKilled;
}

public static class EVENT_TYPE
{
    public const int StartGame = ConstValue.EventInGameStart;
    public const int EndGame = ConstValue.EventInGameEnd;
    public const int SuddenGameOver = ConstValue.EventInGameForcedEnd;
    public const int BossKilled = ConstValue.EventBossDestory;
    public const int Killed = ConstValue.EventEnemyDestory;
    public const int StartDrag = ConstValue.EventMainDragStart;
    public const int EndDrag = ConstValue.EventMainDragEnd;
    public const int ChangeTankToEquipState = ConstValue.EventDragableItemOn;
    public const int ChangeTankToNotEquipState = ConstValue.EventDragableItemOff;
    public const int ReadyDragNextChance = ConstValue.EventDragableItemDestoryedForSure;
    /// <summary>
    /// ON_UPDATE_GOODS, EventNumber.CH_Coin, EventType.moneyValueChanged and goldValueChanged all
    /// carry EventCoinChanged.
    /// </summary>
    public const int ON_UPDATE_GOODS = ConstValue.EventCoinChanged;
    public const int ON_CLICK_OTHER = ConstValue.EventClickOther;
    public const int ClickedClosePopupBtn = ConstValue.EventClickOther;
    public const int GoToNextMap = ConstValue.EventClickOther;
    public const int TANK_CHANGE_MODEL = ConstValue.EventChangedMountingTank;
    public const int UpdateItemObtainCount = ConstValue.EventWeaponBtnNeedToUpdate;
    public const int UpdateRank = ConstValue.EventQuestRewardUpdate;
    public const int OPEN_REST_LOTTERY_SLOT = ConstValue.EventLotteryRewardPicked;
    /// <summary>
    /// A bare literal that no other member here uses, so only code using this member or 32 itself
    /// meets on it.
    /// </summary>
    public const int ON_SHOWITEM_INSHOP = 32;
}

public static class GameEvent
{
    public const int IngameStart = ConstValue.EventInGameStart;
    public const int INIT_INGAME = ConstValue.EventInGameStart;
    public const int IngameEnd = ConstValue.EventInGameEnd;
    public const int IngameFail = ConstValue.EventInGameForcedEnd;
    /// <summary>
    /// GAME_END here is 30, as are EventType.Event_StageMonsterAllDead and EventKey.OffBattle;
    /// EventName.GAME_END is a different id, EventTankDestory, so the holder chosen decides who
    /// hears it.
    /// </summary>
    public const int GAME_END = UnityEventType.EVENT_GAMEOVER_TO_UI;
    public const int BOSS_KILLED = ConstValue.EventBossDestory;
    /// <summary>
    /// STAGE_PROGRESS_UP carries EventEnemyDestory, the id of EVENT_TYPE.Killed and
    /// EventName.ENEMY_DESTROY.
    /// </summary>
    public const int STAGE_PROGRESS_UP = ConstValue.EventEnemyDestory;
    /// <summary>
    /// ENEMY_KILLED carries EventEnemyPushed, like EventName.ENEMY_DESTROY_ALL, so it does not
    /// reach listeners on EVENT_TYPE.Killed.
    /// </summary>
    public const int ENEMY_KILLED = ConstValue.EventEnemyPushed;
    public const int CantResponseBegindDragEvent = ConstValue.EventMainDragStart;
    public const int CanResponseEndDragEvent = ConstValue.EventMainDragEnd;
    public const int TabCalled = ConstValue.EventTabClick;
    public const int TabFilter = ConstValue.EventNewWeaponBtnSelect;
    public const int LastBossDead = ConstValue.EventLastBossKilled;
    public const int TankLoaded = ConstValue.EventChangedMountingTank;
    public const int Score = ConstValue.EventQuestRewardUpdate;
    public const int BOMB = ConstValue.EventPushItemAll;
}

public static class EventType
{
    public const int Event_Tank_StartGame = ConstValue.EventInGameStart;
    public const int Event_Game_End = ConstValue.EventInGameEnd;
    public const int Event_Tank_Die = ConstValue.EventTankDestory;
    public const int Event_OnZombieDie = ConstValue.EventEnemyDestory;
    public const int Event_StageMonsterAllDead = UnityEventType.EVENT_GAMEOVER_TO_UI;
    public const int beginDraggingItem = ConstValue.EventMainDragStart;
    public const int endDraggingItem = ConstValue.EventMainDragEnd;
    /// <summary>
    /// Carries only EventItemUnequip; EEvent.EquipItem is the separate EventItemEquip, so a
    /// listener on one misses posts on the other.
    /// </summary>
    public const int playerEquipmentChanged = ConstValue.EventItemUnequip;
    public const int moneyValueChanged = ConstValue.EventCoinChanged;
    public const int goldValueChanged = ConstValue.EventCoinChanged;
    public const int newTabBtnClickedDone = ConstValue.EventTabClick;
    /// <summary>
    /// Same id as EVENT_TYPE.UpdateItemObtainCount.
    /// </summary>
    public const int weaponBtnManagerInitDone = ConstValue.EventWeaponBtnNeedToUpdate;
    /// <summary>
    /// A bare literal, 31, shared with no other member here.
    /// </summary>
    public const int weaponBtnClicked = 31;
}

public static class EventName
{
    public const int GAME_START = ConstValue.EventInGameStart;
    public const int GAME_END_EXIT = ConstValue.EventInGameForcedEnd;
    /// <summary>
    /// Carries EventInGameEnd like EEvent.EndStage, while GAME_END_EXIT carries
    /// EventInGameForcedEnd like EEvent.GameOver.
    /// </summary>
    public const int GAME_END_DAMAGED_BY_TRIGGER = ConstValue.EventInGameEnd;
    /// <summary>
    /// Same id as EventType.Event_Tank_Die.
    /// </summary>
    public const int GAME_END = ConstValue.EventTankDestory;
    public const int BOSS_DESTROY = ConstValue.EventBossDestory;
    public const int ENEMY_DESTROY = ConstValue.EventEnemyDestory;
    public const int ENEMY_DESTROY_ALL = ConstValue.EventEnemyPushed;
}

public static class EEvent
{
    public const int EndStage = ConstValue.EventInGameEnd;
    public const int GameOver = ConstValue.EventInGameForcedEnd;
    public const int EquipItem = ConstValue.EventItemEquip;
    /// <summary>
    /// A bare literal, 33, shared with no other member here.
    /// </summary>
    public const int UpdateDamageText = 33;
}

public static class EventKey
{
    /// <summary>
    /// Same id as EVENT_TYPE.StartDrag, GameEvent.CantResponseBegindDragEvent and
    /// EventType.beginDraggingItem.
    /// </summary>
    public const int OnDrag = ConstValue.EventMainDragStart;
    public const int OffBattle = UnityEventType.EVENT_GAMEOVER_TO_UI;
}

public static class UnityEventType
{
    /// <summary>
    /// Posted by NewInGameUIManager when a run ends, before the fade to the results panel.
    /// </summary>
    public const int EVENT_GAMEOVER_TO_UI = 30;
    /// <summary>
    /// Same id as EVENT_TYPE.UpdateRank and GameEvent.Score.
    /// </summary>
    public const int EVENT_RANK_REWARD_GET = ConstValue.EventQuestRewardUpdate;
}
