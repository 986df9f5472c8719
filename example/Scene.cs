// The game's scene "Ingame", built in code as the engine would load it: the objects, their
// components, the public fields the scene sets, and the animator controllers the flow waits for.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using NendUnityPlugin.AD;

public static class Scene
{
    /// <summary>
    /// Every N and C path is resolved under this object. Build assigns it before the first N call;
    /// everything made before that is created as a separate root.
    /// </summary>
    private static GameObject root;

    /// <summary>The object at a path below the root "game", made with its parents where missing.</summary>
    private static GameObject N(string path, bool active = true)
    {
        // Each path segment reuses an existing child of that name or creates and parents one, so
        // "scene/logo" makes "scene" once and later calls return the same objects.
        Transform t = root.transform;
        foreach (var part in path.Split('/')) {
            var child = t.Find(part);
            if (child == null) {
                child = new GameObject(part).transform;
                child.SetParent(t);
            }
            t = child;
        }
        // Passing false only deactivates. A later N on the same path with the default true never
        // reactivates it, so objects hidden here stay hidden whatever later lookups do.
        if (!active) t.gameObject.SetActive(false);
        return t.gameObject;
    }

    /// <summary>
    /// Returns the existing component of that type or adds one, so the repeated
    /// C&lt;CheckEndLogo&gt;("scene/logo") calls in Build all configure one component.
    /// </summary>
    private static T C<T>(string path) where T : Component, new() { return N(path).GetComponent<T>() ?? N(path).AddComponent<T>(); }

    private static Animator Anim(string path, RuntimeAnimatorController controller = null)
    {
        var animator = C<Animator>(path);
        // The controller is set even when null, so a second Anim call on the same path replaces or
        // clears the controller set by an earlier one.
        animator.runtimeAnimatorController = controller;
        return animator;
    }

    /// <summary>Blank placeholder sprites, named so that the one shown can be told apart.</summary>
    private static Sprite[] Sprites(string prefix, int count)
    {
        // Names run prefix plus index from zero, for example "digit0" to "digit9".
        return Enumerable.Range(0, count).Select(i => new Sprite(prefix + i)).ToArray();
    }

