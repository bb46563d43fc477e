// The engine's part that a Unity scene plays: builds, in code, the objects the scripts look up by name or
// through their fields, with the values a scene would hold; registers the prefabs and clips they load by
// path; and wires the buttons that NGUI wires in the inspector. Art is a placeholder sprite name.
using System;
using UnityEngine;

namespace Example
{
    public static class Scene
    {
        /// <summary>
        /// Every object below is built through here; a null parent leaves it at the scene root, and
        /// passing active false is how StartPage, IngamePage and MultiPlayPage start hidden.
        /// </summary>
        static GameObject Make(string name, Transform parent = null, bool active = true)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.parent = parent;
            go.SetActive(active);
            return go;
        }

        /// <summary>
        /// Each label gets a GameObject of its own; Button builds on this, so a button's caption
        /// and its UIButton share one object.
        /// </summary>
        static UILabel Label(string name, Transform parent, string text)
        {
            var label = Make(name, parent).AddComponent<UILabel>();
            label.text = text;
            return label;
        }

        static UISprite Sprite(string name, Transform parent, string sprite)
        {
            var s = Make(name, parent).AddComponent<UISprite>();
            s.spriteName = sprite;
            return s;
        }

        /// <summary>
        /// The handler is added only when one is given, so buttons built without it have an empty
        /// onClick here. The GameObject is returned rather than the UIButton, so callers either
        /// keep the object or fetch the UIButton from it, as the LevelBtns fields do.
        /// </summary>
        static GameObject Button(string name, Transform parent, string text, Action onClick = null)
        {
            var go = Label(name, parent, text).gameObject;
            var button = go.AddComponent<UIButton>();
            if (onClick != null) button.onClick.Add(onClick);
            return go;
        }

        /// <summary>
        /// Registers go under path with Resources, so a later Resources.Load of that path finds it,
        /// which is how PhotonNetwork's Create loads prefabs by name. The template itself stays in
        /// the scene, active.
        /// </summary>
        static GameObject Prefab(string path, GameObject go)
        {
            Resources.Add(path, go);
            return go;
        }

