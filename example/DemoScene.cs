// The host's demo scene: builds, as Unity's scene loader would, the objects, components, serialized fields, prefabs
// and config assets (blank placeholder sprites and clips named after what they stand for), then starts it as the
// game starts: a SceneContext running SoundInstaller and GameContextInstaller. No game logic lives here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Common.Scripts;
using Config;
using Domain;
using Model;
using Presentation;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using View;
using Zenject;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace Example
{
    /// <summary>The running demo scene: its SceneContext, the container, and its objects by name.</summary>
    public sealed class Demo
    {
        /// <summary>
        /// Build fills this list through Go, which adds every parentless object and leaves it
        /// inactive; Prefab takes templates out again. Whatever is still listed when the context
        /// has run gets activated at the end of Build.
        /// </summary>
        internal readonly List<GameObject> Roots = new();
        /// <summary>
        /// Build sets this right after it creates the SceneContext object, before any installer or
        /// game object exists, so Container can be read once Build has started.
        /// </summary>
        public SceneContext Context { get; internal set; }
        /// <summary>
        /// Reads through Context on every access, so it needs Context to have been set; on a Demo
        /// whose Context is still null this throws a NullReferenceException.
        /// </summary>
        public DiContainer Container => Context.Container;

        /// <summary>
        /// Resolves from the scene container, so after Build this returns whatever the installers
        /// bound for T, the same instances the game code was given.
        /// </summary>
        public T Resolve<T>() => Container.Resolve<T>();

        /// <summary>The object named NAME (NAME#i: the i-th of that name), active ones first; null when none.</summary>
        public GameObject Find(string name)
        {
            // Only the first '#' suffix counts. "Slot3" gives parts ["Slot3"] and skips none,
            // while "Weapon#1" skips one match and takes the second object named "Weapon". A
            // suffix that is not an integer makes int.Parse throw.
            var parts = name.Split('#');
            return Object.FindObjectsOfType<Transform>(true).Select(t => t.gameObject).Where(g => g.name == parts[0])
                .OrderBy(g => !g.activeInHierarchy).Skip(parts.Length > 1 ? int.Parse(parts[1]) : 0).FirstOrDefault();
        }

        /// <summary>
        /// Returns null both when no object has the name and when the object found lacks a T
        /// component.
        /// </summary>
        public T Get<T>(string name) where T : class => Find(name)?.GetComponent<T>();

        /// <summary>Ends the scene as quitting does: the context goes first (Dispose runs), then every object.</summary>
        public void Quit()
        {
            // The context object is destroyed before Host.Reset is called, so the context's
            // teardown runs ahead of the rest of the scene.
            Object.Destroy(Context.gameObject);
            Host.Reset();
        }
    }

    /// <summary>
    /// Builds the whole demo scene in code through the helpers below, which create objects,
    /// components and assets and fill their non-public serialized fields by name through
    /// reflection.
    /// </summary>
    public static class DemoScene
    {
        /// <summary>
        /// These are layer indices. They are given to Go for an object's layer, and as 1 &lt;&lt;
        /// layer for mask fields, so SolidLayer 11 becomes the mask 2048 and EnemyLayer 12 becomes
        /// 4096.
        /// </summary>
        public const int PlayerLayer = 8, ItemLayer = 9, ResourceLayer = 10, SolidLayer = 11, EnemyLayer = 12;
        /// <summary>
        /// Go and Prefab record roots on this shared instance, so Build must assign it before its
        /// first Go call. A second Build replaces it, and only one scene is built at a time.
        /// </summary>
        private static Demo _demo;

        public static Demo Build(int seed = 1)
        {
            // Resets the host before anything is created. Seeding UnityEngine.Random right after
            // means the same seed gives the game code the same random sequence on every run.
            Host.Reset();
            Random.InitState(seed);
            _demo = new Demo();
            // The context object is a root like the rest, so it stays inactive until the end of
            // Build; both installers are added to it there.
            var contextObject = Go("SceneContext", null);
            // Stores the context on the Demo at once, so Demo.Container can reach it while the
            // rest of the scene is still being built.
            var context = _demo.Context = Add<SceneContext>(contextObject);

            // Data assets.
            var stickL = Item("Light stick", ItemType.StickLight, ItemPhase.Light, "Wood from a sunlit tree.");
            // Each resource comes in a light and a dark variant with its own ItemPhase. The world
            // items, the tree and the recipes below refer to these pairs.
            var stickD = Item("Dark stick", ItemType.StickDark, ItemPhase.Dark, "Wood from a tree at night.");
            var stoneL = Item("Light stone", ItemType.StoneLight, ItemPhase.Light, "A warm pebble.");
            var stoneD = Item("Dark stone", ItemType.StoneDark, ItemPhase.Dark, "A cold pebble.");
            // Any name and value pairs after the description are applied after Item's own fields.
            // Here they mark the berry as food and give it one Eat effect of 25.
            var berryL = Item("Sun berry", ItemType.BerryLight, ItemPhase.Light, "Food for the light form.",
                "_isFood", true, "_effects", new[] { Fx(ItemEffectType.Eat, 25) });
            var berryD = Item("Moon berry", ItemType.BerryDark, ItemPhase.Dark, "Food for the dark form.",
                "_isFood", true, "_effects", new[] { Fx(ItemEffectType.Eat, 25) });
            // Tea has only a light variant, and its world item below has no night item. It is
            // flagged for use in any form and plays the drink sound.
            var tea = Item("Berry tea", ItemType.BerryTeaLight, ItemPhase.Light, "A drink for any form.", "_isFood", true,
                "_consumeSoundType", ItemConsumeSoundType.Drink, "_canUseInAnyForm", true, "_effects", new[] { Fx(ItemEffectType.Eat, 15) });
            // The weapon's sprite lives in its own nested WeaponDefinition asset, which is stored
            // in the item's _weaponDefinition field.
            var daggersL = Item("Light daggers", ItemType.WeaponLightOne, ItemPhase.Light, "Hurts dark enemies.",
                "_weaponDefinition", Asset<WeaponDefinition>("LightDaggers", "_daggersSprite", Sprite.Create("daggers_light")));
            var daggersD = Item("Dark daggers", ItemType.WeaponDarkOne, ItemPhase.Dark, "Hurts light enemies.",
                "_weaponDefinition", Asset<WeaponDefinition>("DarkDaggers", "_daggersSprite", Sprite.Create("daggers_dark")));
            // The armor and the fence are usable items whose effects add 3 to the Heart's armor or
            // to its fence.
            var armor = Item("Light armor", ItemType.ArmorLight, ItemPhase.Light, "Guards the Heart: 3 hits.",
                "_isUsable", true, "_effects", new[] { Fx(ItemEffectType.AddHeartArmor, 3) });
            var fence = Item("Light fence", ItemType.WallLight, ItemPhase.Light, "Fences the Heart: 3 hits.",
                "_isUsable", true, "_effects", new[] { Fx(ItemEffectType.AddHeartFence, 3) });
            // The duration is in game minutes: 240 minutes is the 4 hours the description gives,
            // and 1.5 is the speed factor.
            var speed = Item("Swift potion", ItemType.SpeedPotionLight, ItemPhase.Light, "Speed x1.5 for 4 hours.", "_isUsable", true,
                "_canUseInAnyForm", true, "_consumeSoundType", ItemConsumeSoundType.Drink,
                "_effects", new[] { Fx(ItemEffectType.IncreaseMoveSpeed, 1.5f, 240) });
            // A single effect that restores 5 to the Heart's health. It is usable in any form and
            // plays the drink sound.
            var heal = Item("Heart potion", ItemType.HealthPotionLight, ItemPhase.Light, "Heals the Heart by 5.", "_isUsable", true,
                "_canUseInAnyForm", true, "_consumeSoundType", ItemConsumeSoundType.Drink,
                "_effects", new[] { Fx(ItemEffectType.RestoreHeartHealth, 5) });
            // Each ingredient is an (item, amount) tuple. Recipe turns each one into a
            // CraftIngredient, and a recipe's category picks the crafting tab it is listed under.
            var recipes = new[]
            {
                Recipe("Light armor", CraftRecipeCategory.Protection, armor, (stickL, 2), (stoneL, 1)),
                Recipe("Light fence", CraftRecipeCategory.Protection, fence, (stickL, 3)),
                Recipe("Swift potion", CraftRecipeCategory.Power, speed, (berryL, 1), (stoneL, 1)),
                Recipe("Heart potion", CraftRecipeCategory.Recovery, heal, (tea, 1), (berryL, 1)),
                Recipe("Dark daggers", CraftRecipeCategory.Weapon, daggersD, (stickD, 2)),
                Recipe("Light daggers", CraftRecipeCategory.Weapon, daggersL, (stickL, 2), (stoneL, 2)),
            };
            // These two characters are passed to every Dialogue call below: the Spirit as the left
            // character and the Wanderer as the right one.
            var spirit = Asset<DialogueCharacterDefinition>("Spirit", "_displayName", "Heart Spirit", "_portrait", Sprite.Create("portrait_spirit"));
            var wanderer = Asset<DialogueCharacterDefinition>("Wanderer", "_displayName", "Wanderer", "_portrait", Sprite.Create("portrait_wanderer"));
            // The last word of each title names that card's decoration: "The First Dawn" gives the
            // prefab "DecorDawn" with the sprite "decor_dawn". Prefab takes each decoration out of
            // the roots, so it is never activated in place.
            var cards = new[] { ("The First Dawn", "The Heart was lit by the first sunrise."), ("The Shadow Pact", "Night and day once shared one Heart."),
                ("The Ember Song", "Embers sing to those who keep the Heart warm.") }
                .Select(c => Asset<LoreCardDefinition>(c.Item1, "_title", c.Item1, "_text", c.Item2,
                    "_decorationPrefab", Prefab(Sprites("Decor" + c.Item1.Split(' ').Last(), null, "decor_" + c.Item1.Split(' ').Last().ToLower())))).ToArray();
            // There are two cycles: a day story cycle, then a night combat cycle with 2 enemies
            // that grants the three lore cards when all enemies are killed.
            var cycles = Asset<GameCycleConfig>("GameCycleConfig", "_cycles", new[]
            {
                New<GameCycleDefinition>("_id", "day-1", "_type", GameCycleType.Story, "_phase", DayPhase.Day, "_startDialogue", Dialogue(spirit, wanderer,
                    "Wake up, wanderer. The Heart needs you.", "Where am I?",
                    "Gather by day and craft at the bench. At night the shadows come for the Heart.")),
                New<GameCycleDefinition>("_id", "night-1", "_type", GameCycleType.StoryCombat, "_phase", DayPhase.Night, "_enemyCount", 2,
                    "_rewardIfAllEnemiesKilled", true, "_rewardCards", cards, "_startDialogue", Dialogue(spirit, wanderer,
                    "Night falls. You are dark now: only dark weapons hurt the light ones.", "Then I will make dark daggers.")),
            });
            // Each (type, text) tuple becomes a MiniTalkMessageEntry whose _messages array holds
            // that one text.
            var talk = Asset<MiniTalkMessageConfig>("MiniTalkMessageConfig", "_entries", new (MiniTalkMessageType, string)[]
            {
                (MiniTalkMessageType.CannotEatWrongPhaseFood, "I can't eat that in this form."), (MiniTalkMessageType.AteItem, "Yum!"),
                (MiniTalkMessageType.WeaponCrafted, "A new weapon!"), (MiniTalkMessageType.CannotUseWrongPhaseItem, "That does nothing in this form."),
                (MiniTalkMessageType.CannotPlaceObject, "The Heart already has one."), (MiniTalkMessageType.HungerHungry, "I'm getting hungry..."),
                (MiniTalkMessageType.HungerStarving, "I'm starving!"), (MiniTalkMessageType.AttackWithRightMouse, "Right mouse button to attack."),
            }.Select(e => New<MiniTalkMessageEntry>("_type", e.Item1, "_messages", new[] { e.Item2 })).ToArray());
            // Created without fields. Its Config is set next through the property, not through
            // reflection.
            var sounds = Asset<SoundConfig>("SoundConfig");
            // Creates one Sound for every SoundType value, each with a clip named after that
            // value. Values whose names end in "Music" get SourceType.All, and every other value
            // gets Sfx.
            sounds.Config = Enum.GetValues<SoundType>().Select(t => new Sound
            {
                SoundType = t, AudioClip = AudioClip.Create(t.ToString()),
                SourceType = t.ToString().EndsWith("Music") ? SourceType.All : SourceType.Sfx,
            }).ToList();
            // Light is the day form and Dark the night form. The hunger config nests one light and
            // one dark HungerConfig, both left with their default field values.
            var playerConfig = Asset<PlayerConfig>("PlayerConfig", "_dayForm", PlayerForm.Light, "_nightForm", PlayerForm.Dark,
                "_hungerConfig", Asset<PlayerHungerConfig>("PlayerHungerConfig", "_lightHungerConfig", Asset<HungerConfig>("LightHunger"),
                    "_darkHungerConfig", Asset<HungerConfig>("DarkHunger")));

            // Prefabs.
            var soundWorld = Go("SoundWorld", null);
            // The music source and the sfx source are separate child objects of SoundWorld, each
            // with its own AudioSource.
            Add<SoundWorld>(soundWorld, "_config", sounds, "_music", Add<AudioSource>(Go("Music", soundWorld)), "_sfx", Add<AudioSource>(Go("Sfx", soundWorld)));
            // SoundWorld is a template and not part of the scene. SoundInstaller gets its
            // component below.
            Prefab(soundWorld);
            // Only the enemy root is on EnemyLayer; its children keep Go's default layer 0. The
            // melee mask is 1 << EnemyLayer, which matches this root.
            var enemy = Go("Enemy", null, default, EnemyLayer);
            // The extra sprite names become child objects through the regex in Sprites:
            // "enemy_eyes_light" becomes "EnemyEyesLight". The Child lookups in the next call
            // depend on those derived names.
            var enemyVisual = Sprites("Visual", enemy, "enemy", "enemy_eyes_light", "enemy_eyes_dark");
            // The bar sits 1.4 above the enemy and is hidden while its value is full.
            var enemyBar = Bar("HealthBar", enemy, P(0, 1.4f), "enemy_health", ValueBarVisibilityMode.HideWhenFull);
            // Set converts the int mask 1 << SolidLayer to the LayerMask field type. The box
            // collider is 0.6 wide, 1 tall and 0.4 deep, with its bottom at the enemy's origin.
            Add<EnemyView>(enemy, "_rigidbody", Add<Rigidbody>(enemy), "_collider", Box(enemy, P(0.6f, 1, 0.4f)), "_visualRoot", enemyVisual.transform,
                "_animator", Add<Animator>(enemyVisual), "_lightAnimatorController", Controller("enemy_light"),
                "_darkAnimatorController", Controller("enemy_dark"), "_spriteRendererWeapon", Add<SpriteRenderer>(Go("Weapon", enemyVisual, P(0.4f, 0.6f))),
                "_lightWeapon", Sprite.Create("enemy_sword_light"), "_nightWeapon", Sprite.Create("enemy_sword_dark"),
                "_lightEae", Child(enemyVisual, "EnemyEyesLight"), "_nightEae", Child(enemyVisual, "EnemyEyesDark"),
                "_healthBarView", enemyBar, "_solidMask", 1 << SolidLayer);
            Add<DepthSortableView>(enemy);
            // From here on the enemy is a template handed to EnemyInstaller, and it stays
            // inactive.
            Prefab(enemy);

            // Camera and systems.
            var cameraObject = Go("Main Camera", null, P(0, 10, -10));
            // Tags this object as the main camera.
            cameraObject.tag = "MainCamera";
            // Pitched 45 degrees down from its spot 10 up and 10 back, so the camera looks at the
            // area around the origin.
            cameraObject.transform.rotation = Quaternion.Euler(45f, 0f, 0f);
            var camera = Add<Camera>(cameraObject);
            var systems = Go("Systems", null);
            // Asks for a 60 frames per second target.
            Add<ApplicationFrameLimiter>(systems, "_targetFrameRate", 60);
            // Both cursors are blank 32 by 32 textures, told apart only by their names.
            Add<DayPhaseCursorView>(systems, "_dayCursor", new Texture2D(32, 32) { name = "cursor_day" },
                "_nightCursor", new Texture2D(32, 32) { name = "cursor_night" });
            // The typed commands build their pointer events from EventSystem.current, and this is
            // the scene's one EventSystem.
            Add<EventSystem>(systems);

            // World.
            var world = Go("World", null);
            // The player root alone is on PlayerLayer, which the crafting station's player mask
            // tests for.
            var player = Go("Player", world, default, PlayerLayer);
            var visual = Sprites("Visual", player, "player");
            // The socket sits 1.2 above the visual's origin. The pupils below it are what the
            // look-at view moves inside the socket.
            var eyes = Go("EyeSocket", visual, P(0, 1.2f));
            // Pupils has no sprite of its own. Its children EyesLight and EyesDark come from the
            // sprite names and are fetched by Child for the form view.
            var pupils = Sprites("Pupils", eyes, null, "eyes_light", "eyes_dark");
            Add<PlayerEyeLookAtCursorView>(eyes, "_eyeSocket", eyes.transform, "_eyeVisual", pupils.transform, "_camera", camera);
            var weapon = Go("Weapon", visual, P(0, 1.35f));
            // One Animator on the visual is shared by the movement, form and melee views. The
            // footstep view sits on the same object.
            var playerAnimator = Add<Animator>(visual);
            // The "footstep" command finds this component and sends a "Footstep" message to its
            // object.
            Add<PlayerFootstepAnimationEventView>(visual);
            // A 0.6 by 1 by 0.4 box whose bottom face is at the player's origin, because Box
            // centres it at half its height.
            var playerBox = Box(player, P(0.6f, 1, 0.4f));
            // Movement is tested against solid objects only: the rock and the Heart are the
            // objects on SolidLayer.
            var movement = Add<PlayerMovementView>(player, "_rigidbody", Add<Rigidbody>(player), "_boxCollider", playerBox,
                "_solidMask", 1 << SolidLayer, "_visualRoot", visual.transform, "_animator", playerAnimator);
            // The camera follows this component, which is handed to CameraInstaller as its follow
            // target.
            var followTarget = Add<CameraFollowTargetView>(player);
            Add<PlayerSurfaceDetectorView>(player);
            var formView = Add<PlayerFormView>(player, "_animator", playerAnimator, "_eaeLight", Child(pupils, "EyesLight"),
                "_eaeNight", Child(pupils, "EyesDark"), "_lightAnimatorController", Controller("player_light"),
                "_darkAnimatorController", Controller("player_dark"));
            // The weapon object sits 1.35 above the visual, and its renderer shows the daggers
            // sprite.
            var weaponView = Add<PlayerWeaponView>(weapon, "_daggersRenderer", Add<SpriteRenderer>(weapon));
            // The attack starts at the player's own transform and hits only objects on EnemyLayer,
            // mask 4096.
            var melee = Add<PlayerMeleeAttackView>(player, "_animator", playerAnimator, "_origin", player.transform, "_targetMask", 1 << EnemyLayer);
            Add<DepthSortableView>(player);

            var itemsRoot = Go("WorldItems", world);
            // Each tuple is name, x position, day item, night item and amount. Tea has no night
            // item.
            var worldItems = new[] { ("Stick", 2f, stickL, stickD, 2), ("Stone", 4f, stoneL, stoneD, 2), ("Berry", 6f, berryL, berryD, 3), ("Tea", 8f, tea, null, 1) }
                .Select(i =>
                {
                    // Passing a null sprite gives an object without a renderer. The SpriteRenderer
                    // is added separately when the WorldItemView is set up.
                    var go = Sprites(i.Item1 + "Item", itemsRoot, null);
                    // The items sit in a row along x at 2, 4, 6 and 8.
                    go.transform.localPosition = P(i.Item2, 0);
                    go.layer = ItemLayer;
                    // A trigger box of 0.5 on each side.
                    Box(go, P(0.5f, 0.5f, 0.5f), true);
                    Add<DepthSortableView>(go);
                    // Each item gets its own spawn config asset named after it, for example
                    // "StickSpawn" with 2 sticks, light by day and dark by night.
                    return Add<WorldItemView>(go, "_config", Asset<ItemSpawnConfig>(i.Item1 + "Spawn", "_item", i.Item3, "_nightItem", i.Item4,
                        "_amount", i.Item5), "_spriteRenderer", Add<SpriteRenderer>(go), "_hint", Hint(go, "E: pick up"));
                }).ToArray();
            // The prefab carries only a WorldItemView, with no renderer, collider or hint. Its
            // config is read by reflection from the first world item, so it uses the stick spawn
            // config.
            var worldItemPrefab = Go("WorldItem", null);
            Add<WorldItemView>(worldItemPrefab, "_config", Get(worldItems[0], "_config"));
            Prefab(worldItemPrefab);

            var tree = Sprites("Tree", world, "tree");
            tree.transform.localPosition = P(-3, 0);
            tree.layer = ResourceLayer;
            // By day the tree gives light sticks and by night dark sticks, with a base amount of
            // 2. The preview renderer sits 2.2 above the tree.
            var treeView = Add<ResourceNodeView>(tree, "_config", Asset<ResourceNodeConfig>("TreeNode", "_dayItem", stickL, "_nightItem", stickD,
                    "_baseAmount", 2), "_interactionCollider", Box(tree, P(1, 2, 1)), "_previewRenderer", Add<SpriteRenderer>(Go("Preview", tree, P(0, 2.2f))),
                "_hint", Hint(tree, "E: harvest"));
            Add<DepthSortableView>(tree);

            // The station keeps the default layer. Its 2 by 1 by 2 trigger is tested against the
            // player's layer through _playerLayerMask.
            var station = Sprites("CraftingStation", world, "workbench");
            station.transform.localPosition = P(0, 0, -3);
            var stationView = Add<CraftingStationView>(station, "_interactionCollider", Box(station, P(2, 1, 2), true),
                "_playerLayerMask", 1 << PlayerLayer, "_hintRoot", Hint(station, "E: craft"));
            Add<DepthSortableView>(station);
            // The pond is only a trigger zone that marks water as the footstep surface. It is not
            // on SolidLayer, so it does not block movement.
            var pond = Sprites("Pond", world, "water");
            pond.transform.localPosition = P(-3, 0, -3);
            Box(pond, P(2, 1, 2), true);
            Add<FootstepSurfaceZoneView>(pond, "_surfaceType", FootstepSurfaceType.Water);
            // A rock on SolidLayer with a solid box, the obstacle that the movement's solid mask
            // stops at.
            var rock = Sprites("Rock", world, "rock");
            rock.transform.localPosition = P(4, 0, -3);
            rock.layer = SolidLayer;
            Box(rock, P(1, 1, 1));
            Add<DepthSortableView>(rock);
            var ground = Go("Ground", world);
            // Four ground corners spanning x from -10 to 10 and z from -10 to 16, which covers the
            // Heart at z 6 and the spawn points at z 12.
            Add<EditableColliderTool>(ground).points.AddRange(new[] { P(-10, 0, -10), P(10, 0, -10), P(10, 0, 16), P(-10, 0, 16) });

            // The Heart has no sprite of its own. It has six child renderers, HeartLight,
            // HeartDark, ArmorLight, ArmorDark, FenceLight and FenceDark, which HeartView fetches
            // by name with Child.
            var heart = Sprites("Heart", world, null, "heart_light", "heart_dark", "armor_light", "armor_dark", "fence_light", "fence_dark");
            heart.transform.localPosition = P(0, 0, 6);
            // Being on SolidLayer lets the Heart block the player's and the enemies' movement,
            // since both use a solid mask built from this layer.
            heart.layer = SolidLayer;
            Box(heart, P(1, 1, 1));
            // The Heart's health bar is always visible, unlike the enemy bar.
            var heartView = Add<HeartView>(heart, "_healthBar", Bar("HealthBar", heart, P(0, 2), "heart_health", ValueBarVisibilityMode.Always),
                "_lightHeart", Child(heart, "HeartLight"), "_darkHeart", Child(heart, "HeartDark"), "_lightArmor", Child(heart, "ArmorLight"),
                "_darkArmor", Child(heart, "ArmorDark"), "_lightFence", Child(heart, "FenceLight"), "_darkFence", Child(heart, "FenceDark"));
            // Three decoration points around the Heart, one per lore card offered as reward: left,
            // right and behind it along z.
            var decoration = Add<HeartDecorationView>(heart, "_decorationPoints",
                new[] { P(-1.2f, 0), P(1.2f, 0), P(0, 0, 1.2f) }.Select((p, i) => Go("DecorPoint" + i, heart, p).transform).ToArray());
            Add<DepthSortableView>(heart);
            // An empty parent for enemies. It is passed to EnemyInstaller as _enemyRoot.
            var enemies = Go("Enemies", world);
            // Three spawn points at x -3, 0 and 3, all at z 12, beyond the Heart at z 6 as seen
            // from the player's start.
            var spawnPoints = new[] { -3f, 0f, 3f }.Select((x, i) => Add<EnemySpawnPointView>(Go("SpawnPoint" + i, world, P(x, 0, 12)))).ToArray();
            var sun = Go("Sun", world, P(0, 20));
            sun.transform.rotation = Quaternion.Euler(-90f, -30f, 0f);
            // Added with AddComponent directly, because the light needs no serialized fields.
            sun.AddComponent<Light>();
            var lighting = Add<DayNightLightingView>(sun, "_lightTransform", sun.transform);

            // Canvas: HUD.
            var canvas = Go("Canvas", null, default, 0, true);
            var clock = Go("Clock", canvas, P(1800, 1000));
            Img("ClockFace", clock, "clock_face");
            // The day text is formatted from "Day {0}", which fills the day number in as a
            // composite format argument.
            var clockView = Add<TimeOfDayClockView>(clock, "_arrow", Img("ClockArrow", clock, "clock_arrow").transform,
                "_dayText", Text("DayText", clock, "", P(0, -70)), "_dayFormat", "Day {0}");
            var hunger = Go("HungerBars", canvas, P(150, 1000));
            // Both hunger bars stay visible at all times, one for the light form and one for the
            // dark form.
            var hungerView = Add<HungerView>(hunger, "_lightBar", Bar("LightHunger", hunger, default, "hunger_light", ValueBarVisibilityMode.Always),
                "_darkBar", Bar("DarkHunger", hunger, default, "hunger_dark", ValueBarVisibilityMode.Always));
            var miniTalk = Go("MiniTalk", canvas, P(960, 760));
            // The bubble object is the talk root that the view shows and hides, and the text is a
            // child of it.
            var bubble = Img("Bubble", miniTalk, "speech_bubble").gameObject;
            var miniTalkView = Add<MiniTalkView>(miniTalk, "_talkRoot", bubble, "_talkText", Text("Text", bubble, ""));
            var pauseButton = Btn("PauseButton", canvas, "Pause", P(1860, 1040));

            // Inventory: quick bar 0-4, main slots 5-24 on a panel the bag button opens.
            var inventory = Go("Inventory", canvas);
            var quickBar = Go("QuickBar", inventory, P(960, 60));
            // Size sets the RectTransform's sizeDelta: 560 by 110 holds five slots 110 apart.
            Size(quickBar, 560, 110);
            var mainSlots = Go("MainSlots", inventory, P(960, 400));
            Size(mainSlots, 560, 460);
            // Slots 0 to 4 form the quick bar at x (i - 2) * 110, from -220 to 220. Slots 5 to 24
            // form a 5 by 4 grid. For slot 12, (12 - 5) % 5 = 2 gives x 0, and (12 - 5) / 5 = 1
            // gives y 160 - 110 = 50. Slot 24 lands at (220, -170).
            var slots = Enumerable.Range(0, 25).Select(i => Slot(i, i < 5 ? quickBar : mainSlots,
                i < 5 ? P((i - 2) * 110, 0) : P((i - 5) % 5 * 110 - 220, 160 - (i - 5) / 5 * 110))).ToArray();
            var tooltip = Go("Tooltip", inventory);
            // Both areas are passed as the inventory's own areas. The drag icon is an image with
            // no sprite.
            var inventoryView = Add<InventoryPanelView>(inventory, "_slotViews", slots, "_mainSlotsPanel", Add<UIPanelTweenView>(mainSlots),
                "_toggleMainButton", Btn("BagButton", inventory, "Bag", P(1300, 60)), "_inventoryAreas", new[] { Rect(quickBar), Rect(mainSlots) },
                "_tooltipRoot", Rect(tooltip), "_tooltipTitleText", Text("TooltipTitle", tooltip, ""),
                "_tooltipDescriptionText", Text("TooltipDescription", tooltip, "", P(0, -30)), "_dragIcon", Img("DragIcon", inventory, null));

            // Crafting panel: category tabs over a shared page, the recipe list, the selected recipe and its ingredients.
            var crafting = Go("Crafting", canvas);
            var craftPanel = Go("CraftPanel", crafting, P(960, 540));
            Size(craftPanel, 900, 600);
            // Tab labels drop "Tab", so the labels are Protection, Power, Recovery and Weapon, at
            // x -300, -100, 100 and 300. The array's order must match the toggle fields set on
            // CraftingPanelView.
            var tabs = new[] { "ProtectionTab", "PowerTab", "RecoveryTab", "WeaponTab" }
                .Select((n, i) => Add<TogglePageLayerView>(Text(n, craftPanel, n.Replace("Tab", ""), P(-300 + i * 200, 270)).gameObject)).ToArray();
            // A single page image is shared by all four tabs. The recipe list, the recipe details
            // and the craft button are all placed on it.
            var page = Img("Page", craftPanel, "craft_page").gameObject;
            var tabGroup = Add<ToggleGroup>(craftPanel);
            // Each tab is pointed at the same page layer, and its Toggle joins one ToggleGroup, so
            // turning a tab on turns the others off.
            foreach (var tab in tabs) Set(tab, "_pageLayer", Rect(page)).GetComponent<Toggle>().group = tabGroup;
            // A parentless UI template. It becomes a prefab when it is passed to
            // CraftingPanelView, so it is never activated in place.
            var recipeButton = Go("Recipe", null, default, 0, true);
            Add<CraftRecipeButtonView>(recipeButton, "_button", Add<Button>(recipeButton), "_iconImage", Img("Icon", recipeButton, null),
                "_canCraftImage", Img("CanCraft", recipeButton, "can_craft"));
            var ingredient = Go("Ingredient", null, default, 0, true);
            Add<CraftIngredientView>(ingredient, "_iconImage", Img("Icon", ingredient, null), "_titleText", Text("Title", ingredient, ""),
                "_amountText", Text("Amount", ingredient, ""));
            // The recipe and ingredient templates are made prefabs inline here. The panel receives
            // their view components to instantiate under the recipe list and the ingredients
            // roots.
            var craftingView = Add<CraftingPanelView>(crafting, "_craftPanelTween", Add<UIPanelTweenView>(craftPanel),
                "_recipeListRoot", Rect(Go("RecipeList", page, P(-350, 0))), "_recipeButtonPrefab", Prefab(recipeButton).GetComponent<CraftRecipeButtonView>(),
                "_craftPanelRoot", Rect(craftPanel), "_protectionToggle", tabs[0].GetComponent<Toggle>(), "_powerToggle", tabs[1].GetComponent<Toggle>(),
                "_recoveryToggle", tabs[2].GetComponent<Toggle>(), "_weaponToggle", tabs[3].GetComponent<Toggle>(),
                "_titleText", Text("RecipeTitle", page, "", P(0, 200)), "_descriptionText", Text("RecipeDescription", page, "", P(0, 150)),
                "_outputIconImage", Img("OutputIcon", page, null, P(0, 80)), "_ingredientsRoot", Rect(Go("Ingredients", page, P(0, -50))),
                "_ingredientPrefab", Prefab(ingredient).GetComponent<CraftIngredientView>(), "_craftButton", Btn("CraftButton", page, "Craft", P(0, -220)),
                "_closeCraftPanelButton", Btn("CloseCraftButton", craftPanel, "Close", P(420, 270)));

            // Dialogue, lore-card reward and ending windows.
            var dialogue = Go("Dialogue", canvas);
            var dialogueWindow = Go("DialogueWindow", dialogue, P(960, 250));
            // The window is a child of the dialogue object. The view holds the window as _root,
            // and the portraits sit 600 to the left and right of its centre.
            var dialogueView = Add<DialogueView>(dialogue, "_root", dialogueWindow, "_rootRectTransform", Rect(dialogueWindow),
                "_leftPortraitImage", Img("LeftPortrait", dialogueWindow, null, P(-600, 0)), "_rightPortraitImage", Img("RightPortrait", dialogueWindow, null, P(600, 0)),
                "_speakerNameText", Text("SpeakerName", dialogueWindow, "", P(0, 80)), "_bodyText", Text("Line", dialogueWindow, ""),
                "_continueButton", Btn("ContinueButton", dialogueWindow, "Continue", P(400, -80)));
            var reward = Go("Reward", canvas);
            var rewardWindow = Go("RewardWindow", reward, P(960, 540));
            // Three cards at x -300, 0 and 300. Each has a Front object and a Back image, and
            // Child finds the Back by its name.
            var cardViews = Enumerable.Range(0, 3).Select(i =>
            {
                var card = Go("Card" + i, rewardWindow, P((i - 1) * 300, 0));
                var front = Go("Front", card);
                Img("Back", card, "card_back");
                return Add<LoreCardRewardCardView>(card, "_button", Add<Button>(card), "_backRoot", Child(card, "Back"), "_frontRoot", front,
                    "_titleText", Text("CardTitle", front, ""), "_descriptionText", Text("CardText", front, "", P(0, -40)));
            }).ToArray();
            // The reward view gets the three card views in left to right order.
            var rewardView = Add<LoreCardRewardView>(reward, "_root", rewardWindow, "_cardViews", cardViews,
                "_titleText", Text("RewardTitle", rewardWindow, "", P(0, 300)), "_descriptionText", Text("RewardDescription", rewardWindow, "", P(0, 250)),
                "_continueButton", Btn("RewardContinueButton", rewardWindow, "Continue", P(0, -300)));
            var ending = Go("Ending", canvas);
            var endingWindow = Go("EndingWindow", ending, P(960, 540));
            // There are four ending panels, each a text object: light, dark, undecided and Heart
            // destroyed. Two more texts, left empty here, are placed for the light and dark
            // counts.
            var endingView = Add<EndingView>(ending, "_root", endingWindow,
                "_lightDominancePanel", Text("LightEnding", endingWindow, "Light ending: the Heart shines on.").gameObject,
                "_darkDominancePanel", Text("DarkEnding", endingWindow, "Dark ending: the Heart beats in the shadows.").gameObject,
                "_undecidedPanel", Text("UndecidedEnding", endingWindow, "Twilight ending: neither light nor dark prevails.").gameObject,
                "_heartDestroyedPanel", Text("HeartDestroyedEnding", endingWindow, "The Heart is destroyed.").gameObject,
                "_lightCountText", Text("LightResourcesUsed", endingWindow, "", P(-100, -100)), "_darkCountText", Text("DarkResourcesUsed", endingWindow, "", P(100, -100)));

            // Pause menu with its sound settings and controls panels.
            var pauseMenu = Go("PauseMenu", canvas);
            // The pause buttons are stacked 100 apart, from y 150 down to -150.
            var pausePanel = Go("PausePanel", pauseMenu, P(960, 540));
            var resume = Btn("ResumeButton", pausePanel, "Continue", P(0, 150));
            var settingsButton = Btn("SettingsButton", pausePanel, "Sound", P(0, 50));
            var controlsButton = Btn("ControlsButton", pausePanel, "Controls", P(0, -50));
            var exit = Btn("ExitButton", pausePanel, "Exit to menu", P(0, -150));
            // The settings backdrop is a sibling of the settings panel and not its child, and each
            // has its own tween.
            var settings = Go("SettingsPanel", pausePanel);
            var settingsBack = Img("SettingsBackdrop", pausePanel, "settings_backdrop").gameObject;
            // Each SliderRow puts a label 200 to the left of its slider, with rows at y 100, 0 and
            // -100.
            var settingsView = Add<SettingPanelView>(settings, "_backButton", Btn("SettingsBackButton", settings, "Back", P(0, -200)),
                "_volumeMasterSlider", SliderRow("MasterSlider", settings, 100), "_volumeMusicSlider", SliderRow("MusicSlider", settings, 0),
                "_volumeEffectSlider", SliderRow("EffectsSlider", settings, -100), "_settingPanelTween", Add<UIPanelTweenView>(settings),
                "_settingBackPanelTween", Add<UIPanelTweenView>(settingsBack));
            var controls = Go("ControlsPanel", pausePanel);
            var lines = new[] { "Move: WASD or arrow keys", "Interact: E", "Eat / use selected item: F", "Attack: right mouse button", "Quick slots: 1-5" };
            // The control lines are static text from y 150 down in steps of 50, ending at -50.
            for (int i = 0; i < lines.Length; i++) Text("ControlsLine" + i, controls, lines[i], P(0, 150 - i * 50));
            var controlsView = Add<ControlPanelView>(controls, "_backButton", Btn("ControlsBackButton", controls, "Back", P(0, -200)),
                "_controlPanelTween", Add<UIPanelTweenView>(controls));
            // The pause menu gets the pause button created on the HUD root and the settings and
            // controls views built above.
            Add<PauseMenu>(pauseMenu, "_pausePanel", Add<UIPanelTweenView>(pausePanel), "_pauseButton", pauseButton, "_exitButton", exit,
                "_settingButton", settingsButton, "_controlButton", controlsButton, "_continueButton", resume,
                "_settingPanelView", settingsView, "_controlPanelView", controlsView);

            // The context's installers, as set in the inspector.
            context.Installers = new List<MonoInstaller>
            {
                Add<SoundInstaller>(contextObject, "_soundWorld", soundWorld.GetComponent<SoundWorld>()),
                Add<GameContextInstaller>(contextObject,
                    "_cameraInstaller", New<CameraInstaller>("_movementCamera", camera, "_cameraFollowConfig", Asset<CameraFollowConfig>("CameraFollowConfig"),
                        "_cameraFollowTarget", followTarget),
                    "_uiInstaller", New<UIInstaller>(),
                    "_playerInstaller", New<PlayerInstaller>("_config", playerConfig, "_movementView", movement, "_formView", formView,
                        "_hungerView", hungerView, "_weaponView", weaponView, "_meleeAttackView", melee),
                    "_depthSortInstaller", New<DepthSortInstaller>("_depthSortingConfig", Asset<DepthSortingConfig>("DepthSortingConfig",
                        "_precision", 1, "_baseOrder", 1000)),
                    "_inventoryInstaller", New<InventoryInstaller>("_inventoryPanelView", inventoryView),
                    "_itemInstaller", New<ItemInstaller>("_worldItemPrefab", worldItemPrefab.GetComponent<WorldItemView>(), "_worldItemsRoot", itemsRoot.transform,
                        "_initialWorldItems", worldItems, "_playerTransform", player.transform, "_itemLayerMask", 1 << ItemLayer,
                        "_resourceLayerMask", 1 << ResourceLayer, "_resourceNodes", new[] { treeView }),
                    "_dayNightCycleInstaller", New<DayNightCycleInstaller>("_config", Asset<DayNightCycleConfig>("DayNightCycleConfig",
                        "_realSecondsPerGameDay", 120f), "_clockView", clockView, "_lightingView", lighting),
                    "_craftingInstaller", New<CraftingInstaller>("_craftingPanelView", craftingView, "_recipes", recipes,
                        "_craftingStations", new[] { stationView }),
                    "_heartInstaller", New<HeartInstaller>("_heartConfig", Asset<HeartConfig>("HeartConfig"), "_heartView", heartView),
                    "_enemyInstaller", New<EnemyInstaller>("_enemyConfig", Asset<EnemyConfig>("EnemyConfig", "_moveSpeed", 1f, "_attackInterval", 2f),
                        "_waveConfig", Asset<EnemyWaveConfig>("EnemyWaveConfig"), "_enemyPrefab", enemy.GetComponent<EnemyView>(),
                        "_enemyRoot", enemies.transform, "_spawnPoints", spawnPoints),
                    "_gameCycleInstaller", New<GameCycleInstaller>("_gameCycleConfig", cycles, "_heartDecorationView", decoration,
                        "_dialogueView", dialogueView, "_endingView", endingView, "_loreCardRewardView", rewardView),
                    "_talkInstaller", New<TalkInstaller>("_miniTalkView", miniTalkView, "_miniTalkMessageConfig", talk)),
            };
            // Runs the context while every root is still inactive.
            context.Run();
            // Activates the remaining roots only now; the prefab templates are not in this list
            // and stay inactive.
            foreach (var root in _demo.Roots) root.SetActive(true);
            return _demo;
        }

        // ---- the loader's part: objects, components, serialized fields, assets ----

        private static Vector3 P(float x, float y, float z = 0f) => new(x, y, z);

        /// <summary>A new object under parent (a UI object under a UI parent); a root starts inactive.</summary>
        private static GameObject Go(string name, GameObject parent, Vector3 localPosition = default, int layer = 0, bool ui = false)
        {
            // The object gets a RectTransform when it is asked for as UI or when its parent
            // already has one, so UI subtrees stay UI. A null parent counts as not UI.
            var go = ui || parent?.transform is RectTransform ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
            go.layer = layer;
            if (parent == null)
            {
                // Roots stay inactive until the end of Build, and their children are inactive in
                // the hierarchy with them.
                go.SetActive(false);
                _demo.Roots.Add(go);
            }
            else go.transform.SetParent(parent.transform, false);
            go.transform.localPosition = localPosition;
            return go;
        }

        /// <summary>
        /// Taking the root out of the list keeps it from being activated at the end of Build.
        /// Host.MakePrefab is what makes it a template.
        /// </summary>
        private static GameObject Prefab(GameObject root)
        {
            _demo.Roots.Remove(root);
            Host.MakePrefab(root);
            return root;
        }

        /// <summary>
        /// Adds the component, then sets its fields by name.
        /// </summary>
        private static T Add<T>(GameObject go, params object[] fields) where T : Component => Set(go.AddComponent<T>(), fields);

        private static T Asset<T>(string name, params object[] fields) where T : ScriptableObject
        {
            // The name given here is also the asset's object name, and Item uses the item type as
            // that name.
            var asset = ScriptableObject.CreateInstance<T>();
            asset.name = name;
            return Set(asset, fields);
        }

        /// <summary>
        /// The true argument allows a non-public parameterless constructor. This creates the plain
        /// serializable classes, such as installers and config entries, that Add and Asset do not
        /// cover.
        /// </summary>
        private static T New<T>(params object[] fields) => Set((T)Activator.CreateInstance(typeof(T), true), fields);

        /// <summary>Sets serialized fields (private ones too) by name: name, value, name, value...</summary>
        private static T Set<T>(T target, params object[] fields)
        {
            // Fields come in name and value pairs. An odd count makes fields[i + 1] throw
            // IndexOutOfRangeException.
            for (int i = 0; i < fields.Length; i += 2)
            {
                // An unknown name throws MissingFieldException from Field.
                var field = Field(target, (string)fields[i]);
                object value = fields[i + 1];
                // A boxed int cannot be stored in a LayerMask field through reflection, so it is
                // first converted: 1 << SolidLayer becomes a LayerMask with that value.
                if (value is int mask && field.FieldType == typeof(LayerMask)) value = (LayerMask)mask;
                // An array that does not fit the field, such as a LoreCardDefinition[] for a
                // List<LoreCardDefinition> field, is copied into an array of the field's element
                // type. A list type is then built from that array through its one-argument
                // constructor.
                if (value is Array array && !field.FieldType.IsInstanceOfType(value))
                {
                    var type = field.FieldType;
                    var typed = Array.CreateInstance(type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0], array.Length);
                    // Array.Copy throws when an element cannot be stored in the typed array.
                    Array.Copy(array, typed, array.Length);
                    value = type.IsArray ? typed : Activator.CreateInstance(type, typed);
                }
                field.SetValue(target, value);
            }
            return target;
        }

        /// <summary>
        /// Reads a field by name, private ones too, through the same lookup as Set. Build uses it
        /// to copy the first world item's config.
        /// </summary>
        private static object Get(object target, string name) => Field(target, name).GetValue(target);

        private static FieldInfo Field(object target, string name)
        {
            // Walks from the most derived type up through its bases. The DeclaredOnly flag asks
            // each type only for its own fields, which is how private fields declared on a base
            // class are found. A field on a derived type shadows one of the same name further up.
            for (var type = target.GetType(); type != null; type = type.BaseType)
                if (type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) is { } field)
                    return field;
            throw new MissingFieldException(target.GetType().Name, name);
        }

        /// <summary>
        /// Includes inactive objects and the parent itself. The first match in hierarchy order
        /// wins, and no match throws InvalidOperationException.
        /// </summary>
        private static GameObject Child(GameObject parent, string name) =>
            parent.GetComponentsInChildren<Transform>(true).First(t => t.name == name).gameObject;

        /// <summary>An object with a sprite renderer (when sprite is set) and one child renderer per extra sprite.</summary>
        private static GameObject Sprites(string name, GameObject parent, string sprite, params string[] children)
        {
            var go = Go(name, parent);
            if (sprite != null) Add<SpriteRenderer>(go).sprite = Sprite.Create(sprite);
            foreach (var child in children)
                Add<SpriteRenderer>(Go(Regex.Replace(child, "(^|_)([a-z])", m => m.Groups[2].Value.ToUpper()), go)).sprite = Sprite.Create(child);
            return go;
        }

        private static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false)
        {
            var box = Add<BoxCollider>(go);
            box.size = size;
            // The center is lifted by half the height, so the box rests on the object's origin: a
            // height of 2 gives a center at y 1.
            box.center = P(0, size.y / 2);
            box.isTrigger = trigger;
            return box;
        }

        /// <summary>
        /// Creates a UI "HintCanvas" 1.8 above the parent and a "Hint" text inside it, and returns
        /// the InteractionHintView added to that text.
        /// </summary>
        private static InteractionHintView Hint(GameObject parent, string text) =>
            Add<InteractionHintView>(Text("Hint", Go("HintCanvas", parent, P(0, 1.8f), 0, true), text).gameObject);

        private static ValueBarView Bar(string name, GameObject parent, Vector3 position, string fill, ValueBarVisibilityMode mode)
        {
            var bar = Go(name, parent, position, 0, true);
            // The bar is a UI object with a "Fill" image child, which becomes the view's fill
            // image.
            return Add<ValueBarView>(bar, "_fillImage", Img("Fill", bar, fill), "_visibilityMode", mode);
        }

        /// <summary>
        /// A named controller with no content.
        /// </summary>
        private static RuntimeAnimatorController Controller(string name) => new() { name = name };

        /// <summary>
        /// A plain cast, so it throws InvalidCastException for an object created without a
        /// RectTransform.
        /// </summary>
        private static RectTransform Rect(GameObject go) => (RectTransform)go.transform;

        private static void Size(GameObject go, float width, float height) => Rect(go).sizeDelta = new Vector2(width, height);

        private static Image Img(string name, GameObject parent, string sprite, Vector3 position = default)
        {
            var image = Add<Image>(Go(name, parent, position, 0, true));
            if (sprite != null) image.sprite = Sprite.Create(sprite);
            return image;
        }

        private static TMP_Text Text(string name, GameObject parent, string text, Vector3 position = default)
        {
            var label = Add<TextMeshProUGUI>(Go(name, parent, position, 0, true));
            label.text = text;
            return label;
        }

        /// <summary>
        /// The button and its label share one object: the Button is added to the text object.
        /// </summary>
        private static Button Btn(string name, GameObject parent, string label, Vector3 position) =>
            Add<Button>(Text(name, parent, label, position).gameObject);

        private static Slider SliderRow(string name, GameObject parent, float y)
        {
            Text(name + "Label", parent, name.Replace("Slider", ""), P(-200, y));
            // The label, named without "Slider", sits at x -200 on the same row as its slider.
            return Add<Slider>(Go(name, parent, P(0, y)));
        }

        private static InventorySlotView Slot(int index, GameObject parent, Vector3 position)
        {
            var slot = Go("Slot" + index, parent, position);
            // The amount text sits at the slot's lower right, at (30, -30), and the selection
            // frame is a separate image object.
            return Add<InventorySlotView>(slot, "_iconImage", Img("Icon", slot, null), "_amountText", Text("Amount", slot, "", P(30, -30)),
                "_selectionFrame", Img("Selected", slot, "slot_selected").gameObject);
        }

        private static ItemDefinition Item(string title, ItemType type, ItemPhase phase, string description, params object[] fields)
        {
            // An underscore goes before every capital letter except the first, then the text is
            // lowercased: StickLight gives "stick_light", and BerryTeaLight gives
            // "berry_tea_light" plus "berry_tea_light_full" for the full icon.
            string icon = Regex.Replace(type.ToString(), "(?<!^)([A-Z])", "_$1").ToLower();
            // The extra fields are applied after the base fields in a second Set, so they can also
            // override a base field.
            return Set(Asset<ItemDefinition>(type.ToString(), "_title", title, "_type", type, "_phase", phase, "_description", description,
                "_icon", Sprite.Create(icon), "_fullIcon", Sprite.Create(icon + "_full")), fields);
        }

        /// <summary>
        /// A duration of 0 minutes is used for every effect except the potion's 240.
        /// </summary>
        private static ItemEffectConfig Fx(ItemEffectType type, float value, int minutes = 0) =>
            New<ItemEffectConfig>("_type", type, "_value", value, "_durationGameMinutes", minutes);

        /// <summary>
        /// A recipe's title is also its asset name, and its description is taken from the output
        /// item's Description.
        /// </summary>
        private static CraftRecipeDefinition Recipe(string title, CraftRecipeCategory category, ItemDefinition output,
            params (ItemDefinition item, int amount)[] ingredients) =>
            Asset<CraftRecipeDefinition>(title, "_title", title, "_description", output.Description, "_category", category, "_outputItem", output,
                "_ingredients", ingredients.Select(i => New<CraftIngredient>("_item", i.item, "_amount", i.amount)).ToArray());

        /// <summary>Lines alternate between the left and the right character, starting left.</summary>
        private static DialogueSequenceDefinition Dialogue(DialogueCharacterDefinition left, DialogueCharacterDefinition right, params string[] lines) =>
            Asset<DialogueSequenceDefinition>("Dialogue", "_leftCharacter", left, "_rightCharacter", right, "_lines",
                lines.Select((text, i) => New<DialogueLine>("_speakerSide", (DialoguePortraitSide)(i % 2), "_text", text)).ToArray());
    }
}
