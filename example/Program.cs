// The host's part: builds the scene, runs one frame, then plays the player's input from standard
// input, one command a line (see README.md).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

// The data directory is the first argument, or data under the working directory, made absolute;
// the PNG that the share panel saves is written here.
Application.persistentDataPath = Path.GetFullPath(args.Length > 0 ? args[0] : "data");
Directory.CreateDirectory(Application.persistentDataPath);
Scene.Build();
// One frame right after building gives every active script its Start before the first command
// runs; Awake and OnEnable already ran inside AddComponent.
Engine.Frame();
// Reads until standard input ends and ReadLine gives null; a blank line reaches Command and does
// nothing.
for (string line; (line = Console.ReadLine()) != null; )
{
    // A failing command prints its message and the loop goes on with the next line. Tap and the
    // scripts' messages invoke with DoNotWrapExceptions, so the message printed is the script's
    // own.
    try
    {
        Scene.Command(line);
    }
    catch (Exception e)
    {
        Console.WriteLine("error: " + e.Message);
    }
}

public static class Scene
{
    /// <summary>
    /// A sprite carries nothing but a name, and that name is what set, look and the tests match on.
    /// </summary>
    static Sprite Art(string name) => new Sprite { name = name };

    /// <summary>
    /// An object made inactive gets no Awake or OnEnable until it is shown, because AddComponent
    /// wakes a script only when its object is active in the hierarchy.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        var g = new GameObject(name);
        if (parent) g.transform.parent = parent.transform;
        g.SetActive(active);
        return g;
    }

    static T Child<T>(GameObject parent, string name, bool active = true) where T : Component, new() =>
        Make(name, parent, active).AddComponent<T>();

    /// <summary>
    /// Fields are assigned after AddComponent, and on an active object AddComponent has already run
    /// Awake and OnEnable. These scripts therefore see their wiring only from Start on, which the
    /// first Engine.Frame calls.
    /// </summary>
    public static void Build()
    {
        var camera = Make("Main Camera");
        camera.AddComponent<Camera>().orthographicSize = 5;
        camera.AddComponent<Animator>();
        camera.AddComponent<CameraFollowScript>();
        camera.AddComponent<DebugCamraMove>();

        var sound = Make("SoundManager").AddComponent<SoundManagerScript>();
        sound.collision1 = Child<AudioSource>(sound.gameObject, "Collision1");
        sound.collision2 = Child<AudioSource>(sound.gameObject, "Collision2");
        sound.crowdAction = Child<AudioSource>(sound.gameObject, "CrowdAction");

        var fade = Make("Fade");
        fade.AddComponent<SpriteRenderer>();
        fade.AddComponent<SceneFadeInOutScript>().black = new Color(0, 0, 0, 1);

        var spawner = Make("PlayerSpawner").AddComponent<PlayerSpawnerScript>();
        // Three skin templates are built inactive, so none of their scripts wake. The tests find
        // the spawner's pooled objects named Skin0(Clone) to Skin2(Clone), which are copies of
        // these.
        spawner.pooledTypes = Enumerable.Range(0, 3).Select(i =>
        {
            var skin = Make("Skin" + i, null, false);
            var animator = skin.AddComponent<Animator>();
            // Each skin starts in PlayerRunAnimation, the state the tests show the hit and push
            // scripts need before they react to an enemy.
            animator.Play("PlayerRunAnimation");
            skin.AddComponent<PlayerControllerScript>();
            skin.AddComponent<Invincibility>();
            skin.AddComponent<PlayerIdleMoveScript>().speed = 5;
            skin.AddComponent<PlayerTouchdownScript>();
            // The trigger scripts point at the skin's Animator. Copy repoints such references
            // inside the copied tree, so each clone drives its own Animator.
            Child<Collider2D>(skin, "HitRight").gameObject.AddComponent<PlayerHitRightScript>().playerAnimator = animator;
            Child<Collider2D>(skin, "PushSpinLeft").gameObject.AddComponent<PlayerPushSpinLeftScript>().playerAnimator = animator;
            Child<Collider2D>(skin, "PushSpinRight").gameObject.AddComponent<PlayerPushSpinRightScript>().playerAnimator = animator;
            return skin;
        }).ToArray();

        var background = Make("Background").AddComponent<RandomSpriteScript>();
        // Six backgrounds are named bg_01 to bg_06; set LastLevelBackground picks one of these by
        // name.
        background.sprites = Enumerable.Range(1, 6).Select(i => Art("bg_0" + i)).ToArray();
        background.MenuSprite = Art("menu");
        background.particleRain = Make("Rain", background.gameObject, false);
        background.particleSnow = Make("Snow", background.gameObject, false);
        background.particleLeaf = Make("Leaf", background.gameObject, false);

        var score = Make("Score").AddComponent<ScoreV2>();
        // The digit sprites are named 0 to 9, so index i holds the sprite for digit i.
        score.numbers = Enumerable.Range(0, 10).Select(i => Art(i.ToString())).ToArray();
        score.image1 = Child<Image>(score.gameObject, "Digit1");
        score.image2 = Child<Image>(score.gameObject, "Digit2");
        score.image3 = Child<Image>(score.gameObject, "Digit3");
        score.digit1 = score.image1.gameObject;
        score.digit2 = score.image2.gameObject;
        score.digit3 = score.image3.gameObject;

        // The canvas is built hidden; show RestartCanvas is what starts the countdown.
        var canvas = Make("RestartCanvas", null, false);
        // RestartPanel's RectTransform replaces its plain Transform, and Counter, a Text under it,
        // holds the countdown script.
        var counter = Child<Text>(Child<RectTransform>(canvas, "RestartPanel").gameObject, "Counter").gameObject;
        var restart = counter.AddComponent<RestartCounter>();
        restart.canvas = canvas;
        restart.panel = counter.transform.parent.gameObject.GetComponent<RectTransform>();
        restart.countdown = counter.AddComponent<AudioSource>();

        Make("RetryCheers", null, false).AddComponent<RelocateRetryCheers>();
        var removeAds = Make("RemoveAds", null, false);
        removeAds.AddComponent<Image>();
        removeAds.AddComponent<Button>();
        var removeAdsSwitch = removeAds.AddComponent<RemoveAdsSwitchSprite>();
        removeAdsSwitch.removeAds = Art("removeAds");
        removeAdsSwitch.removeAdsPressed = Art("removeAdsPressed");

        Make("Restore").AddComponent<RestorePopUp>().popUp = Make("RestorePopUp", null, false);
        var internet = Make("Internet").AddComponent<CheckInternetConnection>();

        var sharePanel = Make("SharePanel", null, false);
        var share = sharePanel.AddComponent<ShareFaceTweetRate>();
        // The checker is active, so its Update overwrites internetConnection every frame; a value
        // set by hand lasts only until the next frame.
        share.internetConnection = internet;
        // RatePopUp is inactive itself as well as under the hidden panel, so showing the panel
        // alone does not show it.
        share.ratePopUp = Child<RectTransform>(sharePanel, "RatePopUp", false).gameObject;
        share.ratePopUp.AddComponent<Image>();
        share.androidShare = Make("AndroidShare", sharePanel);
        share.iOSShare = Make("IOSShare", sharePanel);
    }

    // An object by its name: the active one if any, else an inactive one.
    public static GameObject Find(string name)
    {
        // GameObject.Find sees only objects active in the hierarchy. The fallback also searches
        // inactive ones in creation order, so with duplicate names the first one made wins.
        return GameObject.Find(name) ?? UnityEngine.Object.FindObjectsOfType<GameObject>(true).FirstOrDefault(g => g.name == name)
            ?? throw new ArgumentException("no object named " + name);
    }

    public static void Command(string line)
    {
        // RemoveEmptyEntries drops repeated spaces, so a blank line gives no words and reaches
        // case null.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // This is everything after the first word, rejoined with single spaces, so a name like
        // Main Camera works for show, hide and look.
        string name = string.Join(" ", words.Skip(1));
        switch (words.FirstOrDefault())
        {
            case null: break;
            // Runs seconds × 60 frames, rounded: wait 0.05 is 3 frames and wait 0.617 is 37.
            // InvariantCulture makes the dot the decimal point.
            case "wait": Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
            case "tap": Tap(words[1], words[2], words.Skip(3).ToArray()); break;
            // Makes a new object named and tagged with the second word and gives it a Collider2D.
            // It then sends that collider to OnTriggerEnter2D on every script of the first word's
            // object. The new object stays in the scene afterwards.
            case "touch": Find(words[1]).SendMessage("OnTriggerEnter2D", new GameObject(words[2]) { tag = words[2] }.AddComponent<Collider2D>()); break;
            case "show": Find(name).SetActive(true); break;
            case "hide": Find(name).SetActive(false); break;
            case "set":
                // Only public static fields of AppSettings can be set. A Sprite field takes the
                // background sprite of that name, as in set LastLevelBackground bg_04; other
                // fields are converted from text, as in set Level 4.
                var field = typeof(AppSettings).GetField(words[1]) ?? throw new ArgumentException("no setting named " + words[1]);
                field.SetValue(null, field.FieldType == typeof(Sprite)
                    ? Find("Background").GetComponent<RandomSpriteScript>().sprites.First(s => s.name == words[2])
                    : Convert.ChangeType(words[2], field.FieldType, CultureInfo.InvariantCulture));
                break;
            case "pref": ObscuredPrefs.SetInt(words[1], int.Parse(words[2])); break;
            case "look": Look(name); break;
            default: Console.WriteLine("unknown command: " + words[0]); break;
        }
    }

    // A button's OnClick: METHOD on each of the object's components that has it (or on a class of
    // the game's, where the method named after the class builds one), with the numbers given.
    static void Tap(string target, string method, string[] args)
    {
        // A target naming a class in the game's assembly gets one null receiver, so the method
        // runs as static or, when named after the class, as a constructor. Any other target is an
        // object, and all of its components are tried.
        var type = typeof(AppSettings).Assembly.GetType(target);
        var receivers = type != null ? new object[] { null } : Find(target).GetComponents<Component>();
        bool found = false;
        foreach (var receiver in receivers)
        {
            var receiverType = receiver?.GetType() ?? type;
            MethodBase m = method == receiverType.Name ? receiverType.GetConstructors().FirstOrDefault()
                : receiverType.GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
            if (m == null) continue;
            found = true;
            // Each parameter takes the argument at its position, converted with InvariantCulture.
            // Extra arguments are ignored, and too few throw, which the main loop prints as an
            // error.
            var values = m.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
            var result = m is ConstructorInfo c ? c.Invoke(values) : m.Invoke(receiver, BindingFlags.DoNotWrapExceptions, null, values, null);
            // Unity objects print by name; any other result prints its public fields, for example
            // w1=0 w2=1 for a Setup.
            if (result != null)
                Console.WriteLine(result is UnityEngine.Object ? result : string.Join(" ", result.GetType().GetFields().Select(f => $"{f.Name}={f.GetValue(result)}")));
        }
        // Every component that has the method is invoked, so this reports only when none had it.
        if (!found) Console.WriteLine($"no method {method} on {target}");
    }

    static void Look(string name)
    {
        if (name == "")
        {
            foreach (var f in typeof(AppSettings).GetFields()) Console.WriteLine($"{f.Name} = {f.GetValue(null)}");
            Console.WriteLine("timeScale = " + Time.timeScale);
            return;
        }
        var g = Find(name);
        Console.WriteLine($"{g.name} activeSelf={g.activeSelf} activeInHierarchy={g.activeInHierarchy}");
        // Each line shows the component's type, an Animator's current state, then its public
        // value-type, string and Sprite fields except name.
        foreach (var c in g.GetComponents<Component>())
            Console.WriteLine("  " + c.GetType().Name + (c is Animator a ? " state=" + a.GetCurrentAnimatorStateInfo(0) : "")
                + string.Concat(c.GetType().GetFields().Where(f => f.Name != "name" && (f.FieldType.IsValueType || f.FieldType == typeof(string) || f.FieldType == typeof(Sprite)))
                    .Select(f => $" {f.Name}={f.GetValue(c)}")));
    }
}
