/*
 * Builds the lobby scene in code: a sound manager with generated clips, the backgrounds, the top,
 * middle and bottom panels, the level and weapon windows, the purchase, settings and privacy
 * windows, a lobby player with weapon models, and the loader. Templates for level buttons and
 * weapon rows sit under an inactive Prefabs root and are handed to the windows that list them.
 * Each view is added after the objects it references, and the loader, created last, receives the
 * weapon, middle panel and level views.
 */
using System.Linq;
using Player;
using Ui;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Weapon_Player;
using static Scenes.SceneKit;

namespace Scenes
{
    /// <summary>
    /// The objects that the lobby scene (build index 0) held in Unity, wired as its inspector wired them.
    /// </summary>
    public static class LobbyScene
    {
        /// <summary>
        /// Each sound is a name and a clip length in seconds; AudioFiles turns it into a mono clip
        /// at 44100 Hz.
        /// </summary>
        private static readonly (string name, float seconds)[] Sounds =
        {
            ("Lobby", 60), ("BattleMusic2", 60), ("Button", 0.2f), ("Buy", 0.3f), ("NoMoney", 0.3f),
            ("GettingHit", 0.3f), ("Shoot_Revolver", 0.3f), ("Shoot_Desert_Eagle", 0.3f), ("Shoot_Colt_Python", 0.3f),
            ("Shoot_Heavy_Rifle", 0.15f), ("WinLevel", 2), ("GameOver", 2), ("StarEndLevel", 0.3f),
            ("LeftStep", 0.2f), ("RightStep", 0.2f)
        };

        /// <summary>
        /// Monster sounds go to the sound manager's separate monster list.
        /// </summary>
        private static readonly (string name, float seconds)[] MonsterSounds =
        {
            ("MonsterSteps", 0.5f), ("MonsterAttack1", 0.5f), ("MonsterShoot", 0.4f), ("Monster_death_1", 0.8f),
            ("Monster_death_2", 0.8f), ("BloodyHit", 0.3f)
        };

