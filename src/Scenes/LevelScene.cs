/*
 * Builds a level scene in code. It first makes inactive templates for pickups, the bullet, enemies
 * and effects, then the managers, HUD, spawn points, triggers and evacuation points, the
 * first-person player and the third-person objects. Each component gets its fields as name and
 * value pairs through Add, which returns the component, so one component can be passed on to
 * another. Several templates are shared: the bullet goes to every enemy and to the effect
 * prespawner. The canvas must be built before the health and power controllers, which take its
 * consumable buttons.
 */
using System;
using System.Linq;
using DefaultNamespace;
using Enemy;
using Player;
using Pool_Objects;
using Standard_Assets.Cameras.Scripts;
using Standard_Assets.Characters.ThirdPersonCharacter.Scripts;
using TMPro;
using Ui;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
using Weapon_Player;
using static Scenes.SceneKit;

namespace Scenes
{
    /// <summary>
    /// The objects that a level scene held in Unity, wired as its inspector wired them. Every Location
    /// gets this layout; spawn points, triggers and evacuation points carry the names that the data use.
    /// </summary>
    public static class LevelScene
    {
        /// <summary>
        /// Layer indices are set on objects and, shifted into bits, form layer masks: for example,
        /// the shooter's enemy-or-environment mask is 1 &lt;&lt; 9 | 1 &lt;&lt; 10 = 512 + 1024 =
        /// 1536.
        /// </summary>
        private const int PlayerLayer = 8;
        private const int EnemyLayer = 9;
        private const int EnvironmentLayer = 10;

