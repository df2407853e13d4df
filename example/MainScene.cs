// Does the engine's part: builds in code what the scene would hold, and turns typed commands into
// taps, key presses, button clicks and frames.
using System;
using Object = UnityEngine.Object;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class MainScene
{
    public const float Step = 1f / 60f;

    static GameObject Make(string name, Transform parent, params Type[] types)
    {
        GameObject go = new GameObject(name, types);
        go.transform.SetParent(parent);
        return go;
    }

    static Text MakeText(string name, Transform parent)
    {
        return Make(name, parent, typeof(Text)).GetComponent<Text>();
    }

    static GameObject MakeImage(string name, Transform parent, string sprite)
    {
        GameObject go = Make(name, parent, typeof(Image));
        go.GetComponent<Image>().sprite = new Sprite(sprite, 1f, 1f);
        return go;
    }

    static GameObject MakeButton(string name, Transform parent, UnityAction onClick)
    {
        GameObject go = Make(name, parent, typeof(Button));
        go.GetComponent<Button>().onClick.AddListener(onClick);
        MakeText("Label", go.transform).text = name;
        return go;
    }

    static SpriteRenderer MakeSprite(string name, Transform parent, Sprite sprite, int order, float z = 0f)
    {
        SpriteRenderer sr = Make(name, parent, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        sr.sprite = sprite;
        sr.sortingOrder = order;
        sr.transform.position = new Vector3(0f, 0f, z);
        return sr;
    }

    static Sprite[] Sprites(params string[] names)
    {
        return names.Select(n => new Sprite(n, 0.8f, 0.8f)).ToArray();
    }

    static LevelItemController[] Items(Transform parent, int type, params string[] names)
    {
        return names.Select(n =>
        {
            LevelItemController item = Make(n, parent, typeof(SpriteRenderer), typeof(Animator), typeof(LevelItemController)).GetComponent<LevelItemController>();
            item.type = type;
            item.nightMode = new Sprite(n + "_night", 0.8f, 0.8f);
            item.dayMode = new Sprite(n + "_day", 0.8f, 0.8f);
            return item;
        }).ToArray();
    }

    public static GameController Load()
    {
        Make("Main Camera", null, typeof(Camera)).transform.position = new Vector3(0f, 0f, -10f);
        GameObject gameObject = Make("Game", null, typeof(GameController), typeof(FootController), typeof(GoogleAnalyticsV3), typeof(AdmobAdvertisments), typeof(Purchaser));
        GameController game = gameObject.GetComponent<GameController>();
        Transform canvas = Make("Canvas", null).transform;

        game.menu = Make("Menu", canvas);
        Transform menu = game.menu.transform;
        MakeButton("Play", menu, game.GoLevels);
        Transform sound = MakeButton("Sound", menu, game.ClickSound).transform;
        game.sound_on = new[] { MakeImage("SoundOn", sound, "sound_on") };
        game.sound_off = new[] { MakeImage("SoundOff", sound, "sound_off") };
        game.adBtn = MakeButton("NoAds", menu, game.BuyAd);
        MakeButton("Restore", menu, game.RestoreTransactions);
        game.radBtn = Make("AdsRemoved", menu);
        game.bF = Make("Bonuses", menu, typeof(InputField)).GetComponent<InputField>();
        game.tF = Make("Traps", menu, typeof(InputField)).GetComponent<InputField>();
        game.lF = Make("Seconds", menu, typeof(InputField)).GetComponent<InputField>();
        game.bF.text = "5";
        game.tF.text = "2";
        game.lF.text = "5";
        MakeButton("Apply", menu, game.SetParams);

        game.levels = Make("Levels", canvas, typeof(RectTransform), typeof(ScrollRect), typeof(LevelListController));
        LevelListController list = game.levelsList = game.levels.GetComponent<LevelListController>();
        list.game = game;
        list.view = Make("View", game.levels.transform, typeof(RectTransform));
        list.view.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height * 0.8f);
        list.content = Make("Content", list.view.transform, typeof(RectTransform));
        list.levIcon = Make("LevelIcon", game.levels.transform, typeof(RectTransform), typeof(Image), typeof(Button));
        MakeText("Number", list.levIcon.transform);
        list.levIcon.SetActive(false);
        Sprite[] icons = Sprites("level_open", "level_locked", "level_1star", "level_2stars", "level_3stars");
        list.openedSprite = icons[0];
        list.closedSprite = icons[1];
        list.star1Sprite = icons[2];
        list.star2Sprite = icons[3];
        list.star3Sprite = icons[4];
        MakeButton("Menu", game.levels.transform, game.GoMenu);

        game.ui = Make("UI", canvas);
        Transform ui = game.ui.transform;
        game.counterText = MakeText("Counter", ui);
        game.timerLogo = MakeImage("TimerLogo", ui, "timer");
        game.timerText = Make("Timer", ui, typeof(Text), typeof(Animator)).GetComponent<Text>();
        game.catLogo = MakeImage("CatLogo", ui, "cat_logo");
        game.gotText = MakeText("Got", ui);
        game.waitText = Make("Wait", ui, typeof(Text), typeof(TextFader)).GetComponent<TextFader>();
        TutorialController tutorial = game.tutorial = Make("Tutorial", null, typeof(TutorialController)).GetComponent<TutorialController>();
        tutorial.hintText = Make("Hint", ui, typeof(Text), typeof(TextFader)).GetComponent<TextFader>();
        tutorial.tut2pos = Levels.cc(new Levels().GetLevel(1).traps[0]);

        game.endDialog = Make("EndDialog", canvas, typeof(WinMenuController)).GetComponent<WinMenuController>();
        Transform dialog = game.endDialog.transform;
        game.endDialog.titleText = MakeText("Title", dialog);
        game.endDialog.levelText = MakeText("LevelNumber", dialog);
        game.endDialog.stars = new[] { MakeImage("Star1", dialog, "star"), MakeImage("Star2", dialog, "star"), MakeImage("Star3", dialog, "star") };
        MakeButton("Repeat", dialog, game.RepeatGame);
        game.endDialog.nextBtn = MakeButton("Next", dialog, game.GoNextLevel);
        MakeButton("Levels", dialog, game.GoLevels);

        game.floor = MakeSprite("Floor", null, null, 0);
        game.floorsSpritesDay = new[] { new Sprite("floor_day", 6f, 10f) };
        game.floorsSpritesNight = new[] { new Sprite("floor_night", 6f, 10f) };
        game.level = Make("Level", null).transform;
        // The dark cover over the floor and the items; footprints, picked treats and the cat are drawn above it.
        game.fader = MakeSprite("Fader", null, new Sprite("dark", 6f, 10f), 1, -0.5f).gameObject.AddComponent<FaderController>();
        game.fader.gameObject.SetActive(false);
        game.catTpl = MakeSprite("Cat", null, null, 1, -1f);
        game.catTpl.gameObject.AddComponent<Animator>();
        Sprite[] cats = Sprites("cat_start", "cat_fail", "cat_win");
        game.catsStart = cats[0];
        game.catFail = cats[1];
        game.catWin = cats[2];

        // Templates stay still under an inactive holder, like prefabs.
        Transform templates = Make("Templates", null).transform;
        templates.gameObject.SetActive(false);
        game.bonus = Items(templates, 2, "fish", "milk", "sausage");
        game.trap = Items(templates, 3, "mousetrap", "dog");
        gameObject.GetComponent<FootController>().footTpl = MakeSprite("Foot", templates, new Sprite("foot", 0.2f, 0.2f), 2).gameObject;

        game.sounds = Make("Sounds", null);
        AudioSource[] audio = new[] { "MusicLevel", "MusicMenu", "Button", "Fear", "Happy", "Purring", "Victory" }
            .Select(n => Make(n, game.sounds.transform, typeof(AudioSource)).GetComponent<AudioSource>()).ToArray();
        game.musicLevel = audio[0];
        game.musicMenu = audio[1];
        game.SoundButton = audio[2];
        game.SoundFear = audio[3];
        game.SoundHappy = audio[4];
        game.SoundPurring = audio[5];
        game.SoundVictory = audio[6];
        game.selfAd = Make("SelfAd", null, typeof(SelfAdSystem)).GetComponent<SelfAdSystem>();
        return game;
    }

    // Runs one typed command, then a frame; an exception is logged as Unity's console would, and the game goes on.
    public static void Run(string command)
    {
        string[] a = command.Split(' ', 3);
        try
        {
            switch (a[0])
            {
                case "click":
                    Button button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.enabled
                        && (b.name == a[1] || (b.transform.childCount > 0 && b.transform.GetChild(0).GetComponent<Text>()?.text == a[1])));
                    button?.onClick.Invoke();
                    break;
                case "tap":
                    Input.Tap(new Vector3(float.Parse(a[1], CultureInfo.InvariantCulture), float.Parse(a[2], CultureInfo.InvariantCulture)));
                    break;
                case "back":
                    Input.SetKey(KeyCode.Escape, true);
                    PlayerLoop.Frame(Step);
                    Input.SetKey(KeyCode.Escape, false);
                    break;
                case "type":
                    Object.FindObjectsOfType<InputField>().First(f => f.name == a[1]).text = a.Length > 2 ? a[2] : "";
                    break;
                case "wait":
                    for (int i = (int)Math.Round(float.Parse(a[1], CultureInfo.InvariantCulture) * 60); i > 0; i--)
                        PlayerLoop.Frame(Step);
                    break;
                case "show":
                    Show();
                    break;
            }
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
        PlayerLoop.Frame(Step);
    }

    // Prints the screen as a renderer would draw it: sprites by sorting order and depth, then the UI over them.
    static void Show()
    {
        foreach (SpriteRenderer r in Object.FindObjectsOfType<SpriteRenderer>().Where(r => r.enabled && r.sprite != null && r.color.a > 0f)
            .OrderBy(r => r.sortingOrder).ThenBy(r => -r.transform.position.z))
        {
            Vector3 p = Camera.main.WorldToScreenPoint(r.transform.position);
            Console.WriteLine("{0} at {1:0},{2:0}", r.sprite.name, p.x, p.y);
        }
        foreach (Behaviour b in Object.FindObjectsOfType<Behaviour>())
        {
            if (b is Text t && t.text != "" && t.color.a > 0f)
                Console.WriteLine("{0}: \"{1}\"", t.name, t.text);
            else if (b is Image i && i.sprite != null)
                Console.WriteLine("{0}: [{1}]", i.name, i.sprite.name);
        }
    }
}