        /// <summary>
        /// Order matters through references: a component must exist before its methods are bound as
        /// click handlers (start.ClickStart, dfe.LeaveGame, game.ShowTip). dfe is made first
        /// because the battle page both binds to it and sets dfe.sign.
        /// </summary>
        public static void Build()
        {
            // grid is read only for grid.entities, whose items are cast to EntityInfo; its first
            // 16 give the slot icons, and each one gives two unit prefabs further down.
            var grid = new Grid();

            var dfeObject = Make("DFE");
            var dfe = dfeObject.AddComponent<DFE>();
            dfe.freeVersion = true;
            var view = dfeObject.AddComponent<PhotonView>();
            var netGame = dfeObject.AddComponent<NetGame>();
            netGame.gm = dfe;
            // A fixed viewID of 1 is the same on every client that builds this scene, so messages
            // addressed to view 1 find it when views are looked up by viewID. It stays clear of
            // the offline counter, which hands out 1001 upward.
            view.viewID = 1;
            // Views are written only when observed is set, so NetGame is what this view sends
            // while in a room.
            view.observed = netGame;

            Make("Ground").AddComponent<tk2dTiledSprite>().spriteNames = new[] { "terrain1", "terrain2", "terrain3", "terrain4" };

            var cameraObject = Make("GameCamera");
            cameraObject.AddComponent<Camera>();
            cameraObject.AddComponent<tk2dCamera>();
            var gameCamera = cameraObject.AddComponent<GameCamera>();
            var uiCamera = Make("UICamera");
            // The game camera holds the UI camera's Camera component, not its GameObject.
            gameCamera.uiCamera = uiCamera.AddComponent<Camera>();
            uiCamera.AddComponent<UICamera>();

            // HUD's transform is the parent of every page and of the corner buttons built later.
            var hudObject = Make("HUD");
            var hud = hudObject.AddComponent<HUD>();
            var ui = hudObject.transform;

            // Title page.
            var start = hud.startPage = Make("StartPage", ui, false).AddComponent<StartPage>();
            // The title page has two groups: btns_start, whose three mode buttons are bound here
            // to StartPage, and btns_paid, which holds the level choice.
            start.btns_start = Make("btns_start", start.transform);
            Button("single_btn", start.btns_start.transform, "Single Player", start.ClickStart);
            Button("multi_btn", start.btns_start.transform, "Multiplayer", start.ClickMultiPlayer);
            start.btn_score = Button("score_btn", start.btns_start.transform, "Leaderboard", start.ClickScore);
            start.btns_paid = Make("btns_paid", start.transform);
            // LevelBtns gets its description label and five UIButtons, each fetched from the
            // object Button returns; none is given a click handler here.
            var levels = start.btns_paid.AddComponent<LevelBtns>();
            levels.des = Label("des", start.btns_paid.transform, "");
            levels.easy_btn = Button("easy_btn", start.btns_paid.transform, "Easy").GetComponent<UIButton>();
            levels.normal_btn = Button("normal_btn", start.btns_paid.transform, "Normal").GetComponent<UIButton>();
            levels.hard_btn = Button("hard_btn", start.btns_paid.transform, "Hard").GetComponent<UIButton>();
            levels.abyss_btn = Button("abyss_btn", start.btns_paid.transform, "Abyss").GetComponent<UIButton>();
            levels.back_btn = Button("back_btn", start.btns_paid.transform, "Back").GetComponent<UIButton>();
            start.version_txt = Label("version_txt", start.transform, "1.2.0");

            // Battle page.
            var game = hud.ingamePage = Make("IngamePage", ui, false).AddComponent<IngamePage>();
            var g = game.transform;
            // These labels are stored in no field, so only their names under IngamePage link them
            // to code, and renaming one cuts that link.
            foreach (var name in new[] { "time", "leftMoney", "leftIncome", "leftPopulation", "rightMoney", "rightIncome", "rightPopulation", "modeInfo" })
                Label(name, g, "");
            Sprite("ahp", g, "hp");
            Sprite("bhp", g, "hp");
            var slots = Make("slots", g).transform;
            // Sixteen slots, one for each of the first 16 entities, so grid.entities must hold at
            // least 16 EntityInfo items. Slots sit 60 apart at y -280: slot 0 at x -450 and slot
            // 15 at x 450, centred on zero. Each icon is "icon" plus the entity's ss.
            for (int i = 0; i < 16; i++)
                Sprite("bn" + i, slots, "icon" + ((EntityInfo)grid.entities[i]).ss).transform.localPosition = new Vector3(60 * i - 450, -280);
            // The selection marker sits in the battle page, but dfe owns it through its ScaleSelf.
            var sign = Sprite("sign", g, "select");
            dfe.sign = sign.gameObject.AddComponent<ScaleSelf>();
            // The tip panel is active but starts at alpha 0, so it is hidden by transparency
            // rather than by SetActive.
            game.tip = Make("tip", g).AddComponent<UIPanel>();
            game.tip.alpha = 0;
            Label("tiptext", game.tip.transform, "");
            Sprite("tipsicon", game.tip.transform, "");
            // The win and lose panels both lead back through dfe.LeaveGame, the same call as the
            // quit button.
            game.win = Make("win", g);
            Label("win_txt", game.win.transform, "You win!");
            Button("win_btn", game.win.transform, "Back", dfe.LeaveGame);
            game.lose = Make("lose", g);
            Label("lose_txt", game.lose.transform, "You lose!");
            Button("lose_btn", game.lose.transform, "Back", dfe.LeaveGame);
            game.howtoplay = Make("howtoplay", g);
            Label("howto_txt", game.howtoplay.transform, "Pick a unit below: your side keeps recruiting it while money and supply last. Destroy the enemy boss to win.");
            Button("close_btn", game.howtoplay.transform, "Close", game.CloseTip);
            // help_btn binds ShowTip, and the close button inside howtoplay binds CloseTip, both
            // on IngamePage.
            Button("help_btn", g, "?", game.ShowTip);
            game.quit_btn = Button("quit_btn", g, "Quit", dfe.LeaveGame);
            // Both player cards share one layout from PlayerCard and differ only in name.
            game.leftPlayerHUD = PlayerCard("leftHUD", g);
            game.rightPlayerHUD = PlayerCard("rightHUD", g);
            game.emojiBar = Make("emojiBar", g);
            // Six emoji sprites, where emojiN shows stampN, so an index into emojis matches the
            // stamp number.
            game.emojis = new GameObject[6];
            for (int i = 0; i < game.emojis.Length; i++)
                game.emojis[i] = Sprite("emoji" + i, game.emojiBar.transform, "stamp" + i).gameObject;
            // No field keeps msgPos; only its name and its position at (300, 0) carry meaning.
            Make("msgPos", g).transform.localPosition = new Vector3(300, 0);

            // Online pages.
            var multi = hud.lobbyPage = Make("MultiPlayPage", ui, false).AddComponent<MultiPlayPage>();
            var m = multi.transform;
            // BattleNet sits under the multiplayer page, and its loading mask is a sibling label,
            // not a child.
            var battleNet = multi.battleNet = Make("BattleNet", m).AddComponent<BattleNet>();
            battleNet.loadingMask = Label("loadingMask", m, "Please wait...").gameObject;
            multi.lobby = Make("lobby", m);
            var lobby = multi.lobby.AddComponent<Lobby>();
            var l = multi.lobby.transform;
            lobby.name_txt = Label("name_txt", l, "");
            Button("name_btn", l, "Change name", lobby.ChangeName);
            lobby.ping = Label("ping", l, "");
            lobby.players = Label("players", l, "");
            lobby.rooms = Label("rooms", l, "");
            lobby.input_txt = Label("password", l, "");
            lobby.findgame_btn = Button("findgame_btn", l, "Find Game");
            lobby.gotogame_btn = Button("gotogame_btn", l, "Create Game");
            lobby.leaveLobby_btn = Button("leaveLobby_btn", l, "Leave");
            lobby.info_txt = Label("info_txt", l, "No games yet: create one!");
            var scroll = Make("scrollview", l);
            scroll.AddComponent<UIScrollView>();
            scroll.AddComponent<UIGrid>();
            lobby.scrollview = scroll.transform;
            // The room button template is built at the scene root, outside the lobby, and is not
            // registered with Resources. Lobby reaches it only through roomBtn, after
            // Engine.Prefab has been given it.
            var roomBtn = Make("room_btn").AddComponent<RoomBtn>();
            roomBtn.labelName = Label("room_name", roomBtn.transform, "");
            roomBtn.labelNumber = Label("room_players", roomBtn.transform, "");
            Engine.Prefab(roomBtn.gameObject);
            lobby.roomBtn = roomBtn;
            lobby.setName = Make("setName", l);
            var setName = lobby.setName.AddComponent<SetName>();
            setName.input_txt = Label("name_input", lobby.setName.transform, "");
            setName.login_btn = Button("login_btn", lobby.setName.transform, "OK");
            multi.loading = Label("loading", m, "Connecting...").gameObject;
            multi.room = Make("room", m);
            var inRoom = multi.room.AddComponent<InRoom>();
            inRoom.player1 = Label("player1", multi.room.transform, "");
            inRoom.player2 = Label("player2", multi.room.transform, "");
            inRoom.info = Label("info", multi.room.transform, "");
            inRoom.roomname = Label("roomname", multi.room.transform, "");
            inRoom.leave_btn = Button("leave_btn", multi.room.transform, "Leave");
            multi.reconnect = Make("reconnect", m);
            Label("reconnect_txt", multi.reconnect.transform, "Connection lost.");
            multi.reconnect_btn = Button("reconnect_btn", multi.reconnect.transform, "Reconnect");

            // CameraSet and a UILabel share the camera_btn object, which has no UIButton.
            Make("camera_btn", ui).AddComponent<CameraSet>().gameObject.AddComponent<UILabel>();
            Sprite("sound_btn", ui, "").gameObject.AddComponent<SoundBtn>();
            var link = Sprite("link_btn", ui, "studio_logo").gameObject.AddComponent<clickurl>();
            link.url = "http://www.studio.example";

            Make("QuitOnEscapeOrBack").AddComponent<QuitOnEscapeOrBack>();
            Make("SupportLogger").AddComponent<SupportLogger>();
            Make("ServerTime").AddComponent<ServerTime>();
            Make("TestDontDestroyOnLoad").AddComponent<TestDontDestroyOnLoad>();

            // Prefabs loaded by path.
            foreach (EntityInfo e in grid.entities)
                foreach (var side in new[] { "A", "B" })
                {
                    // Two templates per entity, one per side, so an ss of 3 gives Prefabs/A3 and
                    // Prefabs/B3. Troop.id keeps the entity's id.
                    var unit = Make(side + e.ss);
                    unit.AddComponent<Troop>().id = e.id;
                    // The PhotonView is required: PhotonNetwork's Create sets viewID on the copy's
                    // view, which would fail on a template without one.
                    unit.AddComponent<PhotonView>();
                    unit.AddComponent<tk2dSprite>();
                    unit.AddComponent<tk2dSpriteAnimator>();
                    Prefab("Prefabs/" + side + e.ss, unit);
                }
            // Attack templates carry no PhotonView, so they suit plain loading but not
            // PhotonNetwork's Spawn.
            foreach (var name in new[] { "melee", "thunderball", "storm", "fireball" })
            {
                var shot = Make(name);
                shot.AddComponent<Attack>();
                shot.AddComponent<tk2dSprite>();
                Prefab("Prefabs/" + name, shot);
            }
            // Player is registered at "Player", without the Prefabs/ prefix. Its view observes the
            // Player component, so that component is what the view writes.
            var player = Make("Player");
            player.AddComponent<PhotonView>().observed = player.AddComponent<Player>();
            Prefab("Player", player);
            var msg = Make("msg").AddComponent<EmojiMsg>();
            msg.bg = Sprite("bg", msg.transform, "bubble");
            msg.sprite = Sprite("stamp", msg.transform, "");
            Prefab("msg", msg.gameObject);
            var popup = Make("Popup").AddComponent<Popup>();
            popup.label = Label("popup_txt", popup.transform, "");
            popup.bn1 = Button("ok_btn", popup.transform, "OK");
            popup.bn2 = Button("cancel_btn", popup.transform, "Cancel");
            Prefab("Popup", popup.gameObject);
            // Each clip is a one-sample, one-channel 44100 Hz clip created in memory and
            // registered under its bare name.
            foreach (var clip in new[] { "sd_title", "sd_game", "timer", "cheer", "cha", "da", "die" })
                Resources.Add(clip, AudioClip.Create(clip, 1, 1, 44100, false));
        }

        /// <summary>
        /// Builds a card with a name label and two sprites that have no sprite name yet, each
        /// reachable through a field of PlayerHUDInfo.
        /// </summary>
        static PlayerHUDInfo PlayerCard(string name, Transform parent)
        {
            var card = Make(name, parent).AddComponent<PlayerHUDInfo>();
            card.playerName = Label("playerName", card.transform, "");
            card.countryFlag = Sprite("countryFlag", card.transform, "");
            card.platformIcon = Sprite("platformIcon", card.transform, "");
            return card;
        }
    }
}