        public static void Build()
        {
            // Templates live under this root; switching it off keeps them out of play while they
            // remain available for copying.
            var prefabs = Node("Prefabs");
            prefabs.SetActive(false);
            var gold = Item("Gold", ItemType.Gold, prefabs.transform);
            var aidKit = Item("AidKit", ItemType.AidKit, prefabs.transform);
            var power = Item("Power", ItemType.Power, prefabs.transform);
            var bullet = Node("Bullet", prefabs.transform);
            // A trigger sphere of radius 0.15, so the bullet reports overlaps instead of colliding
            // physically.
            Add<SphereCollider>(bullet, "isTrigger", true, "radius", 0.15f);
            // Gravity is off on the bullet's body, and BulletView receives that same Rigidbody,
            // which the inner Add returns.
            Add<BulletView>(bullet, "_speed", 15f, "_rigidbody", Add<Rigidbody>(bullet, "useGravity", false));
            bullet.AddComponent<ResetPooledRigidbodyComponent>();
            // The drop for each enemy type, read by the enum's int value: Zombie drops gold,
            // Shooter power, Flyer an aid kit and Boss gold. The array needs one entry per
            // TypeEnemy member, or Monster's lookup runs past its end.
            var dropOf = new[] {gold, power, aidKit, gold};
            // Enum.GetValues returns the members sorted by value, so enemies[i] is the template
            // for the type whose value is i.
            var enemies = Enum.GetValues(typeof(TypeEnemy)).Cast<TypeEnemy>()
                .Select(type => Monster(type, prefabs.transform, dropOf[(int) type], bullet)).ToArray();
            var damageText = Node("DamageText", prefabs.transform);
            Add<DamageTextEffect>(damageText, "_textMeshPro", damageText.AddComponent<TextMeshPro>());
            var blood = Effect("Blood", 1, prefabs.transform);
            var muzzleFlare = Effect("MuzzleFlare", 0.1f, prefabs.transform);
            var cartridge = Effect("Cartridge", 1, prefabs.transform);
            var portal = Node("Portal", prefabs.transform);
            portal.AddComponent<PortalView>();

            var gameManager = Node("GameManager");
            // Each Monsters entry pairs index i, cast back to TypeEnemy, with enemies[i]; this
            // matches because the enum values run from 0 to 3 without gaps.
            Add<MonstersPreSpawner>(gameManager, "_waveDatabase", GameData.Waves,
                "_monsters", enemies.Select((e, i) => new Monsters {EnemyName = (TypeEnemy) i, MonsterPrefab = e}).ToArray());
            Add<GameManager>(gameManager, "_levelsDatabase", GameData.Levels, "_waveDatabase", GameData.Waves);

            // Built here, before the two controllers further down that receive these buttons.
            var (aidKitButton, powerButton) = Canvas();

            // The ground is centred half a unit down, so the top face of its 1-unit-thick box lies
            // at height 0.
            var ground = Node("Ground", null, 0, -0.5f);
            ground.tag = "Environment";
            ground.layer = EnvironmentLayer;
            Add<BoxCollider>(ground, "size", new Vector3(200, 1, 200));

            var spowner = Node("SpownerEnemy");
            // SpownerEnemy and MonstersPreSpawner get the same enemies array, so both see the same
            // template at each index.
            Add<SpownerEnemy>(spowner, "_waveDatabase", GameData.Waves, "_enemyPrefabs", enemies,
                "_spownPoints", new[] {Node("SpawnPoint1", spowner.transform, -8, 0, 20).transform,
                    Node("SpawnPoint2", spowner.transform, 8, 0, 22).transform,
                    Node("SpawnPoint3", spowner.transform, -7, 0, 26).transform},
                "_portalEffec", portal);

            var activation = Node("ActivationManager");
            // Two activation triggers at z = 5 and z = 10, ahead of the player points, which lie
            // at negative z.
            Add<ActivationManager>(activation, "_activationTriggers",
                new[] {Trigger("Trigger1", activation.transform, 5), Trigger("Trigger2", activation.transform, 10)});

            var playerSpawn = Node("SpownPlayerManager");
            var turnedPoint = Node("PlayerPoint2", playerSpawn.transform, 0, 0, -8);
            // The second player point is turned 90 degrees about the vertical axis; the first
            // keeps the default rotation.
            turnedPoint.transform.rotation = Quaternion.Euler(0, 90, 0);
            Add<SpownPlayerManager>(playerSpawn, "_spownPoints", new[] {Node("PlayerPoint1", playerSpawn.transform, 0, 0, -2),
                turnedPoint});

            var evacuation = Node("EvacuationManager");
            evacuation.AddComponent<EvacuationManager>();
            Evacuation("Evacuation1", evacuation.transform, 8, 0);
            Evacuation("Evacuation2", evacuation.transform, -8, -4);

            // Pairs each effect template with a count; the bullet listed here is the same object
            // handed to every enemy.
            Add<FxPreSpawner>(Node("FxPreSpawner"), "_fxAmounts", new[]
            {
                new FxAmount {EffectPrefab = blood, AmountEffect = 10},
                new FxAmount {EffectPrefab = damageText, AmountEffect = 20},
                new FxAmount {EffectPrefab = muzzleFlare, AmountEffect = 10},
                new FxAmount {EffectPrefab = cartridge, AmountEffect = 10},
                new FxAmount {EffectPrefab = bullet, AmountEffect = 20}
            });
            var items = Node("SpownerItems");
            // Only aid kits and power pickups are listed for item spawning; gold enters the scene
            // only through enemy drops.
            Add<SpownerItems>(items, "_itemPrefabs", new[] {aidKit, power},
                "_points", new[] {Node("ItemPoint1", items.transform, 5, 0, 3).transform});

            // The minimap camera sits 30 units above the origin.
            var miniMap = Node("MiniMap", null, 0, 30);
            miniMap.AddComponent<Camera>();
            miniMap.AddComponent<MiniMapView>();

            // Both controllers read the same player database as the FPS player's components and
            // get the HUD buttons made by Canvas.
            Add<PlayerHealthController>(Node("PlayerHealthController"), "_playerDatabase", GameData.Players,
                "_aidKitButton", aidKitButton);
            Add<PlayerPowerController>(Node("PlayerPowerController"), "_playerDatabase", GameData.Players,
                "_powerButton", powerButton);

            FpsPlayer(blood, damageText, muzzleFlare, cartridge);
            // The third-person camera and character exist beside the FPS player; the TPS player
            // carries the same PlayerPrefab tag as the FPS root.
            Add<PlayerObjectTag>(Node("TPSCamera"), "PlayerTag", PlayerTag.TPSCamera).gameObject.AddComponent<FreeLookCam>();
            Add<PlayerObjectTag>(Node("TPSPlayer"), "PlayerTag", PlayerTag.PlayerPrefab).gameObject
                .AddComponent<ThirdPersonCharacter>();
        }