    private static void SetPrivate(object target, string field, object value)
    {
        // Reads a non-public instance field by reflection, looking it up on the object's runtime
        // type.
        target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);
    }

    private static T Dialog<T>(string path) where T : DialogGraphic, new()
    {
        var dialog = C<T>(path);
        // Dialogs start hidden. SelectButton shows them, and StateController gets several of them
        // at the end of Build.
        N(path).SetActive(false);
        dialog.nameObject = C<Image>(path + "/name").gameObject;
        dialog.graphicObject = C<Image>(path + "/graphic").gameObject;
        dialog.modeObject = C<Image>(path + "/mode").gameObject;
        // Nine of each sprite, one for each stage index that a stage button passes to setSprite.
        dialog.characterName = Sprites("name", 9);
        dialog.characterGraphic = Sprites("graphic", 9);
        dialog.characterMode = Sprites("mode", 9);
        return dialog;
    }

    private static Gauge NewGauge(string path)
    {
        C<Slider>(path);
        Anim(path);
        var gauge = C<Gauge>(path);
        gauge.targetGraphic = C<Image>(path + "/graphic");
        // Twelve level sprites, from "level0" to "level11".
        gauge.showGraphic = Sprites("level", 12);
        return gauge;
    }

    private static NumSprite Digits(string path, int count)
    {
        var num = C<NumSprite>(path);
        // Each digit slot gets an Image and an Animator on the same child, and that child goes
        // into countObject.
        num.countObject = Enumerable.Range(0, count).Select(i => { C<Image>(path + "/digit" + i); Anim(path + "/digit" + i); return N(path + "/digit" + i); }).ToArray();
        num.countPosition = Enumerable.Range(0, count).Select(i => N(path + "/position" + i)).ToArray();
        // Slot positions step 60 units to the left, so for three digits x is 0, -60 and -120.
        for (int i = 0; i < count; i++) num.countPosition[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(-60 * i, 0);
        // numberSprite holds the ten glyphs "digit0" to "digit9", indexed by digit value.
        SetPrivate(num, "numberSprite", Sprites("digit", 10));
        return num;
    }

    private static void SceneButton(string path, SceneController.GameScene next)
    {
        C<Button>(path);
        // nextScene is the screen this button leads to.
        C<CheckEndLogo>(path).nextScene = next;
    }

    private static SelectButton Selector(string path, GameObject dialog, StateController.GameState state, int gameType = -1)
    {
        C<Button>(path);
        var button = C<SelectButton>(path);
        button.dialog = dialog;
        button.dialogState = state;
        // A gameType of -1 marks a button that is not a stage, so SelectButton leaves the game
        // type and the dialog's sprites alone.
        button.gameType = gameType;
        return button;
    }

    public static void Build()
    {
        // One controller object is shared by both fade objects at 278 and 279.
        var fade = new RuntimeAnimatorController("fadeout").Then("fadeout", "out_wait", 0.5f).Then("fadein", "in_wait", 0.5f);
        // Controller for the in-game event object, assigned at 349.
        var ingameEvent = new RuntimeAnimatorController("eventin").Then("eventin", "Don_wait", 0.5f)
            .Then("Donwait", "donwait_end", 0.5f).Then("eventslide_textbox", "waittextbox", 0.3f)
            .Then("wait", "wait_slide_in", 0.3f).Then("eventin_shake_wait", "wait_slide_in", 0.5f)
            .Then("eventslide_out", "event_end", 0.3f).Then("event_GoCl", "wait_clear", 1f);

        // The other singletons and the ad, analytics and camera objects.
        var data = new GameObject("Data").AddComponent<Data>();
        data.voidGraphic = new Sprite("void");
        data.profileImage = Sprites("profile", 9);
        data.endingButtonGraphic = Sprites("endingButton", 3);
        var sound = new GameObject("SoundPlayer").AddComponent<SoundPlayer>();
        // Five BGM clips and fourteen SE clips; any index used into these arrays must stay below
        // those counts.
        sound.BGM = Enumerable.Range(0, 5).Select(i => new AudioClip("bgm" + i, 60)).ToArray();
        sound.SE = Enumerable.Range(0, 14).Select(i => new AudioClip("se" + i, 0.5f)).ToArray();
        var sceneController = new GameObject("SceneController").AddComponent<SceneController>();
        var state = new GameObject("StateController").AddComponent<StateController>();
        var hideAll = new GameObject("HideAllObject").AddComponent<HideAllObject>();
        // The review-mode reply in the adcrops bindings finds this object by the name "Main
        // Camera" and sends it CallbackPendingNO, so the name must stay.
        var camera = new GameObject("Main Camera");
        camera.AddComponent<Camera>();
        camera.AddComponent<adcropsMaincamera>();
        camera.AddComponent<ChkAppListViewScript>();
        var adScreen = new GameObject("adScreen");
        // Program.Show looks these two children up by the names "wall" and "news", and both start
        // inactive.
        foreach (var name in new[] { "wall", "news" }) {
            var button = new GameObject(name);
            button.AddComponent<Button>();
            button.SetActive(false);
            button.transform.SetParent(adScreen.transform);
        }
        var adIcon = new GameObject("adIcon").AddComponent<Image>();
        adIcon.transform.SetParent(adScreen.transform);

        // GameController, Heart and EventChat share the root "game". Program.Find paths such as
        // "game/scene/..." depend on this name.
        root = new GameObject("game");
        var game = root.AddComponent<GameController>();
        var heart = root.AddComponent<Heart>();
        var chat = root.AddComponent<EventChat>();

        // The analytics and ad objects are separate roots, reached only through these
        // GameController fields.
        game.googleAnalytics = new GameObject("GoogleAnalytics").AddComponent<GoogleAnalyticsV3>();
        game.nendAdBanner = new GameObject("NendAdBanner").AddComponent<NendAdBanner>();
        game.nendAdIconLeft = new GameObject("NendAdIconLeft").AddComponent<NendAdIcon>();
        game.nendAdIconRight = new GameObject("NendAdIconRight").AddComponent<NendAdIcon>();
        game.nendAdIconResult = new GameObject("NendAdIconResult").AddComponent<NendAdIcon>();
        game.adScreen = adScreen;
        game.adIconImage = adIcon;
        game.adIconSprites = Sprites("adIcon", 3);

        // Screens.
        sceneController.logoScene = C<Canvas>("scene/logo");
        sceneController.titleScene = C<Canvas>("scene/title");
        sceneController.selectScene = C<Canvas>("scene/select");
        sceneController.ingameScene = C<Canvas>("scene/Ingame");
        sceneController.resultScene = C<Canvas>("scene/result");
        sceneController.endingScene = C<Canvas>("scene/ending");
        sceneController.albumScene = C<Canvas>("scene/album");
        // Every screen except the logo starts inactive, so the logo is the only screen active at
        // load; Show lists screens by this active flag.
        foreach (var screen in new[] { "title", "select", "Ingame", "result", "ending", "album" }) N("scene/" + screen, false);
        Anim("scene/fade", fade);
        Anim("scene/fade_white", fade);
        N("scene/fade", false);
        N("scene/fade_white", false);
        game.BackGroundImage = new Sprite("background");
        game.albumBackgroundImage = new Sprite("albumBackground");

        // Logo and title.
        C<CheckEndLogo>("scene/logo").nextScene = SceneController.GameScene.Title;
        // The same CheckEndLogo configured on the line above receives the logo's animator. Buttons
        // made by SceneButton get no animator.
        C<CheckEndLogo>("scene/logo").animator = Anim("scene/logo", new RuntimeAnimatorController("logo").Then("logo", "EndState", 2f));
        game.titleImage = C<Image>("scene/title/logo");
        game.titleBackground = C<Image>("scene/title/back");
        SceneButton("scene/title/start", SceneController.GameScene.Select);

        // Select screen: stage buttons with their rank badges, unlock keys, album, Motoko, new icons.
        game.selectBackground = C<Image>("scene/select/back");
        var selectDialog = Dialog<DialogProfileGraphic>("scene/selectDialog");
        selectDialog.profileImage = C<Image>("scene/selectDialog/profile");
        // The select dialog also carries a profile image and a gauge built by NewGauge.
        selectDialog.targetGauge = NewGauge("scene/selectDialog/gauge");
        SceneButton("scene/selectDialog/start", SceneController.GameScene.Ingame);
        // These three dialogs start hidden. They are handed to selectors here and to
        // StateController at the end of Build.
        var checkOpen = N("scene/checkOpenDialog", false);
        var checkCharacter = N("scene/checkCharacterDialog", false);
        var motokoProfile = N("scene/motokoProfileDialog", false);
        sceneController.selectCharacter = new Image[9];
        for (int i = 0; i < 9; i++) {
            // Stage button i opens the select dialog with gameType i, and its rank badge goes into
            // selectCharacter[i].
            Selector("scene/select/charapanel/stage" + i, selectDialog.gameObject, StateController.GameState.SelectDialog, i);
            sceneController.selectCharacter[i] = C<Image>("scene/select/charapanel/stage" + i + "/rank");
        }
        var keys = C<OpenCharacter>("scene/select/charapanel/key");
        // type and openCondition are parallel to openKey, so all three must keep six entries.
        keys.type = new[] { 0, 1, 2, 0, 1, 2 };
        keys.openCondition = new[] { 1, 1, 1, 2, 2, 2 };
        keys.openKey = Enumerable.Range(0, 6).Select(i => {
            Anim("scene/select/charapanel/key/key" + i);
            // Key selectors keep gameType -1, so pressing one opens the check dialog without
            // changing the stage.
            return Selector("scene/select/charapanel/key/key" + i, checkOpen, StateController.GameState.CheckOpenCharacter).gameObject;
        }).ToArray();
        Anim("scene/select/album");
        SceneButton("scene/select/album", SceneController.GameScene.Album);
        Selector("scene/select/album/key", checkCharacter, StateController.GameState.CheckAlbumDialog);
        N("scene/select/eventPanel", false);
        Anim("scene/select/motoko");
        // This AnimationObject's object becomes StateController.motokoBlack, which SelectButton
        // activates behind a dialog and HideAllObject hides again.
        var motokoBlack = C<AnimationObject>("scene/select/motoko");
        N("scene/select/motoko", false);
        Anim("scene/select/motoko/Key");
        N("scene/select/motoko/out_character");
        Selector("scene/select/motokoProfile", motokoProfile, StateController.GameState.MotokoProfileDialog);
        // Eleven new-icon objects, matching the eleven newData flags in Data.
        game.newIcon = Enumerable.Range(0, 11).Select(i => N("scene/select/new" + i, false)).ToArray();

        // Dialogs over the select screen.
        Anim("scene/openCharacterDialog");
        // The same object gets an AnimationObject and then a DialogGraphic, and Dialog deactivates
        // it. It is later passed as tutorialDialogButton.
        var openCharacterDialog = C<AnimationObject>("scene/openCharacterDialog");
        Dialog<DialogGraphic>("scene/openCharacterDialog");
        N("scene/openMotokoDialog", false);
        Dialog<DialogGraphic>("scene/openAlbumDialog");
        Dialog<DialogGraphic>("scene/openAlbumCharacterDialog2");
        Dialog<DialogGraphic>("scene/tutorial");

        // In game: the two characters, the event, the header with heart and combo, the ends.
        game.leftImage = C<Image>("scene/Ingame/character/left/chara");
        game.rightImage = C<Image>("scene/Ingame/character/right/chara");
        foreach (var side in new[] { "left", "right" }) {
            Anim("scene/Ingame/character/" + side + "/chara");
            N("scene/Ingame/character/" + side + "/chara/heart1");
            N("scene/Ingame/character/" + side + "/chara/heart2");
            // The CharacterTouch sits on a "Button" sibling of the character image, not on the
            // image itself.
            C<CharacterTouch>("scene/Ingame/character/" + side + "/Button");
        }
        Anim("scene/Ingame", new RuntimeAnimatorController("wait"));
        Anim("scene/Ingame/character", new RuntimeAnimatorController("wait"));
        C<Image>("scene/Ingame/back");
        game.arm = C<Image>("scene/Ingame/arm");
        game.backarm = C<Image>("scene/Ingame/event/backarm");
        N("scene/Ingame/start");
        Anim("scene/Ingame/event", ingameEvent);
        foreach (var face in new[] { "chara", "odoroki", "sekimen", "CharaBack" }) C<Image>("scene/Ingame/event/character/" + face);
        C<Image>("scene/Ingame/event/background");
        Anim("scene/Ingame/event/successEffect");
        N("scene/Ingame/event/failedEffect");
        C<Button>("scene/Ingame/headder/pausebutton");
        Digits("scene/Ingame/headder/combo", 3);
        // Adds an Animator to the object that already holds the combo NumSprite.
        Anim("scene/Ingame/headder/combo");
        heart.heartSlider = C<Slider>("scene/Ingame/headder/Slider");
        N("scene/Ingame/headder/Slider/successHeart");
        Anim("scene/Ingame/headder/Slider/failedHeart");
        // N splits only on '/', so names with spaces such as "Fill Area" work as one segment.
        N("scene/Ingame/headder/Slider/Fill Area/Fill/successGauge");
        Anim("scene/Ingame/headder/Slider/Fill Area/Fill/failedGauge");
        N("scene/Ingame/headder/Slider/backgauge/failedGauge");
        N("scene/Ingame/pause");
        N("scene/Ingame/gameover");
        N("scene/Ingame/clear");
        SceneButton("scene/Ingame/gameoverEffect", SceneController.GameScene.Select);
        // Gets the controller assigned at 343 through the same Animator, so this line must run
        // after that one.
        C<Animator>("scene/Ingame").runtimeAnimatorController.Shows("gameover", N("scene/Ingame/gameover"), N("scene/Ingame/gameoverEffect"));
        Anim("scene/Ingame/gameoverMotoko", new RuntimeAnimatorController("TimeOver").Then("TimeOver", "OverEnd", 1.5f));
        game.timeoverCharacter = C<Image>("scene/Ingame/gameoverMotoko/character");
        game.timeoverBackGround = C<Image>("scene/Ingame/gameoverMotoko/back");
        Anim("scene/IngameWidth/TextBox");
        // Fifteen text cells; Show prints their texts joined in order.
        chat.chatText = Enumerable.Range(0, 15).Select(i => C<Text>("scene/IngameWidth/TextBox/cell" + i)).ToArray();
        // Range(1, 9) yields "chara1" to "chara9", nine names.
        chat.textFileName = Enumerable.Range(1, 9).Select(i => "chara" + i).ToArray();

        // Result, ending and album.
        game.resultBackground = C<Image>("scene/result/back");
        C<Image>("scene/result/character");
        Digits("scene/result/count", 3);
        C<Image>("scene/result/ranktitle/rank");
        game.resultGauge = NewGauge("scene/result/gauge");
        game.resultNext = C<Image>("scene/result/next").gameObject;
        SceneButton("scene/result/next", SceneController.GameScene.Select);
        game.resultEnding = C<Image>("scene/result/ending").gameObject;
        SceneButton("scene/result/ending", SceneController.GameScene.Ending);
        Anim("scene/ending");
        game.endingText = C<EndingText>("scene/ending");
        game.endingText.TextBox = C<Text>("scene/ending/TextBox");
        game.endingText.backImage = C<Image>("scene/ending/image");
        SceneButton("scene/ending/back", SceneController.GameScene.Select);
        C<OpenCharacter>("scene/album");
        var album = C<ShowAlbumPicture>("scene/album");
        // Three ending slots on the first album page.
        album.showObject = Enumerable.Range(0, 3).Select(i => N("scene/album/page0/ending" + i)).ToArray();
        game.albumBackground = new[] { C<Image>("scene/album/back"), C<Image>("scene/album/picture/back") };
        state.AlbumAnimator = Anim("scene/album/picture", new RuntimeAnimatorController("album_fadein").Then("album_fadeout", "album_hidden", 0.5f).Hides("album_hidden"));
        C<Image>("scene/album/picture");
        // The picture starts hidden, while its Animator is already stored in
        // StateController.AlbumAnimator.
        N("scene/album/picture", false);
        var page = C<Page>("scene/album");
        page.imageScreen = N("scene/album/picture");
        // Page0 is visible and page1 starts hidden.
        page.pageScreen = new[] { N("scene/album/page0"), N("scene/album/page1", false) };
        SceneButton("scene/album/back", SceneController.GameScene.Select);

        // StateController is wired last, once every dialog it refers to exists.
        state.selectDialog = selectDialog.gameObject;
        state.tutorialDialog = N("scene/tutorial");
        state.tutorialDialogButton = openCharacterDialog;
        state.AlbumDialog = N("scene/openAlbumDialog");
        state.AlbumDialog2 = N("scene/openAlbumCharacterDialog2");
        state.MotokoOpenDialog = N("scene/openMotokoDialog");
        state.MotokoProfileDialog = motokoProfile;
        state.CheckOpenDialog = checkOpen;
        state.CheckCharacterDialog = checkCharacter;
        state.motokoBlack = motokoBlack.gameObject;
        // Hiding these two clears the select dialog and the backdrop shown behind it.
        hideAll.hideObject = new[] { selectDialog.gameObject, motokoBlack.gameObject };
    }
}
