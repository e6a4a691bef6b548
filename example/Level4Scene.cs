// The Level 4 scene's own objects (the captain, the key table, the workshop folders, the security room's
// control panel with its cameras, targets and three puzzles, the indicator screen), made in code as Scene.cs
// makes the managers; shared by the Level 4 tests. With them the host's part the scene needs: the physics'
// trigger messages while a key piece is dragged over the slots, a click, and holding the camera joystick.
using System;
using System.Collections.Generic;
using System.Linq;
using PinePie.SimpleJoystick;
using TMPro;
using Unity.Cinemachine;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;

namespace EbpGame.Example
{
    /// <summary>
    /// Holds every object of the Level 4 scene in public fields so that callers can reach them
    /// directly. It also drives the host side of the scene: clicks, key-piece drags with the
    /// trigger messages physics would send, and holding the camera joystick. Build has to run
    /// before Click, Drag or Aim.
    /// </summary>
    public sealed class Level4Scene
    {
        /// <summary>
        /// Detection targets are put on this layer, and the camera manager detects the mask 1
        /// &lt;&lt; 8 = 256, so an object moved to another layer goes unseen.
        /// </summary>
        public const int TargetLayer = 8;
        /// <summary>
        /// The table camera sits at y = 10 and the pieces and slots at y = 1, so 9 is their depth
        /// below it; Drag uses the same value to project the pieces.
        /// </summary>
        private const float TableDepth = 9f; // the table camera's height over the key pieces

        public Managers M;
        public Level4 Level;
        public SimpleInteraction Captain, EbpExpert, CaptainFeedback;

        public BuildKeyPuzzle KeyPuzzle;
        public InspectInteraction KeyTable;
        public GameObject KeyMesh;
        public ItemPickUp Key;
        public Camera TableCamera;
        public List<KeySlotTrigger> Slots = new List<KeySlotTrigger>();
        public List<KeyPiece> Pieces = new List<KeyPiece>(); // three right ones, then a wrong one

        public SelectFolderPuzzle FolderPuzzle;
        public InspectInteraction Shelf;
        public List<ClickableObject> Folders; // drawer values 2, 0, 1; the middle one is right
        public List<Animator> Drawers;
        public Button ConfirmFolder;

        public SecurityCameraManager Cams;
        public JoystickController Stick;
        public List<SecurityCamera> Cameras;
        public InspectInteraction ControlPanel;
        public Button ZoomIn, ZoomOut, Next, Previous;
        public Button Puzzle2Button, Puzzle3Button;
        public SecurityPuzzle1 Security1;
        public List<Button> Measures;
        public SecurityPuzzle2 Security2;
        public Button Move;
        public SecurityPuzzle3 Security3;
        public List<Button> Answers;
        // camera 1 (yaw): Gate 0 (measures 0, 1), Cafe 30 (measure 2), Guard -30 (goes to Isolation -60, not Pharmacy 60);
        // camera 2: Wall 0 at 10 m on another layer, Runway 0 at 25 m, Passenger 30 and Pilot -30 (questions 0, 1)
        public HealthMeasureDetectionTarget Gate, Cafe;
        public HumanDetectionTarget Guard, Passenger, Pilot;
        public LocationDetectionTarget Isolation, Pharmacy, Wall, Runway;

        public SelectIndicatorsPuzzle Indicators;
        public List<IndicatorButton> IndicatorButtons;
        public Transform MessagePanel;

        /// <summary>
        /// Remembers which slot and piece pairs currently overlap, across Drag calls, so that
        /// OnTriggerEnter and OnTriggerExit are sent only when that state changes, as physics sends
        /// them.
        /// </summary>
        private readonly HashSet<(KeySlotTrigger, KeyPiece)> overlaps = new HashSet<(KeySlotTrigger, KeyPiece)>();

