// The scene's part, shared by the start (Program.cs) and the tests: Unity would load these objects from a
// scene file; here they are made in code, with the game's real components and their serialized references.
// What a scene leaves unset gets a blank placeholder (an empty object, a blank clip or sprite).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;

namespace EbpGame.Example
{
    /// <summary>The managers and the player that every level scene holds.</summary>
    public sealed class Managers
    {
        public InputManager Input;
        public AudioManager Audio;
        public DialogManager Dialog;
        public LocalizationManager Localization;
        public PhoneManager Phone;
        public QuestManager Quests;
        public PlayerTrackingLog TrackLog;
        public InspectionManager Inspection;
        public PlayerData Player;
        public PlayerController Controller;
        public PlayerInteractionDetector Detector;
        public SetUpManager SetUp;
    }

    public static class Scene
    {
        private const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        private static Dictionary<FieldInfo, object> gameDataAtLaunch;

        /// <summary>A fresh scene: every object gone, the game's static data as at launch.</summary>
        public static void New()
        {
            EngineHost.NewScene();
            // .NET runs a type initializer once only (invoking it again does nothing): GameData's first values
            // are kept from the first scene on and put back, lists given anew
            gameDataAtLaunch ??= typeof(GameData).GetFields(BindingFlags.Static | BindingFlags.Public).ToDictionary(f => f, f => f.GetValue(null));
            foreach (var (f, value) in gameDataAtLaunch) f.SetValue(null, value is System.Collections.IList ? Activator.CreateInstance(value.GetType()) : value);
        }

        #region Serialized fields

