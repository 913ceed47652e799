/*
 * Builds scene 0 in code for the engine loop's loader. One Build call creates every object in
 * scene order, adds the components and fills their fields: public ones directly, the rest through
 * Set. The helpers each create an object, attach a component and return it, so Build can make,
 * nest and wire objects in one expression. Build runs while the loader holds back Awake and
 * OnEnable, so no script wakes before the scene is wired, and an object left inactive wakes only
 * when something activates it.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// Scene 0 as the Unity scene holds it: its objects in order, every serialized field wired, blank placeholders
// for art. UI sits in screen pixels (800 x 600, origin bottom left), the level in world units.
public static class Scene
{
    public static void Build(int index)
    {
        var splash = Go("Splash");
        splash.AddComponent<SpriteRenderer>().sprite = Sprite("splash");
        splash.AddComponent<SplashScreen>();
        Go("GameData").AddComponent<GameData>();
        var sounds = Go("SoundsManager");
        var soundsManager = sounds.AddComponent<SoundsManager>();
        // The first AudioSource added goes to musicSource and the second to soundSource; both sit
        // on the same object.
        Set(soundsManager, "musicSource", sounds.AddComponent<AudioSource>());
        Set(soundsManager, "soundSource", sounds.AddComponent<AudioSource>());
        Go("AdsManager").AddComponent<AdsManager>();
        Go("RemoteSetting").AddComponent<RemoteSetting>();

        // A root given a size, so it gets a RectTransform. At (400, 300), its children's (0, 0) is
        // the screen centre: the title at (0, 150), for example, lands at (400, 450).
        var canvas = Go("Canvas", null, 400, 300, 800, 600);
        var mainMenuController = canvas.AddComponent<MainMenuController>();
        var gameController = canvas.AddComponent<GameController>();

        var mainMenu = gameController.MainMenu = mainMenuController.MainMenu = Go("MainMenu", canvas);
        mainMenu.AddComponent<CanvasGroup>();
        Label("Title", mainMenu, "Crazy Balls Puzzle", 0, 150);
        Buttons(mainMenu, "BtnPlay", "BtnSetting", "BtnRemoveAds", "BtnRestore", "BtnQuit");

        var chooseLevel = gameController.ChooseLevel = mainMenuController.ChooseLevel = Go("ChooseLevel", canvas);
        chooseLevel.SetActive(false);
        chooseLevel.AddComponent<CanvasGroup>().alpha = 0;
        var chooseLevelManager = chooseLevel.AddComponent<ChooseLevelManager>();
        chooseLevelManager.txtGem = Label("Gem", chooseLevel, "", -300, 270);
        chooseLevelManager.txtHeart = Label("Heart", chooseLevel, "", 250, 270);
        var heartTimer = Label("HeartTimer", chooseLevel, "", 330, 270);
        Buttons(chooseLevel, "BtnShop", "BtnBack");
        for (int number = 1; number <= Common.maxLevelGame; number++)
        {
            // Level n sits at x = 100n - 350, so level 1 is at -250 and level 2 at -150; each is
            // 80 x 80 and shows the lock sprite at first.
            var image = Image("Level" + number, chooseLevel, "level_lock", 100 * number - 350, 0, 80, 80);
            // Set fills the private level field and returns the component, so its public fields
            // can be wired below.
            var button = Set(image.gameObject.AddComponent<ButtonChooseLevelStatus>(), "level", number);
            button.txtLevel = Label("Number", image.gameObject, "");
            button.imgBtnChooseLevel = image;
            button.spriLevelUnLock = Sprite("level_unlock");
            button.spriLevelLock = Sprite("level_lock");
            button.lstGoImgStarLevel = Stars(image.gameObject);
        }

        var popups = Go("Popups", canvas);
        var popupController = popups.AddComponent<PopupController>();
        var selectPageHang = popups.AddComponent<SelectPageHang>();
        // Covers the whole 800 x 600 canvas and takes raycasts; it starts hidden.
        var disableClick = Image("DisableClick", popups, null, 0, 0, 800, 600, true).gameObject;
        disableClick.SetActive(false);
        Set(popupController, "DisableClick", disableClick);
        var winDialogs = Go("WinDialogs", popups);
        winDialogs.SetActive(false);
        Set(popupController, "WinDialogs", winDialogs);
        winDialogs.AddComponent<MissionPopupController>();
        // WinDialog is nested in the WinDialogs holder, and both are registered with
        // PopupController: the holder through Set, the dialog through Dialog.
        winDialogs.AddComponent<WinPopupController>().lstGoStar = Stars(Dialog(popupController, winDialogs, "WinDialog"));
        var failed = Dialog(popupController, popups, "FailedDialog");
        Set(failed.AddComponent<LosePopupController>(), "txtHeart", Label("Heart", failed, ""));
        Buttons(failed, "BtnTryAgain", "BtnMenu");

        var shop = Dialog(popupController, popups, "ShopPopup");
        var shopController = shop.AddComponent<ShopController>();
        Set(shopController, "cvG", shop.GetComponent<CanvasGroup>());
        Set(shopController, "rec", shop.transform);
        Set(shopController, "textTotalGem", Label("TotalGem", shop, ""));
        selectPageHang.spriSelect = Sprite("tab_select");
        selectPageHang.spriUnSelect = Sprite("tab_unselect");
        selectPageHang.lstImgPageHang = new List<Image>();
        selectPageHang.lstGoPageHang = new List<GameObject>();
        // Tabs and pages are added in the same order, so index 0 to 3 means Gem, Heart, Hint, Time
        // in both lists; only Gem starts selected and shown.
        foreach (var name in new[] { "Gem", "Heart", "Hint", "Time" })
        {
            selectPageHang.lstImgPageHang.Add(Image("Tab" + name, shop, name == "Gem" ? "tab_select" : "tab_unselect"));
            var page = Go("Page" + name, shop);
            page.SetActive(name == "Gem");
            selectPageHang.lstGoPageHang.Add(page);
        }
        var buyTime = new Button[6];
        // Index 3 is the Time page, by the order of the names above, so the six BuyTime buttons go
        // there.
        for (int i = 0; i < buyTime.Length; i++) buyTime[i] = Image("BuyTime" + (i + 1), selectPageHang.lstGoPageHang[3], "btn_time").gameObject.AddComponent<Button>();
        Set(shopController, "arrBtnBuyTime", buyTime);

        // Dialog turns the name into three field names, here SetingDialog, canvasGSetingDialog and
        // recSetingDialog, so it must be spelled exactly as PopupController's fields are.
        var setting = Dialog(popupController, popups, "SetingDialog");
        var settingController = setting.AddComponent<SettingDialogController>();
        Set(settingController, "imgBtnSound", Image("BtnSound", setting, null));
        Set(settingController, "imgBtnMusic", Image("BtnMusic", setting, null));
        Set(settingController, "spriBtnOn", Sprite("btn_on"));
        Set(settingController, "spriBtnOff", Sprite("btn_off"));
        Dialog(popupController, popups, "MissionDialog").AddComponent<MissionPopupController>();
        var buyHeart = Dialog(popupController, popups, "BuyHeartDialog");
        Set(buyHeart.AddComponent<TimeTemp>(), "txtTimeHeart", Label("Timer", buyHeart, ""));
        foreach (var name in new[] { "GameRatingDialog", "BuyGemDialog", "BuyHintDialog", "TimeDialog", "TutorialDialog" })
            Dialog(popupController, popups, name);

        Set(Go("TimeController").AddComponent<TimeController>(), "txtTimeHeart", heartTimer);

        var prefabs = Go("Prefabs");
        // The templates below stay asleep while Prefabs is inactive. They are active themselves,
        // so a copy placed under an active parent or at the root wakes at once.
        prefabs.SetActive(false);
        var gachPlay = Go("GachPlay", prefabs);
        gachPlay.AddComponent<SpriteRenderer>().sprite = Sprite("brick_play");
        gachPlay.AddComponent<BoxCollider2D>().usedByComposite = true;

        var gamePlay = gameController.GamePlay = Go("GamePlay");
        gamePlay.SetActive(false);
        var cam = Go("Main Camera", gamePlay, 0, 0);
        cam.transform.localPosition = new Vector3(0, 0, -10);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        // CameraDrag wakes no earlier than GamePlay's first activation, after z was set, so the
        // start it keeps for ResetCam is (0, 0, -10) if nothing moved the camera before that.
        cam.AddComponent<CameraDrag>();
        var level = Go("Level", gamePlay);
        cam.AddComponent<CameraTarget>().m_TargetOffset = level.transform;
        var levelController = level.AddComponent<LevelController>();
        var ball = Go("Ball", level, 0, 3);
        ball.AddComponent<SpriteRenderer>().sprite = Sprite("ball");
        ball.AddComponent<Rigidbody2D>();
        ball.AddComponent<Player>();
        var brick = Go("Gach", level, -2, 0);
        brick.AddComponent<SpriteRenderer>().sprite = Sprite("brick");
        brick.AddComponent<TakeOnItem>().GoPlay = gachPlay;
        // Hint is a child of Level, so LevelController's snapshot and Clear treat it as part of
        // the level; it stays hidden until ShowObjHint.
        levelController.objHint = Go("Hint", level, 1, 1);
        levelController.objHint.AddComponent<SpriteRenderer>().sprite = Sprite("hint");
        levelController.objHint.SetActive(false);

        // GamePlay is not a UI object, but the size makes HUD a RectTransform at the same
        // screen-pixel centre as the canvas.
        var hud = Go("HUD", gamePlay, 400, 300, 800, 600);
        // The label is a child of HUD, not of TimeGame, so it stays visible when TimeGame's Awake
        // deactivates its own object.
        var timeGame = Set(Go("TimeGame", hud).AddComponent<TimeGame>(), "txtTime", Label("Time", hud, "", 0, 270));
        timeGame.timeLevel = 60;
        var gameManager = Go("GameManager", hud).AddComponent<GameManager>();
        Set(gameManager, "txtHint", Label("Hint", hud, "", 300, 270));
        gameManager.imgPlayPause = Image("BtnPlayPause", hud, "btn_play", 350, 200);
        gameManager.lstSpritePlayPause = new List<Sprite> { Sprite("btn_play"), Sprite("btn_pause") };
        Buttons(hud, "BtnHint", "BtnPause");

        // the tab of items to drag into the level: 2 of each
        var tab = Image("Tab", hud, "tab", 0, -240, 800, 120, true).gameObject;
        tab.tag = "Page";
        // CloseTab moves this tab's local y from -240 to posYClose's default of -150.
        tab.AddComponent<TestDoTween>();
        var dragger = tab.AddComponent<UIElementDragger>();
        dragger.lstObjKeo = new List<GameObject>();
        for (int id = 0; id < 2; id++)
        {
            // Item n sits at x = 120n - 300, so id 0 is at -300 and id 1 at -180; the entry takes
            // raycasts and its Icon child does not.
            var itemUI = Image("ItemUI" + id, tab, "item" + id, 120 * id - 300, 0, 80, 80, true).gameObject;
            itemUI.tag = "itemUIKeo";
            var itemUIKeo = itemUI.AddComponent<ItemUIKeo>();
            itemUIKeo.idItem = id;
            itemUIKeo.itemCount = 2;
            Image("Icon", itemUI, "item" + id);
            itemUIKeo.txtItemCount = Label("Count", itemUI, "", 30, -30);

            // The template for item n is a child of the inactive Prefabs and becomes entry n of
            // lstObjKeo, since items are added in id order.
            var item = Go("ItemKeo" + id, prefabs);
            item.AddComponent<ItemKeo>().idItem = id;
            var takeOnItem = item.AddComponent<TakeOnItem>();
            takeOnItem.GoPlay = gachPlay;
            takeOnItem.vongXoay = Go("VongXoay", item);
            takeOnItem.vongXoay.AddComponent<SpriteRenderer>().sprite = Sprite("ring");
            takeOnItem.vongXoay.SetActive(false);
            Go("Sprite", item).AddComponent<SpriteRenderer>().sprite = Sprite("item" + id);
            takeOnItem.btnXoay = Go("BtnXoay", item);
            takeOnItem.btnXoay.AddComponent<SpriteRenderer>().sprite = Sprite("btn_rotate");
            takeOnItem.btnXoay.SetActive(false);
            dragger.lstObjKeo.Add(item);
        }
    }

    // A UI object (RectTransform) under a UI parent or when given a size; a plain one in the world.
    static GameObject Go(string name, GameObject parent = null, float x = 0, float y = 0, float width = 0, float height = 0)
    {
        // && binds tighter than ||, so an object gets a RectTransform when its parent has one or a
        // width is given: HUD under GamePlay with width 800 gets one, while Ball under Level does
        // not.
        var rect = parent != null && parent.transform is RectTransform || width > 0;
        var go = rect ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        // The parent is set first because reparenting keeps the world position; the local position
        // assigned next then counts from the parent.
        if (parent != null) go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(x, y);
        if (rect) ((RectTransform)go.transform).sizeDelta = new Vector2(width, height);
        return go;
    }

    static Text Label(string name, GameObject parent, string text, float x = 0, float y = 0)
    {
        var label = Go(name, parent, x, y).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Image Image(string name, GameObject parent, string sprite, float x = 0, float y = 0, float width = 0, float height = 0, bool raycastTarget = false)
    {
        var image = Go(name, parent, x, y, width, height).AddComponent<Image>();
        image.sprite = sprite == null ? null : Sprite(sprite);
        image.raycastTarget = raycastTarget;
        return image;
    }

    static Sprite Sprite(string name) => Resources.Load<Sprite>(name);

    static void Buttons(GameObject parent, params string[] names)
    {
        foreach (var name in names) Image(name, parent, "button").gameObject.AddComponent<Button>();
    }

    static List<GameObject> Stars(GameObject parent)
    {
        var stars = new List<GameObject>();
        for (int i = 1; i <= 3; i++)
        {
            stars.Add(Image("Star" + i, parent, "star").gameObject);
            stars[i - 1].SetActive(false);
        }
        return stars;
    }

    // A PopupController dialog, hidden: the object, its CanvasGroup and RectTransform wired by name.
    static GameObject Dialog(PopupController popupController, GameObject parent, string name)
    {
        var dialog = Go(name, parent);
        dialog.SetActive(false);
        // ShopPopup, for example, fills ShopPopup, canvasGShopPopup and recShopPopup; a missing
        // field makes Set throw.
        Set(popupController, name, dialog);
        Set(popupController, "canvasG" + name, dialog.AddComponent<CanvasGroup>());
        Set(popupController, "rec" + name, dialog.transform);
        return dialog;
    }

    // Wires a serialized field, private or not, as the scene file does.
    static T Set<T>(T target, string field, object value)
    {
        // GetField gives null for a missing name or for a private field declared on a base class,
        // and SetValue then throws. Returning the target lets one call both wire a component and
        // pass it on.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
        return target;
    }
}
