// Unity's part: builds each scene from the game's real classes and wires their fields and buttons
// as the scene files would, and fills Resources with the bus prefabs and blank placeholder art and
// sound. Buttons are named after the handler their onClick calls; texts and images after the
// fields that hold them.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// Register fills the scene table and Resources, and each builder runs when the engine starts its
/// scene, creating the objects and setting every public field and button listener by hand. Register
/// must run before a round scene is built, because RoundScene hands out the pictures array that
/// Register fills.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Each name becomes an empty AudioClip stored under "sound/NAME", the path
    /// SoundManager.getClip loads, so a name missing from this list loads as null.
    /// </summary>
    static readonly string[] sounds = { "BGM", "CLICK", "TEL0", "TEL1", "TEL2", "TEL3", "MOVE", "SALAH", "BEST", "KELAR", "COUNT" };
    static Sprite[] pictures;

    public static void Register()
    {
        Engine.Register("MiverioS", Splash);
        Engine.Register("MenuS", Menu);
        Engine.Register("SingleS", Single);
        Engine.Register("MultiS", Multi);
        Engine.Register("VMAXSample", VmaxSample);
        // These are six prefabs, "bus/Bis0" to "bus/Bis5"; Resources.Add calls Unregister on each
        // GameObject it stores.
        for (int i = 0; i < 6; i++) Resources.Add("bus/Bis" + i, Bus("Bis" + i));
        foreach (var s in sounds) Resources.Add("sound/" + s, new AudioClip { name = s });
        pictures = new Sprite[4];
        for (int i = 0; i < pictures.Length; i++) pictures[i] = Blank("pic" + i);
    }

    static Sprite Blank(string name)
    {
        var sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
        sprite.name = name;
        return sprite;
    }

    /// <summary>A bus prefab: children 0-4, with the move effect on 1, the player marker on 2 and the leave effect on 4.</summary>
    static GameObject Bus(string name)
    {
        // Children are created in index order (body 0, moveFx 1, playerMark 2, shadow 3, leaveFx
        // 4), so adding or moving a line here shifts the indices the summary lists.
        var bus = Go(name, null);
        Go("body", bus);
        Go("moveFx", bus, typeof(ParticleSystem));
        Go("playerMark", bus);
        Go("shadow", bus);
        Go("leaveFx", bus, typeof(ParticleSystem));
        return bus;
    }

    static GameObject Go(string name, GameObject parent, params Type[] components)
    {
        var go = new GameObject(name, components);
        go.transform.SetParent(parent?.transform);
        return go;
    }

    /// <summary>
    /// Every UI object gets a RectTransform; with active set to false, a canvas is built hidden,
    /// and both Show and the Button search in Press skip it and its children until the game shows
    /// it.
    /// </summary>
    static GameObject Ui(string name, GameObject parent = null, bool active = true)
    {
        var go = Go(name, parent, typeof(RectTransform));
        go.SetActive(active);
        return go;
    }

    static Text Label(string name, GameObject parent = null) => Ui(name, parent).AddComponent<Text>();

    /// <summary>
    /// Each listener is a method of the scene's own script, and the button takes that method's
    /// name, so the command "press clickReplay" calls clickReplay.
    /// </summary>
    static Button Click(string name, GameObject parent, UnityAction onClick)
    {
        var button = Ui(name, parent).AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    static void Splash()
    {
        var splash = Go("MiverioS", null);
        splash.AddComponent<MiverioS>();
        var animation = splash.AddComponent<Animation>();
        animation.length = 3f;
        animation.eventName = "kelarAnimMiverio";
        var ads = Go("AdsManager", null);
        ads.AddComponent<AdsManager>();
        ads.AddComponent<BannerAds>();
        // SoundManager, built only here, sets SoundManager.instance and calls DontDestroyOnLoad in
        // Awake, so later scenes, which build none of their own, still reach it.
        var sound = Go("SoundManager", null);
        var manager = sound.AddComponent<SoundManager>();
        // playSound plays BGM looping on musicSource and every other clip as a one-shot on
        // effectSource, and the volume calls change only musicSource.
        manager.musicSource = sound.AddComponent<AudioSource>();
        manager.effectSource = sound.AddComponent<AudioSource>();
    }

    static GameObject Buses(string name, GameObject parent)
    {
        var buses = Go(name, parent);
        for (int i = 0; i < 6; i++) Go("Bis" + i, buses).SetActive(false);
        return buses;
    }

    static void Menu()
    {
        // The menu script is wired to its bottom panel, its store button and three canvases, and
        // each canvas script gets menuS pointing back to it.
        var menu = Go("MenuS", null).AddComponent<MenuS>();
        // The menu's own bus row sits at the root, apart from the row the select canvas builds
        // under itself, so both are named "buses".
        menu.buses = Buses("buses", null);
        menu.panelBawah = Ui("panelBawah");
        Click("clickSingle", menu.panelBawah, menu.clickSingle);
        Click("clickMulti", menu.panelBawah, menu.clickMulti);
        Click("clickSelect", menu.panelBawah, menu.clickSelect);
        Click("clickCredit", menu.panelBawah, menu.clickCredit);
        Click("clickAch", menu.panelBawah, menu.clickAch);
        Click("clickLeaderBoard", menu.panelBawah, menu.clickLeaderBoard);
        Click("clickMiverio", menu.panelBawah, menu.clickMiverio);
        Click("clickFB", menu.panelBawah, menu.clickFB);
        Click("clickTW", menu.panelBawah, menu.clickTW);
        // The store button is an IAPButton for "unlock_all_buses": clicking its Button calls
        // Purchase, and a completed purchase calls menu.unlockedAll.
        var store = Ui("Tfull", menu.panelBawah).AddComponent<IAPButton>();
        store.productId = "unlock_all_buses";
        store.onPurchaseComplete.AddListener(product => menu.unlockedAll());
        store.gameObject.AddComponent<Button>().onClick.AddListener(store.Purchase);
        menu.Tfull = store.gameObject;

        // All three canvases start inactive, and each has a clickClose; because Press looks only
        // at active objects, "press clickClose" reaches the one on whichever canvas is open.
        menu.canvasCredit = Ui("canvasCredit", null, false);
        var credit = menu.canvasCredit.AddComponent<CreditS>();
        credit.menuS = menu;
        Click("clickBGMAuthor", menu.canvasCredit, credit.clickBGMAuthor);
        Click("clickClose", menu.canvasCredit, credit.clickClose);

        menu.canvasSelect = Ui("canvasSelect", null, false);
        var select = menu.canvasSelect.AddComponent<SelectS>();
        select.menuS = menu;
        select.buses = Buses("buses", menu.canvasSelect);
        select.namaBusT = Label("namaBusT", menu.canvasSelect);
        select.infoT = Label("infoT", menu.canvasSelect);
        Click("clickPrev", menu.canvasSelect, select.clickPrev);
        Click("clickNext", menu.canvasSelect, select.clickNext);
        Click("clickClose", menu.canvasSelect, select.clickClose);

        menu.canvasMulti = Ui("canvasMulti", null, false);
        var multi = menu.canvasMulti.AddComponent<MenuMultiS>();
        multi.menuS = menu;
        Click("clickMatchMaking", menu.canvasMulti, multi.clickMatchMaking);
        Click("clickClose", menu.canvasMulti, multi.clickClose);
    }

    /// <summary>What the single and multiplayer rounds share: their texts, pictures, road, camera and canvases.</summary>
    class Round
    {
        /// <summary>
        /// RoundScene copies each public field here into the round script's field of the same name
        /// by reflection, so every name must exist there: a missing one makes GetField return null
        /// and SetValue throw.
        /// </summary>
        public Text countT, skorT, skorAnimT;
        public Image timerbar;
        public GameObject contGambar, contEnvi, cam, canvasPause, canvasResult;
    }

    /// <summary>Builds the shared part and wires it into the round script's fields of the same names.</summary>
    static void RoundScene(MonoBehaviour round, Action<int> jawab)
    {
        var r = new Round();
        r.countT = Label("countT");
        r.timerbar = Ui("timerbar").AddComponent<Image>();
        r.skorT = Label("skorT");
        r.skorT.text = "0";
        r.skorAnimT = Label("skorAnimT");
        r.skorAnimT.rectTransform.anchoredPosition = new Vector2(65, 14);
        r.contGambar = Ui("contGambar");
        // These are nine hidden pictures, soal0 to soal8, each with an Image and a SoalS that
        // share the one pictures array.
        for (int i = 0; i < 9; i++)
        {
            var picture = Ui("soal" + i, r.contGambar, false);
            picture.AddComponent<Image>();
            picture.AddComponent<SoalS>().gambar = pictures;
        }
        for (int i = 0; i < 4; i++)
        {
            // Copies the loop counter so each answer button keeps its own kind; a lambda that
            // captured i would read it after the loop, as 4, on every click.
            int kind = i;
            Click("jawab" + i, null, () => jawab(kind));
        }
        r.contEnvi = Go("contEnvi", null);
        for (int i = 0; i < 2; i++)
        {
            var road = Go("road" + i, r.contEnvi);
            // Road i sits at z = -12 * i, so road0 is at 0 and road1 at -12, and each gets a child
            // named start.
            road.transform.position = new Vector3(0, 0, -12 * i);
            Go("start", road);
        }
        r.cam = Go("cam", null, typeof(Camera), typeof(CameraFollow));
        r.cam.tag = "MainCamera";
        r.cam.transform.position = new Vector3(0, 4, 6);

        r.canvasPause = Ui("canvasPause", null, false);
        var pause = r.canvasPause.AddComponent<PauseS>();
        Click("clickReturn", r.canvasPause, pause.clickReturn);
        Click("clickHome", r.canvasPause, pause.clickHome);

        r.canvasResult = Ui("canvasResult", null, false);
        var result = r.canvasResult.AddComponent<ResultS>();
        result.skorT = Label("skorT", r.canvasResult);
        result.bestSkorT = Label("bestSkorT", r.canvasResult);
        result.TsubmitLeaderboard = Click("clickSubmitToLeaderBoard", r.canvasResult, result.clickSubmitToLeaderBoard).gameObject;
        Click("clickReplay", r.canvasResult, result.clickReplay);
        Click("clickHome", r.canvasResult, result.clickHome);
        // Reads every public field of Round and assigns its value to the field of that name on the
        // script's runtime type, so r.countT becomes single.countT or multi.countT.
        foreach (var field in typeof(Round).GetFields()) round.GetType().GetField(field.Name).SetValue(round, field.GetValue(r));
    }

    static void Single()
    {
        var single = Go("SingleS", null).AddComponent<SingleS>();
        // The script's own jawab is the answer handler, so "press jawab2" calls single.jawab(2).
        RoundScene(single, single.jawab);
        Click("clickPause", null, single.clickPause);
        single.canvasAds = Ui("canvasAds", null, false);
        Click("showRewardedAds", single.canvasAds, single.showRewardedAds);
        Click("showResult", single.canvasAds, () =>
        {
            single.closeCanvasAds();
            single.showResult();
        });
    }

    static void Multi()
    {
        var multi = Go("MultiS", null).AddComponent<MultiS>();
        RoundScene(multi, multi.jawab);
        // This must follow RoundScene, which is what sets multi.countT; the countdown label
        // carries the COUNT clip on its own AudioSource.
        multi.countT.gameObject.AddComponent<AudioSource>().clip = Resources.Load("sound/COUNT") as AudioClip;
        // The pause button also serves as Tmenu and starts hidden.
        multi.Tmenu = Click("clickPause", null, multi.clickPause).gameObject;
        multi.Tmenu.SetActive(false);
        multi.canvasNotif = Ui("canvasNotif", null, false);
        Click("backToMenu", multi.canvasNotif, multi.backToMenu);
        multi.posBusArr = new GameObject[3];
        // Layouts for two, three and four players go into posBusArr at index n - 2; slot j sits at
        // x = -1.5 + 3j/(n-1), spread evenly from -1.5 to 1.5, so four players get -1.5, -0.5, 0.5
        // and 1.5.
        for (int n = 2; n <= 4; n++)
        {
            var layout = Go("pos" + n, null);
            for (int j = 0; j < n; j++) Go("slot" + j, layout).transform.position = new Vector3(-1.5f + 3f * j / (n - 1), 0, 0);
            multi.posBusArr[n - 2] = layout;
        }
        var log = Ui("LogS").AddComponent<LogS>();
        log.isiT = Label("isiT", log.gameObject);
    }

    static void VmaxSample()
    {
        var app = Go("AndroidVMAXUnitySampleApp", null).AddComponent<AndroidVMAXUnitySampleApp>();
        var camera = Go("Main Camera", null, typeof(Camera));
        camera.tag = "MainCamera";
        // The sample canvas renders in camera screen space, and its icon carries a Button that
        // becomes mNativeIcon.
        var canvas = Ui("Canvas").AddComponent<Canvas>();
        canvas.renderMode = RenderMode.ScreenSpaceCamera;
        var icon = Ui("nativeIcon", canvas.gameObject);
        icon.AddComponent<CanvasRenderer>();
        icon.AddComponent<Image>().sprite = Blank("icon placeholder");
        icon.transform.position = new Vector3(540, 960, 0);
        app.mNativeIcon = icon.AddComponent<Button>();
        Go("IntersAds", null).AddComponent<IntersAds>();
        Go("V4VCAds", null).AddComponent<V4VCAds>();
    }
}