        private static FieldInfo Field(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, AnyInstance | BindingFlags.DeclaredOnly);
                if (f != null) return f;
            }
            throw new MissingFieldException(type.Name, name);
        }

        /// <summary>Sets a field as the scene file would (private or not); lists may be given as arrays.</summary>
        public static T Set<T>(this T target, string name, object value)
        {
            FieldInfo f = Field(target.GetType(), name);
            if (value is Array array && !f.FieldType.IsArray)
            {
                var list = (System.Collections.IList)Activator.CreateInstance(f.FieldType);
                foreach (object item in array) list.Add(item);
                value = list;
            }
            f.SetValue(target, value);
            return target;
        }

        /// <summary>Reads a field of an object, private or not.</summary>
        public static TValue Get<TValue>(this object target, string name)
        {
            return (TValue)Field(target.GetType(), name).GetValue(target);
        }

        #endregion

        #region Objects

        /// <summary>A new object holding one component of type T.</summary>
        public static T Add<T>(string name, Component parent = null) where T : Component
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent.transform, false);
            return go.GetComponent<T>() ?? go.AddComponent<T>();
        }

        /// <summary>Gives every unset object field of the component a blank placeholder, each under a panel
        /// of its own; prefab fields get prefabs. The game's own components placed so are filled too.</summary>
        public static T Fill<T>(T component, int depth = 0) where T : Component
        {
            for (Type t = component.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(AnyInstance | BindingFlags.DeclaredOnly))
                {
                    if (!typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType) || (UnityEngine.Object)f.GetValue(component) != null) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                    object blank = Placeholder(component, f, depth);
                    if (blank != null) f.SetValue(component, blank);
                }
            }
            return component;
        }

        private static object Placeholder(Component owner, FieldInfo f, int depth)
        {
            Type type = f.FieldType;
            if (type.IsAbstract && type != typeof(Collider)) return null;
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                if (type == typeof(DialogContainer)) return Dialog(f.Name, "");
                var asset = (ScriptableObject)Activator.CreateInstance(type, true);
                asset.name = f.Name;
                return asset;
            }
            if (!typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
            {
                var art = (UnityEngine.Object)Activator.CreateInstance(type, true);
                art.name = f.Name;
                return art;
            }
            if (depth > 2) return null;
            var panel = new GameObject(f.Name + " panel");
            panel.transform.SetParent(owner.transform, false);
            var go = new GameObject(f.Name);
            go.transform.SetParent(panel.transform, false);
            if (f.Name.Contains("Prefab")) EngineHost.MakePrefab(go);
            if (type == typeof(GameObject)) return go;
            if (type == typeof(Transform)) return go.transform;
            Component c = go.AddComponent(type == typeof(Collider) ? typeof(BoxCollider) : type);
            if (c is MonoBehaviour && type.Assembly == typeof(Level).Assembly) Fill(c, depth + 1);
            return c;
        }

        #endregion

        #region Data

        /// <summary>A string of the scene's own data, put into its table as the scene's localization assets hold it.</summary>
        public static LocalizedString Text(string table, string key, string english)
        {
            new LocalizedStringTable(table).GetTable().AddEntry(key, english);
            return new LocalizedString(table, key);
        }

        /// <summary>A dialog whose nodes say the given lines in turn, spoken by one speaker.</summary>
        public static DialogContainer Dialog(string speaker, params string[] lines)
        {
            var who = ScriptableObject.CreateInstance<DialogSpeaker>();
            who.LocalizedName = Text("UI", "Speaker_" + speaker, speaker);
            var dialog = ScriptableObject.CreateInstance<DialogContainer>();
            for (int i = 0; i < lines.Length; i++)
            {
                dialog.DialogNodeData.Add(new DialogNodeData
                {
                    NodeGUID = speaker + i,
                    Speaker = who,
                    DialogText = lines[i],
                    MainOutputPortTargetGUID = i + 1 < lines.Length ? speaker + (i + 1) : ""
                });
            }
            dialog.NodeLinks.Add(new NodeLinkData { TargetNodeGuid = speaker + 0 });
            return dialog;
        }

        /// <summary>A quest of the level: its name (and hint, when given) in the level's table.</summary>
        public static QuestData Quest(int id, string name, string hint = null, params QuestData[] required)
        {
            var quest = ScriptableObject.CreateInstance<QuestData>();
            quest.QuestID = id;
            quest.QuestName = name;
            quest.LocalizedQuestName = Text("Quests", "Quest_" + id, name);
            if (hint != null) quest.LocalizedHintText = Text("Quests", "Hint_" + id, hint);
            quest.RequiredQuestsToUnlock = required.ToList();
            return quest;
        }

        #endregion

        #region Managers

        /// <summary>The managers, the player and the UI they drive, as each level scene holds them.</summary>
        public static Managers BuildManagers()
        {
            var m = new Managers
            {
                Input = Add<InputManager>("InputManager"),
                Audio = Fill(Add<AudioManager>("AudioManager")),
                Dialog = Fill(Add<DialogManager>("DialogManager")),
                Localization = Add<LocalizationManager>("LocalizationManager"),
                Quests = Add<QuestManager>("QuestManager"),
                TrackLog = Fill(Add<PlayerTrackingLog>("PlayerTrackingLog")),
                Inspection = Fill(Add<InspectionManager>("InspectionManager")),
            };

            m.Phone = Add<PhoneManager>("PhoneManager");
            m.Phone.Set("phoneViews", Enumerable.Range(0, 4).Select(i => new GameObject("View " + i)).ToArray())
                .Set("localizedphoneViewsHeaders", new[]
                {
                    Text("UI", "Phone_Quests", "Quests"), Text("UI", "Phone_Messages", "Messages"),
                    Text("UI", "Phone_Map", "Map"), Text("UI", "Phone_Settings", "Settings")
                })
                .Set("characterIcons", new[] { new Sprite { name = "Nurse" } })
                .Set("phoneAnimationTime", 0.3f)
                .Set("goodColor", Color.green)
                .Set("badColor", Color.red)
                .Set("outOfTimeDialog", Dialog("Boss", "You ran out of time."));
            Fill(m.Phone);

            BoxCollider floor = Add<BoxCollider>("Floor"); // the level's ground, its top at y = 0
            floor.transform.position = new Vector3(0, -0.5f, 0);
            floor.size = new Vector3(1000, 1, 1000);
            m.Player = Add<PlayerData>("Player");
            m.Controller = Add<PlayerController>("PlayerController", m.Player);
            m.Detector = Add<PlayerInteractionDetector>("InteractionDetector", m.Controller);
            m.Detector.GetComponent<Collider>().isTrigger = true;
            m.Controller.tag = m.Detector.tag = "Player"; // the player's colliders, as Player-tag zones and doors see them
            Fill(m.Detector);
            var meshes = new[] { Add<Animator>("Nurse mesh", m.Controller).gameObject, Add<Animator>("Doctor mesh", m.Controller).gameObject };
            meshes[1].SetActive(false); // every mesh but the first starts off; SetUp shows the chosen one
            m.Player.Set("moveSpeed", 4f).Set("canJump", true).Set("jumpForce", 1.5f).Set("gravityMultiplier", 1f)
                .Set("playerController", m.Controller)
                .Set("playerControllerTransfrom", m.Controller.transform)
                .Set("playerInteractionDetector", m.Detector)
                .Set("playerMeshes", meshes)
                .Set("itemHandParents", new[] { new GameObject("Nurse hand").transform, new GameObject("Doctor hand").transform });
            Fill(m.Player);

            m.SetUp = Fill(Add<SetUpManager>("SetUpManager").Set("playerData", m.Player).Set("displayTime", 0.5f));
            return m;
        }

        /// <summary>Puts the levels into the SetUpManager; the first frame's Start then sets up and starts one.</summary>
        public static void PlayLevels(Managers m, bool multiLevelScene, params Level[] levels)
        {
            m.SetUp.Set("levelsToPlay", levels).Set("multiLevelScene", multiLevelScene);
        }

        /// <summary>The common parts of a level: number, timer, reveal display, spawn point, quests and puzzles.</summary>
        public static T Level<T>(string name, int number, string ebpStep, bool useTimer, List<QuestData> quests, params Puzzle[] puzzles) where T : Level
        {
            T level = Add<T>(name);
            level.Set("localizationTable", new LocalizedStringTable(name))
                .Set("levelNumber", number)
                .Set("useTimer", useTimer)
                .Set("useLevelRevealDisplay", true)
                .Set("spawnPoint", new GameObject("Spawn point").transform)
                .Set("levelQuests", quests)
                .Set("puzzles", puzzles.ToList());
            level.ebpStep = Text("UI", "EBP_Step" + number, ebpStep);
            return level;
        }

        #endregion
    }
}