        public static void Build()
        {
            var soundManager = Node("SoundManager");
            soundManager.AddComponent<AudioSource>();
            Add<SoundManager>(soundManager, "_audioDatabase", AudioFiles(Sounds), "_audioForMonsters", AudioFiles(MonsterSounds));
            Node("FBManager").AddComponent<FBManager>();

            // The same 1080 by 1920 canvas size as the level HUD.
            var canvas = Element("Canvas", null, 1080, 1920).transform;
            var backgrounds = Element("Backgrounds", canvas);
            // Second is created before First, so First is the later sibling and is drawn over it.
            var second = Image("Second", backgrounds.transform);
            var first = Image("First", backgrounds.transform);
            Add<BackGroundsView>(backgrounds, "firstImage", first, "secondImage", second,
                "backSprites", Sprites("Back 1", "Back 2", "Back 3"));

            var lobbyPanel = Element("LobbyPanel", canvas);
            lobbyPanel.AddComponent<Animator>();
            var topPanel = Element("TopPanel", lobbyPanel.transform);
            var money = Label("Amount", Image("Gold", topPanel.transform, "Gold").transform);
            var settingsButton = Button("Settings", topPanel.transform, "Settings");

            var middlePanel = Element("MiddlePanel", lobbyPanel.transform);
            var power = Element("Power", middlePanel.transform).transform;
            // Power and aid kit each get a count, an info label, a buy button and a price label on
            // that button, and all of these go to MiddlePanelInLobby below.
            var powerCount = Label("Count", power);
            var powerInfo = Label("Info", power);
            var powerBuy = Button("Buy", power, "Dmg");
            var powerPrice = Label("Price", powerBuy.transform);
            var aidKit = Element("AidKit", middlePanel.transform).transform;
            var aidKitCount = Label("Count", aidKit);
            var aidKitInfo = Label("Info", aidKit);
            var aidKitBuy = Button("Buy", aidKit, "Hp");
            var aidKitPrice = Label("Price", aidKitBuy.transform);
            var musicBy = Text("MusicBy", middlePanel.transform, "Music by the game's composer");
            Add<MusicByView>(musicBy.gameObject, "url", "https://example.com/music");

            var bottomPanel = Image("BottomPanel", lobbyPanel.transform, "Bottom Panel");
            var play = Button("Play", bottomPanel.transform, "Play");
            var weaponButton = Button("Weapon", bottomPanel.transform, "Weapon Button");
            var weaponText = Label("Text", weaponButton.transform);

            // An inactive root for the templates that windows copy: a level button and a weapon
            // row.
            var prefabs = Node("Prefabs");
            prefabs.SetActive(false);
            var levelWindow = LevelWindow(lobbyPanel.transform, prefabs.transform);
            var weaponWindow = Element("WeaponWindow", lobbyPanel.transform);
            weaponWindow.SetActive(false);
            weaponWindow.AddComponent<Animator>();
            // The scroll area is 600 by 200; the list inside it is 600 wide with zero height, and
            // its rows are stacked with 20 spacing.
            var weaponScroll = Element("Scroll", weaponWindow.transform, 600, 200);
            var weaponList = Element("List", weaponScroll.transform, 600, 0);
            Add<VerticalLayoutGroup>(weaponList, "spacing", 20f);
            // The weapon atlas is built from the weapon names in the data, the same names used for
            // the lobby player's models.
            var weaponsWindowView = Add<WeaponsWindowView>(weaponWindow, "_weaponInfoPrefab", WeaponRow(prefabs.transform),
                "_listContent", weaponList.transform, "_spriteAtlasWeapons", Atlas(WeaponNames()),
                "_scrollRect", Add<ScrollRect>(weaponScroll, "content", weaponList.transform),
                "_scrollView", weaponScroll.transform);

            var purchaseWindow = PurchaseWindow(canvas);
            // The settings window is switched off after it is built, and the settings button's
            // listener turns it back on.
            var settingsWindow = SettingsWindow(canvas).gameObject;
            settingsWindow.SetActive(false);
            settingsButton.onClick.AddListener(() => settingsWindow.SetActive(true));
            var privacyPolicyWindow = PrivacyPolicyWindow(canvas);

            var middlePanelInLobby = Add<MiddlePanelInLobby>(middlePanel, "_playerDatabase", GameData.Players,
                "_powerBuyButton", powerBuy, "_aidKitBuyButton", aidKitBuy,
                "_powerCount", powerCount, "_powerPrice", powerPrice, "_powerInfo", powerInfo,
                "_aidKitCount", aidKitCount, "_aidKitPrice", aidKitPrice, "_aidKitInfo", aidKitInfo,
                "_purchaseWindow", purchaseWindow);

            var player = Node("Player");
            player.AddComponent<Animator>();
            // Each model is named after a weapon and its Name string is parsed into NameWeapon,
            // whereas the level builds its weapons from each entry's own NameWeapon field.
            var weaponObjects = WeaponNames().Select(name =>
            {
                var model = Node(name, player.transform);
                model.SetActive(false);
                return new WeaponObject {NameWeapon = Util.ParseEnum<NameWeapon>(name), WeaponPrefab = model};
            }).ToArray();
            var playerWeaponView = Add<PlayerWeaponView>(player, "_weaponObjects", weaponObjects);
            player.AddComponent<PlayerInLobbyController>();

            // LobbyPanelView is made before LoaderView, so its Start shows the windows before
            // LoaderView's Start hides the weapon window.
            Add<LobbyPanelView>(lobbyPanel, "_levelWindow", levelWindow, "_weaponWindow", weaponWindow,
                "_topPanel", topPanel, "_middlePanel", middlePanel, "_weaponText", weaponText, "_playButton", play,
                "_bottomPanelImage", bottomPanel, "_weaponButton", weaponButton,
                "_playButtonSprites", Sprites("Play", "Play Level"), "_playerGameObject", player,
                "privacyPolicyWindow", privacyPolicyWindow);
            Add<LoaderView>(Node("Loader"), "_weaponDatebase", GameData.Weapons, "_weaponsWindowView", weaponsWindowView,
                "_playerWeaponView", playerWeaponView, "_middlePanelInLobby", middlePanelInLobby,
                "_levelsDatabase", GameData.Levels, "_weaponWindow", weaponWindow, "_lobbyPanel", lobbyPanel,
                "_moneyText", money);
        }

        /// <summary>
        /// The sample count is seconds times 44100, truncated to int: 0.3 seconds gives 13230
        /// samples, and 60 seconds gives 2,646,000.
        /// </summary>
        private static AudioFile[] AudioFiles((string name, float seconds)[] sounds)
        {
            return sounds.Select(s => new AudioFile
            {
                NameAudio = s.name, AudioClip = AudioClip.Create(s.name, (int) (s.seconds * 44100), 1, 44100, false)
            }).ToArray();
        }

        /// <summary>
        /// Weapon names in the order the weapon data lists them.
        /// </summary>
        private static string[] WeaponNames() => GameData.Weapons.GetAll().Select(w => w.Name).ToArray();