        public static Level4Scene Build()
        {
            // Each scene gets its own managers; the four quests form a chain in which 402 needs
            // 401, 403 needs 402, and 404 needs 403.
            var s = new Level4Scene { M = Scene.BuildManagers() };
            QuestData captain = Scene.Quest(401, "Talk to the captain");
            QuestData pieces = Scene.Quest(402, "Find the key pieces", null, captain);
            QuestData key = Scene.Quest(403, "Build the key", null, pieces);
            var quests = new List<QuestData> { captain, pieces, key, Scene.Quest(404, "Find the workshop folder", null, key) };

            // The three speech triggers start with their colliders off.
            s.Captain = Trigger<SimpleInteraction>("Captain", false);
            s.EbpExpert = Trigger<SimpleInteraction>("EBP expert", false);
            s.CaptainFeedback = Trigger<SimpleInteraction>("Captain feedback", false);
            // The parts are built before the level because the level is given the puzzles in this
            // order: key, folder, security 1, security 2, indicators, security 3.
            s.BuildKey();
            s.BuildFolders();
            s.BuildCameras();
            s.BuildIndicators();
            s.Level = Scene.Level<Level4>("Level4", 4, "Apply the evidence", true, quests,
                s.KeyPuzzle, s.FolderPuzzle, s.Security1, s.Security2, s.Indicators, s.Security3);
            Level4 level = s.Level;

            s.Captain.Get<UnityEvent>("InteractionEvent").AddListener(level.CaptainSpeaks);
            s.CaptainFeedback.Get<UnityEvent>("InteractionEvent").AddListener(level.GetCaptainFeedBack);
            s.Shelf.OnInspectEvent.AddListener(s.FolderPuzzle.StartPuzzle);
            s.FolderPuzzle.OnPuzzleCompletedEvent.AddListener(level.StartSecurityRoomDialog);

            level.Set("keyTableTrigger", s.KeyTable)
                .Set("controlPanelTrigger", s.ControlPanel)
                .Set("captainSpeakTrigger", s.Captain)
                .Set("ebpExpertTrigger", s.EbpExpert)
                .Set("captainDialogIntro", Scene.Dialog("Captain", "Passengers are falling ill."))
                .Set("captainReportStatus", Scene.Dialog("Captain", "Show me what the measures did."))
                .Set("securityPuzzleIntro", Scene.Dialog("Guard", "The cameras cover the terminal."))
                .Set("securityPuzzle2Intro", Scene.Dialog("Guard", "Send people where they are needed."))
                .Set("securityPuzzle3Intro", Scene.Dialog("Guard", "Ask the people what they saw."))
                .Set("endDialog", Scene.Dialog("Captain", "The outbreak is under control."))
                .Set("securityPuzzle2Button", s.Puzzle2Button.gameObject)
                .Set("securityPuzzle3Button", s.Puzzle3Button.gameObject)
                .Set("setUpManager", s.M.SetUp);
            // Fill runs after the Set calls so only unset fields get placeholders; the scene is
            // then queued as a single-level scene.
            Scene.Fill(level);
            Scene.PlayLevels(s.M, false, level);
            return s;
        }

        private static T Trigger<T>(string name, bool on) where T : InteractionReceiver
        {
            // Fill runs before the collider is switched, so placeholder filling cannot change the
            // starting state chosen by on.
            T trigger = Scene.Fill(Scene.Add<T>(name));
            trigger.GetComponent<Collider>().enabled = on;
            return trigger;
        }