        /// <summary>
        /// The HUD, the settings window and the end-level window.
        /// </summary>
        private static (ConsumablesButtonsView aidKit, ConsumablesButtonsView power) Canvas()
        {
            // Builds a 1080 by 1920 canvas holding the HUD, the settings window and the end-level
            // window, and returns the aid kit and power button views.
            var canvas = Element("Canvas", null, 1080, 1920);
            var hud = Element("HUD", canvas.transform).transform;
            var goldImage = Image("Gold", hud, "Gold");
            var goldAmount = Label("Amount", goldImage.transform);
            // The gold shine starts hidden.
            var goldEffect = Image("Effect", goldImage.transform, "Gold Shine").gameObject;
            goldEffect.SetActive(false);
            var headshots = Element("Headshots", hud).transform;
            var healthGoal = Element("HealthGoal", hud).transform;
            var hpSlider = Image("Health", hud, "Hp Bar");
            var enemyHp = Image("Bar", Image("EnemyHealth", hud, "Enemy Hp Frame").transform, "Enemy Hp");
            var nextWave = Element("NextWave", hud);
            var monsters = Element("Monsters", hud);
            Image("Icon", monsters.transform, "Monster");
            var bossTimer = Element("BossTimer", hud);
            Image("Icon", bossTimer.transform, "Boss");
            var indicators = Element("Indicators", hud).transform;
            var settingsButton = Button("Settings", hud, "Settings");
            var aidKit = Consumable("AidKit", "Hp", hud);
            var power = Consumable("Power", "Dmg", hud);
            var settingsWindow = SettingsWindow(canvas.transform);

            // The window starts inactive. Its 1.5-second Show clip fires PlayStarSound three
            // times, at 0.6, 0.9 and 1.2 seconds, one call for each of the three star images
            // below.
            var endLevel = Element("EndLevelWindow", canvas.transform);
            endLevel.SetActive(false);
            var animator = endLevel.AddComponent<Animator>();
            animator.SetBool("Show", true);
            animator.AddClip("Show", 1.5f, false, (0.6f, "PlayStarSound"), (0.9f, "PlayStarSound"), (1.2f, "PlayStarSound"));
            var stars = Element("Stars", endLevel.transform).transform;
            var rewards = Element("Rewards", endLevel.transform).transform;
            // The slots are gold and then two drops; _rewards and _rewardsText are both built from
            // this array, so index i in each refers to the same slot.
            var rewardImages = new[] {Image("Gold", rewards, "Gold"), Image("Drop 1", rewards), Image("Drop 2", rewards)};
            Add<EndLevelWindowView>(endLevel, "_levelsDatabase", GameData.Levels,
                "_titleText", Label("Title", endLevel.transform), "_loseWinText", Text("Result", endLevel.transform),
                "_starsImage", new[] {Image("Star 1", stars), Image("Star 2", stars), Image("Star 3", stars)},
                "_rewards", rewardImages.Select(i => i.gameObject).ToArray(),
                "_rewardsText", rewardImages.Select(i => Text("Amount", i.transform)).ToArray(),
                "_menuButton", Button("Menu", endLevel.transform, "Menu"),
                "_replayButton", Button("Replay", endLevel.transform, "Replay"),
                "_nextButton", Button("Next", endLevel.transform, "Next"),
                "_spriteAtlas", Atlas("star on", "star off", "Health", "Power"));

            // The hp label starts with the text 100%, and the four indicators are ordered back,
            // left, right, low health.
            Add<UiManager>(canvas, "_goldAmount", goldAmount, "goldImage", goldImage, "goldEffect", goldEffect,
                "_starForHeadshot", Image("Star", headshots), "_headshotText", Label("Count", headshots),
                "_starForHealth", Image("Star", healthGoal), "_minHealthText", Label("Text", healthGoal),
                "_hpSlider", hpSlider, "_hpText", Label("Text", hpSlider.transform, "100%"), "_enemyHpSlider", enemyHp,
                "_popupTimeToNext", nextWave, "_timeToNextWaveText", Label("Text", nextWave.transform),
                "_popupMonstersAmount", monsters, "_monstersAmount", Label("Count", monsters.transform),
                "_bossTimer", bossTimer, "_bossTimerText", Label("Text", bossTimer.transform),
                "aimImage", Image("Aim", hud, "Aim"),
                "indicators", new[] {Image("Hit Back", indicators, "Hit Back"), Image("Hit Left", indicators, "Hit Left"),
                    Image("Hit Right", indicators, "Hit Right"), Image("Low Health", indicators, "Low Health")},
                "_settingsButton", settingsButton, "_settingsWindow", settingsWindow.gameObject,
                "_endLevelWindow", endLevel, "_spriteAtlas", Atlas("StarOn", "StarOff"));
            return (aidKit, power);
        }

        /// <summary>
        /// Makes a HUD button with an amount label and a cooldown image, and returns its view so
        /// Build can hand it to a controller.
        /// </summary>
        private static ConsumablesButtonsView Consumable(string name, string sprite, Transform hud)
        {
            var button = Button(name, hud, sprite);
            return Add<ConsumablesButtonsView>(button.gameObject, "_amountText", Label("Amount", button.transform),
                "_kdImage", Image("Cooldown", button.transform, "Cooldown"));
        }

