using System;
using System.Collections.Generic;
using System.Linq;
using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// What the Unity editor would hold: the two scenes, the prefabs, the blank art and clips, and the
/// animator's trigger table, built in code with serialized fields set as the Inspector does.
/// </summary>
public static class Scenes
{
    public const int PlayerLayer = 3, GroundLayer = 6;
    public static readonly string[] Songs = { "Storm", "Faith", "Desolation", "Forgotten_Future", "Daily_Life" };

    /// <summary>A fresh engine with the scenes and assets registered and the title loaded.</summary>
    public static void Start()
    {
        Host.Reset();
        Host.AddScene(0, Title);
        Host.AddScene(1, Level);
        Panel("PauseMenu", ("Resume", ButtonFuncs.Pause_Resume), ("Settings", ButtonFuncs.Pause_Settings), ("NextSong", ButtonFuncs.Pause_NextSong), ("Exit", ButtonFuncs.Pause_Exit));
        Panel("SettingsMenu", ("Back", ButtonFuncs.Pause_SettingsBack));
        Host.Register("procedural_ui_image_default_sprite", new Sprite { name = "procedural_ui_image_default_sprite" });
        Host.LoadScene(0);
    }

    static GameObject Make(string name, Transform parent = null, params Type[] components)
    {
        var gameObject = new GameObject(name, components);
        gameObject.transform.parent = parent;
        return gameObject;
    }

    static GameObject Make(string name, Vector3 position, params Type[] components)
    {
        GameObject gameObject = Make(name, null, components);
        gameObject.transform.position = position;
        return gameObject;
    }