        private void BuildKey()
        {
            KeyPuzzle = Scene.Add<BuildKeyPuzzle>("Key puzzle");
            KeyTable = Trigger<InspectInteraction>("Key table", true);
            KeyMesh = new GameObject("Key mesh");
            Key = Scene.Add<ItemPickUp>("Key").Set("typeOfItem", ItemType.Key);
            Key.gameObject.SetActive(false);
            TableCamera = Scene.Add<Camera>("Table camera");
            // Tagged MainCamera so Camera.main resolves to this camera while pieces are dragged.
            TableCamera.tag = "MainCamera";
            TableCamera.transform.position = new Vector3(0, 10, 0);
            // Pitched 90 degrees, the camera looks straight down with screen right along world +x
            // and screen up along world +z; Drag relies on this mapping.
            TableCamera.transform.rotation = Quaternion.Euler(90, 0, 0);
            // Four pieces but only three slots: slots 0 to 2 sit at x = -1, 0, 1 and z = 0, with
            // their pieces 3 m nearer in z; piece 3, at x = 2, is wrong and names slot 3, which
            // does not exist.
            for (int i = 0; i < 4; i++)
            {
                if (i < 3)
                {
                    KeySlotTrigger slot = Scene.Add<KeySlotTrigger>("Slot " + i, KeyPuzzle);
                    slot.transform.position = new Vector3(i - 1, 1, 0);
                    slot.Set("collider", slot.gameObject.AddComponent<BoxCollider>())
                        .Set("meshRenderer", slot.gameObject.AddComponent<MeshRenderer>())
                        .Set("connectPoint", slot.transform)
                        .Set("correctKeyPiece", i);
                    Slots.Add(slot);
                }
                KeyPiece piece = Scene.Add<KeyPiece>("Piece " + i, KeyPuzzle);
                piece.gameObject.AddComponent<BoxCollider>();
                piece.transform.position = new Vector3(i - 1, 1, -3);
                piece.Set("dragValue", TableDepth).Set("isCorrect", i < 3).Set("correctSlotNumber", i);
                Pieces.Add(piece);
            }
            KeyPuzzle.Set("keyMesh", KeyMesh).Set("keyItem", Key).Set("slots", Slots).Set("pieces", Pieces)
                .Set("keyPuzzleIntroDialog", Scene.Dialog("Engineer", "Put the key back together."))
                .Set("keyPuzzleDoneDialog", Scene.Dialog("Engineer", "That opens the workshop."))
                .Set("keyPuzzleInspectInteraction", KeyTable)
                .Set("attachKeySounds", new[] { new AudioClip { name = "Click" } })
                .Set("questId", 403);
            Scene.Fill(KeyPuzzle);
        }

        private void BuildFolders()
        {
            FolderPuzzle = Scene.Add<SelectFolderPuzzle>("Folder puzzle");
            Shelf = Trigger<InspectInteraction>("Workshop shelf", true).Set("canManualExit", true); // no puzzle leaves it
            int[] drawer = { 2, 0, 1 };
            Folders = drawer.Select(d => Scene.Add<ClickableObject>("Folder " + d, FolderPuzzle)).ToList();
            // Folders[i] carries drawer[i], so the list holds the values 2, 0, 1 in order, and
            // Folders[1], which holds value 0, is set below as the correct folder.
            for (int i = 0; i < 3; i++) Folders[i].gameObject.AddComponent<ValueComponent>().Set("value", drawer[i]);
            var anims = Enumerable.Range(0, 3).Select(i => Scene.Add<OpenCloseAnimationTrigger>("Drawer " + i, FolderPuzzle)).ToList();
            Drawers = anims.Select(a => a.GetComponent<Animator>()).ToList();
            ConfirmFolder = Scene.Add<Button>("Select folder", FolderPuzzle);
            // The confirm button stays disabled until the folder puzzle enables it.
            ConfirmFolder.interactable = false;
            ConfirmFolder.onClick.AddListener(FolderPuzzle.ConfirmFolderSelection);
            FolderPuzzle.Set("folders", Folders).Set("correctFolder", Folders[1]).Set("openCloseAnimationTriggers", anims)
                .Set("selectFolderButton", ConfirmFolder);
            Scene.Fill(FolderPuzzle);
        }

