/*
 * Builds the contents of each scene that the scripts load by name. Register hands Engine one
 * builder per name. Engine runs a builder when a queued load of that scene is processed, then
 * wakes the new scene's root trees (Awake, then OnEnable) once the builder returns. Each builder
 * creates GameObjects through Obj, adds the game's components and fills their inspector fields,
 * handing components to each other as field values. The two intro scenes share Intro with
 * different arguments, and the two endings share End. The helpers at the end attach text,
 * colliders, audio sources and silent clips of a set length.
 */
using EZCameraShake;
using HighlightingSystem;
using Lean.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// What the game's scene files would hold: for each scene that the scripts load by name, the
/// objects and the inspector fields that the scripts use.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Layer of what the player can interact with (furniture, fuse box); Player turns it into
    /// m_interactMask as 1 &lt;&lt; 12 = 4096, so the layer and the mask change together.
    /// </summary>
    const int InteractLayer = 12;

    /// <summary>
    /// Engine looks up a builder by name only when a queued load is processed at the start of a
    /// frame, so this must run before the first frame; a name not registered here makes the load
    /// log an error and be skipped.
    /// </summary>
    public static void Register()
    {
        Engine.Scene("1_Menu", Menu);
        Engine.Scene("Options", Options);
        // Intro reads its lines by fixed index 0 to 4, so each intro passes exactly five lines
        // after its next scene.
        Engine.Scene("2_Intro_1", () => Intro("2_1_Tuto", "It is late.", "The house is quiet, too quiet", "Something scratches in the walls:", "Listen", "Go to bed."));
        // The tutorial's phone names this scene as its m_NextScene; this intro's ending leads to
        // 3_Game.
        Engine.Scene("2_Intro_2", () => Intro("3_Game", "The police are coming.", "Hold on until they come", "The walls will break:", "Answer", "Block every hole."));
        Engine.Scene("2_1_Tuto", Tutorial);
        Engine.Scene("3_Game", Game);
        // Both endings build the same contents; only the scene name differs.
        Engine.Scene("4_End_Death", End);
        Engine.Scene("5_End_Alive", End);
    }

    static void Menu()
    {
        GameObject canvas = Obj("Canvas");
        Fade fade = FadeImage(canvas);
        AudioSource music = Audio(Obj("Music", canvas), "Menu music", 120);
        var menu = Obj("Menu", canvas).AddComponent<MenuButton>();
        menu.m_colorHiglight = Color.yellow;
        menu.m_fade = fade;
        menu.m_fadeDuration = 1;
        menu.m_MusicSource = music;
        // The three buttons are children of the Menu object that carries MenuButton, each with an
        // Image and a text showing its own name.
        foreach (string button in new[] { "Play", "Options", "Quit" })
        {
            GameObject go = Obj(button, menu.gameObject);
            go.AddComponent<Image>();
            Text(go, button);
        }
        GameObject localization = Obj("Localization", canvas);
        localization.AddComponent<LeanLocalization>().DefaultLanguage = "English";
        // changeLangue sits beside LeanLocalization and receives the menu's MenuButton directly.
        localization.AddComponent<changeLangue>().menuScript = menu;
    }

    static void Options()
    {
        GameObject root = Obj("Options");
        // Options lives on the root; its sliders, sensitivity text, layout buttons and skip button
        // all sit under one Panel child.
        var options = root.AddComponent<Options>();
        GameObject panel = Obj("Panel", root);
        options.m_GeneralSlider = Obj("General", panel).AddComponent<Slider>();
        options.m_MusicSlider = Obj("Music", panel).AddComponent<Slider>();
        options.m_VoiceSlider = Obj("Voices", panel).AddComponent<Slider>();
        options.m_EffectsSlider = Obj("Effects", panel).AddComponent<Slider>();
        options.m_SensitivitySlider = Obj("Sensitivity", panel).AddComponent<Slider>();
        options.m_sensText = Text(Obj("SensitivityValue", panel), "");
        options.m_buttonZ = LayoutButton(panel, "AZERTY", "azerty");
        options.m_buttonW = LayoutButton(panel, "QWERTY", "qwerty");
        options.m_skipButton = Obj("SkipTuto", panel);
        options.m_mixer = new AudioMixer { name = "Mixer" };
    }

    /// <summary>
    /// Each layout button gets its own tag (azerty or qwerty), a text showing its name and the same
    /// three colours: white at rest, yellow highlighted, red selected.
    /// </summary>
    static ButtonToggle LayoutButton(GameObject parent, string name, string tag)
    {
        GameObject go = Obj(name, parent);
        go.tag = tag;
        Text(go, name);
        var button = go.AddComponent<ButtonToggle>();
        button.m_colorBase = Color.white;
        button.m_colorHiglight = Color.yellow;
        button.m_colorSelected = Color.red;
        return button;
    }

    // A canvas, a panel and the typed blocks two levels down; the ending on its own background.
    static void Intro(string nextScene, params string[] lines)
    {
        GameObject canvas = Obj("Canvas");
        GameObject panel = Obj("Panel", canvas);
        GameObject clickText = Obj("ClickText", canvas);
        Text(clickText, "Click to continue");

        // The background is a root object beside the canvas, holding the image, a 3 s End clip and
        // the EndEffect that names the scene to load next.
        GameObject background = Obj("Background");
        background.AddComponent<Image>();
        Audio(background, "End", 3);
        var end = background.AddComponent<EndEffect>();
        end.m_NextScene = nextScene;
        // Fully transparent black (alpha 0).
        end.m_colorStart = new Color(0, 0, 0, 0);
        end.skip = true;

        // Each line becomes a Block child of the panel; the loop links block i-1 to block i
        // through m_Next, so five lines give the chain 0, 1, 2, 3, 4 and block 4 gets no next.
        var blocks = new Autotype[lines.Length];
        for (int i = 0; i < lines.Length; i++)
        {
            GameObject go = Obj("Block" + i, panel);
            Text(go, lines[i]);
            blocks[i] = go.AddComponent<Autotype>();
            blocks[i].m_delayDialogue = 0.05f;
            blocks[i].m_colorHiglight = Color.yellow;
            blocks[i].CanSkip = true;
            if (i > 0)
            {
                blocks[i - 1].m_Next = new[] { blocks[i] };
            }
        }
        // The roles below use fixed indices 0 to 4: fewer than five lines throws
        // IndexOutOfRangeException, which Engine catches and logs while the objects already made
        // stay in the scene; a sixth line or more only extends the chain past the block marked
        // last.
        blocks[0].first = true;
        blocks[0].m_delayStart = 0.5f;
        // Blocks 1 and 2 wait for a click and share the one ClickText object.
        blocks[1].ClickToContinue = true;
        blocks[1].ClickText = clickText;
        blocks[2].ClickToContinue = true;
        blocks[2].ClickText = clickText;
        // Block 3 needs an interaction, cannot be skipped, and gets a 0.5 s Answer clip on its own
        // AudioSource.
        blocks[3].Interact = true;
        blocks[3].CanSkip = false;
        blocks[3].DialogueSound = true;
        Audio(blocks[3].gameObject, "Answer", 0.5f);
        // Block 4 closes the chain and is handed the background's EndEffect.
        blocks[4].last = true;
        blocks[4].m_endEffect = end;
    }

    static void Tutorial()
    {
        LeanLocalization.AddPhrase("Tuto_Call", "English", "Call the police.");
        LeanLocalization.AddPhrase("Tuto_Call", "French", "Appelle la police.");
        LeanLocalization.AddPhrase("Tuto_Call", "Turkish", "Polisi ara.");

        GameObject game = Obj("Game");
        // The Game root carries the GameController tag, as the controller object does in 3_Game.
        game.tag = "GameController";
        GameObject ui = Obj("UI", game);
        Obj("Localization", ui).AddComponent<LeanLocalization>().DefaultLanguage = "English";
        var tuto = Obj("Tuto", game).AddComponent<TutoManager>();
        tuto.m_Player = Player(game, new Vector3(0, 1, 0));
        // Taken from the player built on the line above, whose camera is a child object.
        tuto.m_camGame = tuto.m_Player.GetComponentInChildren<Camera>();
        // The table is built as sliding furniture on the interact layer at (0, 1, 1.5), the same
        // spot as the Armoire in 3_Game, but only its GameObject is kept.
        tuto.m_table = Furniture(game, "Table", new Vector3(0, 1, 1.5f), false).gameObject;
        // The hole sits 6 m ahead at (0, 1, 6), with its lose timer and its spawn sound turned
        // off.
        tuto.m_hole = Hole(game, "Hole", new Vector3(0, 1, 6));
        tuto.m_hole.m_ActivateTimerLoose = false;
        tuto.m_hole.m_playSoundOnSpawn = false;
        // This one fade image is also handed to the phone below, so both refer to the same Fade.
        tuto.m_fade = FadeImage(ui);

        GameObject phone = Obj("Phone", game, new Vector3(-1.5f, 1.6f, 0));
        phone.tag = "Phone";
        Box(phone, new Vector3(0.5f, 0.5f, 0.5f), false);
        phone.AddComponent<Highlighter>();
        var call = phone.AddComponent<Phone>();
        call.m_NextScene = "2_Intro_2";
        call.m_fade = tuto.m_fade;
        tuto.m_phone = phone;
        tuto.m_freq = 2;
        tuto.m_colorHiglight = Color.yellow;

        tuto.m_message = Message(ui, "Message", "Something broke the wall.");
        tuto.m_message_2 = Text(Obj("Message2", ui), "");
        tuto.helper = Text(Obj("Helper", ui), "Help");
        tuto.m_cameraAnim = new AnimationClip { name = "mvtCam", length = 2 };
        // Two sets of four key images, all disabled at first; S and D appear in both sets as
        // separate objects.
        tuto.m_inputZQSDImage = KeyImages(ui, "Z", "Q", "S", "D");
        tuto.m_inputWASDImage = KeyImages(ui, "W", "A", "S", "D");
        tuto.helperMovement = Helper(ui, "HelperMovement");
        tuto.helperObject = Helper(ui, "HelperObject");
        tuto.movementFR = Helper(ui, "HelperMovementFR");
        tuto.objectFR = Helper(ui, "HelperObjectFR");
        tuto.movementTS = Helper(ui, "HelperMovementTS");
        tuto.objectTS = Helper(ui, "HelperObjectTS");
    }

    /// <summary>
    /// Each image is named Key plus its letter, so a letter passed in two calls makes two objects
    /// with the same name.
    /// </summary>
    static Image[] KeyImages(GameObject parent, params string[] keys)
    {
        var images = new Image[keys.Length];
        for (int i = 0; i < keys.Length; i++)
        {
            images[i] = Obj("Key" + keys[i], parent).AddComponent<Image>();
            images[i].enabled = false;
        }
        return images;
    }

    /// <summary>
    /// Deactivated during the build, and Engine wakes only objects active in the hierarchy, so
    /// nothing on it wakes until a script activates it.
    /// </summary>
    static GameObject Helper(GameObject parent, string name)
    {
        GameObject go = Obj(name, parent);
        go.AddComponent<CanvasGroup>();
        go.SetActive(false);
        return go;
    }

    static void Game()
    {
        GameObject house = Obj("House");
        GameObject ui = Obj("UI", house);
        GameObject controllerObject = Obj("GameController", house);
        controllerObject.tag = "GameController";
        // A length of 0 leaves the siren's source without a clip; the 4 s police clip is a
        // separate field.
        Audio(controllerObject, "Siren", 0);
        var controller = controllerObject.AddComponent<gamecontrolleur>();
        controller.m_policeClip = Clip("Police", 4);

        // Obj sets world positions, so the monster starts 40 m behind the origin whatever its
        // parent.
        GameObject monster = Obj("Monster", controllerObject, new Vector3(0, 1, -40));
        monster.tag = "Monster";
        // A solid 1 × 2 × 1 box plus a 2 × 2 × 2 trigger around it.
        Box(monster, new Vector3(1, 2, 1), false);
        Box(monster, new Vector3(2, 2, 2), true);
        // The agent starts disabled, so it neither moves nor takes a destination until it is
        // enabled.
        monster.AddComponent<NavMeshAgent>().enabled = false;
        monster.AddComponent<Animator>();
        Audio(monster, "Scream", 2);
        var entity = monster.AddComponent<NightmareEntity>();
        entity.m_head = Obj("Head", monster, new Vector3(0, 0.8f, 0)).transform;
        entity.FindByMonter = Clip("Found", 2);
        controller.m_monster = monster.transform;

        // Delays of 4 and 8 and two clips of 2 s and 3 s; the source added on the next line gets
        // no clip (length 0).
        var ambient = Obj("Ambient", controllerObject).AddComponent<PlayRandomSound>();
        Audio(ambient.gameObject, "Ambient", 0);
        ambient.m_minDelay = 4;
        ambient.m_maxDelay = 8;
        ambient.m_clips = new[] { Clip("Creak", 2), Clip("Wind", 3) };

        // The template is built at the origin and then deactivated, so it never wakes; every room
        // gets this one object as breakingObject.
        var template = Hole(house, "HoleTemplate", Vector3.zero);
        template.gameObject.SetActive(false);
        // Rooms follow RoomType order: Cuisine, Salon, Chambre. Break point offsets are added to
        // each centre, so the Salon's (0, 0, 4) and (4, 0, 0) give (12, 1, 4) and (16, 1, 0), four
        // break points in all.
        controller.m_rooms = new[]
        {
            Room(house, RoomType.Cuisine, new Vector3(0, 1, 0), template.gameObject, new Vector3(4, 0, 0)),
            Room(house, RoomType.Salon, new Vector3(12, 1, 0), template.gameObject, new Vector3(0, 0, 4), new Vector3(4, 0, 0)),
            Room(house, RoomType.Chambre, new Vector3(-12, 1, 0), template.gameObject, new Vector3(0, 0, 4))
        };
        // The corridor has a detection trigger like a room, but it is not in m_rooms and gets no
        // break points or hole.
        Box(Obj("Couloir", house, new Vector3(0, 1, 10)), new Vector3(8, 2, 8), true).gameObject.AddComponent<RoomDetectPlayer>().m_roomType = RoomType.Couloir;

        // The player starts at the origin, inside the Cuisine's 8 × 2 × 8 trigger.
        controller.m_player = Player(house, new Vector3(0, 1, 0));
        // Each break point lies on the sliding line of a piece, 1.5 m in front of the room's centre.
        Furniture(house, "Armoire", new Vector3(0, 1, 1.5f), false);
        Furniture(house, "Commode", new Vector3(1.5f, 1, 0), true);
        // Canape at (12, 1, 1.5), not on the x axis, shares x = 12 with the Salon break point (12,
        // 1, 4); Bibliotheque at (13.5, 1, 0), on the x axis, shares z = 0 with (16, 1, 0).
        Furniture(house, "Canape", new Vector3(12, 1, 1.5f), false);
        Furniture(house, "Bibliotheque", new Vector3(13.5f, 1, 0), true);
        Furniture(house, "Lit", new Vector3(-12, 1, 1.5f), false);

        // The fuse box has the same tag and layer as the furniture, at (-1.5, 1.6, 0) beside the
        // player's start.
        GameObject fuse = Obj("FuseBox", house, new Vector3(-1.5f, 1.6f, 0));
        fuse.tag = "Interactable";
        fuse.layer = InteractLayer;
        Box(fuse, new Vector3(0.5f, 0.5f, 0.5f), false);
        fuse.AddComponent<AudioSource>();
        fuse.AddComponent<Animator>();
        fuse.AddComponent<Highlighter>();
        var breaker = fuse.AddComponent<Disjoncteur>();
        breaker.m_postProcessON = Obj("PostProcessON", house);
        breaker.m_postProcessOFF = Obj("PostProcessOFF", house);
        breaker.m_disjoncteurClip = new[] { Clip("Breaker", 0.5f) };
        breaker.m_message = Message(ui, "FuseMessage", "The power is off.");
        breaker.lightPlayer = Obj("LightPlayer", house).AddComponent<Light>();
        breaker.lightExterior = Obj("LightExterior", house).AddComponent<Light>();
        breaker.houseLight = new[] { Obj("LightKitchen", house).AddComponent<Light>(), Obj("LightLiving", house).AddComponent<Light>() };
        breaker.lightText = HoleText(ui, "FuseText");
        controller.m_disjoncteur = breaker;

        // The TV holds a 60 s white-noise source, and its Neige child is handed to TV_noise.
        GameObject tv = Obj("TV", house, new Vector3(3, 1, 3));
        Audio(tv, "White noise", 60);
        var noise = tv.AddComponent<TV_noise>();
        noise.neige = Obj("Neige", tv);
        controller.neigeTV = noise;

        controller.m_message = Message(ui, "HoleMessage", "A wall broke!");
        controller.holeText = HoleText(ui, "HoleText");
        // 12 m behind the origin, between the house and the monster's start at z = -40.
        controller.m_monsterPoint = Obj("MonsterPoint", house, new Vector3(0, 1, -12)).transform;

        // Music is a root of its own, outside House, tagged music in lower case, as in End.
        GameObject music = Obj("Music");
        music.tag = "music";
        Audio(music, "Night music", 120);
    }

    static mur_cassable Room(GameObject parent, RoomType type, Vector3 center, GameObject hole, params Vector3[] breakPoints)
    {
        GameObject go = Obj(type.ToString(), parent, center);
        Box(go, new Vector3(8, 2, 8), true);
        go.AddComponent<RoomDetectPlayer>().m_roomType = type;
        // Break points become children BreakPoint0, BreakPoint1 and so on, placed in world space
        // at centre plus offset.
        for (int i = 0; i < breakPoints.Length; i++)
        {
            Obj("BreakPoint" + i, go, center + breakPoints[i]);
        }
        var room = go.AddComponent<mur_cassable>();
        room.breakingObject = hole;
        return room;
    }

    static void End()
    {
        // The ending holds a Canvas with EndManager and a root Music object with a 60 s clip.
        Obj("Canvas").AddComponent<EndManager>();
        GameObject music = Obj("Music");
        music.tag = "music";
        Audio(music, "End music", 60);
    }

    // The player: body with the controller, yaw look and movement; camera child with pitch look.
    public static sc_playermovement Player(GameObject parent, Vector3 position)
    {
        GameObject body = Obj("Player", parent, position);
        body.tag = "Player";
        body.AddComponent<Sc_MouseLook>().axes = Sc_MouseLook.RotationAxes.MouseX;
        // 0.6 m above the body, computed in world space because Obj sets world positions.
        GameObject camera = Obj("Camera", body, position + new Vector3(0, 0.6f, 0));
        camera.AddComponent<Camera>();
        camera.AddComponent<Sc_MouseLook>().axes = Sc_MouseLook.RotationAxes.MouseY;
        camera.AddComponent<Animator>();
        camera.AddComponent<CameraShaker>();
        var player = body.AddComponent<sc_playermovement>();
        // maxSpeed over timeToMaxSpeed is 3 in both sets: 9 over 3 s when free, 3 over 1 s when
        // carrying an object.
        player.movementClassic = Movement(9, 3);
        player.movementWithObject = Movement(3, 1);
        player.m_interactMask = 1 << InteractLayer;
        // Unity's built-in Default layer is 0, giving a mask of 1.
        player.m_monsterMask = 1 << LayerMask.NameToLayer("Default");
        return player;
    }

    static MovementParameter Movement(float maxSpeed, float timeToMaxSpeed)
    {
        // Both sets share gravity -9.81 and a drag of 5 on x and z, with none on y.
        return new MovementParameter
        {
            maxSpeed = maxSpeed,
            timeToMaxSpeed = timeToMaxSpeed,
            gravity = -9.81f,
            drag = new Vector3(5, 0, 5)
        };
    }

    // Furniture that slides on one axis, 2 m high so that the player's ray meets it.
    public static Meuble_amovible Furniture(GameObject parent, string name, Vector3 position, bool onX)
    {
        GameObject go = Obj(name, parent, position);
        go.tag = "Interactable";
        go.layer = InteractLayer;
        Box(go, new Vector3(1.2f, 2, 1), false);
        go.AddComponent<AudioSource>();
        var furniture = go.AddComponent<Meuble_amovible>();
        furniture.IsOnTheXaxis = onX;
        furniture.s_draging = Clip("Drag", 2);
        go.AddComponent<Highlighter>();
        return furniture;
    }

    static Hole_In_The_Wall Hole(GameObject parent, string name, Vector3 position)
    {
        GameObject go = Obj(name, parent, position);
        go.layer = LayerMask.NameToLayer("Hole in the wall");
        // A 2 × 2 × 1 trigger with particles; the renderer starts with the mesh and material named
        // Hole, and the ones named Wall are only stored in the fields.
        Box(go, new Vector3(2, 2, 1), true);
        go.AddComponent<AudioSource>();
        var particles = go.AddComponent<ParticleSystem>();
        go.AddComponent<MeshFilter>().mesh = new Mesh { name = "Hole" };
        go.AddComponent<MeshRenderer>().material = new Material { name = "Hole" };
        var hole = go.AddComponent<Hole_In_The_Wall>();
        hole.m_particles = particles;
        hole.m_clipHole = Clip("Wall breaks", 1.5f);
        hole.m_HoleFilledMesh = new Mesh { name = "Wall" };
        hole.m_HoleFilledMaterial = new Material { name = "Wall" };
        return hole;
    }

    static Fade FadeImage(GameObject parent)
    {
        GameObject go = Obj("Fade", parent);
        go.AddComponent<Image>().color = Color.black;
        return go.AddComponent<Fade>();
    }

    static Message_Tuto Message(GameObject parent, string name, string text)
    {
        GameObject go = Obj(name, parent);
        var message = go.AddComponent<Message_Tuto>();
        message.m_txt = Text(go, text);
        message.DelayDialogue = 0.03f;
        return message;
    }

    static Hole_Text HoleText(GameObject parent, string name)
    {
        GameObject go = Obj(name, parent);
        // The empty text goes on the same object before Hole_Text is added.
        Text(go, "");
        return go.AddComponent<Hole_Text>();
    }

    static GameObject Obj(string name, GameObject parent = null, Vector3 position = default(Vector3))
    {
        var go = new GameObject(name);
        // Without a parent the object stays a root of its scene.
        if (parent != null)
        {
            go.transform.parent = parent.transform;
        }
        // Set after parenting and in world space, so every position passed to Obj is absolute, not
        // relative to the parent.
        go.transform.position = position;
        return go;
    }

    static TextMeshProUGUI Text(GameObject go, string text)
    {
        var t = go.AddComponent<TextMeshProUGUI>();
        t.text = text;
        return t;
    }

    static BoxCollider Box(GameObject go, Vector3 size, bool trigger)
    {
        var box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    static AudioSource Audio(GameObject go, string clip, float seconds)
    {
        var source = go.AddComponent<AudioSource>();
        // A length of 0 or less leaves the source without a clip, as for the siren and ambient
        // sources.
        source.clip = seconds > 0 ? Clip(clip, seconds) : null;
        return source;
    }

    static AudioClip Clip(string name, float seconds)
    {
        // One channel at 44100 Hz; the sample count is seconds × 44100, truncated, so 1.5 s gives
        // 66150.
        return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    }
}