        /// <summary>
        /// The player root that SpownPlayerManager places, holding the first-person player.
        /// </summary>
        private static void FpsPlayer(GameObject blood, GameObject damageText, GameObject muzzleFlare, GameObject cartridge)
        {
            var root = Node("Player");
            Add<PlayerObjectTag>(root, "PlayerTag", PlayerTag.PlayerPrefab);
            var fps = Node("FPSPlayer", root.transform);
            fps.tag = "Player";
            fps.layer = PlayerLayer;
            Add<CapsuleCollider>(fps, "center", new Vector3(0, 1, 0));
            fps.AddComponent<FirstPersonController>();
            Add<PlayerObjectTag>(fps, "PlayerTag", PlayerTag.FPSPlayer);
            // The camera sits at height 1.6 inside the FPS object; both hand sets and the weapon
            // models hang under it, so they follow the view.
            var camera = Node("Camera", fps.transform, 0, 1.6f);
            camera.tag = "MainCamera";
            var hands = new[] {Node("Hands Pistol", camera.transform), Node("Hands Rifle", camera.transform)};
            // Makes one hidden model for each weapon in the data: Heavy_Rifle goes under the rifle
            // hands and every other weapon under the pistol hands. Each model has a ShootPoint 0.4
            // in front of it.
            var weapons = GameData.Weapons.GetAll().Select(w =>
            {
                var rifle = w.NameWeapon == NameWeapon.Heavy_Rifle;
                var model = Node(w.Name, hands[rifle ? 1 : 0].transform, 0.3f, -0.3f, 0.5f);
                model.SetActive(false);
                return new WeaponObject
                {
                    NameWeapon = w.NameWeapon, WeaponPrefab = model, WeaponAnimator = model.AddComponent<Animator>(),
                    ShootPoint = Node("ShootPoint", model.transform, 0, 0.1f, 0.4f).transform
                };
            }).ToArray();
            var powerEffect = Node("PowerEffect", camera.transform);
            Add<PlayerHealth>(fps, "_playerDatabase", GameData.Players, "_aidKitEffect", Node("AidKitEffect", fps.transform));
            var weaponView = Add<PlayerWeaponView>(fps, "_weaponObjects", weapons);
            // The shot mask 1536 covers the enemy and environment layers and leaves out the
            // player's layer 8; the shooter also gets the same four effect templates that
            // FxPreSpawner lists.
            Add<ShootPlayer>(fps, "_playerDatabase", GameData.Players, "_powerEffect", powerEffect,
                "_weaponDatebase", GameData.Weapons, "_playerWeaponView", weaponView, "_typePers", TypePers.FPS,
                "_bloodSplash", blood, "_effectDamage", damageText, "_muzzleFlare", muzzleFlare,
                "_cartrigeEffect", cartridge, "_camera", camera.AddComponent<Camera>(),
                "_leyerEnemyAndEnvironment", (LayerMask) (1 << EnemyLayer | 1 << EnvironmentLayer),
                "_handsPistol", hands[0], "_handsRifle", hands[1]);
            fps.AddComponent<PlayerSounds>();
        }