        private void BuildCameras()
        {
            Cams = Scene.Add<SecurityCameraManager>("Security cameras");
            Stick = Scene.Add<JoystickController>("Joystick", Cams);
            Cameras = Enumerable.Range(0, 2).Select(i =>
            {
                SecurityCamera cam = Scene.Add<SecurityCamera>("Camera pivot " + i);
                // The camera pivots stand 100 m apart on x at a height of 3 m; Target uses the
                // same offset to place each camera's targets.
                cam.transform.position = new Vector3(100 * i, 3, 0);
                return cam.Set("cam", Scene.Add<CinemachineCamera>("Camera " + i, cam)).Set("minRange", 15f).Set("maxRange", 30f);
            }).ToList();
            // Both virtual cameras start off, leaving the manager to switch one on.
            foreach (SecurityCamera cam in Cameras) cam.Cam.gameObject.SetActive(false);
            ZoomIn = Scene.Add<Button>("Zoom in", Cams);
            ZoomOut = Scene.Add<Button>("Zoom out", Cams);
            Next = Scene.Add<Button>("Next", Cams);
            Previous = Scene.Add<Button>("Previous", Cams);
            ZoomIn.onClick.AddListener(Cams.ZoomIn);
            ZoomOut.onClick.AddListener(Cams.ZoomOut);
            Next.onClick.AddListener(() => Cams.SwitchCamera(true));
            Previous.onClick.AddListener(() => Cams.SwitchCamera(false));
            Cams.Set("layerToDetect", (LayerMask)(1 << TargetLayer)).Set("cameras", Cameras).Set("joyStick", Stick)
                .Set("zoomInButton", ZoomIn).Set("zoomOutButton", ZoomOut).Set("nextButton", Next).Set("previousButton", Previous)
                .Set("targetInformation", Enumerable.Range(0, 2).Select(i => Scene.Add<TextMeshProUGUI>("Info", Scene.Add<Transform>("Info panel " + i, Cams))).ToArray())
                .Set("lensAnimateSpeed", 0.3f).Set("useCRT", true);
            Scene.Fill(Cams);

            ControlPanel = Trigger<InspectInteraction>("Control panel", false);
            Security1 = Scene.Add<SecurityPuzzle1>("Security puzzle 1");
            Security2 = Scene.Add<SecurityPuzzle2>("Security puzzle 2");
            Security3 = Scene.Add<SecurityPuzzle3>("Security puzzle 3");
            // Inspecting the control panel turns the cameras on, and the panel's time trigger
            // starts security puzzle 1.
            ControlPanel.OnInspectEvent.AddListener(Cams.Activate);
            ControlPanel.OnTimeTriggerEvent.AddListener(Security1.StartPuzzle);
            Puzzle2Button = Scene.Add<Button>("Puzzle 2 button", Cams);
            Puzzle2Button.onClick.AddListener(Security2.StartPuzzle);
            Puzzle3Button = Scene.Add<Button>("Puzzle 3 button", Cams);
            Puzzle3Button.onClick.AddListener(Security3.StartPuzzle);
            // The buttons for puzzles 2 and 3 start hidden; the level holds their objects as
            // securityPuzzle2Button and securityPuzzle3Button.
            Puzzle2Button.gameObject.SetActive(false);
            Puzzle3Button.gameObject.SetActive(false);

            Gate = Target<HealthMeasureDetectionTarget>("Gate 4", 0, 0, 10, 0, false);
            Cafe = Target<HealthMeasureDetectionTarget>("Cafe", 0, 30, 10, 0, false);
            Gate.Set("healthMeasures", new[] { Measure(Gate, 0), Measure(Gate, 1) });
            Cafe.Set("healthMeasures", new[] { Measure(Cafe, 2) });
            // Four measure buttons but only three measures, 0 and 1 at the gate and 2 at the cafe,
            // so measure 3 belongs to no target; each button passes its own copied index.
            Measures = Enumerable.Range(0, 4).Select(i => Scene.Add<Button>("Measure " + i, Security1)).ToList();
            for (int i = 0; i < 4; i++)
            {
                int index = i;
                Measures[i].onClick.AddListener(() => Security1.TryApplyMeasure(index));
            }
            Security1.Set("buttons", Measures).Set("healthMeasures", new[] { Gate, Cafe });
            Scene.Fill(Security1);

            Guard = Target<HumanDetectionTarget>("Guard", 0, -30, 10, 0, true);
            Isolation = Target<LocationDetectionTarget>("Isolation zone", 0, -60, 10, 0, true);
            Pharmacy = Target<LocationDetectionTarget>("Pharmacy", 0, 60, 10, 1, true);
            Guard.Set("agent", Guard.gameObject.AddComponent<NavMeshAgent>()).Set("animator", Guard.gameObject.AddComponent<Animator>());
            Isolation.Set("locationPoint", new GameObject("Isolation point").transform);
            // The isolation point stands 3 m along +z from the guard: with the guard at (-5, 3,
            // 8.66), the point is at (-5, 3, 11.66).
            Isolation.LocationPoint.position = Guard.transform.position + new Vector3(0, 0, 3);
            Move = Scene.Add<Button>("Move", Security2);
            Move.onClick.AddListener(Security2.TryMoveStakeholder);
            Security2.Set("detectionTargets", new CameraDetectionTarget[] { Guard, Isolation, Pharmacy })
                .Set("button", Move).Set("puzzleCountValue", 1);
            Scene.Fill(Security2);

            Wall = Target<LocationDetectionTarget>("Wall", 1, 0, 10, -1, false);
            // Target has already put the wall on the detection layer, so the wall is moved back to
            // layer 0 afterwards.
            Wall.gameObject.layer = 0;
            Runway = Target<LocationDetectionTarget>("Runway", 1, 0, 25, -1, false);
            Passenger = Target<HumanDetectionTarget>("Passenger", 1, 30, 10, 0, true);
            Pilot = Target<HumanDetectionTarget>("Pilot", 1, -30, 10, 1, true);
            Answers = Enumerable.Range(1, 3).Select(i => Scene.Add<Button>("Answer " + i, Security3)).ToList();
            for (int i = 0; i < 3; i++)
            {
                // The buttons report the 1-based answer numbers 1 to 3, which are the numbers the
                // questions' correct indexes (2 and 3) use.
                int index = i + 1;
                Answers[i].onClick.AddListener(() => Security3.OnQuestionAnswered(index));
            }
            Security3.Set("detectionTargets", new CameraDetectionTarget[] { Passenger, Pilot })
                .Set("stackholderQuestions", new[] { Question("Passenger", 2), Question("Pilot", 3) })
                .Set("puzzleDoneDialog", Scene.Dialog("Guard", "Go back to the captain."))
                .Set("captainFeedbackTrigger", CaptainFeedback);
            Scene.Fill(Security3);
        }