        private static GameObject LevelWindow(Transform lobbyPanel, Transform prefabs)
        {
            var window = Element("LevelWindow", lobbyPanel);
            window.SetActive(false);
            window.AddComponent<Animator>();
            var scroll = Element("Scroll", window.transform, 1000, 500);
            var content = Element("Content", scroll.transform, 0, 400);
            var layout = Add<HorizontalLayoutGroup>(content, "spacing", 50f);
            var scrollRect = Add<ScrollRect>(scroll, "content", content.transform);
            // The atlas holds four fixed sprite names plus Level_1 to Level_N, one per level: with
            // three levels it adds Level_1, Level_2 and Level_3, and with none it adds nothing.
            var levels = Add<LevelsWindowView>(window, "_levelsDatabase", GameData.Levels,
                "_levelButton", LevelButton(prefabs), "_scrollContent", content.transform,
                "_horizontalLayoutGroup", layout, "_starsAtlas", Atlas(new[] {"star on", "star off", "Back Complete",
                    "Back Locked"}.Concat(Enumerable.Range(1, GameData.Levels.GetAll().Count).Select(n => "Level_" + n)).ToArray()),
                "_playButton", Button("Play", window.transform, "Play Level"), "_scrollRect", scrollRect,
                "_frameSelect", Image("Frame", window.transform, "Frame Select"));
            // Every change of the scroll value calls OnScrolling, and releasing a drag calls
            // StopScrolling through an EndDrag entry, which fires only once it is added to the
            // EventTrigger's list.
            scrollRect.onValueChanged.AddListener(_ => levels.OnScrolling());
            var endDrag = new EventTrigger.Entry {eventID = EventTriggerType.EndDrag};
            endDrag.callback.AddListener(_ => levels.StopScrolling());
            scroll.AddComponent<EventTrigger>().triggers.Add(endDrag);
            return window;
        }

        private static GameObject LevelButton(Transform prefabs)
        {
            // A level button template of 300 by 400 under the inactive root, with three star
            // images and three text colours.
            var button = Element("Level Button", prefabs, 300, 400);
            var stars = Element("Stars", button.transform).transform;
            Add<LevelInfoView>(button, "_backgroundImage", Image("Background", button.transform),
                "_backState", Image("State", button.transform), "_levelText", Label("Number", button.transform),
                "_levelName", Label("Name", button.transform), "_lockText", Text("Lock", button.transform),
                "_textColors", new[] {Color.green, Color.yellow, Color.gray},
                "_starsImages", new[] {Image("Star 1", stars), Image("Star 2", stars), Image("Star 3", stars)},
                "_frameSelectedImage", Image("Frame", button.transform, "Frame"),
                "_levelButton", button.AddComponent<Button>());
            // The Button component is added on the template itself, so each copy carries its own.
            return button;
        }

        private static GameObject WeaponRow(Transform prefabs)
        {
            var row = Element("Weapon Row", prefabs, 600, 200);
            var buy = Button("Buy", row.transform, "Weapon Buy");
            var price = Element("Price", buy.transform);
            Image("Gold", price.transform, "Gold");
            // _imageBuyButton reads the Image already on the buy object that Button made; the
            // atlas lists the sprites for the used, take and buy states.
            Add<WeaponInfoView>(row, "_imageStateBack", Image("Back", row.transform), "_iconWeapon", Image("Icon", row.transform),
                "_weaponNameText", Label("Name", row.transform), "DamageText", Text("Damage", row.transform),
                "_shootrateText", Text("Rate", row.transform), "_price", price, "_priceText", Text("Amount", price.transform),
                "_useTakeText", Text("State", buy.transform), "_buyText", Text("BuyText", buy.transform),
                "_imageBuyButton", buy.GetComponent<Image>(), "_priceButton", buy,
                "_spriteAtlas", Atlas("Weapon Used", "Dice_Weapon_Used", "Weapon Take", "Dice_Weapon_Take", "Weapon Buy",
                    "Dice_Weapon_Buy"),
                "_whiteColorForText", Color.white, "_brownColorForText", new Color(0.55f, 0.35f, 0.2f));
            return row;
        }

        private static GameObject PurchaseWindow(Transform canvas)
        {
            var window = Element("PurchaseWindow", canvas);
            window.SetActive(false);
            // The window starts inactive; its atlas holds the Hp and Dmg sprites, the same names
            // as the lobby's aid kit and power buy buttons.
            Add<PurchaseWindowView>(window, "_titleText", Label("Title", window.transform),
                "_icon", Image("Icon", window.transform), "_confirmText", Label("Confirm", window.transform),
                "_description", Label("Description", window.transform), "_price", Label("Price", window.transform),
                "_buyButton", Button("Buy", window.transform, "Buy Button"),
                "_closeButton", Button("Close", window.transform, "Close"), "_spriteAtlas", Atlas("Hp", "Dmg"));
            return window;
        }

        private static GameObject PrivacyPolicyWindow(Transform canvas)
        {
            // Starts inactive; LobbyPanelView receives it as privacyPolicyWindow.
            var window = Element("PrivacyPolicyWindow", canvas);
            window.SetActive(false);
            Text("Text", window.transform, "Privacy policy: progress and settings are kept on this device.");
            // The check button has two sprites, Check On and Check Off, and the button starts with
            // Check On.
            Add<PrivacyPolicyWindow>(window, "checkButton", Button("Check", window.transform, "Check On"),
                "continueButton", Button("Continue", window.transform, "Continue"),
                "checkSprites", Sprites("Check On", "Check Off"));
            return window;
        }
    }
}