        /// <summary>
        /// Builds one enemy template: a body, a separate head collider, animation clips with
        /// events, and enemy components set from its type.
        /// </summary>
        private static GameObject Monster(TypeEnemy type, Transform prefabs, GameObject drop, GameObject bullet)
        {
            var enemy = Node(type.ToString(), prefabs);
            enemy.tag = "Enemy";
            enemy.layer = EnemyLayer;
            // The boss is scaled by 1.5, so its 1.5-high capsule stands 2.25 tall in the world.
            if (type == TypeEnemy.Boss) enemy.transform.localScale = Vector3.one * 1.5f;
            Add<CapsuleCollider>(enemy, "center", new Vector3(0, 0.75f, 0), "height", 1.5f, "radius", 0.4f);
            enemy.AddComponent<Rigidbody>();
            var animator = enemy.AddComponent<Animator>();
            // The attack clip lasts one second and fires HitPlayer halfway through; the shoot clip
            // lasts 1.5 seconds and fires Shoot at 0.5; the die clip calls StopAttack at its start
            // and OnDie at its end.
            animator.AddClip("IsAttack", 1, true, (0.5f, "HitPlayer"));
            animator.AddClip("IsShoot", 1.5f, true, (0.5f, "Shoot"));
            animator.AddClip("IsDie", 1, false, (0, "StopAttack"), (1, "OnDie"));
            var body = Add<SkinnedMeshRenderer>(Node("Body", enemy.transform), "sharedMaterial", MaterialOf(type));
            var headBone = Node("HeadBone", enemy.transform, 0, 1.75f);
            // The head is its own object with the enemy tag, layer and a 0.25 sphere, at the same
            // height as HeadBone, so its collider is separate from the body capsule.
            var head = Node("Head", enemy.transform, 0, 1.75f);
            head.tag = "Enemy";
            head.layer = EnemyLayer;
            Add<SphereCollider>(head, "radius", 0.25f);
            Add<HeadController>(head, "_headBone", headBone.transform);

            var parameters = Add<EnemyParameters>(enemy, "_enemyDatabase", GameData.Enemies, "_typeEnemy", type);
            // Each enemy drops the item that dropOf gives its type and passes its own body
            // renderer, whose material is new for every enemy.
            Add<EnemyHealth>(enemy, "_itemPrefab", drop, "_enemyParameters", parameters, "meshRenderer", body);
            var flying = type == TypeEnemy.Flyer;
            // The boss attacks within 2 units and the others within 1.5. Only Shooter gets the
            // shooter flag, although every type receives the bullet and a 10-unit shoot radius.
            Add<EnemyAttack>(enemy, "_radiusAttack", type == TypeEnemy.Boss ? 2f : 1.5f,
                "_layerMaskPlayer", (LayerMask) (1 << PlayerLayer),
                "_layerMaskEnvironment", (LayerMask) (1 << PlayerLayer | 1 << EnvironmentLayer),
                "_isShooter", type == TypeEnemy.Shooter, "_isFlying", flying, "_radiusShoot", 10f, "_bullet", bullet,
                "_shootPoint", Node("ShootPoint", enemy.transform, 0, 1.2f, 0.8f).transform);
            enemy.AddComponent<EnemySounds>();
            // Flyers end here with a flying controller; walking types get the third-person
            // character, AI control and target setter instead.
            if (flying)
            {
                enemy.AddComponent<FlyingCharacterController>();
                return enemy;
            }

            enemy.AddComponent<ThirdPersonCharacter>();
            enemy.AddComponent<AICharacterControl>();
            enemy.AddComponent<EnemyTargetSetter>();
            return enemy;
        }

        /// <summary>
        /// A fresh material on each call, named after the type, for example "Boss Material".
        /// </summary>
        private static Material MaterialOf(TypeEnemy type) => new Material {name = type + " Material"};

        /// <summary>
        /// An item template is a trigger sphere carrying its ItemType.
        /// </summary>
        private static GameObject Item(string name, ItemType type, Transform prefabs)
        {
            var item = Node(name, prefabs);
            Add<SphereCollider>(item, "isTrigger", true);
            Add<ItemView>(item, "_itemType", type);
            return item;
        }

        /// <summary>
        /// The destroy time is 1 second for blood and cartridges and 0.1 for the muzzle flare.
        /// </summary>
        private static GameObject Effect(string name, float destroyTime, Transform prefabs)
        {
            var effect = Node(name, prefabs);
            Add<ObjectDestroyer>(effect, "_destroyTime", destroyTime);
            return effect;
        }

        private static ActivationTrigger Trigger(string name, Transform parent, float z)
        {
            var trigger = Node(name, parent, 0, 0, z);
            // A 6 × 3 × 2 trigger box centred 1.5 up, so it reaches from the trigger's base to a
            // height of 3 and is 2 deep along z.
            Add<BoxCollider>(trigger, "isTrigger", true, "center", new Vector3(0, 1.5f, 0), "size", new Vector3(6, 3, 2));
            Node("Marker", trigger.transform).AddComponent<SpriteRenderer>();
            return trigger.AddComponent<ActivationTrigger>();
        }

        private static void Evacuation(string name, Transform parent, float x, float z)
        {
            var point = Node(name, parent, x, 0, z);
            // A 3-high capsule of radius 1.5 centred 1.5 up, so it also reaches from the base to a
            // height of 3.
            Add<CapsuleCollider>(point, "isTrigger", true, "center", new Vector3(0, 1.5f, 0), "radius", 1.5f, "height", 3f);
            Node("Effect", point.transform).AddComponent<ParticleSystem>();
            Node("Marker", point.transform).AddComponent<SpriteRenderer>();
            point.AddComponent<EvacuationPoint>();
        }
    }
}
