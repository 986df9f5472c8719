/*
 * Exercises the game's components on the stub engine. Each test builds objects, drives them with
 * Engine.RunFrame, Engine.KeyDown/KeyUp, SendMessage or Selectable.Press, and then checks text,
 * positions, animator states, audio sources or log output. Tests in ComponentTests start from
 * Engine.Clear and build only the objects under test. ShowFPS also resets Time.time, because
 * RunFrame only adds to it. TimerTests and ReviewModeTests derive from GameTest and use its scene
 * helpers instead: StartRound, Do, Game, Host and Captured.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets._2D;
using Xunit;

/// <summary>The Timer ends a round, so it runs in the real scene.</summary>
public class TimerTests : GameTest
{
    [Fact]
    public void Timer_CountsDownHoldsWhenStoppedAndEndsTheRoundAtZero()
    {
        var go = new GameObject("timer");
        var timer = go.AddComponent<Timer>();
        timer.timeText = go.AddComponent<Text>();
        timer.SetTimer(150);
        timer.StartTimer();
        // The first 1 s frame already counts: 150 - 1 = 149 s, which is shown as 2 : 29.
        Engine.RunFrame(1);
        Assert.Equal("2 : 29", timer.timeText.text);
        // Thirty more seconds: 149 - 30 = 119 s, which is 1 : 59.
        for (int i = 0; i < 30; i++) Engine.RunFrame(1);
        Assert.Equal("1 : 59", timer.timeText.text);
        timer.StopTimer();
        Engine.RunFrame(1);
        Assert.Equal("1 : 59", timer.timeText.text);

        StartRound(0);
        timer.SetTimer(2);
        timer.StartTimer();
        Engine.RunFrame(1);
        Engine.RunFrame(1);
        // The seconds are not zero-padded, so 2 - 2 leaves "0 : 0".
        Assert.Equal("0 : 0", timer.timeText.text);
        // After the end the display stays at zero, and the chat must hold the round-over line.
        Do("wait 3");
        Assert.Equal("0 : 0", timer.timeText.text);
        var chat = Singleton<EventChat>.Instance.chatText;
        // Assert.Contains(item, collection) holds only if the joined chat text equals one of the
        // gameover entries.
        Assert.Contains(string.Concat(chat.Select(t => t.text)), Data.characterData.chatData.gameover.Cast<string>());
    }
}

/// <summary>The review-mode answer arrives after the scene's objects start, so it runs in the whole scene.</summary>
public class ReviewModeTests : GameTest
{
    [Fact]
    public void ReviewMode_KeepsTheAnswerNoAndShowsWallAndNewsOnlyWhenReachable()
    {
        // The -1 default proves that the review-mode answer was really stored, and as 0.
        Assert.Equal(0, PlayerPrefs.GetInt("isShowPendingMode", -1));
        Assert.False(Game.adScreen.transform.Find("wall").gameObject.activeSelf || Game.adScreen.transform.Find("news").gameObject.activeSelf);

        var app = Host.Find("Main Camera").GetComponent<ChkAppListViewScript>();
        Action show = () => { app.ShowWall(); app.ShowNews(); };
        // The (.|\n)* part lets the match span the log lines between showWall and showNews.
        Assert.Matches("showWall(.|\n)*showNews", Captured(show));
        Application.internetReachability = NetworkReachability.NotReachable;
        // With no network, neither call logs anything.
        Assert.Equal("", Captured(show));
    }
}

public class ComponentTests
{
    [Fact]
    public void ShowFPS_ShowsFramesOfEachSecondAndTheScreen()
    {
        Engine.Clear();
        // RunFrame only adds to Time.time, so it is reset here to put the one-second windows at 0.
        Time.time = 0;
        var go = new GameObject("fps");
        var fps = go.AddComponent<ShowFPS>();
        fps.targetText = go.AddComponent<Text>();
        // Four 0.25 s frames reach exactly 1 s, and nothing is shown yet.
        for (int i = 0; i < 4; i++) Engine.RunFrame(0.25f);
        Assert.Equal("", fps.targetText.text);
        for (int i = 0; i < 5; i++) Engine.RunFrame(0.25f);
        // Four frames fell in one second, giving 4FPS, followed by the stub Screen's 640 x 1136 at
        // 326 dpi.
        Assert.Equal("4FPS\nx640\ny1136\ndpi326", fps.targetText.text);
    }

    [Fact]
    public void RandInspect_LogsOneCountPerValueAddingUpToTheDraws()
    {
        Engine.Clear();
        var rand = new GameObject("rand").AddComponent<RandInspect>();
        rand.loopValue = 300;
        rand.randRange = 3;
        // Each non-empty line logged during the frame is parsed as one count.
        var counts = GameTest.Captured(() => Engine.RunFrame(0.1f))
            .Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).Select(int.Parse).ToArray();
        // 300 draws over 3 values give three counts that sum to 300; at about 100 each, none
        // should be 0.
        Assert.Equal((3, 300), (counts.Length, counts.Sum()));
        Assert.DoesNotContain(0, counts);
    }

    [Fact]
    public void AnimationObjectAndComboData_PlayTheirStateAndToggleTheirObject()
    {
        Engine.Clear();
        GameObject a = new GameObject("anim"), c = new GameObject("combo");
        a.AddComponent<Animator>();
        c.AddComponent<Animator>();
        var anim = a.AddComponent<AnimationObject>();
        anim.playAnimationName = "spin";
        var combo = c.AddComponent<ComboData>();
        // This first frame runs Start before the calls below.
        Engine.RunFrame(0.1f);

        anim.Play();
        combo.reflectCombo();
        Engine.RunFrame(0.1f);
        Assert.True(a.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("spin"));
        Assert.True(c.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("combo"));

        anim.hideObject();
        combo.hideCombo();
        Engine.RunFrame(0.1f);
        Assert.False(a.activeSelf || c.activeSelf);
        anim.showObject();
        combo.showCombo();
        Engine.RunFrame(0.1f);
        Assert.True(a.activeSelf && c.activeSelf);
    }

    [Fact]
    public void IgnoreTouch_RefusesThePressAPlainButtonTakes()
    {
        Engine.Clear();
        var ignore = new GameObject("ignore").AddComponent<IgnoreTouch>();
        var button = new GameObject("button").AddComponent<Button>();
        Engine.RunFrame(0.1f);
        // The point 320, 568 is the centre of the stub's 640 x 1136 screen: IgnoreTouch refuses
        // it, while a plain Button takes it.
        Assert.False(Selectable.Press(ignore.gameObject, new Vector2(320, 568)));
        Assert.True(Selectable.Press(button.gameObject, new Vector2(320, 568)));
    }

    [Fact]
    public void Platformer2DUserControl_RunsTurnsCrouchesAndJumpsOncePerPressFromTheGround()
    {
        Engine.Clear();
        var t = new GameObject("player").AddComponent<Platformer2DUserControl>().transform;
        Engine.RunFrame(0.1f);
        Engine.KeyDown(KeyCode.RightArrow);
        Engine.RunFrame(0.1f);
        float run = t.position.x;
        // A positive x scale means the character still faces right and has not flipped.
        Assert.True(run > 0 && t.localScale.x > 0);
        Engine.KeyDown(KeyCode.LeftControl);
        Engine.RunFrame(0.1f);
        // The crouched step must be positive but at most half the first run step, since the stub's
        // crouchSpeed is .36 of maxSpeed.
        Assert.InRange(t.position.x - run, 0.01f, run / 2);
        Engine.KeyUp(KeyCode.LeftControl);
        Engine.KeyUp(KeyCode.RightArrow);
        float x = t.position.x;
        Engine.KeyDown(KeyCode.LeftArrow);
        Engine.RunFrame(0.1f);
        Engine.KeyUp(KeyCode.LeftArrow);
        // One frame of LeftArrow moves the character back and flips the scale negative.
        Assert.True(t.position.x < x && t.localScale.x < 0);

        // The peak of a jump; pressAgain: the frame of a second press, in the air.
        float Jump(int pressAgain)
        {
            // Space counts as pressed on the next frame only; the KeyUp after each frame merely
            // stops holding it.
            Engine.KeyDown(KeyCode.Space);
            float peak = 0;
            // Forty 0.1 s frames make 4 s, longer than a jump at 10 against 9.81 gravity lasts
            // (about 2 s), so it lands.
            for (int i = 0; i < 40; i++) {
                if (i == pressAgain) Engine.KeyDown(KeyCode.Space);
                Engine.RunFrame(0.1f);
                Engine.KeyUp(KeyCode.Space);
                peak = Math.Max(peak, t.position.y);
            }
            return peak;
        }
        float single = Jump(-1);
        Assert.True(single > 1);
        Assert.Equal(0, t.position.y); // landed and stays down: one jump for the press
        // A second press at frame 4, while in the air, must change nothing, so the peak is the
        // same.
        Assert.Equal(single, Jump(4));
    }

    [Fact]
    public void Restarter_ReloadsTheLevelForAPlayerOnly()
    {
        Engine.Clear();
        int built = 0;
        // built counts the builder's runs; the load below brings it to 1.
        Engine.RegisterLevel("restarter", () => { built++; new GameObject("pit").AddComponent<Restarter>(); });
        Application.LoadLevel("restarter");
        void Enter(string tag)
        {
            var body = new GameObject("body") { tag = tag };
            // The Collider2D takes its object's tag, so only the body's tag differs between the
            // two calls.
            GameObject.Find("pit").SendMessage("OnTriggerEnter2D", body.AddComponent<Collider2D>());
            Engine.RunFrame(0.1f);
        }
        Enter("Enemy");
        Assert.Equal(1, built);
        Enter("Player");
        Assert.Equal(2, built);
    }

    [Fact]
    public void SoundPlayer_KeepsTheSameTrackStopsAndPoolsSixteenEffects()
    {
        Engine.Clear();
        var go = new GameObject("SoundPlayer");
        var sound = go.AddComponent<SoundPlayer>();
        sound.BGM = new[] { new AudioClip("bgm0", 1), new AudioClip("bgm1", 1) };
        sound.SE = new[] { new AudioClip("se0", 1), new AudioClip("se1", 1) };
        // The first AudioSource plays the music; the rest form the effect pool.
        var bgm = go.GetComponent<AudioSource>();
        var se = go.GetComponents<AudioSource>().Skip(1).ToArray();
        Engine.RunFrame(0.1f);

        bgm.loop = false; // a restart shows: the 1 s track would still play 0.6 s after it
        sound.PlayBGM(0);
        Engine.RunFrame(0.6f);
        sound.PlayBGM(0);
        Engine.RunFrame(0.6f);
        // Replaying track 0 did not restart it, so the track's 1 s ran out over 0.6 + 0.6 s; a
        // restart would have reset the play time to 0.
        Assert.False(bgm.isPlaying);
        sound.PlayBGM(1);
        sound.StopBGM();
        Assert.False(bgm.isPlaying || bgm.clip != null);
        sound.PlayBGM(1);
        Assert.True(bgm.isPlaying);
        sound.SetVolumeBGM(0.25f);
        Assert.Equal(0.25f, bgm.volume);

        // Sixteen effects fill every pooled source.
        for (int i = 0; i < 16; i++) sound.PlaySE(0);
        Assert.All(se, s => Assert.True(s.isPlaying));
        sound.PlaySE(1);
        // With no source free, the seventeenth effect goes to none of them and displaces nothing.
        Assert.DoesNotContain(se, s => s.clip == sound.SE[1]);
        sound.StopSE();
        // StopSE both stops each source and clears its clip.
        Assert.All(se, s => Assert.False(s.isPlaying || s.clip != null));
    }
}
