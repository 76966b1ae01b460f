/*
 * Builds the game's scenes, prefabs and named pictures in code and hands them to Engine by name.
 * Register must run before Host loads Title, because it is what maps scene names to builders,
 * prefab paths to factories and picture paths to placeholder sprites. The small helpers build the
 * hierarchy one object at a time, and each builder stores the objects it makes in the fields of
 * the scripts that read them. The canvas sorting orders set here (rooms 0, map 1, panels 2 and 3)
 * are what Host compares to decide what is printed and what is covered.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static TinyLightEnum;

namespace TinyLight.Example
{
    /// <summary>
    /// The host's part that Unity's editor plays: the scenes and prefabs, built in code with every
    /// object, tag and field that the scripts look up. Art is not shipped: sprites are blank placeholders.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// Host loads this scene first, so BuildTitle's objects are the first ones on screen.
        /// </summary>
        public const string Title = "Title";

        /// <summary>
        /// Only the builders and factories are passed to Engine here; no object is created until
        /// Engine calls them.
        /// </summary>
        public static void Register()
        {
            Engine.RegisterScene(Title, BuildTitle);
            Engine.RegisterScene("Start", BuildStart);
            Engine.RegisterScene("Map", BuildMap);
            RegisterPrefabs();
            RegisterArt();
        }

        /// <summary>
        /// A null parent leaves the object at the root. This matters to Host, which starts printing
        /// from root objects and counts only root canvases as rooms.
        /// </summary>
        static GameObject Obj(string name, GameObject parent, params Type[] components)
        {
            var go = new GameObject(name, components);
            if (parent != null) go.transform.SetParent(parent.transform);
            return go;
        }
        /// <summary>
        /// The tag is set after the components are added, and it is what the scripts' lookups by
        /// tag find.
        /// </summary>
        static GameObject Tagged(string name, string tag, GameObject parent, params Type[] components)
        {
            GameObject go = Obj(name, parent, components);
            go.tag = tag;
            return go;
        }
        /// <summary>
        /// Returns the object it is given, so a creation can be wrapped inline. Host.Lookup still
        /// finds objects hidden this way, since it searches inactive objects too.
        /// </summary>
        static GameObject Hidden(GameObject go) { go.SetActive(false); return go; }
        /// <summary>A panel drawn over the rooms, on a canvas of its own: it covers what is behind it.</summary>
        static GameObject OnTop(GameObject panel, int order) { panel.AddComponent<Canvas>().sortingOrder = order; return panel; }
        /// <summary>
        /// The extra components are added before the text, so a ContentSizeFitter passed in sits
        /// beside the text on the same object.
        /// </summary>
        static GameObject Text(string name, GameObject parent, params Type[] more)
        {
            GameObject go = Obj(name, parent, more);
            go.AddComponent<TextMeshProUGUI>();
            return go;
        }
        /// <summary>A localized label: named after its key, tagged Localization.</summary>
        static GameObject Label(UILocalKey key, GameObject parent) => Tagged(key.ToString(), "Localization", parent, typeof(TextMeshProUGUI), typeof(LocalizationScript));
        /// <summary>
        /// The Image gets no sprite here. On the whole-screen view, Host prints a button's picture
        /// only if one is set, so a plain labelled button shows only its label text.
        /// </summary>
        static GameObject Button(string name, GameObject parent, UILocalKey? label = null, params Type[] more)
        {
            GameObject go = Obj(name, parent, more);
            go.AddComponent<Image>();
            go.AddComponent<Button>();
            if (label != null) Label(label.Value, go);
            return go;
        }
        static GameObject Bar(string name, GameObject parent) => Obj(name, parent, typeof(Slider));
        /// <summary>
        /// A placeholder carrying nothing but its name, which is what Host.Print writes in
        /// parentheses.
        /// </summary>
        static Sprite Art(string name) => new Sprite { name = name };
        /// <summary>A button known by its picture alone: the picture is named after it.</summary>
        static GameObject Pictured(GameObject go) { go.GetComponent<Image>().sprite = Art(go.name); return go; }
        /// <summary>
        /// The sprites keep the order of the names given, so an index into the array matches the
        /// name's position in the call.
        /// </summary>
        static Sprite[] Arts(params string[] names) => Array.ConvertAll(names, Art);

        /// <summary>
        /// Everything here except the settings panels, the tutorials, the message and confirm
        /// panels, the story background, the name prompt and the second layer's Confirm button is
        /// active when the title loads.
        /// </summary>
        static void BuildTitle()
        {
            Obj("PlayerInfoHolder", null, typeof(PlayerInfoHolder), typeof(GameHolderCreater));

            // Settings is a tagged root with no components. GameSettings and GamePause live on its
            // Panel child.
            GameObject settings = Tagged("Settings", "Settings", null);
            GameObject panel = Obj("Panel", settings, typeof(GameSettings), typeof(GamePause));
            Label(UILocalKey.Settings_Title, panel);
            Label(UILocalKey.Settings_Language, panel);
            // Both language toggles get the one ToggleGroup added to the panel, so at most one of
            // them is on at a time.
            GameObject en = Obj("En", panel, typeof(Toggle)), ch = Obj("Ch", panel, typeof(Toggle));
            en.GetComponent<Toggle>().group = ch.GetComponent<Toggle>().group = panel.AddComponent<ToggleGroup>();
            var gameSettings = panel.GetComponent<GameSettings>();
            // The list order is En, then Ch.
            gameSettings.languageToggleList = new[] { en, ch };
            gameSettings.confirmButton = Button("ConfirmButton", panel, UILocalKey.Settings_Confirm);
            Pictured(Button("CloseButton", panel));
            Button("QuitButton", panel, UILocalKey.GameStart_Exit);
            // The panel is hidden only after its children are built. The children keep their own
            // active flag, so showing the panel brings all of them back at once.
            Hidden(panel);
            GameObject tutorial1 = Hidden(Obj("Tutorial1", settings));
            Label(UILocalKey.Tut1_Movement, tutorial1);
            Label(UILocalKey.Tut1_CamRotation, tutorial1);
            Label(UILocalKey.Tut1_Fov, tutorial1);
            GameObject tutorial2 = Hidden(Obj("Tutorial2", settings));
            Label(UILocalKey.Tut2_Des1, tutorial2);
            Label(UILocalKey.Tut2_Des2, tutorial2);
            Label(UILocalKey.Tut2_Des3, tutorial2);

            // Both panels sit on their own canvas at order 3, higher than any other order set
            // here. While either one is shown, Host.Front(false) is 3, so a click on the map
            // (order 1) or on a panel at order 2 is reported as covered.
            GameObject cm = Tagged("ConfirmAndMessage", "ConfirmAndMessage", null, typeof(ConfirmAndMessage));
            GameObject message = Hidden(OnTop(Obj("MessagePanel", cm), 3));
            Text("MessageText", Obj("Image", message));
            Button("Button", message, UILocalKey.Msg_Confirm);
            GameObject confirm = Hidden(OnTop(Obj("ConfirmPanel", cm), 3));
            Text("ConfirmText", Obj("Image", confirm));
            Button("ConfirmButton", confirm, UILocalKey.Cfm_Confirm);
            Button("CancelButton", confirm, UILocalKey.Cfm_Cancel);
            var cfmMsg = cm.GetComponent<ConfirmAndMessage>();
            cfmMsg.messagePanel = message;
            cfmMsg.confirmPanel = confirm;

            // TalkerLeft, TalkerRight, Content and Tip all hang under the hidden Background, so
            // none of them is active in the hierarchy until the background is shown.
            GameObject story = Tagged("StoryReader", "StoryReader", null, typeof(StoryReader));
            var reader = story.GetComponent<StoryReader>();
            reader.backGround = Hidden(Obj("Background", story, typeof(Image)));
            reader.talkerLeft = Obj("TalkerLeft", reader.backGround);
            // Both talkers have a child named Name. A path such as "TalkerLeft/Name" tells them
            // apart for Host.Lookup, because its first part may stand at any depth.
            Text("Name", reader.talkerLeft);
            reader.talkerRight = Obj("TalkerRight", reader.backGround);
            Text("Name", reader.talkerRight);
            reader.content = Obj("Content", reader.backGround);
            Text("Text", reader.content);
            reader.tip = Obj("Tip", reader.backGround, typeof(Image));
            // The name prompt starts hidden. Its input field is a child that Host's "input"
            // command can type into.
            GameObject ask = Hidden(Obj("AskForName", story, typeof(AskForName)));
            Label(UILocalKey.Start_MyNameIs, ask);
            ask.GetComponent<AskForName>().inputField = Obj("InputField", ask, typeof(TMP_InputField));
            Button("Confirm", ask, UILocalKey.GameStart_Confirm);

            // The Animation gets a clip named GameStart, the name by which a script can play it.
            GameObject menu = Obj("GameStart", null, typeof(GameStartFunction), typeof(Animation));
            menu.GetComponent<Animation>().AddClip("GameStart");
            GameObject layer1 = Obj("ButtonLayer1", menu);
            Button("StartButton", layer1, UILocalKey.GameStart_GameStart);
            Button("SettingsButton", layer1, UILocalKey.GameStart_Settings, typeof(SceneSettings));
            Button("ExitButton", layer1, UILocalKey.GameStart_Exit);
            GameObject layer2 = Obj("ButtonLayer2", menu);
            // The label is a child of the toggle object, so Host prints the toggle's box and its
            // label text on separate lines.
            Label(UILocalKey.GameStart_PhyLable, Obj("PhyToggle", layer2, typeof(Toggle)));
            Label(UILocalKey.GameStart_MagLable, Obj("MagToggle", layer2, typeof(Toggle)));
            // This Confirm starts hidden, while Return stays shown in the same layer.
            Hidden(Button("Confirm", layer2, UILocalKey.GameStart_Confirm));
            Button("Return", layer2, UILocalKey.GameStart_Return);
        }

        static void BuildStart()
        {
            // the player stands among the props, which face the camera: walking follows the turned view
            GameObject props = Obj("Props", null, typeof(FaceToCamera));
            // The player carries the physics, animation, collider, movement and interaction
            // components. FKeyTypes holds the cave picture first and the lamp picture second.
            GameObject player = Tagged("Player", "Player", props, typeof(Rigidbody2D), typeof(Animator), typeof(Collider2D), typeof(Movement2D), typeof(PlayerInteraction));
            player.GetComponent<PlayerInteraction>().FKeyTypes = Arts("FKey_Cave", "FKey_Lamp");
            // The camera is a tagged child of the rig, so turning the rig turns the view.
            GameObject rig = Obj("CameraRig", null, typeof(QERotate));
            Tagged("Camera", "MainCamera", rig, typeof(Camera), typeof(CameraFov));
            Obj("Lamp", props, typeof(Collider2D), typeof(LampScript));
            Obj("Cave", props, typeof(Collider2D));
            // This object has no Canvas component. Host therefore gives its children the default
            // order 1, the same order as the map.
            GameObject canvas = Obj("Canvas", null);
            Obj("PlayerInteraction", canvas, typeof(Image));
            Button("SettingsButton", canvas, UILocalKey.GameStart_Settings, typeof(SceneSettings));
        }

        /// <summary>
        /// Makes a root canvas and a separate root camera named after it. The camera is enabled
        /// only for a positive order: MapLevel1 at 1 gets an enabled MapLevel1Camera, while
        /// BattleRoom at 0 gets a disabled BattleRoomCamera.
        /// </summary>
        static GameObject RoomCanvas(string name, int order, params Type[] components)
        {
            GameObject canvas = Obj(name, null, components);
            canvas.AddComponent<Canvas>().sortingOrder = order;
            Obj(name + "Camera", null, typeof(Camera)).GetComponent<Camera>().enabled = order > 0;
            return canvas;
        }
        /// <summary>
        /// Each of the four parts gets a child named "text", so the parts are told apart by their
        /// parent's name, as in "Health/text".
        /// </summary>
        static GameObject CornerInfoBox(GameObject parent, params Type[] more)
        {
            GameObject box = Tagged("CornerInfoBox", "CornerInfoBox", parent, more);
            foreach (var part in new[] { "Health", "LightValue", "InGameGold", "Exp" }) Text("text", Obj(part, box));
            return box;
        }

        /// <summary>
        /// The nine map sprites are passed in a fixed order: Line_Normal first, Line_RandomBack
        /// last.
        /// </summary>
        static void BuildMap()
        {
            Obj("MapController", null, typeof(MapController), typeof(MapGenerator)).GetComponent<MapGenerator>().sprites =
                Arts("Line_Normal", "Room_Spring", "Room_Special", "Room_AdvancedBattle", "Room_NormalBattle", "Room_Start", "Room_Boss", "Line_RandomForward", "Line_RandomBack");

            // The map sits at order 1, in front of the rooms at 0. Host.Front(true) is then 1, so
            // the room canvases are left out of the whole-screen view while the map is up.
            GameObject map = RoomCanvas("MapLevel1", 1);
            GameObject mapPanel = Obj("MapPanel", map);
            Obj("Rooms", mapPanel);
            Obj("ScriptLines", mapPanel);
            CornerInfoBox(mapPanel, typeof(CornerInfoBoxWatcher));
            // The button back to the room starts hidden. Its picture is named BackToRoom.
            Hidden(Pictured(Button("BackToRoom", mapPanel, null, typeof(ButtonPanelController))));
            GameObject menu = Obj("MapMenu", mapPanel, typeof(ButtonPanelController));
            Label(UILocalKey.MapMenu_Title, menu);
            Button("SettingsButton", menu, UILocalKey.MapMenu_Settings);
            Button("TutorialButton", menu, UILocalKey.MapMenu_Tutorial);
            Button("PlayerDetailsButton", menu, UILocalKey.MapMenu_PlayerDetails);
            Button("LightGraceButton", menu, UILocalKey.MapMenu_LightGrace);
            Button("GiveUpButton", menu, UILocalKey.MapMenu_GiveUp);
            Pictured(Button("TestButton", menu));
            // The details panel starts hidden. Its PBS and Combat groups each hold Title, Text and
            // Value texts, and all of them are stored in PlayerDetails.
            GameObject details = Hidden(Obj("PlayerDetails", mapPanel, typeof(PlayerDetails)));
            Label(UILocalKey.PDetail_Title, details);
            var pd = details.GetComponent<PlayerDetails>();
            pd.pbs = Obj("PBS", details, typeof(ContentSizeFitter));
            pd.pbs_title = Text("Title", pd.pbs, typeof(ContentSizeFitter));
            pd.pbs_text = Text("Text", pd.pbs, typeof(ContentSizeFitter));
            pd.pbs_value = Text("Value", pd.pbs, typeof(ContentSizeFitter));
            pd.combat = Obj("Combat", details, typeof(ContentSizeFitter));
            pd.combat_title = Text("Title", pd.combat, typeof(ContentSizeFitter));
            pd.combat_text = Text("Text", pd.combat, typeof(ContentSizeFitter));
            pd.combat_value = Text("Value", pd.combat, typeof(ContentSizeFitter));
            GameObject graces = Hidden(Obj("LightGraceDetails", mapPanel, typeof(LightGraceDetails)));
            Label(UILocalKey.LGDetail_Title, graces);
            // The list of graces goes under Viewport/Content, and that Content object is the one
            // stored in LightGraceDetails.
            graces.GetComponent<LightGraceDetails>().viewportContent = Obj("Content", Obj("Viewport", graces));

            // The three rooms reuse child names such as LeaveNow, SeeMap and CornerInfoBox. A bare
            // name given to Host.Lookup returns the first match, so a path that starts at the
            // room, like "SpringRoom/SeeMap", picks a single one.
            BuildBattleRoom();

            // Each option is a pictured button that also carries SpringRoomOptionDes. The shared
            // Description starts hidden under Options.
            GameObject spring = RoomCanvas("SpringRoom", 0, typeof(SpringRoomFunction));
            var srf = spring.GetComponent<SpringRoomFunction>();
            srf.scriptTexts = Obj("ScriptTexts", spring);
            GameObject options = Obj("Options", spring);
            srf.option1 = Pictured(Button("Option1", options, null, typeof(SpringRoomOptionDes)));
            srf.option2 = Pictured(Button("Option2", options, null, typeof(SpringRoomOptionDes)));
            srf.option3 = Pictured(Button("Option3", options, null, typeof(SpringRoomOptionDes)));
            srf.description = Hidden(Obj("Description", options));
            Text("Text", srf.description);
            Button("LeaveNow", spring, UILocalKey.SprSpe_LeaveNow);
            Pictured(Button("SeeMap", spring, null, typeof(ButtonPanelController)));
            CornerInfoBox(spring);

            // Fog is a clickable picture with an Animation, and its left and right halves are
            // images under it. The Item image starts hidden.
            GameObject special = RoomCanvas("SpecialRoom", 0, typeof(SpecialRoomFunction));
            var spf = special.GetComponent<SpecialRoomFunction>();
            spf.fog = Pictured(Button("Fog", special, null, typeof(Animation)));
            spf.fogLeft = Obj("FogLeft", spf.fog, typeof(Image));
            spf.fogRight = Obj("FogRight", spf.fog, typeof(Image));
            spf.item = Hidden(Obj("Item", special, typeof(Image)));
            spf.itemSprites = Arts("Item_Box", "Item_MiniSpring", "Item_Weapon");
            spf.scriptText = Obj("ScriptText", special);
            spf.weaponOption = Hidden(Obj("WeaponOption", special));
            // The weapon option's text is reached only through the hierarchy. The box option's
            // text, by contrast, is stored in option1Text.
            Text("Option1Text", Button("Option1", spf.weaponOption));
            spf.boxOption = Hidden(Obj("BoxOption", special));
            spf.option1Text = Text("Option1Text", Button("Option1", spf.boxOption));
            spf.miniSpringOption = Hidden(Obj("MiniSpringOption", special));
            Button("Free", spf.miniSpringOption, UILocalKey.Spe_MiniSpring1);
            Button("Charge", spf.miniSpringOption, UILocalKey.Spe_MiniSpring2);
            Button("LeaveNow", special, UILocalKey.SprSpe_LeaveNow);
            Pictured(Button("SeeMap", special, null, typeof(ButtonPanelController)));
            CornerInfoBox(special);

            // PlayerIcon is a root object with no canvas, so Host counts it at order 1 together
            // with the map.
            Obj("PlayerIcon", null, typeof(Image), typeof(PlayerIcon));
            GameObject provider = Tagged("LightGraceProvider", "LightGraceProvider", null, typeof(DisplayPickPlan));
            var display = provider.GetComponent<DisplayPickPlan>();
            // The grace picker is at order 2. It covers the map and the rooms, but not the message
            // and confirm panels at 3.
            display.panel = Hidden(OnTop(Obj("Panel", provider), 2));
            display.title = Text("Title", display.panel);
            display.lightGraceList = Obj("List", display.panel, typeof(ContentSizeFitter));
            // MouseOverDes is active from the start. Its text is empty, so Host prints nothing for
            // it until a script fills it in.
            GameObject des = Obj("MouseOverDes", null, typeof(HorizontalLayoutGroup));
            Text("DescriptionText", Obj("Background", des, typeof(Image)));
        }

        /// <summary>
        /// Builds the battle canvas at order 0 and the watcher objects that are roots of their own.
        /// Each watcher's fields are set to objects made earlier under the battle panel.
        /// </summary>
        static void BuildBattleRoom()
        {
            GameObject room = RoomCanvas("BattleRoom", 0, typeof(BattleRoomFunction));
            GameObject panel = Obj("Panel", room);
            Text("PlayerNameText", panel);
            Text("MonsterNameText", panel);
            // Each side gets a Bar slider and a ValueText, reached by paths such as
            // "PlayerHp/Bar".
            foreach (var side in new[] { "PlayerHp", "MonsterHp" })
            {
                GameObject hp = Obj(side, panel);
                Bar("Bar", hp);
                Text("ValueText", hp);
            }
            GameObject shadowBar = Bar("ShadowBar", panel);
            GameObject hints = Obj("ShadowLevelHint", shadowBar);
            Obj("LV2", hints);
            Obj("LV3", hints);
            GameObject shadowLevel = Obj("ShadowLevel", panel);
            Label(UILocalKey.BR_ShadowLevel, shadowLevel);
            Text("ShadowText", shadowLevel);
            Text("ShadowPercent", panel);
            Text("Console", Obj("Viewport", Obj("ScrollView", panel, typeof(ScrollRect))));
            // Text returns the object, so the tag is set on the text object itself.
            Text("Round", panel).tag = "RoundCounter";

            var brf = room.GetComponent<BattleRoomFunction>();
            brf.playerCharacter = Obj("PlayerCharacter", panel, typeof(Image), typeof(Collider2D));
            brf.monster = Obj("Monster", panel, typeof(Image), typeof(Collider2D));
            GameObject playerStatus = Obj("PlayerStatus", panel), monsterStatus = Obj("MonsterStatus", panel);
            GameObject playerBuff = Obj("PlayerBuff", panel), playerDebuff = Obj("PlayerDebuff", panel);
            GameObject monsterBuff = Obj("MonsterBuff", panel), monsterDebuff = Obj("MonsterDebuff", panel);
            GameObject[] shields = new GameObject[6];
            int s = 0;
            foreach (var side in new[] { "PlayerShield", "MonsterShield" })
            {
                shields[s] = Obj(side, panel, typeof(ContentSizeFitter));
                shields[s + 1] = Text("Value", shields[s]);
                shields[s + 2] = Obj("Icon", shields[s], typeof(Image));
                s += 3;
            }

            // Skills is tagged SkillStoneWatcher. Its four arrays are sized to 3 before the loop
            // fills them by slot index.
            brf.skills = Tagged("Skills", "SkillStoneWatcher", panel, typeof(SkillStoneWatcher));
            Label(UILocalKey.BR_SkillCD, brf.skills);
            var ssw = brf.skills.GetComponent<SkillStoneWatcher>();
            ssw.phySkillIcons = Arts("DeterminedSlash", "BlessShield", "LightBlade");
            ssw.magSkillIcons = Arts("MagicOrb", "MarkActivation", "FullMoon");
            ssw.chargeLevelIcons = Arts("Charge0", "Charge1", "Charge2", "Charge3");
            ssw.skills = new GameObject[3]; ssw.watcherList = new GameObject[3]; ssw.skillCDTextList = new GameObject[3]; ssw.sliders = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                GameObject slot = Obj("Slot" + i, brf.skills, typeof(Collider2D));
                // Each skill has a Button and ShowDescriptionByMouseOver, so Host's whole-screen
                // view prints its picture once a sprite is set.
                ssw.skills[i] = Tagged("Skill" + i, "SkillBlock", slot, typeof(Image), typeof(Button), typeof(PlayerSkills), typeof(ShowDescriptionByMouseOver));
                ssw.watcherList[i] = Obj("ChargeLevel", slot, typeof(Image));
                ssw.skillCDTextList[i] = Text("CD", slot);
                ssw.sliders[i] = Bar("Charge", slot);
            }

            GameObject light = Obj("LightValue", panel);
            GameObject dl = Bar("DLPanel", light), lightText = Text("LightValueText", light);
            GameObject lv2 = Obj("LV2Hint", light), lv3 = Obj("LV3Hint", light);
            Label(UILocalKey.BR_LV2Hint, lv2);
            Label(UILocalKey.BR_LV3Hint, lv3);
            GameObject lampAnim = Obj("LampAnim", light, typeof(Animator));
            Obj("Lamp", panel, typeof(Animator), typeof(Collider2D), typeof(DragLamp));
            brf.roundEndButton = Button("RoundEndButton", panel, UILocalKey.BR_NextRound);
            Pictured(Button("SeeMap", panel, null, typeof(ButtonPanelController)));

            // The panel slides between x = -200 (start) and x = 0 (end) over 0.2 seconds. Its
            // toggle button starts with the open picture.
            GameObject playerInfo = Obj("PlayerInfoPanel", panel, typeof(PlayerInfoPanel));
            var pip = playerInfo.GetComponent<PlayerInfoPanel>();
            pip.start = -200; pip.end = 0; pip.time = 0.2f; pip.sprOpen = Art("PanelOpen"); pip.sprClose = Art("PanelClose");
            Button("button", playerInfo).GetComponent<Image>().sprite = pip.sprOpen;
            // Placing the panel at its start offset makes its first position match pip.start,
            // which is x = -200.
            playerInfo.transform.localPosition = new Vector3(pip.start, 0, 0);
            pip.infoTextLeft = Text("InfoTextLeft", playerInfo);
            pip.infoTextRight = Text("InfoTextRight", playerInfo);
            pip.expText1 = Text("ExpText1", playerInfo);
            pip.expText2 = Text("ExpText2", playerInfo);
            pip.expBar = Bar("ExpBar", playerInfo);
            // This panel mirrors the player's but starts at x = +200, and its button shows the
            // close picture.
            GameObject monsterInfo = Obj("MonsterInfoPanel", panel, typeof(MonsterInfoPanel));
            var mip = monsterInfo.GetComponent<MonsterInfoPanel>();
            mip.start = 200; mip.end = 0; mip.time = 0.2f; mip.sprOpen = Art("PanelOpen"); mip.sprClose = Art("PanelClose");
            Button("button", monsterInfo).GetComponent<Image>().sprite = mip.sprClose;
            monsterInfo.transform.localPosition = new Vector3(mip.start, 0, 0);
            mip.msTitle = Text("MSTitle", monsterInfo);
            mip.msLeft = Text("MSLeft", monsterInfo);
            mip.msRight = Text("MSRight", monsterInfo);
            mip.maTitle = Text("MATitle", monsterInfo);
            mip.maText = Text("MAText", monsterInfo);

            // Both result panels start hidden at order 2. Each one's Confirm button is named
            // Button.
            brf.resultPanelWin = Hidden(OnTop(Obj("ResultPanelWin", panel, typeof(ResultPanelButtonFunction)), 2));
            GameObject winImage = Obj("Image", brf.resultPanelWin);
            Label(UILocalKey.BR_Win_WinText, winImage);
            GameObject result = Obj("ResultText", winImage);
            // The win panel gets one line each for Exp, LightFragment and LightValue, and each
            // line has a localized label and an AddValue text.
            foreach (var (part, key) in new[] { ("Exp", UILocalKey.BR_Win_Exp), ("LightFragment", UILocalKey.BR_Win_Fragment), ("LightValue", UILocalKey.BR_Win_LVReturn) })
            {
                GameObject line = Obj(part, result);
                Label(key, line);
                Text("AddValue", line);
            }
            Button("Button", brf.resultPanelWin, UILocalKey.Msg_Confirm);
            brf.resultPanelLose = Hidden(OnTop(Obj("ResultPanelLose", panel, typeof(ResultPanelButtonFunction)), 2));
            GameObject loseImage = Obj("Image", brf.resultPanelLose);
            Label(UILocalKey.BR_Lose_LoseText, loseImage);
            Text("ResultText", loseImage);
            Button("Button", brf.resultPanelLose, UILocalKey.Msg_Confirm);

            var sw = Tagged("StatusWatcher", "StatusWatcher", null, typeof(StatusWatcher)).GetComponent<StatusWatcher>();
            sw.playerStatus = playerStatus; sw.monsterStatus = monsterStatus;
            // This watcher is also a pictured button inside the panel. Setting the component's tag
            // tags its GameObject.
            var bdw = Pictured(Button("BuffDebuffWatcher", panel, null, typeof(BuffDebuffWatcher))).GetComponent<BuffDebuffWatcher>();
            bdw.tag = "BuffDebuffWatcher";
            bdw.playerBuff = playerBuff; bdw.playerDebuff = playerDebuff; bdw.monsterBuff = monsterBuff; bdw.monsterDebuff = monsterDebuff;
            var shw = Tagged("ShieldWatcher", "ShieldWatcher", null, typeof(ShieldWatcher)).GetComponent<ShieldWatcher>();
            shw.playerShield = shields[0]; shw.playerShieldValue = shields[1]; shw.playerShieldIcon = shields[2];
            shw.monsterShield = shields[3]; shw.monsterShieldValue = shields[4]; shw.monsterShieldIcon = shields[5];
            var lvw = Tagged("LightValueWatcher", "LightValueWatcher", null, typeof(LightValueWatcher)).GetComponent<LightValueWatcher>();
            lvw.go_DLPanel = dl; lvw.lightValue = lightText; lvw.lv2Hint = lv2; lvw.lv3Hint = lv3; lvw.lampAnim = lampAnim;
            // The number drawer gets six anchor objects under Numbers: damage and heal positions
            // for each side, plus the light and shadow number positions.
            var nd = Tagged("NumberDrawer", "NumberDrawer", null, typeof(NumberDrawer)).GetComponent<NumberDrawer>();
            GameObject numbers = Obj("Numbers", panel);
            nd.playerSide = Obj("PlayerDmg", numbers); nd.monsterSide = Obj("MonsterDmg", numbers);
            nd.playerHealSide = Obj("PlayerHeal", numbers); nd.monsterHealSide = Obj("MonsterHeal", numbers);
            nd.lightValuePosition = Obj("LightNumber", numbers); nd.shadowValuePosition = Obj("ShadowNumber", numbers);
            // The colors are given as red, green and blue from 0 to 1: physical is orange, magic
            // is light blue, and true damage is white.
            nd.phyColor = new Color(1, 0.5f, 0); nd.magColor = new Color(0.5f, 0.5f, 1); nd.trueColor = Color.white;
            nd.healColor = new Color(0, 1, 0); nd.lightValueColor = new Color(1, 1, 0.5f); nd.shadowColor = new Color(0.4f, 0, 0.6f);
            nd.critPhy = Art("CritPhy"); nd.critMag = Art("CritMag");
        }

        /// <summary>
        /// Each factory builds a new root object every time it is called. Host's Watch then
        /// inspects these copies through Engine.instantiated.
        /// </summary>
        static void RegisterPrefabs()
        {
            Engine.RegisterPrefab("Prefabs/Room", () => Obj("Room", null, typeof(Image), typeof(Button), typeof(RoomController)));
            Engine.RegisterPrefab("Prefabs/LinkLine", () => Obj("LinkLine", null, typeof(Image)));
            Engine.RegisterPrefab("Prefabs/BlankStatus", () =>
            {
                // Status and buff icons carry ShowDescriptionByMouseOver, so Host's whole-screen
                // view prints their pictures.
                GameObject go = Tagged("BlankStatus", "StatusIcon", null, typeof(Image), typeof(ShowDescriptionByMouseOver));
                Text("Duration", go);
                Text("Parameter", go);
                return go;
            });
            Engine.RegisterPrefab("Prefabs/BlankBuffDebuff", () =>
            {
                GameObject go = Tagged("BlankBuffDebuff", "BuffIcon", null, typeof(Image), typeof(ShowDescriptionByMouseOver));
                Text("Percent", go);
                return go;
            });
            Engine.RegisterPrefab("Prefabs/BlankLightGrace", () =>
            {
                GameObject go = Obj("BlankLightGrace", null, typeof(Image), typeof(Button), typeof(ContentSizeFitter), typeof(LightGracePrefabScript));
                GameObject tip = Obj("NameLevelTip", go);
                Text("NameAndLevel", tip);
                Text("Tip", tip);
                Text("Description", go, typeof(ContentSizeFitter));
                return go;
            });
            // Both damage number prefabs come from Number and differ only in their name and the
            // crit flag.
            Engine.RegisterPrefab("Prefabs/NormalDMG", () => Number("NormalDMG", false));
            Engine.RegisterPrefab("Prefabs/CritDMG", () => Number("CritDMG", true));
            Engine.RegisterPrefab("Prefabs/Text_Appear", () => Obj("Text_Appear", null, typeof(TextMeshProUGUI), typeof(Animation)));
        }

        /// <summary>The pictures the scripts load by the names of their files, blank placeholders named after them
        /// (StoryBG has none: every story's Sprite node is null; the status icons go by StatusWatcher.GetStatusIcon's names).</summary>
        static void RegisterArt()
        {
            // Every member name of each enum is registered under its folder, so a NewBuffType
            // member X becomes "BuffIcons/X". The three monster enums share the Monsters folder.
            foreach (var (folder, type) in new[] { ("BuffIcons", typeof(NewBuffType)), ("DebuffIcons", typeof(NewDebuffType)),
                ("Characters", typeof(PlayerStyle)), ("Monsters", typeof(NormalMonster)), ("Monsters", typeof(EliteMonster)), ("Monsters", typeof(BossMonster)) })
                foreach (string name in Enum.GetNames(type)) Engine.RegisterSprite(folder + "/" + name, Art(name));
            // These names are registered one by one, each under the StatusIcon folder.
            foreach (string name in new[] { "AtkWill", "Breakdown", "BreakdownResis", "LostChapter", "MagicStyle_Alpha", "MagicStyle_Beta", "MagicStyle_Gama", "OOCMagicBook",
                "Mushroom", "NorthWellShield", "NorthWellShieldBreak", "StrangeBird", "Engraver", "ShadowStone", "ShadowBack", "ShadowBackCount", "CagedLight", "DirtyRise", "LightCage" })
                Engine.RegisterSprite("StatusIcon/" + name, Art(name));
        }

        /// <summary>
        /// A crit number also gets an Icon image and grows to 1.6 times its size instead of 1.3.
        /// Every number uses the same 0.2, 0.5 and 0.4 second phases and a movement of 20.
        /// </summary>
        static GameObject Number(string name, bool crit)
        {
            GameObject go = Obj(name, null, typeof(NumberAnimation));
            var anim = go.GetComponent<NumberAnimation>();
            anim.number = Text("Number", go);
            if (crit) Obj("Icon", go, typeof(Image));
            anim.maxScale = crit ? 1.6f : 1.3f;
            anim.scaleSecond = 0.2f;
            anim.staySecond = 0.5f;
            anim.disappearSecond = 0.4f;
            anim.verticalMovement = 20;
            return go;
        }
    }
}