        /// <summary>A target on the detection layer, seen from camera `cam` at `yaw` degrees and `distance` metres.</summary>
        private static T Target<T>(string name, int cam, float yaw, float distance, int value, bool startDisabled) where T : CameraDetectionTarget
        {
            T target = Scene.Add<T>(name);
            target.gameObject.layer = TargetLayer;
            target.gameObject.AddComponent<BoxCollider>().size = new Vector3(2, 2, 2);
            float rad = yaw * Mathf.Deg2Rad;
            // Places the target on a circle around the camera's pivot: for camera 0 at yaw 30 and
            // 10 m, the position is (0, 3, 0) + (0.5, 0, 0.866) * 10 = (5, 3, 8.66); at yaw 0 it
            // lies straight along +z.
            target.transform.position = new Vector3(100 * cam, 3, 0) + new Vector3((float)Math.Sin(rad), 0, (float)Math.Cos(rad)) * distance;
            target.LocalizedNameOfTarget = Scene.Text("Level4", "Target_" + name, name);
            target.OtherInfo = new List<string> { name + " status", name + " people" };
            target.TargetValue = value;
            // startDisabled is set last and is not applied to the object here.
            return target.Set("startDisabled", startDisabled);
        }

        private static HealthMeasureType Measure(Component target, int index)
        {
            var shown = new GameObject("Measure " + index);
            shown.transform.SetParent(target.transform);
            // Each measure's object is a hidden child of its target.
            shown.SetActive(false);
            return new HealthMeasureType { Index = index, healthMeasureObject = shown };
        }

        private static StackholderQuestion Question(string who, int correct)
        {
            var q = ScriptableObject.CreateInstance<StackholderQuestion>();
            q.CorrectQuestionIndex = correct;
            q.Question = Scene.Text("Level4", who + "_Q", "What did the " + who.ToLower() + " see?");
            q.Answer1 = Scene.Text("Level4", who + "_A1", who + " answer 1");
            q.Answer2 = Scene.Text("Level4", who + "_A2", who + " answer 2");
            q.Answer3 = Scene.Text("Level4", who + "_A3", who + " answer 3");
            return q;
        }