    static TextMeshProUGUI Text(string name, Transform parent, string text = "")
    {
        var label = Make(name, parent, typeof(RectTransform), typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
        label.text = text;
        return label;
    }

    static T Modifier<T>() where T : Component
    {
        GameObject image = Make(typeof(T).Name, null, typeof(RectTransform), typeof(Image), typeof(T));
        image.GetComponent<RectTransform>().sizeDelta = new Vector2(100, 60);
        return image.GetComponent<T>();
    }

    static List<AudioClip> Clips(IEnumerable<string> names, int seconds) =>
        names.Select(name => new AudioClip { name = name, samples = seconds * 44100, frequency = 44100 }).ToList();

    static void Audio(string song)
    {
        GameObject audio = Make("AudioManager");
        AudioSource Source(string name) => Make(name, audio.transform, typeof(AudioSource)).GetComponent<AudioSource>();
        AudioSource[] bgm = { Source("BGM A"), Source("BGM B") };
        audio.AddComponent<AudioManager>()
            .Set("_sfxAudioSource", Source("SFX"))
            .Set("_bgmAudioSource", bgm)
            .Set("_sfxAudioClips", Clips(typeof(GlobalConfig.SFX).GetFields().Select(f => (string)f.GetValue(null)), 1))
            .Set("_bgmAudioClips", Clips(Songs, 10));
        Make("BGMEnabler").AddComponent<BGMEnabler>().Set("bgm", song);
    }

    static void Panel(string name, params (string label, ButtonFuncs behavior)[] buttons)
    {
        GameObject panel = Make(name, null, typeof(RectTransform), typeof(CanvasGroup), typeof(UIPanelComponent));
        foreach (var (label, behavior) in buttons)
        {
            GameObject button = Make(label, panel.transform, typeof(RectTransform), typeof(Image), typeof(Button));
            button.GetComponent<RectTransform>().sizeDelta = new Vector2(100, 40);
            button.AddComponent<ButtonBehavior>().Set("behavior", behavior);
            Text("Text", button.transform, label).fontSize = 20;
        }
        Host.Register("Panels/" + name, panel);
    }

    static void MenuButton(string name, Transform parent, MainMenuButtons behavior, GameObject target = null) =>
        Make(name, parent, typeof(RectTransform), typeof(Image), typeof(Button))
            .AddComponent<MenuButtonBehaviour>().Set("behavior", behavior).Set("targetObject", target);

    static void Title()
    {
        Audio("Daily_Life");
        GameObject credits = Make("CreditsPanel", null, typeof(RectTransform), typeof(CanvasGroup));
        MenuButton("Credits", null, MainMenuButtons.ShowTarget, credits);
        MenuButton("CloseCredits", credits.transform, MainMenuButtons.HideTarget, credits);
        MenuButton("Website", null, MainMenuButtons.Website);
        MenuButton("Exit", null, MainMenuButtons.Exit);
        credits.SetActive(false);
        Make("PressSpace").AddComponent<SpaceIndicator>();

        Modifier<FreeModifier>().Set("radius", new Vector4(-5, 10, 20, 0));
        Modifier<UniformModifier>().Set("radius", 12f);
        Modifier<RoundModifier>();
        Modifier<OnlyOneEdgeModifier>().Set("radius", 10f).Set("side", OnlyOneEdgeModifier.ProceduralImageEdge.Right);
    }

    static DialogueElement Line(string title, string content, bool sequenced = false) =>
        new DialogueElement { Title = title, Content = content, IsSequenced = sequenced };

    static void Level()
    {
        Make("GameManager").AddComponent<GameManager>();
        Audio("Desolation");

        GameObject mainCamera = Make("Main Camera", new Vector3(0, 3, -6), typeof(Camera));
        mainCamera.tag = "MainCamera";
        GameObject fade = Make("FadeCanvas", null, typeof(RectTransform), typeof(CanvasGroup));
        GameObject box = Make("DialogueBox", null, typeof(RectTransform), typeof(CanvasGroup));
        box.SetActive(false);
        Make("UIManager").AddComponent<UIManager>()
            .Set("panelCanvas", Make("PanelCanvas", null, typeof(RectTransform)))
            .Set("overlayCanvas", Make("OverlayCanvas", null, typeof(RectTransform)))
            .Set("fadeCanvas", fade)
            .Set("dialogueContainer", box)
            .Set("dialogueSprite", Make("Headshot", box.transform, typeof(RectTransform), typeof(Image)).GetComponent<Image>())
            .Set("dialogueContinueIndicator", Make("ContinueIndicator", box.transform, typeof(RectTransform), typeof(Image)).GetComponent<Image>())
            .Set("dialogueTitle", Text("DialogueTitle", box.transform))
            .Set("dialogueText", Text("DialogueText", box.transform))
            .Set("cam", mainCamera.GetComponent<Camera>());

        Make("DialogueDirector").AddComponent<DialogueDirector>().Set("dialogues", new List<DialogueElement>
        {
            Line("Guide", "You made it to the docks. Use the arrow keys.", true),
            Line("Guide", "Z punches, X shoots.", true),
            Line("Guide", "Clear the pier."),
            Line("Crate", "A crate full of rope."),
            Line("Crate", "Still rope."),
            Line("Crate", "Rope again."),
            Line("Sign", "Harbor this way."),
            Line("Guide", "The pier is clear. Well done."),
        });

        GameObject player = Make("Player", new Vector3(0, 1, 4), typeof(Rigidbody), typeof(Animator), typeof(SphereCollider), typeof(PlayerData));
        player.tag = GlobalConfig.Tag.Player;
        player.layer = PlayerLayer;
        player.AddComponent<PlayerController>().Set("speed", 3f)
            .Set("gameCamera", Make("GameCamera", null, typeof(CinemachineVirtualCamera)).GetComponent<CinemachineVirtualCamera>())
            .Set("idleCamera", Make("IdleCamera", null, typeof(CinemachineVirtualCamera)).GetComponent<CinemachineVirtualCamera>());
        player.AddComponent<PlayerCombat>()
            .Set("playerHealthSlider", Make("PlayerHealthBar", null, typeof(RectTransform), typeof(Slider)).GetComponent<Slider>())
            .Set("playerHealthTMP", Text("PlayerHealthText", null));
        GameObject eyeClosed = Make("EyeClosed", player.transform), eyeHalfClosed = Make("EyeHalfClosed", player.transform);
        eyeClosed.SetActive(false);
        eyeHalfClosed.SetActive(false);
        player.AddComponent<PlayerBlinking>().Set("EyeClosed", eyeClosed).Set("EyeHalfClosed", eyeHalfClosed);
        GameObject hand = Make("Hand", player.transform, typeof(MeleeHandler));
        hand.AddComponent<SphereCollider>().radius = 0.8f;

        GameObject enemy = Make("Enemy", new Vector3(14, 1, 4), typeof(NavMeshAgent), typeof(Animator), typeof(Rigidbody), typeof(SphereCollider), typeof(AudioSource));
        enemy.tag = "Enemy";
        enemy.GetComponent<NavMeshAgent>().speed = 2;
        enemy.GetComponent<Animator>().states["attack"] = ("Cross Punch", 0.5f);
        GameObject healthBar = Make("EnemyHealthBar", enemy.transform, typeof(RectTransform), typeof(CanvasGroup), typeof(Slider));
        healthBar.transform.localPosition = new Vector3(0, 1.5f, 0);
        EnemyAI ai = enemy.AddComponent<EnemyAI>()
            .Set("_sfxAudioSource", enemy.GetComponent<AudioSource>())
            .Set("walk", Clips(new[] { "step_1", "step_2" }, 1).ToArray())
            .Set("whatIsGround", (LayerMask)(1 << GroundLayer))
            .Set("whatIsPlayer", (LayerMask)(1 << PlayerLayer))
            .Set("healthBarCanvas", healthBar.GetComponent<CanvasGroup>())
            .Set("healthBar", healthBar.GetComponent<Slider>())
            .Set("walkPointRange", 3f)
            .Set("timeBetweenAttacks", 1.5f)
            .Set("sightRange", 5f)
            .Set("attackRange", 1.5f);
        GameObject fist = Make("Fist", enemy.transform, typeof(AttackController));
        fist.AddComponent<SphereCollider>().radius = 1.2f;
        fist.GetComponent<AttackController>().Set("enemy", ai).Set("animator", enemy.GetComponent<Animator>());

        GameObject ground = Make("Ground", new Vector3(0, 0, 4));
        ground.layer = GroundLayer;
        ground.AddComponent<BoxCollider>().size = new Vector3(200, 1, 10);

        TouchPoint("Sign", -5, true, 6).AddComponent<DialogueIndicatorAnim>();
        TouchPoint("Crate", 5, false, 0).AddComponent<DialogueIndicatorBehavior>();
    }

    static GameObject TouchPoint(string name, float x, bool useSpecificDialogue, int index)
    {
        GameObject point = Make(name, new Vector3(x, 1, 4), typeof(DialogueTouchPoint));
        point.AddComponent<BoxCollider>().isTrigger = true;
        point.GetComponent<DialogueTouchPoint>().Set("useSpecificDialogue", useSpecificDialogue).Set("index", index);
        GameObject indicator = Make(name + "Indicator", point.transform, typeof(RectTransform));
        indicator.transform.localPosition = new Vector3(0, 1.5f, 0);
        return indicator;
    }
}
