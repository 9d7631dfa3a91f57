// The game's scenes as the player builds them: which objects each scene holds, and the table entries
// (SceneTable) for the references and inspector values the scene file would hold.
using System;
using System.Collections.Generic;
using System.Linq;
using AlsaVo;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace GamePlayer
{
    public static class Scenes
    {
        public const string Title = "Title";
        public const string Main = "Main";
        public const string Loading = "Loading";
        public const string Demo = "AlsaVoDemo";

        /// <summary>The scene the title's play button loads (LoadScene.LoadSceneByName's argument in the inspector).</summary>
        public static string TitlePlayTarget = Main;

        /// <summary>The main scene's objects that are not UI: one root GameObject each, named after the class.</summary>
        public static readonly Type[] MainRoots =
        {
            typeof(PlayerDataSaveManager), typeof(TankManager), typeof(DataManager), typeof(DataEditor), typeof(DataItemManager),
            typeof(EquipableItemManager), typeof(ObjectPoolManager), typeof(ResourceManager), typeof(FadeInOutManager),
            typeof(AlertManager), typeof(AudioManager), typeof(BackBtnManager), typeof(MonsterSpawnManager),
            typeof(CoinCalculator), typeof(CameraController), typeof(AchievementManager), typeof(ObserverManager),
            typeof(UrgentNotice), typeof(AssetBundleManager), typeof(GoodsTradeManager), typeof(IngameTank),
            typeof(EnemyPatternSpawner), typeof(SimultaionTank), typeof(DeviceManager), typeof(TutorialManager),
        };

        /// <summary>The UI managers, each inside the canvas FadeInOutManager fades for its screen (index into FadeCanvases).</summary>
        public static readonly (Type type, int canvas)[] MainUI =
        {
            (typeof(OtherButtonManager), 2), (typeof(CoinViewManager), 2), (typeof(ShopManager), 2), (typeof(PopUpManager), 2),
            (typeof(WeaponBtnManager), 2), (typeof(LotteryManager), 2), (typeof(SlotMachineManager), 2), (typeof(RankGroupManager), 2),
            (typeof(PlanetManager), 2), (typeof(SettingManager), 2), (typeof(TabManager), 2), (typeof(MuteControl), 2),
            (typeof(SoundControl), 2), (typeof(InfoListGroup), 2), (typeof(ScoreCalculator), 2), (typeof(CashList), 2), (typeof(NoAdsBtn), 2), (typeof(FingerGuide), 2),
            (typeof(NewInGameUIManager), 3), (typeof(JoystickController), 3), (typeof(DamageUiManager), 3),
            (typeof(GameOverUIManager), 4), (typeof(GunDamageCalculator), 4), (typeof(CoinDoubleBtn), 4), (typeof(PlayerNeedToWatchAds), 4),
        };

        /// <summary>Small parts of the main scene: the pointer-delta reader, the sprite frame picker, …: (class, canvas index, or -1 for a root).</summary>
        public static readonly (Type type, int canvas)[] MainParts =
        {
            (typeof(AlsavoController), -1), (typeof(FbManager), -1), (typeof(SpriteImporter), -1), (typeof(PlayAs), -1),
            (typeof(SelectBtn), 2), (typeof(DeviceCheckForImage), 2), (typeof(Target_IphoneX), 2), (typeof(RectPos2WorldPos), 2),
            (typeof(CashItemBuyBtn), 2), (typeof(TankSightCleaner), 3), (typeof(CashBundleOffer), -1),
        };

        /// <summary>Canvas fields of panels that are closed when the scene starts ("Type.field").</summary>
        public static readonly string[] ClosedCanvases =
        {
            "ShopManager.cs", "LotteryManager.canvas", "SlotMachineManager.rouletteCanvas", "RankGroupManager.rootCanvas",
            "SettingManager.rootCanvas", "PlanetManager.rootCanvas", "PopUpManager.popupCs", "FingerGuide.fingerCanvas",
        };

        /// <summary>The five canvases FadeInOutManager fades, by canvasIndex (ConstValue.Fade*CanvasIndex).</summary>
        public static readonly string[] FadeCanvases = { "FirstCanvas", "SelectGameMenuCanvas", "MainCanvas", "InGameCanvas", "GameOverCanvas" };

        /// <summary>Buttons the scene wires to a handler (a persistent onClick listener): field path from a scene component → "Type.Method" [argument].</summary>
        public static readonly List<(string button, string handler, string arg)> Wiring = new List<(string, string, string)>
        {
            ("MenuManager.playButton", "LoadScene.LoadSceneByName", null), // argument: TitlePlayTarget
            ("MenuManager.moreButton", "LoadScene.LoadSceneByName", Demo), // the SDK's account screen
            ("OtherButtonManager.shopBtn.btn", "OtherButtonManager.OnClickShopBtn", null),
            ("OtherButtonManager.battleBtn.btn", "OtherButtonManager.OnClickBattleBtn", null),
            ("OtherButtonManager.rulletBtn.btn", "OtherButtonManager.OnClickRulletBtn", null),
            ("OtherButtonManager.lotteryBtn.btn", "OtherButtonManager.OnClickLotteryBtn", null),
            ("OtherButtonManager.trashBtn.btn", "OtherButtonManager.OnClickTrashBtn", null),
            ("OtherButtonManager.settingBtn.btn", "OtherButtonManager.OnClickSetting", null),
            ("OtherButtonManager.leaderBoardBtn.btn", "OtherButtonManager.OnClickLeaderBoardBtn", null),
            ("OtherButtonManager.achievementsBtn.btn", "OtherButtonManager.OnClickAchievementBtn", null),
            ("OtherButtonManager.helpBtn.btn", "OtherButtonManager.OnClickHelpBtn", null),
            ("OtherButtonManager.planetBtn.btn", "OtherButtonManager.OnClickPlanetBtn", null),
            ("LotteryManager.goLotteryBtn", "LotteryManager.OnClickBuyLottery", null),
            ("LotteryManager.backBtn", "LotteryManager.OnClickBackBtn", null),
            ("OtherButtonManager.rankBtn.btn", "RankGroupManager.SetActiveRankPanel", "true"), // no handler in OtherButtonManager: the button opens the panel itself
        };

        static Scenes()
        {
            Table();
        }

        /// <summary>Registers the scenes and the prefab maker with the engine stand-in.</summary>
        public static void Register()
        {
            Engine.Scenes[Title] = BuildTitle;
            Engine.Scenes[Main] = BuildMain;
            Engine.Scenes[Loading] = BuildLoading;
            Engine.Scenes[Demo] = BuildDemo;
            Engine.MakeAsset = MakeAsset;
        }

        // ---- scenes ----

        static SceneBuilder Begin(string name)
        {
            Engine.DeferAwake = true;
            var b = new SceneBuilder(name);
            b.MainCamera();
            return b;
        }

        static void End(SceneBuilder b, Action afterFill = null)
        {
            try
            {
                b.Fill();
                afterFill?.Invoke();
                Wire(b);
                b.Finish();
            }
            finally
            {
                Engine.DeferAwake = false;
            }
        }

        public static void BuildTitle()
        {
            SceneBuilder b = Begin(Title);
            b.Root<Init>("Init");
            b.Root<LoadScene>("LoadScene");
            var menu = b.Root<MenuManager>("MenuManager");
            // The update notes the title lists (Resources/UpdateNotes/updateDatas).
            var notes = Resources.Load<TextAsset>("UpdateNotes/updateDatas");
            if (notes != null) JsonUtility.FromJsonOverwrite(notes.text, menu);
            // The planet swiper behind the title, with its three pages (TitlePlanet.names).
            var swiper = b.Root<SwiperWrapper>("PlanetSwiper");
            for (int i = 0; i < 3; i++) b.Child<SwiperList>(swiper, "Page" + i);
            b.Root<TitlePlanet>("TitlePlanet");
            b.Root<WaveInfoPlanet>("WaveInfoPlanet");
            End(b);
        }

        public static void BuildMain()
        {
            SceneBuilder b = Begin(Main);
            b.Root<EventManager>("EventManager");
            var canvases = new List<CanvasFadeInOut>();
            for (int i = 0; i < FadeCanvases.Length; i++)
            {
                var canvas = (CanvasFadeInOut)b.Root(FadeCanvases[i], typeof(CanvasFadeInOut), typeof(AllCanvasManager));
                canvas.canvasIndex = i;
                canvases.Add(canvas);
            }
            b.Fill();
            foreach (Type t in MainRoots) b.Root(t.Name, t);
            foreach (var (type, index) in MainUI.Concat(MainParts))
            {
                if (index < 0) { b.Root(type.Name, type); continue; }
                var all = canvases[index].GetComponent<AllCanvasManager>();
                var canvas = ((Canvas[])SceneTable.Get(all, "controllingCanvas"))[0];
                b.Add(type.Name, canvas.transform, type);
            }
            End(b, () =>
            {
                // Only the main canvas shows at the start; the others are faded out.
                foreach (CanvasFadeInOut canvas in canvases)
                {
                    if (canvas.canvasIndex == ConstValue.FadeMainCanvasIndex) continue;
                    var all = canvas.GetComponent<AllCanvasManager>();
                    all.SetEnableCanvasGroup(false);
                    all.SetCanvasGroupsAlpa(0f);
                    all.SetBlockRayCast(false);
                }
                // The tank's body (what enemies chase and hit) rides on the tank that the joystick moves.
                b.Find<IngameTank>().transform.SetParent(b.Find<TankManager>().transform, false);
                SceneTable.Set(SceneTable.Get(b.Find<NewInGameUIManager>(), "tankHpView"), "hpName", "TANK");
                // The last boss's entrance animation waits, switched off, under its parent (ResourceManager turns it on).
                GameObject lastBoss = b.Find<MonsterSpawnManager>().lastBossAnimationParentObj;
                lastBoss.SetActive(false);
                PointTutorialSteps(b);
                // The auto-fill button (no field holds it): fills the empty slots, then refreshes the weapon buttons' counts.
                var mainCanvas = ((Canvas[])SceneTable.Get(canvases[ConstValue.FadeMainCanvasIndex].GetComponent<AllCanvasManager>(), "controllingCanvas"))[0];
                var autoSet = (Button)b.Add("autoSetBtn", mainCanvas.transform, typeof(Button));
                autoSet.onClick.AddListener(() => OtherButtonManager.Instance.OnClickAutoSetBtn());
                autoSet.onClick.AddListener(() => WeaponBtnManager.Instance.UpdateAllWeabtns());
                var lastBossAnim = b.Add("LastBossAnimation", lastBoss.transform, typeof(LastBossAnimation)).gameObject.AddComponent<Animator>();
                // Its clip plays while the game is paused (timeScale 0) and ends with the event that hides it and resumes.
                lastBossAnim.UnscaledTime = true;
                lastBossAnim.AddClipEvent("", LastBossClipSeconds, "SetActiveParentFalse");
                // Alert panels and the lobby's panels start closed.
                foreach (BaseAlert alert in b.FindAll<BaseAlert>()) alert.SetActiveCanvas(false);
                foreach (string key in ClosedCanvases)
                {
                    string[] k = key.Split('.');
                    foreach (Component c in b.FindAll<Component>().Where(x => x.GetType().Name == k[0]).ToList())
                        if (SceneTable.Get(c, k[1]) is Canvas cs && cs) cs.enabled = false;
                }
            });
        }

        public static void BuildLoading()
        {
            SceneBuilder b = Begin(Loading);
            if (LoadingSceneManager.nextScene == null) LoadingSceneManager.nextScene = Main;
            b.Root<LoadingSceneManager>("LoadingSceneManager");
            End(b);
        }

        public static void BuildDemo()
        {
            SceneBuilder b = Begin(Demo);
            // The SDK's Init comes from the title (kept across loads): the account screen needs a signed-in user.
            var demo = b.Root<AlsaVoDemo>("AlsaVoDemo");
            // The screen's buttons, each wired to its handler: click ChangeNickname, ChangeLanguage, SyncGooglePlayGame, Block.
            foreach (string handler in new[] { "ChangeNickname", "ChangeLanguage", "SyncGooglePlayGame", "Block" })
            {
                var button = (Button)b.Add(handler, demo.transform, typeof(Button));
                button.onClick.AddListener(() => Commands.Invoke(demo, handler, new string[0]));
            }
            Type appLinks = typeof(AlsaVoDemo).Assembly.GetType("Facebook.Unity.Example.AppLinks");
            if (appLinks != null) b.Root("AppLinks", appLinks);
            // The SDK's mailbox beside the screen that shows the mail count; its button opens it (Mail.Open).
            var mail = b.Root<Mail>("Mail");
            b.Root<Button>("mailButton").onClick.AddListener(mail.Open);
            End(b, () => mail.GetComponent<Canvas>().enabled = false);
        }

        // ---- prefabs asked for by Resources.Load ----

        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>Engine.MakeAsset: a prefab template for a Resources path that no file gives (enemies, bosses, bullets).</summary>
        public static Object MakeAsset(string path, Type type)
        {
            string key = path + "|" + type.FullName;
            if (assets.TryGetValue(key, out Object found) && found) return found;
            bool defer = Engine.DeferAwake;
            Engine.DeferAwake = true;
            try
            {
                var b = new SceneBuilder("asset:" + path);
                Type made = AssetType(path, type);
                Component c = b.Prefab(made, path.Split('/', '\\').Last());
                AssetSetup(path, c);
                b.Fill();
                Object result = type == typeof(GameObject) ? (Object)c.gameObject : c.GetComponent(type);
                assets[key] = result;
                return result;
            }
            finally
            {
                Engine.DeferAwake = defer;
            }
        }

        static Type AssetType(string path, Type asked)
        {
            if (asked == typeof(GameObject)) return typeof(Transform);
            if (path.StartsWith("prefabs/bullet/") && asked.IsAssignableFrom(typeof(IngameBullet))) return BulletTypes[BulletIndex(path)];
            if (path.StartsWith("prefabs/boss/") && asked.IsAssignableFrom(typeof(LastBoss)) && path.EndsWith("/3")) return typeof(LastBoss);
            if (path.StartsWith("prefabs/boss/") && asked.IsAssignableFrom(typeof(IngameBoss))) return typeof(IngameBoss);
            if (path.StartsWith("prefabs/enemy/") && asked.IsAssignableFrom(typeof(IngameWalkEnemy))) return typeof(IngameWalkEnemy);
            return SceneTable.ConcreteOf(asked);
        }

        static int BulletIndex(string path)
        {
            int.TryParse(path.Split('/').Last(), out int n);
            return Math.Max(0, Math.Min(BulletTypes.Length - 1, n));
        }

        static void AssetSetup(string path, Component c)
        {
            if (c is BaseBullet bullet && path.StartsWith("prefabs/bullet/"))
                SetBulletIndex(bullet, BulletIndex(path));
        }

        /// <summary>Bullet prefab classes by bullet index (0 main gun, 1 big main gun, 2 sub gun, 3 drone).</summary>
        public static readonly Type[] BulletTypes = { typeof(GuidedBullet), typeof(BigBullet), typeof(SpreadBullet), typeof(GuidedBullet) };

        // ---- button wiring ----

        static void Wire(SceneBuilder b)
        {
            foreach (var (button, handler, arg) in Wiring)
            {
                string[] bp = button.Split(new[] { '.' }, 2);
                Component owner = FindComponent(b, bp[0]);
                if (owner == null) continue;
                var btn = SceneTable.Path(owner, bp[1]) as Button;
                string[] hp = handler.Split('.');
                Component target = FindComponent(b, hp[0]);
                if (btn == null || target == null) continue;
                string a = arg ?? (handler == "LoadScene.LoadSceneByName" ? TitlePlayTarget : null);
                btn.onClick.AddListener(() => Commands.Invoke(target, hp[1], a == null ? new string[0] : new[] { a }));
            }
        }

        static Component FindComponent(SceneBuilder b, string typeName)
        {
            return b.FindAll<Component>().FirstOrDefault(c => c && c.GetType().Name == typeName);
        }

        // ---- the table ----

        static void Table()
        {
            var T = SceneTable.Refs;

            // Classes a new object of an abstract or base type gets.
            SceneTable.Concrete[typeof(Graphic)] = typeof(Image);
            SceneTable.Concrete[typeof(MaskableGraphic)] = typeof(Image);
            SceneTable.Concrete[typeof(Selectable)] = typeof(Button);
            SceneTable.Concrete[typeof(Collider2D)] = typeof(BoxCollider2D);
            SceneTable.Concrete[typeof(Renderer)] = typeof(SpriteRenderer);
            SceneTable.Concrete[typeof(Item)] = typeof(EquipableItem);

            // Components read with GetComponent on their own object.
            SceneTable.Companions[typeof(TitlePlanet)] = new[] { typeof(Text) };
            SceneTable.Companions[typeof(WaveInfoPlanet)] = new[] { typeof(Text) };
            SceneTable.Companions[typeof(Mail)] = new[] { typeof(Canvas) };
            SceneTable.Companions[typeof(UrgentNotice)] = new[] { typeof(Canvas) };
            SceneTable.Companions[typeof(JoystickController)] = new[] { typeof(RectTransform), typeof(CanvasGroup) };
            SceneTable.Companions[typeof(ScrollHasDragItem)] = new[] { typeof(ScrollRect) };
            SceneTable.Companions[typeof(SimultaionTank)] = new[] { typeof(SpriteRenderer) };
            SceneTable.Companions[typeof(AnimationHelper)] = new[] { typeof(SpriteRenderer) };
            SceneTable.Companions[typeof(CameraController)] = new[] { typeof(Animator) };
            SceneTable.Companions[typeof(DevilBullet)] = new[] { typeof(Animator) };
            SceneTable.Companions[typeof(TireAnimationController)] = new[] { typeof(SpriteMask), typeof(Animator) };
            SceneTable.Companions[typeof(BaseUnit)] = new[] { typeof(BoxCollider2D) };
            SceneTable.Companions[typeof(BaseBullet)] = new[] { typeof(IngameBullet) };
            // A slot's drop trigger sits on the slot itself (guideCol), so the trigger messages reach TankSlot.
            SceneTable.Companions[typeof(TankSlot)] = new[] { typeof(SpriteRenderer), typeof(BoxCollider2D) };
            SceneTable.Companions[typeof(DronSlot)] = new[] { typeof(BaseDron) };
            SceneTable.Companions[typeof(DeviceCheckForImage)] = new[] { typeof(Image) };
            SceneTable.Companions[typeof(WeaponBtn)] = new[] { typeof(RectTransform) };
            SceneTable.Companions[typeof(RectPos2WorldPos)] = new[] { typeof(RectTransform) };
            SceneTable.Companions[typeof(Target_IphoneX)] = new[] { typeof(RectTransform) };
            SceneTable.Companions[typeof(DraggingItem)] = new[] { typeof(BoxCollider2D) };
            SceneTable.Companions[typeof(DraggableItemBtn)] = new[] { typeof(DraggableRectBtn) };
            SceneTable.Companions[typeof(SkidMark)] = new[] { typeof(SpriteRenderer) };
            SceneTable.Companions[typeof(SpriteImporter)] = new[] { typeof(SpriteRenderer) };
            SceneTable.Companions[typeof(IngameTank)] = new[] { typeof(Rigidbody2D) };
            // Animators whose clips end with an animation event to the script beside them.
            SceneTable.Companions[typeof(StartInGameAnimation)] = new[] { typeof(Animator) };
            SceneTable.Companions[typeof(GameOverUIManager)] = new[] { typeof(Animator) };
            SceneTable.Setups[typeof(StartInGameAnimation)] = (b, c) => c.GetComponent<Animator>().AddClipEvent("", 2.5f, "SetActiveFalse");
            SceneTable.Setups[typeof(GameOverUIManager)] = (b, c) => c.GetComponent<Animator>().AddClipEvent("GameOverIntro", 1.5f, "UpdateNewBestScore");
            // The tank's death clip ends by putting the tank away at its start point (TankManager.DeadTank).
            SceneTable.Companions[typeof(TankManager)] = new[] { typeof(Animator) };
            SceneTable.Setups[typeof(TankManager)] = (b, c) => c.GetComponent<Animator>().AddClipEvent("Dead", 1f, "DeadTank");

            // Children some classes find by position.
            SceneTable.Setups[typeof(TankSlot)] = (b, c) =>
            {
                b.Add("guide", c.transform, typeof(SpriteRenderer));
                c.GetComponent<Collider2D>().isTrigger = true;
            };
            // The alert panels: one per AlertManager.EAlertType, in enum order.
            T["AlertManager.alertPanels"] = (b, owner) =>
            {
                var panels = new List<BaseAlert>();
                foreach (AlertManager.EAlertType type in Enum.GetValues(typeof(AlertManager.EAlertType)))
                {
                    Type cls = AlertClasses.TryGetValue(type, out Type t) ? t : typeof(BaseAlert);
                    var alert = (BaseAlert)b.Add(type + "Alert", owner.transform, cls);
                    alert.alertType = type;
                    // The message alert's close button (the handler AlertManager gives it).
                    if (type == AlertManager.EAlertType.Msg)
                        ((Button)b.Add("msgCloseBtn", alert.transform, typeof(Button))).onClick.AddListener(((AlertManager)owner).MakeSureOtehrAlertOff);
                    panels.Add(alert);
                }
                return panels;
            };

            // Tank slot groups: index = tank index.
            T["TankManager.slotGroups"] = (b, owner) =>
            {
                var groups = new List<TankSlotGroup>();
                for (int g = 0; g < SlotLayouts.Length; g++)
                {
                    var group = b.Child<TankSlotGroup>(owner, "SlotGroup" + g);
                    for (int i = 0; i < SlotLayouts[g].Length; i++)
                    {
                        ItemType type = SlotLayouts[g][i];
                        Type cls = type == ItemType.Drone ? typeof(DronSlot) : typeof(TankSlot);
                        var slot = (TankSlot)b.Add("Slot" + g + "_" + i + "_" + type, group.transform, cls);
                        slot.index = i;
                        slot.transform.localPosition = SlotPlaces[g][i];
                        BoxSize(slot, 0.3f);
                        SceneTable.Set(slot, "slotType", type);
                    }
                    // Every group starts switched off: the save's load turns on the group of the tank in use.
                    group.gameObject.SetActive(false);
                    groups.Add(group);
                }
                // The tank body's slot: a tank dropped here switches the tank.
                SceneTable.Set(b.Add("TankBodySlot", owner.transform, typeof(TankBodySlot)), "slotType", ItemType.Tank);
                return groups;
            };
            // The tank's body collider (sized from the tank's data on load and switch, switched on with the tank) is the
            // one enemies run into: the IngameTank's own.
            T["TankManager.tankBodyCol"] = (b, o) => b.Find<IngameTank>().GetComponent<Collider2D>();
            // The tank's start point (where a run's end puts it back): an object of the scene beside the tank, not on it.
            T["TankManager.initPosTrs"] = (b, o) => { var start = b.Object("initPosTrs", null).transform; start.position = o.transform.position; return start; };
            // A slot's guide sprite (the drop highlight) is its first child; its trigger is on the slot.
            T["TankSlot.guideSr"] = (b, o) => o.transform.GetChild(0).GetComponent<SpriteRenderer>();
            T["TankSlot.guideCol"] = (b, o) => o.GetComponent<Collider2D>();
            T["TankSlotGroup.hiddenSlots"] = (b, owner) => new List<HiddenSlot>();
            // A rank row's claim button: the button's image, wired to the row's OnClickGetReward.
            T["RankList.rewardGetBtnImg"] = (b, o) =>
            {
                var img = (Image)b.Add("rewardGetBtn", o.transform, typeof(Image), typeof(Button));
                img.GetComponent<Button>().onClick.AddListener(((RankList)o).OnClickGetReward);
                return img;
            };
            // A rank row's fill sits in its progress bar (a row without a reward hides the bar: the fill's parent).
            T["RankList.fillImg"] = (b, o) => b.Add("fillImg", b.Object("fillBar", o.transform, true).transform, typeof(Image));
            // Each main menu button's kind (BtnInMain.btnType in the inspector): its badge counts what it offers.
            foreach (var (field, type) in MainButtonTypes)
            {
                T["OtherButtonManager." + field] = (b, o) =>
                {
                    var btn = (BtnInMain)b.Add(field, o.transform, typeof(BtnInMain));
                    btn.btnType = type;
                    return btn;
                };
            }
            // A group lists its own slots (in the scene file; OnValidate would find none under the switched-off group).
            T["TankSlotGroup.tankSlots"] = (b, owner) => owner.GetComponentsInChildren<TankSlot>(true).ToList();
            // A lobby button's item only holds the data and sprites it shows (switched off: it takes no part in a run);
            // a bullet's item is the weapon that fires it (set at run time).
            T["DraggableItemBtn.item"] = (b, o) => { var item = (Component)b.Resolve(o, "item", typeof(Item)); item.gameObject.SetActive(false); return item; };
            SceneTable.Skip.Add("BaseBullet.linkedItem");
            // A drone rests in its slot group (at its slot's place) and makes its rotation anchor itself at run time.
            T["BaseDron.SlotGroup"] = (b, o) => { SceneTable.Set(o, "firstPos", o.transform.localPosition); return o.transform.parent.gameObject; };
            SceneTable.Skip.Add("BaseDron.rotationAnchorObj");

            // Data assets.
            T["PlayerDataSaveManager.tankAsItems"] = (b, o) => Resources.LoadAll<DataTankAsItem>("DataItem/Tank").ToList();
            T["PlayerDataSaveManager.mainGunItems"] = (b, o) => Resources.LoadAll<DataWeaponItem>("DataItem/MainGun").ToList();
            T["PlayerDataSaveManager.subGunItems"] = (b, o) => Resources.LoadAll<DataWeaponItem>("DataItem/Sub1").ToList();
            T["PlayerDataSaveManager.droneItems"] = (b, o) => Resources.LoadAll<DataWeaponItem>("DataItem/Dron").ToList();
            T["PlayerDataSaveManager.rankDatas"] = (b, o) => Resources.LoadAll<RankData>("Rank").ToList();
            T["EquipableItemManager.tankDatas"] = (b, o) => Resources.LoadAll<DataTankAsItem>("DataItem/Tank").ToList();
            T["RankGroupManager.rankDataGroup"] = (b, o) => Resources.Load<RankDataGroup>("RankGroup/RankDataGroup");
            T["PlanetManager.planetDatas"] = (b, o) => Resources.LoadAll<PlanetData>("Planet").ToList();
            T["LotteryManager.uniqItemDatas"] = (b, o) => new List<DataWeaponItem>
            {
                Resources.Load<DataWeaponItem>("DataItem/MainGun/mainGun3"),
                Resources.Load<DataWeaponItem>("DataItem/Sub1/subGun2"),
                Resources.Load<DataWeaponItem>("DataItem/Dron/drone2"),
            };
            T["AlsaVoDemo.config"] = (b, o) => ScriptableObject.CreateInstance<DemoConfig>(); // reads Resources/StaticData/DemoConfig in Load
            T["CashBundleOffer.bundle"] = (b, o) => Resources.Load<DataCash>("CashBundle/bundle0");
            // A row for each item the bundle sells: the scene's CashList, then more beside it.
            T["CashBundleOffer.rows"] = (b, o) =>
            {
                var first = b.Find<CashList>();
                return ((CashBundleOffer)o).bundle.sellingItems.Select((item, i) => i == 0 ? first : b.Add("CashList" + i, first.transform.parent, typeof(CashList))).ToList();
            };
            // The account screen's language list: SystemLanguage names (AlsaVoDemo parses the caption), User's supported languages.
            T["AlsaVoDemo.dropdownLanguage"] = (b, o) =>
            {
                var dropdown = (Dropdown)b.Add("dropdownLanguage", o.transform, typeof(Dropdown));
                dropdown.options = new[] { SystemLanguage.English, SystemLanguage.Korean, SystemLanguage.Japanese, SystemLanguage.ChineseSimplified, SystemLanguage.ChineseTraditional }
                    .Select(l => new Dropdown.OptionData(l.ToString())).ToList();
                return dropdown;
            };
            T["LotteryManager.coinReward"] = (b, o) => Resources.Load<DataItem>("LotteryReward/coin_lottery");
            // The lottery panel: three preview tiles inside RewardBtnsObj; twelve slots in a row (a slot's index is its
            // sibling order and picks its opened sprite), each a button that picks it; the used mark, a button offering a rebuy.
            SceneTable.Counts["LotteryManager.lotteryBtns"] = 3;
            SceneTable.Counts["LotteryManager.opendLotterySprites"] = 12;
            SceneTable.Parents["LotteryManager.lotteryBtns"] = "RewardBtnsObj";
            SceneTable.Setups[typeof(LotteryManager)] = (b, c) =>
            {
                var canvas = (Canvas)b.Resolve(c, "canvas", typeof(Canvas));
                SceneTable.Set(c, "canvas", canvas);
                GameObject group = b.Object("lotterySlots", canvas.transform, true);
                for (int i = 0; i < 12; i++)
                {
                    var slot = (LotterySlot)b.Add("LotterySlot" + i, group.transform, typeof(LotterySlot), typeof(Button));
                    slot.GetComponent<Button>().onClick.AddListener(() => ((LotteryManager)c).OnClickLotterySlot(slot));
                }
            };
            T["LotteryManager.usedMarkObj"] = (b, o) =>
            {
                var mark = (Button)b.Add("usedMarkObj", ((Canvas)SceneTable.Get(o, "canvas")).transform, typeof(Button));
                mark.onClick.AddListener(() => ((LotteryManager)o).OnClickUsedMark());
                mark.gameObject.SetActive(false);
                return mark.gameObject;
            };
            T["DataEditor.dataTankAsItems"] = (b, o) => Resources.LoadAll<DataTankAsItem>("DataItem/Tank").ToList();
            T["DataEditor.dataDrones"] = (b, o) => Resources.LoadAll<DataWeaponItem>("DataItem/Dron").ToList();
            T["DataEditor.dataMainWeapons"] = (b, o) => Resources.LoadAll<DataWeaponItem>("DataItem/MainGun").ToList();
            T["DataEditor.dataSubWeapons"] = (b, o) => Resources.LoadAll<DataWeaponItem>("DataItem/Sub1").ToList();
            T["DataEditor.dataHiddenSlot"] = (b, o) => Resources.LoadAll<DataWeaponItem>("HiddenItem").ToList();
            T["DataEditor.dataAds"] = (b, o) => Resources.LoadAll<DataItem>("DataItem/Coin").Where(d => d.buyType == BuyType.Ads).ToList();
            T["DataEditor.dataCash"] = (b, o) => Resources.LoadAll<DataItem>("DataItem/Cash").ToList();
            T["DataEditor.dataCoinInLottery"] = (b, o) => Resources.LoadAll<DataItem>("LotteryReward").ToList();
            T["DataEditor.dataCoinForRank"] = (b, o) => Resources.LoadAll<DataItem>("RankReward").ToList();
            T["DataEditor.dataCoinInShop"] = (b, o) => Resources.LoadAll<DataItem>("DataItem/Coin").Where(d => d.buyType != BuyType.Ads).ToList();
            T["DataEditor.dataCoinInRoulette"] = (b, o) => Resources.LoadAll<DataItem>("DataItem/Roulette").ToList();

            // Pools of the ObjectPoolManager: the pooled class of each.
            // The dragged weapon's box is the size of its icon (0.2), a mounted weapon's click box the size of its slot.
            T["ObjectPoolManager.draggingItemPool"] = (b, o) => { var p = Pool(b, o, "draggingItemPool", typeof(DraggingItem)); BoxSize(p.poolObj, 0.2f); return p; };
            T["ObjectPoolManager.mainGunPool"] = (b, o) => Pool(b, o, "mainGunPool", typeof(EquipableItem));
            T["ObjectPoolManager.arrowWarningPool"] = (b, o) => Pool(b, o, "arrowWarningPool", typeof(WarningArrow));
            // A mounted weapon has a collider: a click on it (OnMouseDown) unequips it.
            T["ObjectPoolManager.gunGroup"] = (b, o) => { var g = Group(b, o, "gunGroup", typeof(EquipableItem)); BoxSize(g.pools[0].poolObj.gameObject.AddComponent<BoxCollider2D>(), 0.3f); return g; };
            T["ObjectPoolManager.bulletGroup"] = (b, o) => Group(b, o, "bulletGroup", BulletTypes);
            // Enemy types: 0 the chaser from the edges, 1 the mad one (from stage 6), 2 the walker of line and tornado waves.
            T["ObjectPoolManager.enemyGroup"] = (b, o) => Group(b, o, "enemyGroup", typeof(IngameEnemy), typeof(IngameMadEnemy), typeof(IngameWalkEnemy));
            T["ObjectPoolManager.bossGroup"] = (b, o) => Group(b, o, "bossGroup", typeof(IngameBoss), typeof(IngameBoss), typeof(IngameBoss), typeof(LastBoss));
            T["ObjectPoolManager.enemyAttackGroup"] = (b, o) => Group(b, o, "enemyAttackGroup", typeof(IngameEnemyAttack));
            T["ObjectPoolManager.effectGroup"] = (b, o) => Group(b, o, "effectGroup", typeof(EffectController), typeof(EffectController));
            T["DamageUiManager.damagePool"] = (b, o) => Pool(b, o, "damagePool", typeof(DamageUI), typeof(DamageUIPool));
            T["EnemyPatternSpawner.warningMarkPool"] = (b, o) => Pool(b, o, "warningMarkPool", typeof(WarningMark));
            T["SkidMarkMaker.skidMarkPool"] = (b, o) => Pool(b, o, "skidMarkPool", typeof(SkidMark));

            // Layers: enemies on EnemyLayer, the tank on TankLayer; what each kind of unit looks for.
            SceneTable.Setups[typeof(IngameEnemy)] = (b, c) => { c.gameObject.layer = EnemyLayer; SceneTable.Set(c, "layerMask", (LayerMask)(1 << TankLayer)); };
            SceneTable.Setups[typeof(IngameTank)] = (b, c) => { c.gameObject.layer = TankLayer; SceneTable.Set(c, "layerMask", (LayerMask)(1 << EnemyLayer)); };
            SceneTable.Setups[typeof(IngameBullet)] = (b, c) => SceneTable.Set(c, "layerMask", (LayerMask)(1 << EnemyLayer));
            // Enemy prefabs: a trigger body (the tank's OnTriggerEnter2D) of a zombie's size (0.6 units; a boss 2) and a
            // walking speed in world units a second, well below the bullets' (move_speed and firstMoveSpeed hold the same
            // inspector value: Init runs before Start copies it).
            SceneTable.Setups[typeof(IngameEnemy)] += (b, c) => { c.GetComponent<Collider2D>().isTrigger = true; BoxSize(c, 0.6f); EnemySpeed(c, 0.6f); };
            SceneTable.Setups[typeof(IngameWalkEnemy)] = (b, c) => EnemySpeed(c, 2f);
            SceneTable.Setups[typeof(IngameBoss)] = (b, c) => { EnemySpeed(c, 0.6f); BoxSize(c, 2f); };
            // A guided bullet turns onto its target within a few frames (it blends its heading by rotationSpeed x the frame time).
            SceneTable.Setups[typeof(GuidedBullet)] = (b, c) => { SceneTable.Set(c, "targetLayer", (LayerMask)(1 << EnemyLayer)); SceneTable.Set(c, "rotationSpeed", 10f); };

            // Set at run time: the owning pool (PoolableObject.Create), what a slot holds, what a dragged item came from.
            foreach (string key in new[] { "PoolableObject.Pool", "TankSlot.item", "TankSlot.currentItem", "EquipableItem.linkedSlot", "DraggingItem.draggedFrom", "TankSlot.equipedItemData" })
                SceneTable.Skip.Add(key);

            // Objects inside other objects.
            SceneTable.Parents["PlayerDataSaveManager.loadingText"] = "dataLoadingYetPanelObj";

            // SimultaionTank: child 0 the weapon slot, child 1 the enemy marker (the dummy the preview shoots at).
            SceneTable.Setups[typeof(SimultaionTank)] = (b, c) =>
            {
                b.Object("simulationSlot", c.transform);
                b.Add("simulationEnemy", c.transform, typeof(SimulationEnemy)).transform.localPosition = new Vector3(0f, 3f, 0f);
            };
            // Frame animations: three sets of four blank frames.
            SceneTable.Setups[typeof(AnimationHelper)] = (b, c) => SceneTable.Set(c, "spritesDatas", BlankFrames("frame"));
            SceneTable.Setups[typeof(SpriteImporter)] = (b, c) => { SceneTable.Set(c, "spritesDatas", BlankFrames("frame")); SceneTable.Set(c, "currentFrameRate", 0.75f); };
            // The pointer-delta reader gets the presses and releases on its object (the scene's event trigger).
            SceneTable.Setups[typeof(AlsavoController)] = (b, c) =>
            {
                var trigger = c.gameObject.AddComponent<PointerTrigger>();
                trigger.Down = ((AlsavoController)c).PointerDown;
                trigger.Up = ((AlsavoController)c).PointerUp;
            };

            // The tutorial's steps 0..11 (TutorialManager starts the step the save holds; TutoInfoBtn registers itself).
            SceneTable.Setups[typeof(TutorialManager)] = (b, c) =>
            {
                for (int i = 0; i < TutorialSteps; i++)
                {
                    var step = (TutoInfoBtn)b.Add("TutoStep" + i, c.transform, typeof(TutoInfoBtn));
                    step.SetIndex(i, i + 1);
                    SceneTable.Set(step, "localKey", "tuto" + i);
                    SceneTable.Set(step, "isNeedLocalizeInit", true);
                }
            };

            // The planet pages are built under the swiper itself (SwiperWrapper gathers the SwiperLists below it).
            T["PlanetManager.rootTrs"] = (b, o) => ((PlanetManager)o).swiperWrapper.transform;
            // The settings panel: the music (key 0) and effects (key 1) mute buttons, and its two pages (main, language).
            T["SettingManager.bgmSc"] = (b, o) => MuteButton(b, o, "bgmSc", 0);
            T["SettingManager.otherSc"] = (b, o) => MuteButton(b, o, "otherSc", 1);
            T["SettingManager.controllingCgs"] = (b, o) =>
            {
                var canvas = (Canvas)SceneTable.Get(o, "rootCanvas");
                var main = (CanvasGroup)b.Add("mainPage", canvas.transform, typeof(CanvasGroup));
                var language = (CanvasGroup)b.Add("languagePage", canvas.transform, typeof(CanvasGroup));
                language.alpha = 0f;
                language.blocksRaycasts = false;
                return new List<CanvasGroup> { main, language };
            };

            // The shop: its canvas holds the category menu (btnGroup: one btnInShopMenu tab per kind) and
            // the item list (shopBtnGroup around itemBtnRootTrs); each menu's animator clips fade its group.
            SceneTable.Setups[typeof(ShopManager)] = (b, c) =>
            {
                var cs = b.Child<Canvas>(c, "cs");
                SceneTable.Set(c, "cs", cs);
                var menu = b.Child<CanvasGroup>(cs, "btnGroup");
                SceneTable.Set(c, "btnGroup", menu);
                foreach (ItemType type in ShopTabs)
                {
                    var tab = (btnInShopMenu)b.Add("shopTab" + type, menu.transform, typeof(btnInShopMenu));
                    SceneTable.Set(tab, "btnType", type);
                }
                var list = b.Child<CanvasGroup>(cs, "shopBtnGroup");
                SceneTable.Set(c, "shopBtnGroup", list);
                Transform root = b.Object("itemBtnRootTrs", list.transform, true).transform;
                SceneTable.Set(c, "itemBtnRootTrs", root);
                SceneTable.Set(c, "itemBtnRootRect", root);
            };
            T["ShopManager.btnGroupAnim"] = (b, o) => FadeClips((CanvasGroup)SceneTable.Get(o, "btnGroup"), "ShopBtnIntro", "ShopOutro");
            T["ShopManager.shopBtnGroupAnim"] = (b, o) => FadeClips((CanvasGroup)SceneTable.Get(o, "shopBtnGroup"), "ItemShopBtnIntro", "ItemShopBtnOutro");
            // A shop entry: the sold-out text inside the sold-out mark, the price inside the buy button; a goods
            // entry shows its store price inside the cash (dia) buy object and its dia price inside the coin one.
            SceneTable.Parents["ItemBtnInShop.soulOutText"] = "soldOutObj";
            SceneTable.Parents["btnInShopMenu.alertText"] = "alertObj";
            SceneTable.Parents["ItemBtnInShop.btnTitleText"] = "buyBtn";
            SceneTable.Parents["ItemBtnInShop.coinText"] = "buyBtn";
            SceneTable.Parents["GoodsBtnInShop.coinText"] = "diaBuyObj";
            SceneTable.Parents["GoodsBtnInShop.diaText"] = "coinBuyObj";
            // A goods entry has no weapon buy button or sold-out mark (its buy objects take their place).
            foreach (string f in new[] { "soldOutObj", "buyBtn", "btnTitleText", "soulOutText" }) SceneTable.Skip.Add("GoodsBtnInShop." + f);
            // The item popup: three attribute rows; its buy/upgrade button (PopUpManager.buyBtn) holds the two looks
            // Viewer switches: btnObjs[0] the enabled one with the price, btnObjs[1] the disabled one with its text.
            SceneTable.Counts["Viewer.attributeViewer"] = 3;
            T["Viewer.btnObjs"] = (b, o) => ViewerButtons(b, (Viewer)o);
            T["PopUpManager.buyBtn"] = (b, o) => ViewerButtons(b, ((PopUpManager)o).popUpView)[0].transform.parent.GetComponent<Button>();
            foreach (string f in new[] { "btnTitleText", "btnExpectedValueText", "btnPriceText", "goodsImg" })
            {
                string field = f;
                T["Viewer." + field] = (b, o) => b.Add(field, ViewerButtons(b, (Viewer)o)[0].transform, field == "goodsImg" ? typeof(Image) : typeof(Text));
            }
            T["Viewer.UnableBtnText"] = (b, o) => b.Add("UnableBtnText", ViewerButtons(b, (Viewer)o)[1].transform, typeof(Text));
            // The stat rows: rank, zombies killed, games played, each with its title; an info button beside them.
            T["InfoListGroup.infoLists"] = (b, o) => StatRows.Select(r =>
            {
                var row = b.Add(r.type.Name, o.transform, r.type);
                var title = (Text)b.Add("titleText", row.transform, typeof(Text));
                title.text = r.title;
                SceneTable.Set(row, "titleText", title);
                return (object)row;
            }).ToList();
            T["RankGroupManager.infoListGroup"] = (b, o) =>
            {
                var group = b.Find<InfoListGroup>();
                group.transform.SetParent(((Canvas)SceneTable.Get(o, "rootCanvas")).transform, false);
                return group;
            };
            SceneTable.Setups[typeof(InfoListGroup)] = (b, c) =>
            {
                var info = (InfoBtn)b.Add("rankInfoBtn", c.transform, typeof(InfoBtn));
                SceneTable.Set(info, "localKey", "rankInfo");
                SceneTable.Set(info, "isNeedLocalizeInit", true);
                info.gameObject.AddComponent<Button>().onClick.AddListener(info.OnClickInfoBtn); // its button, wired in the scene
            };
            SceneTable.Counts["AudioManager.sfxClips"] = 26;
            SceneTable.Counts["AudioManager.bgmClips"] = 2;
            SceneTable.Counts["TireAnimationController.skidMarkMakers"] = 2;
            SceneTable.Counts["InfoListGroup.infoLists"] = 3;
            SceneTable.Counts["RankGroupManager.rankLists"] = 6; // one row per rank tier (Resources/Rank)
        }

        static readonly (string field, EMainBtnType type)[] MainButtonTypes =
        {
            ("shopBtn", EMainBtnType.SHOP), ("battleBtn", EMainBtnType.BATTLE), ("rulletBtn", EMainBtnType.RULLET),
            ("lotteryBtn", EMainBtnType.LOTTERY), ("trashBtn", EMainBtnType.TRASH), ("settingBtn", EMainBtnType.SETTING),
            ("leaderBoardBtn", EMainBtnType.LEADER), ("achievementsBtn", EMainBtnType.ACHIEVEMENTS), ("helpBtn", EMainBtnType.ETC),
            ("planetBtn", EMainBtnType.PLANET), ("rankBtn", EMainBtnType.RANK),
        };

        /// <summary>The shop's category tabs (btnInShopMenu.btnType), in menu order.</summary>
        public static readonly ItemType[] ShopTabs = { ItemType.MainGun, ItemType.SubGun, ItemType.Drone, ItemType.Tank, ItemType.Treasure };

        static readonly (Type type, string title)[] StatRows =
        {
            (typeof(RankInfo), "Rank"), (typeof(ZombieKillCountInfo), "Zombies killed"), (typeof(GamePlayCountInfo), "Games played"),
        };

        /// <summary>An animator on the group's object whose intro clip leaves the group shown (alpha 1) and its outro hidden.</summary>
        static Animator FadeClips(CanvasGroup group, string intro, string outro)
        {
            var anim = group.gameObject.AddComponent<Animator>();
            anim.Clips[intro] = () => group.alpha = 1f;
            anim.Clips[outro] = () => group.alpha = 0f;
            return anim;
        }

        /// <summary>Viewer.btnObjs: the enabled look and the disabled look of the popup's button (popUpBuyBtn), made once.</summary>
        static GameObject[] ViewerButtons(SceneBuilder b, Viewer view)
        {
            if (view.btnObjs == null || view.btnObjs.Length < 2)
            {
                Transform button = b.Add("popUpBuyBtn", view.transform, typeof(Button)).transform;
                view.btnObjs = new[] { b.Object("btnObjs[0]", button, true), b.Object("btnObjs[1]", button, true) };
            }
            return view.btnObjs;
        }

        /// <summary>A square box collider of that size (world units) on the object.</summary>
        static void BoxSize(Component owner, float size)
        {
            ((BoxCollider2D)owner.GetComponent<Collider2D>()).size = Vector2.one * size;
        }

        static void EnemySpeed(Component enemy, float speed)
        {
            ((IngameEnemy)enemy).move_speed = speed;
            SceneTable.Set(enemy, "firstMoveSpeed", speed);
        }

        /// <summary>Length of the last boss's entrance clip (unscaled seconds).</summary>
        public static float LastBossClipSeconds = 3f;

        public const int EnemyLayer = 8;
        public const int TankLayer = 9;

        /// <summary>Number of tutorial steps placed in the main scene (TutorialManager turns the finger guide on at 11).</summary>
        public static int TutorialSteps = 12;

        /// <summary>A mute button inside the settings panel for an AudioManager key (0 music, 1 effects).</summary>
        static MuteControl MuteButton(SceneBuilder b, Component settings, string name, int key)
        {
            var canvas = (Canvas)SceneTable.Get(settings, "rootCanvas");
            var mute = (MuteControl)b.Add(name, canvas ? canvas.transform : settings.transform, typeof(MuteControl));
            SceneTable.Set(mute, "muteKey", key);
            mute.gameObject.AddComponent<Button>().onClick.AddListener(mute.OnClickBtn);
            return mute;
        }

        /// <summary>What each tutorial step points at (its InfoBtn.rectTrs), by step: a field path from a scene component.
        /// Step 11 also shows the finger guide (drag a weapon onto the tank).</summary>
        public static readonly string[] TutorialTargets =
        {
            "OtherButtonManager.transform", "CoinViewManager.transform", "OtherButtonManager.shopBtn", "OtherButtonManager.lotteryBtn",
            "OtherButtonManager.rulletBtn", "OtherButtonManager.rankBtn", "OtherButtonManager.trashBtn", "OtherButtonManager.settingBtn",
            "OtherButtonManager.helpBtn", "OtherButtonManager.leaderBoardBtn", "OtherButtonManager.battleBtn", "WeaponBtnManager.transform",
        };

        /// <summary>Points each tutorial step at the part of the main screen it explains (TutorialTargets).</summary>
        static void PointTutorialSteps(SceneBuilder b)
        {
            foreach (TutoInfoBtn step in b.FindAll<TutoInfoBtn>())
            {
                if (step.tutorialIndex >= TutorialTargets.Length) continue;
                string[] p = TutorialTargets[step.tutorialIndex].Split(new[] { '.' }, 2);
                Component owner = FindComponent(b, p[0]);
                if (owner == null) continue;
                object target = p[1] == "transform" ? owner : SceneTable.Path(owner, p[1]);
                if (target is Component c && c.transform is RectTransform rect) SceneTable.Set(step, "rectTrs", rect);
            }
        }

        static SpritesData[] BlankFrames(string name)
        {
            return Enumerable.Range(0, 3).Select(i => new SpritesData
            {
                index = i,
                sprites = Enumerable.Range(0, 4).Select(f => new Sprite { name = name + i + "_" + f }).ToArray(),
            }).ToArray();
        }

        static readonly Dictionary<AlertManager.EAlertType, Type> AlertClasses = new Dictionary<AlertManager.EAlertType, Type>
        {
            { AlertManager.EAlertType.Goods, typeof(GoodsAlert) },
            { AlertManager.EAlertType.Reward, typeof(RewardAlert) },
            { AlertManager.EAlertType.Ads, typeof(AdsAlrt) },
            { AlertManager.EAlertType.Callback, typeof(CallbackAlert) },
            { AlertManager.EAlertType.Info, typeof(InfoAlert) },
        };

        /// <summary>Slot types of each tank's slot group, by slot index.</summary>
        public static readonly ItemType[][] SlotLayouts =
        {
            new[] { ItemType.MainGun, ItemType.SubGun, ItemType.SubGun, ItemType.Drone },
            new[] { ItemType.MainGun, ItemType.MainGun, ItemType.SubGun, ItemType.SubGun, ItemType.Drone },
            new[] { ItemType.MainGun, ItemType.MainGun, ItemType.SubGun, ItemType.SubGun, ItemType.Drone },
        };

        /// <summary>Where each tank's slots sit (local to the tank): main guns in front, sub guns at the sides, the drone
        /// behind, each beside the tank's body (a click on a mounted weapon meets the weapon, not the body). Two slots of
        /// one type stand 0.4 or more apart, so a drag to one (its 0.3 trigger met by the dragged item's 0.2 box) neither
        /// lands on nor grazes the other.</summary>
        public static readonly Vector3[][] SlotPlaces =
        {
            new[] { new Vector3(0f, 0.6f), new Vector3(-0.6f, 0f), new Vector3(0.6f, 0f), new Vector3(0f, -0.6f) },
            new[] { new Vector3(-0.2f, 0.6f), new Vector3(0.2f, 0.6f), new Vector3(-0.6f, 0f), new Vector3(0.6f, 0f), new Vector3(0f, -0.6f) },
            new[] { new Vector3(-0.2f, 0.6f), new Vector3(0.2f, 0.6f), new Vector3(-0.6f, 0f), new Vector3(0.6f, 0f), new Vector3(0f, -0.6f) },
        };

        /// <summary>A pool object under owner whose poolObj is a prefab of itemType.</summary>
        public static ObjectPool Pool(SceneBuilder b, Component owner, string name, Type itemType, Type poolType = null)
        {
            var pool = (ObjectPool)b.Add(name, owner.transform, poolType ?? typeof(ObjectPool));
            pool.poolObj = (PoolableObject)b.Prefab(itemType, name + "Obj");
            return pool;
        }

        /// <summary>A bullet prefab's DataBullet: bulletIndex, its pool's position in ObjectPoolManager.bulletGroup, and its
        /// speed in world units a second (BulletSpeed; DataBullet's default of 1 would trail the zombies).</summary>
        static void SetBulletIndex(BaseBullet bullet, int index)
        {
            if (bullet.BulletData == null) SceneTable.Set(bullet, "data", new DataBullet());
            bullet.BulletData.bulletIndex = index;
            bullet.BulletData.moveSpeed = BulletSpeed;
        }

        public const float BulletSpeed = 10f;

        /// <summary>A PoolGroup under owner with one pool per item class, in order.</summary>
        public static PoolGroup Group(SceneBuilder b, Component owner, string name, params Type[] itemTypes)
        {
            var group = (PoolGroup)b.Add(name, owner.transform, typeof(PoolGroup));
            var pools = new List<ObjectPool>();
            for (int i = 0; i < itemTypes.Length; i++)
            {
                ObjectPool pool = Pool(b, group, name + i, itemTypes[i]);
                if (pool.poolObj is BaseBullet bullet) SetBulletIndex(bullet, i);
                pools.Add(pool);
            }
            group.pools = pools.ToArray();
            return group;
        }
    }
}