        private void BuildIndicators()
        {
            Indicators = Scene.Add<SelectIndicatorsPuzzle>("Indicator puzzle");
            // Six indicator buttons, each with its own label text, forwarding clicks to OnClik.
            IndicatorButtons = Enumerable.Range(0, 6).Select(i =>
            {
                IndicatorButton b = Scene.Add<IndicatorButton>("Indicator " + i, Indicators);
                b.Set("text", Scene.Add<TextMeshProUGUI>("Label", b));
                b.GetComponent<Button>().onClick.AddListener(b.OnClik);
                return b;
            }).ToList();
            var data = Enumerable.Range(0, 6).Select(i =>
            {
                var d = ScriptableObject.CreateInstance<IndicatorData>();
                // The first four indicators (0 to 3) are correct and the last two are wrong; their
                // names say which.
                d.isCorrect = i < 4;
                d.LocalizedIndicatorName = Scene.Text("Level4", "Indicator_" + i, (i < 4 ? "Right" : "Wrong") + " indicator " + i);
                return d;
            }).ToArray();
            // The message text is added after the object is made a prefab, so it becomes a child
            // of the prefab.
            LiveReportMessageUI prefab = EngineHost.MakePrefab(Scene.Add<LiveReportMessageUI>("Message Prefab"));
            prefab.Set("messageText", Scene.Add<TextMeshProUGUI>("Text", prefab));
            MessagePanel = Scene.Add<Transform>("Live report", Indicators);
            Indicators.Set("buttons", IndicatorButtons).Set("indicators", data).Set("messagePrefab", prefab)
                .Set("messagePanelTransfrom", MessagePanel)
                .Set("inspectTrigger", Trigger<InspectInteraction>("Indicator screen", false));
            Scene.Fill(Indicators);
        }

        #region The host's part

        /// <summary>A player's click on a button or a clickable object.</summary>
        public static void Click(IPointerClickHandler target)
        {
            // Sends a new, empty pointer event straight to the handler, with no raycast, so
            // whatever the handler does happens even if nothing is in front of it.
            target.OnPointerClick(new PointerEventData());
        }

        /// <summary>Drags a key piece with the mouse to a point of the table; the physics' part sends the slots
        /// the trigger messages for the piece entering or leaving them; then the piece is let go.</summary>
        public void Drag(KeyPiece piece, Vector3 to)
        {
            var data = new PointerEventData();
            piece.OnBeginDrag(data);
            // Projects the target point onto the screen for a camera looking straight down, at a
            // depth of 9 m: with a 60 degree field of view, halfHeight is 9 * tan 30 ≈ 5.196; a
            // point 1 m along +x then lands 1/halfWidth of half the screen width right of centre.
            Vector3 offset = to - TableCamera.transform.position;
            float halfHeight = TableDepth * (float)Math.Tan(TableCamera.fieldOfView * 0.5f * Mathf.Deg2Rad);
            float halfWidth = halfHeight * TableCamera.pixelWidth / TableCamera.pixelHeight;
            Mouse.current.position.SetValue(new Vector2((offset.x / halfWidth + 1) * TableCamera.pixelWidth / 2,
                (offset.z / halfHeight + 1) * TableCamera.pixelHeight / 2));
            piece.OnDrag(data);
            // The overlap test is a 1 m square around each slot in x and z; pairs are still
            // tracked while a slot's collider is off, but only enabled slots get the message.
            foreach (KeySlotTrigger slot in Slots)
            {
                Vector3 d = piece.transform.position - slot.transform.position;
                bool inside = Math.Abs(d.x) < 0.5f && Math.Abs(d.z) < 0.5f;
                if (inside == overlaps.Contains((slot, piece))) continue;
                if (inside) overlaps.Add((slot, piece));
                else overlaps.Remove((slot, piece));
                if (slot.GetComponent<Collider>().enabled) slot.SendMessage(inside ? "OnTriggerEnter" : "OnTriggerExit", piece.GetComponent<Collider>());
            }
            // One engine frame runs after the trigger messages and before the piece is released.
            EngineHost.Step();
            piece.OnEndDrag(data);
        }

        /// <summary>Holds the joystick left or right until the active camera has turned to `yaw`, lets go, and
        /// waits while the lens animates.</summary>
        public void Aim(float yaw)
        {
            // The turn left comes from the manager's current yaw: going from 0 to -30 at a
            // rotationSpeed of 30 holds the stick left for 1 s, and a turn of 0 gives sign 0 and
            // no run time.
            float turn = yaw - Cams.Get<float>("currentYaw");
            Stick.SetDirection(new Vector2(Math.Sign(turn), 0));
            EngineHost.Run(Math.Abs(turn) / Cams.rotationSpeed);
            Stick.SetDirection(Vector2.zero);
            // Half a second lets the lens animation finish before the caller checks anything.
            EngineHost.Run(0.5f);
        }

        #endregion
    }
}
