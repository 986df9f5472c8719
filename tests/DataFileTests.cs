/*
 * Checks that the game's data files load into values a round can use. It covers the nine character
 * chat files, the three endings, the sprite paths the scripts build, and the parser of a character
 * file. LoadFrom writes a single x.txt under a new temp root and swaps Resources.Root to it just
 * for one load. A test can then set a file-name entry to "x" and feed its own text to a loader.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Every file the game names loads and holds what a round needs.</summary>
public class DataFileTests : GameTest
{
    /// <summary>Runs the load with Resources reading FOLDER/x.txt, holding the text, from a new folder.</summary>
    private static void LoadFrom(string folder, string text, System.Action load)
    {
        // CreateTempSubdirectory returns a new folder on each call, so a file left by an earlier
        // test is never read.
        var root = Directory.CreateTempSubdirectory().FullName;
        Directory.CreateDirectory(Path.Combine(root, folder));
        File.WriteAllText(Path.Combine(root, folder, "x.txt"), text);
        // The old root is restored in finally, even if the load throws, so later tests read the
        // shipped data again.
        var old = Resources.Root;
        Resources.Root = root;
        try { load(); } finally { Resources.Root = old; }
    }

    [Fact]
    public void EveryChatFileOfTheSceneGivesAPlayableCharacter()
    {
        var chat = Singleton<EventChat>.Instance;
        Assert.Equal(9, chat.textFileName.Length);
        for (int n = 0; n < 9; n++) {
            // Each file gets a fresh CharacterData, so values left from the previous file can't
            // make a missing field pass.
            Data.characterData = new Data.CharacterData();
            chat.LoadCharacterData(n);
            var c = Data.characterData;
            var lists = new[] { c.chatData.success, c.chatData.failed, c.chatData.gameover };
            string file = chat.textFileName[n];
            Assert.True(lists.All(l => l.Count > 0), file);
            // clear is an array, not an ArrayList, so it is concatenated separately. Each line
            // must be non-null and must not be the placeholder a missing clear rank gets. It must
            // also be 1 to 15 characters once the shake tag is stripped, so "<揺らす>abc" counts as
            // 3.
            foreach (var line in lists.SelectMany(l => l.Cast<string>()).Concat(c.chatData.clear)) {
                Assert.True(line != null && !line.Contains("データなし") && line.Replace("<揺らす>", "").Length is > 0 and <= 15, file + ": " + line);
            }
            Assert.True(c.maxHeart > c.firstHeart && c.firstHeart > 0, file);
            Assert.True(c.headUpMin > 0 && c.headUpMin <= c.headUpMax, file);
            // Rank thresholds must rise strictly from S to D, which matches fewer touches earning
            // a better rank in RankComesFromTheTouchCount.
            Assert.True(c.sRankCount < c.aRankCount && c.aRankCount < c.bRankCount && c.bRankCount < c.cRankCount && c.cRankCount < c.dRankCount, file);
        }
    }

    [Fact]
    public void EveryEndingLoadsPagesAndItsPicture()
    {
        ToSelect();
        var ending = Game.endingText;
        for (int e = 0; e < 3; e++) {
            // The picture is cleared first, so the NotNull below proves showEnding set it for this
            // ending.
            ending.backImage.sprite = null;
            Game.SetGameType((Data.GameType)e);
            Game.showEnding();
            Assert.True(ending.text.Count >= 2, "ending " + e);
            Assert.NotNull(ending.backImage.sprite);
        }

        Data.endingTextFileName[0] = "x";
        // Pages split on blank lines and CRLF becomes \n inside a page, so
        // "p1\r\nl2\r\n\r\np2\r\n" gives "p1\nl2" and "p2".
        LoadFrom("Ending", "p1\r\nl2\r\n\r\np2\r\n", () => ending.LoadEndingData(0));
        Assert.Equal(new[] { "p1\nl2", "p2" }, ending.text.Cast<string>());
    }

    [Fact]
    public void EveryResourcePathTheScriptsNameLoads()
    {
        var ranks = new[] { "S", "A", "B", "C", "D" };
        var paths = new[] { "a_tittle/tat_01_tit00" }
            .Concat(new[] { "a", "b", "c" }.Select(s => "d_stage/st_00_bg_" + s))
            .Concat(Enumerable.Range(0, 3).Select(i => "f_character/cha_pla_hand_00" + i))
            .Concat(ranks.SelectMany((r, i) => new[] { "ma", "re" }.Select(p => "e_result/" + p + "_02_ran0" + i + "_" + r)));
        Assert.All(paths, p => Assert.NotNull(Data.LoadSprite("GraphicData/" + p)));
        for (int type = 0; type < 9; type++) {
            Data.LoadCharacterSprite(type);
            var sprites = new[] { Data.normalCharacter, Data.odorokiCharacter, Data.sekimenCharacter, Data.failedOdorokiCharacter, Data.failedSekimenCharacter };
            // s?.name passes null for a missing sprite, so StartsWith fails rather than the lambda
            // throwing.
            Assert.All(sprites, s => Assert.StartsWith("cha_" + type + "_", s?.name));
        }
    }

    [Fact]
    public void LoadCharacterData_SortsSectionsSkipsCommentsAndReadsTuning()
    {
        var chat = Singleton<EventChat>.Instance;
        chat.textFileName = new[] { "x" };
        // Lines starting "//" and lines outside a section ("stray") are ignored. "$_key=value"
        // tuning tolerates a space after "=". The in-section line "s// skipped" is dropped. Clear
        // lines carry rank tags, and ranks without one get the placeholder.
        LoadFrom("CharacterData", string.Join("\r\n",
            "// a comment", "$_初期ハート=7", "$_最大ハート= 70", "$_Sランク=3", "$_Aランク=5", "$_B親密度=11", "",
            "[@成功テキスト]", "s1", "s// skipped", "s2", "[END]", "stray",
            "[@失敗テキスト]", "f1", "[END]",
            "[@クリアテキスト]", "[S]cS", "[D]cD", "[END]",
            "[@ゲームオーバーテキスト]", "g1", "[END]"), () => chat.LoadCharacterData(0));

        var c = Data.characterData;
        Assert.Equal(new[] { "s1", "s2" }, c.chatData.success.Cast<string>());
        Assert.Equal(new[] { "f1" }, c.chatData.failed.Cast<string>());
        Assert.Equal(new[] { "cS", "データなし", "データなし", "データなし", "cD" }, c.chatData.clear);
        Assert.Equal(new[] { "g1" }, c.chatData.gameover.Cast<string>());
        Assert.Equal((7, 70, 3, 11), (c.firstHeart, c.maxHeart, c.sRankCount, Data.friendlyPoint[2]));
        // Shows the clear line for the rank that 4 touches earn under these tuned thresholds; the
        // test only needs this to run without throwing.
        Game.touchCount = 4;
        Game.SetRank();
        chat.setText(Data.EventType.clear);
    }
}
