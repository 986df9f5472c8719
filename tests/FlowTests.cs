/*
 * Drives the game end to end through the host's scripted commands. It covers logo, title and
 * select, choosing a stage, touches in a round, heart changes and ranks, results and gauges,
 * unlocks, endings, the album, and back-key handling. Each test starts from the base class's fresh
 * scene and prefs. It advances time and fires UI calls with Do, StartRound and Touch, then reads
 * the outcome from singletons, object paths, sprite names and animator states. Heart reads the
 * private heart value by reflection so exact arithmetic can be asserted.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using NendUnityPlugin.AD;
using NendUnityPlugin.Common;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FlowTests : GameTest
{
    private static float Heart
    {
        // Reflection on the non-public instance field "heart"; GetField returns null if the field
        // is renamed, so the getter then throws.
        get { return (float)typeof(Heart).GetField("heart", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Singleton<Heart>.Instance); }
    }

    /// <summary>
    /// Joins every chat cell, so a line compares equal whatever cells it was typed into.
    /// </summary>
    private static string Chat { get { return string.Concat(Singleton<EventChat>.Instance.chatText.Select(t => t.text)); } }
    private static Sprite SpriteAt(string path) { return Find(path).GetComponent<Image>().sprite; }

    /// <summary>A round of the stage won with one successful touch, up to the result screen.</summary>
    private static void WinRound(int stage = 0)
    {
        StartRound(stage);
        // 99 is set just before a successful touch, so that touch carries the heart past its
        // maximum and clears the round; the click closes the chat and 3 s lets the result screen
        // come up.
        Singleton<Heart>.Instance.SetHeart(99);
        Touch(true, false);
        Do("click", "wait 3");
    }

    [Fact]
    public void LogoFadesToTitleAndTitleToSelectWithEitherFade()
    {
        // 0.2 s into the change the fade object is shown; 1.3 s later the state is Title and the
        // fade is hidden again.
        Do("call game/scene/logo CheckEndLogo.ChangeNextScene", "wait 0.2");
        Assert.True(Find("scene/fade").activeSelf);
        Do("wait 1.3");
        Assert.Equal(StateController.GameState.Title, State);
        Assert.True(Find("scene/title").activeSelf && !Find("scene/logo").activeSelf && !Find("scene/fade").activeSelf);
        Assert.Equal("tat_01_tit00", Game.titleImage.sprite.name);
        Assert.Equal("bgm0", Bgm);
        Assert.True(Game.nendAdBanner.IsShown);

        // Passing false selects the white fade, as the fade_white assertions show.
        Game.ChangeScreen(SceneController.GameScene.Select, false);
        Do("wait 0.2");
        Assert.True(Find("scene/fade_white").activeSelf);
        Do("wait 1.3");
        Assert.Equal(StateController.GameState.Select, State);
        Assert.False(Find("scene/fade_white").activeSelf);
    }

    [Fact]
    public void SelectScreenShowsRanksKeysNewIconsAdsAndTheFirstRunTutorial()
    {
        // Rank A is index 1 of RankData, so the chara2 badge shows "ma_02_ran01_A"; stage 0 has no
        // saved rank and shows the void graphic.
        Data.saveData(Data.GameType.chara2, (int)Data.RankData.A);
        Data.SaveFriendlyValue(0, 30);
        Data.saveNew(4, true);
        // false leaves the tutorial unplayed, so the tutorial overlay opens on its first page,
        // name0.
        ToSelect(false);
        var badges = Singleton<SceneController>.Instance.selectCharacter;
        Assert.Equal("ma_02_ran01_A", badges[1].sprite.name);
        Assert.Same(Data.voidGraphic, badges[0].sprite);
        Assert.Equal("bgm0", Bgm);
        Assert.True(Game.adScreen.transform.Find("wall").gameObject.activeSelf && Game.adScreen.transform.Find("news").gameObject.activeSelf);
        Assert.False(Find("scene/select/charapanel/key/key0").activeSelf);
        Assert.True(Find("scene/select/charapanel/key/key3").activeSelf && Find("scene/select/charapanel/key/key1").activeSelf);
        Assert.True(Game.newIcon[4].activeSelf && !Game.newIcon[3].activeSelf);
        Assert.True(Find("scene/tutorial").activeSelf);
        Assert.Equal("name0", SpriteAt("scene/tutorial/name").name);

        var keys = Find("scene/select/charapanel/key").GetComponent<OpenCharacter>();
        // Forcing isAllCondition then calling OpenKeyObject hides key0 while key1 stays shown.
        keys.isAllCondition = true;
        keys.OpenKeyObject();
        Assert.True(!Find("scene/select/charapanel/key/key0").activeSelf && Find("scene/select/charapanel/key/key1").activeSelf);
    }

    [Fact]
    public void ChoosingAStageShowsItsDialogAndPlaysThatStage()
    {
        ToSelect();
        Data.SaveFriendlyValue(1, 40);
        // stage4 maps to GameType.chara5, name4 and profileImage[4]; with the value saved above,
        // the dialog gauge reads 10 of a 40 maximum.
        Do("call game/scene/select/charapanel/stage4 SelectButton.Select");
        Assert.Equal(StateController.GameState.SelectDialog, State);
        Assert.True(Find("scene/selectDialog").activeSelf && Find("scene/select/motoko").activeSelf);
        Assert.Equal("name4", SpriteAt("scene/selectDialog/name").name);
        Assert.Same(Data.profileImage[4], SpriteAt("scene/selectDialog/profile"));
        var gauge = Find("scene/selectDialog/gauge").GetComponent<Slider>();
        Assert.Equal(40, gauge.maxValue);
        Assert.Equal(10, gauge.value);

        Do("call game/scene/selectDialog/start CheckEndLogo.ChangeNextScene", "wait 1.5");
        Assert.Equal(StateController.GameState.Ingame, State);
        Assert.Equal(Data.GameType.chara5, Game.getGameType());
        Assert.Equal("bgm2", Bgm);
        var file = File.ReadAllText(Path.Combine(Resources.Root, "CharacterData/chara5.txt"));
        // The first success line must occur in the shipped chara5 file, proving the round loaded
        // that stage's own chat data.
        Assert.Contains((string)Data.characterData.chatData.success[0], file);
        Assert.Equal("cha_4_normal", Game.leftImage.sprite.name);
        Assert.Equal("st_00_bg_b", SpriteAt("scene/Ingame/back").name);
    }

    [Fact]
    public void TouchesOpenEventsThatMoveTheHeartWithComboAndTouchBonus()
    {
        StartRound(0);
        Assert.True(Game.isStarted);
        Image up = null;
        // Polls every 0.05 s, up to 100 times (5 s), until a side's sprite is no longer the normal
        // one, meaning a character has popped up.
        for (int i = 0; i < 100 && up == null; i++) {
            Do("wait 0.05");
            up = new[] { Game.leftImage, Game.rightImage }.FirstOrDefault(image => image.sprite != Data.normalCharacter);
        }
        var side = Find("scene/Ingame/character/" + (up == Game.leftImage ? "left" : "right") + "/Button").GetComponent<CharacterTouch>();
        // The popped side shows odorokiCharacter if it is the success side, otherwise
        // failedOdorokiCharacter.
        Assert.Same(side.isSuccess ? Data.odorokiCharacter : Data.failedOdorokiCharacter, up.sprite);
        float drained = Heart;
        Do("wait 1");
        Assert.True(Heart < drained);

        float before = Heart;
        Touch(true, false);
        Assert.True(Game.isEvent);
        Assert.Equal(1, Game.combo);
        // The first success at combo 1 adds 8.8; later the combo-2 success adds 8 × 1.2 × 1.2 =
        // 11.52, and a failure subtracts 10 × 1.3 = 13 and resets the combo to 1.
        Assert.Equal(before + 8.8f, Heart, 3);
        // The shake tag is stripped because Chat holds only the displayed text.
        var lines = Data.characterData.chatData.success.Cast<string>().Select(l => l.Replace("<揺らす>", ""));
        Assert.Contains(Chat, lines);
        Do("click", "wait 1");
        Assert.False(Game.isEvent);

        before = Heart;
        Touch(true, false);
        Assert.Equal(2, Game.combo);
        Assert.Equal(before + 8f * 1.2f * 1.2f, Heart, 3);
        Do("click", "wait 1");
        before = Heart;
        Touch(false, false);
        Assert.Equal(1, Game.combo);
        Assert.Equal(before - 10f * 1.3f, Heart, 3);
        Assert.Equal(3, Game.touchCount);
        // Three touches stay within the S band, which covers 5 touches in the theory below.
        Assert.Equal(Data.RankData.S, Game.GetRank());
    }

    [Fact]
    public void ChatLineIsTypedIntoTheMiddleCellsAndTheShakeTagShakes()
    {
        StartRound(0);
        // A single known success line replaces the loaded list so the typed text can be checked;
        // its shake tag turns isShake on.
        Data.characterData.chatData.success = new System.Collections.ArrayList { "<揺らす>abc" };
        Singleton<EventChat>.Instance.setText(Data.EventType.success);
        Assert.True(Game.isShake);
        Do("wait 1.5");
        // After 1.5 s the line is still being typed and after 3 s it is done, so text appears over
        // time rather than at once.
        Assert.False(Singleton<EventChat>.Instance.checkIsEnd());
        Do("wait 1.5");
        Assert.True(Singleton<EventChat>.Instance.checkIsEnd());
        var cells = Singleton<EventChat>.Instance.chatText;
        // "abc" lands in cells 6 to 8, the middle of the chat grid.
        Assert.Equal("abc", cells[6].text + cells[7].text + cells[8].text);
        Assert.Equal("abc", Chat);
    }

    [Theory]
    [InlineData(5, Data.RankData.S)]
    [InlineData(6, Data.RankData.A)]
    [InlineData(12, Data.RankData.B)]
    [InlineData(16, Data.RankData.C)]
    [InlineData(17, Data.RankData.D)]
    public void RankComesFromTheTouchCount(int touches, Data.RankData rank)
    {
        StartRound(0);
        Game.touchCount = touches;
        Game.SetRank();
        Assert.Equal(rank, Game.GetRank());
    }

    [Fact]
    public void HeartPassingItsMaximumClearsTheRoundToTheResult()
    {
        WinRound();
        Assert.Equal(StateController.GameState.Result, State);
        Assert.Equal(Data.characterData.chatData.clear[(int)Data.RankData.S], Chat);
        Assert.True(Find("scene/result").activeSelf);
        Assert.Equal("re_02_ran00_S", SpriteAt("scene/result/ranktitle/rank").name);
        var count = Find("scene/result/count").GetComponent<NumSprite>();
        // One touch shows a single digit object with sprite "digit1" and hides the second digit.
        Assert.True(count.countObject[0].activeSelf && !count.countObject[1].activeSelf);
        Assert.Equal("digit1", count.countObject[0].GetComponent<Image>().sprite.name);
        Assert.Equal(0, Data.GetRank(0));

        // clearData[0] is overwritten with -1 before loadData, so the asserts after it prove the S
        // rank and the friendly value 20 come back from the saved prefs. One win from zero adds
        // 20.
        PlayerPrefs.FilePath = PlayerPrefs.FilePath;
        Data.clearData[0] = -1;
        Data.loadData();
        Assert.Equal(0, Data.GetRank(0));
        Assert.Equal(20, Data.friendly[0]);
    }

    [Fact]
    public void FailureEmptyingTheHeartIsGameOver()
    {
        StartRound(0);
        // With the heart at 1, the failure's 13-point loss empties it, so a game-over line is
        // chosen instead of a failure line.
        Singleton<Heart>.Instance.SetHeart(1);
        Touch(false, false);
        Assert.Contains(Chat, Data.characterData.chatData.gameover.Cast<string>());
        Do("click", "wait 0.5");
        Assert.True(Playing("gameover", "scene/Ingame"));
        Assert.Null(Bgm);
        // After the game-over animation the state stays Ingame until the effect's ChangeNextScene
        // returns to Select.
        Assert.Equal(StateController.GameState.Ingame, State);
        Assert.True(Find("scene/Ingame/gameover").activeSelf && Find("scene/Ingame/gameoverEffect").activeSelf);
        Do("call game/scene/Ingame/gameoverEffect CheckEndLogo.ChangeNextScene", "wait 1.5");
        Assert.Equal(StateController.GameState.Select, State);
    }

    [Fact]
    public void HeartDrainingOutIsTimeOver()
    {
        StartRound(0);
        // 0.5 drains away within the 0.5 s wait with no touch, which triggers time-over rather
        // than game-over.
        Singleton<Heart>.Instance.SetHeart(0.5f);
        Do("wait 0.5");
        Assert.True(Find("scene/Ingame/gameoverMotoko").activeSelf);
        Assert.True(Game.isTimeover);
        Assert.Null(Bgm);
        Do("wait 2");
        Assert.True(Playing("gameover", "scene/Ingame"));
        Assert.True(Find("scene/Ingame/gameoverEffect").activeSelf);
    }

    [Fact]
    public void FirstRunTutorialHoldsTheHeartAndEndsWithRankB()
    {
        StartRound(0, false);
        // The 40 s wait would drain the heart in a normal round; during the tutorial it stays
        // above zero.
        Do("wait 40");
        Assert.False(Find("scene/Ingame/gameoverMotoko").activeSelf);
        Assert.True(Heart > 0);

        Touch(false, false);
        Assert.Equal("name2", SpriteAt("scene/tutorial/name").name);
        // Escape closes the current tutorial page and the click closes the chat; each event
        // advances the tutorial to its next page, name2 through name6.
        Do("key Escape", "click", "wait 1");
        Assert.Equal("name3", SpriteAt("scene/tutorial/name").name);
        Do("key Escape");
        Touch(false, false);
        Assert.Equal("name4", SpriteAt("scene/tutorial/name").name);
        Assert.Equal(StateController.GameState.IngameEvent, State);
        Do("key Escape", "click", "wait 1");
        Touch(true, false);
        Assert.Equal("name5", SpriteAt("scene/tutorial/name").name);
        Do("key Escape", "click", "wait 3");
        Assert.Equal(StateController.GameState.Result, State);
        Assert.Equal("name6", SpriteAt("scene/tutorial/name").name);
        // The tutorial round ends with rank B, saves tutorialData[0] and resets tutorialCount to
        // 0.
        Assert.Equal(Data.RankData.B, Game.GetRank());
        Assert.Equal("re_02_ran02_B", SpriteAt("scene/result/ranktitle/rank").name);
        Assert.True(Data.tutorialData[0]);
        Assert.Equal(0, Game.tutorialCount);
    }

    [Fact]
    public void PauseStopsTheDrainAndTheBackKeyResumes()
    {
        StartRound(0);
        Do("call game GameController.ActivePause true");
        Assert.Equal(StateController.GameState.IngamePause, State);
        Assert.True(Find("scene/Ingame/pause").activeSelf);
        float held = Heart;
        Do("wait 1");
        // While paused the heart must not change at all; after Escape resumes, the next second
        // drains it again.
        Assert.Equal(held, Heart);
        Do("key Escape", "wait 1");
        Assert.False(Game.isPause || Find("scene/Ingame/pause").activeSelf);
        Assert.True(Heart < held);
    }

    [Fact]
    public void ResultGaugeRollsOverALevelAndUnlocksTheNextCharacter()
    {
        Data.SaveFriendlyValue(0, 25);
        // 25 plus a win's 20 crosses a level boundary; Captured collects what the round prints so
        // the unlock log line can be checked.
        string hits = Captured(() => WinRound());
        Assert.Contains("kanbara Private", hits);
        Do("wait 2");
        var gauge = Game.resultGauge;
        Assert.Equal(40, gauge.slider.maxValue);
        // After the roll-over the gauge shows the new level, with a maximum of 40 and a value of
        // about 15, while the levelUp animation plays.
        Assert.InRange(gauge.slider.value, 14.5f, 16f);
        Assert.True(Playing("levelUp", "scene/result/gauge"));
        Assert.Equal(1, Data.friendlyLevel[0]);
        // openCharacterFlag is 0 right after the win and becomes -1 once the unlock dialog has
        // been shown.
        Assert.Equal(0, PlayerPrefs.GetInt("openCharacterFlag"));
        Assert.True(Game.resultNext.activeSelf && !Game.resultEnding.activeSelf);

        Do("call game/scene/result/next CheckEndLogo.ChangeNextScene", "wait 1.5");
        // Returning to select first plays keyOpen on key0 in the IngameEvent state; the
        // OpenCharacter dialog follows 3 s later.
        Assert.True(Playing("keyOpen", "scene/select/charapanel/key/key0"));
        Assert.Equal(StateController.GameState.IngameEvent, State);
        Do("wait 3");
        Assert.Equal(StateController.GameState.OpenCharacter, State);
        Assert.True(Find("scene/openCharacterDialog").activeSelf);
        Assert.Equal("name0", SpriteAt("scene/openCharacterDialog/name").name);
        Assert.True(Game.newIcon[3].activeSelf);
        Assert.Equal(-1, PlayerPrefs.GetInt("openCharacterFlag"));
        Do("key Escape");
        Assert.Equal(StateController.GameState.Select, State);
        Assert.False(Find("scene/openCharacterDialog").activeSelf || Find("scene/select/motoko").activeSelf);
    }

    [Fact]
    public void KurususResultGaugeFillsByItselfOnTheRoundThatReachesTheTopLevel()
    {
        // 110 plus this win reaches level 3 for index 2; at that level the gauge fills to 50 and
        // reports its animation ended.
        Data.SaveFriendlyValue(2, 110);
        WinRound(2);
        Assert.Equal(3, Data.friendlyLevel[2]);
        Do("wait 2");
        Assert.Equal(50, Game.resultGauge.slider.value);
        Assert.True(Game.resultGauge.CheckEndAnim());
    }

    [Fact]
    public void InterstitialHoldsTheResultGaugeUntilItsClick()
    {
        StartRound(0);
        // During a round the two side icons show and the result icon is hidden; after the result
        // this flips.
        Assert.True(Game.nendAdIconLeft.IsShown && Game.nendAdIconRight.IsShown && !Game.nendAdIconResult.IsShown);
        // Simulates an interstitial that loaded successfully, so the result gauge waits for the ad
        // instead of animating at once.
        Game.OnShowInterStitialAd(null, new NendAdInterstitialLoadEventArgs(NendAdInterstitialStatusCode.SUCCESS));
        Singleton<Heart>.Instance.SetHeart(99);
        Touch(true, false);
        Do("click", "wait 3");
        Assert.True(Game.nendAdIconResult.IsShown && !Game.nendAdIconLeft.IsShown);
        Assert.False(Game.resultGauge.isStartAnim);
        // The click event releases the gauge, which then runs from zero to about 20, one win's
        // worth, within 2 s.
        Game.OnClickInterstitialAd(null, new NendAdInterstitialClickEventArgs((NendAdInterstitialClickType)1));
        Assert.True(Game.resultGauge.isStartAnim && !Game.resultGauge.CheckEndAnim());
        Do("wait 2");
        Assert.InRange(Game.resultGauge.slider.value, 19.5f, 21f);
        Assert.True(Game.resultGauge.CheckEndAnim());
    }

    [Fact]
    public void MotokoUnlocksOnceEveryStageHasAnS()
    {
        // Rank 0 (S) is saved for all nine types and "openMotoko" is set to 1 before entering
        // select.
        for (int i = 0; i < 9; i++) Data.saveData((Data.GameType)i, 0);
        PlayerPrefs.SetInt("openMotoko", 1);
        ToSelect();
        Assert.True(Find("scene/select/eventPanel").activeSelf);
        Do("wait 3");
        Assert.Equal(StateController.GameState.MotokoOpenDialog, State);
        Assert.True(Find("scene/openMotokoDialog").activeSelf && Game.newIcon[10].activeSelf);
        // Showing the dialog moves "openMotoko" to 2; newIcon[10] stays on even after leaving to
        // the title and coming back.
        Assert.Equal(2, PlayerPrefs.GetInt("openMotoko"));
        Do("key Escape");
        Assert.Equal(StateController.GameState.Select, State);
        Assert.False(Find("scene/openMotokoDialog").activeSelf);
        Do("key Escape", "wait 1.5", "call game/scene/title/start CheckEndLogo.ChangeNextScene", "wait 1.5");
        Assert.True(Game.newIcon[10].activeSelf);
    }

    [Fact]
    public void FullAffectionUnlocksTheAlbumThenItsEndingDialog()
    {
        // 200 affection with gameType 1 and album flags 1 and 4 set; entering select plays
        // openAlbum and clears showAlbumData[4].
        Data.SaveFriendlyValue(1, 200);
        PlayerPrefs.SetInt("gameType", 1);
        Data.saveShowAlbum(1, true);
        Data.saveShowAlbum(4, true);
        ToSelect();
        Assert.True(Playing("openAlbum", "scene/select/album"));
        Assert.False(Data.showAlbumData[4]);
        string hits = Captured(() => Do("wait 3"));
        Assert.Contains("Unlock Gallery", hits);
        Assert.Contains("Kawase Ending", hits);
        Assert.Equal(StateController.GameState.OpenAlbumDialog, State);
        Assert.Equal("name1", SpriteAt("scene/openAlbumDialog/name").name);
        Assert.True(Game.newIcon[9].activeSelf && Data.isShowAlbumAnim == 1);
        Do("key Escape");
        Assert.False(Find("scene/openAlbumDialog").activeSelf);

        // Flag 4 is set again and select re-entered, so the second album dialog and the
        // album_key_open animation come up.
        Data.saveShowAlbum(4, true);
        Do("key Escape", "wait 1.5", "call game/scene/title/start CheckEndLogo.ChangeNextScene", "wait 1.5");
        Assert.Equal(StateController.GameState.OpenAlbumDialog, State);
        Assert.True(Find("scene/openAlbumCharacterDialog2").activeSelf);
        Assert.Equal("name1", SpriteAt("scene/openAlbumCharacterDialog2/name").name);
        Assert.True(Playing("album_key_open", "scene/select/album"));
    }

    [Fact]
    public void EndingOfThePlayedCharacterCapsTheAffectionAndTypesItsPages()
    {
        // 500 is far above the cap; after the ending starts, friendly[1] reads 120.
        Data.SaveFriendlyValue(1, 500);
        Data.saveShowAlbum(1, true);
        Data.saveIsShowAlbumAnim();
        WinRound(1);
        Assert.True(Game.resultEnding.activeSelf);
        Do("call game/scene/result/ending CheckEndLogo.ChangeNextScene", "wait 1.5");
        Assert.Equal(StateController.GameState.Ending, State);
        Assert.Equal(120, Data.friendly[1]);
        Assert.Equal("bgm4", Bgm);
        Assert.False(Game.nendAdBanner.IsShown);
        Assert.Equal("ending2", Game.endingText.backImage.sprite.name);
        Assert.StartsWith("夕焼けのグラウンド。", Game.endingText.text[0].ToString());
        Assert.False(Game.endingText.CheckEndText());
        Do("wait 1.5");
        var text = Game.endingText.TextBox.text;
        // Pages are typed over time: 1.5 s in, the box holds part of page 0, and after 5 s more it
        // holds the whole page.
        Assert.True(text.Length > 0 && text.Length < Game.endingText.text[0].ToString().Length);
        Do("wait 5");
        Assert.Equal(Game.endingText.text[0], Game.endingText.TextBox.text);
        Assert.True(Game.endingText.CheckEndText());
        Assert.False(Game.endingText.CheckEndPage());
        // Two NextPage calls reach page index 2, where CheckEndPage turns true.
        Game.endingText.NextPage();
        Game.endingText.NextPage();
        Do("wait 5");
        Assert.True(Game.endingText.CheckEndPage());
        Assert.Equal(Game.endingText.text[2], Game.endingText.TextBox.text);
        Do("call game/scene/ending/back CheckEndLogo.ChangeNextScene", "wait 1.5");
        Assert.Equal(StateController.GameState.Select, State);
    }

    [Fact]
    public void AlbumShowsUnlockedEndingsSwipesAndOpensAPicture()
    {
        Data.saveShowAlbum(1, true);
        Data.saveIsShowAlbumAnim();
        ToSelect();
        // Opening the album while the stage dialog is up closes that dialog.
        Do("call game/scene/select/charapanel/stage0 SelectButton.Select", "call game/scene/select/album CheckEndLogo.ChangeNextScene", "wait 1.5");
        Assert.Equal(StateController.GameState.Album, State);
        Assert.Equal("bgm4", Bgm);
        Assert.False(Find("scene/selectDialog").activeSelf);
        var entries = Find("scene/album").GetComponent<ShowAlbumPicture>().showObject;
        // Only album 1 was saved, so only showObject[1] is active.
        Assert.True(entries[1].activeSelf && !entries[0].activeSelf && !entries[2].activeSelf);

        // Dragging from x 600 to 100 moves to the next page, and the reverse drag goes back.
        Do("drag 600 100");
        Assert.True(Find("scene/album/page1").activeSelf && !Find("scene/album/page0").activeSelf);
        Do("drag 100 600");
        Assert.True(Find("scene/album/page0").activeSelf);
        Do("call game/scene/album Page.SetPage 9");
        Assert.True(Find("scene/album/page1").activeSelf);

        // With the picture open the state is AlbumEnding and the banner hides. Page drags still
        // work underneath; the first Escape closes the picture and restores the banner, and the
        // second returns to Select.
        Do("call game/scene/album/picture GameObject.SetActive true", "call game GameController.SetAlbum GraphicData/g_ending/ending2");
        Assert.Equal(StateController.GameState.AlbumEnding, State);
        Assert.Equal("ending2", SpriteAt("scene/album/picture").name);
        Assert.False(Game.nendAdBanner.IsShown);
        Do("drag 600 100");
        Assert.True(Find("scene/album/page1").activeSelf);
        Do("key Escape", "wait 1");
        Assert.Equal(StateController.GameState.Album, State);
        Assert.True(Game.nendAdBanner.IsShown);
        Assert.False(Find("scene/album/picture").activeSelf);
        Do("key Escape", "wait 1.5");
        Assert.Equal(StateController.GameState.Select, State);
    }

    [Fact]
    public void BackKeyClosesEachSelectDialogLeavesSelectAndAsksBeforeQuitting()
    {
        ToSelect();
        // Each tuple is the select button, the dialog it opens and the state it sets; Escape must
        // close every dialog back to plain Select.
        foreach (var (button, dialog, state) in new[] {
            ("charapanel/stage2", "selectDialog", StateController.GameState.SelectDialog),
            ("charapanel/key/key5", "checkOpenDialog", StateController.GameState.CheckOpenCharacter),
            ("album/key", "checkCharacterDialog", StateController.GameState.CheckAlbumDialog),
            ("motokoProfile", "motokoProfileDialog", StateController.GameState.MotokoProfileDialog) }) {
            Do("call game/scene/select/" + button + " SelectButton.Select");
            Assert.Equal(state, State);
            Assert.True(Find("scene/" + dialog).activeSelf);
            Do("key Escape");
            Assert.Equal(StateController.GameState.Select, State);
            Assert.False(Find("scene/" + dialog).activeSelf || Find("scene/select/motoko").activeSelf);
        }
        Do("key Escape", "wait 1.5");
        Assert.Equal(StateController.GameState.Title, State);

        var input = Console.In;
        try {
            // Console input answers the quit prompt: the first answer leaves isQuitting false and
            // the second, "OK", sets it.
            Console.SetIn(new StringReader("キャンセル\nOK\n"));
            Do("key Escape");
            Assert.False(Application.isQuitting);
            Do("key Escape");
            Assert.True(Application.isQuitting);
        } finally {
            Console.SetIn(input);
            // The flag is reset here so a quit does not leak into the next test.
            Application.isQuitting = false;
        }
    }
}
