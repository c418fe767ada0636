/*
 * One test a job of the game, played through play/'s scene builders and commands on the stand-in's
 * frames, then the rules those jobs rest on. The engine's state is static, so the tests run one at a
 * time.
 */
using System.Linq;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// Runs each command through the host in order and stops at the first one that fails.
    /// </summary>
    static void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            // Host.Do must answer with empty text, so any other answer fails the test and is shown
            // as the actual value.
            Assert.Equal("", Host.Do(command));
        }
    }

    // A new start, the given category's levels reached up to reach, then that level opened.
    static void Open(int category, int level, int reach = 0)
    {
        Host.Start();
        // Categories are counted from 1 but the reach keys from 0, so category 1 stores its reach
        // at index 0.
        Common.SetInt(Common.KEY_MAX_REACH_ARR[category - 1], reach);
        // Level buttons are named from 0, so btnLevel_0 is the level that shows "1".
        Do("click BtnPlay", "click BtnCategory" + category, "click btnLevel_" + level);
    }

    /// <summary>
    /// Only active objects are searched, so an object that is hidden or already destroyed gives
    /// null here.
    /// </summary>
    static GameObject Find(string name) => Player.ActiveObjects().FirstOrDefault(go => go.name == name);
    /// <summary>
    /// The object must exist and hold a Text, or this throws instead of returning.
    /// </summary>
    static string Text(string name) => Find(name).GetComponent<Text>().text;
    static string Scene() => SceneManager.GetActiveScene().name;
    static int Coins() => Common.GetInt(Common.KEY_COIN);
    static int Count(string name) => Player.ActiveObjects().Count(go => go.name == name);
    /// <summary>
    /// Each slot's letter, with "" for a slot whose letter is not shown yet.
    /// </summary>
    static string[] Slots() => Player.ActiveObjects().Where(go => go.name == "slot(Clone)").Select(go => go.GetComponentInChildren<TextMeshPro>().text).ToArray();

    [Fact]
    public void StartScreenDrawsItsBackgroundResetsTheAdCountAndOpensTheCategories()
    {
        Host.Start();
        // The start scene fills its background with five copies of the text prefab.
        Assert.Equal(5, Count("bgTxt(Clone)"));
        Common.SetInt(Common.KEY_ADS_SHOW_COUNT, 4);
        // The load waits for the end of a frame, so Run(1) is needed before the reset count can be
        // read.
        SceneManager.LoadScene("StartScene");
        Player.Run(1);
        Assert.Equal(0, Common.GetInt(Common.KEY_ADS_SHOW_COUNT));
        Do("click BtnPlay");
        Assert.Equal("TScene", Scene());
    }

    [Fact]
    public void CategoriesShowCountTitleAndPercentAndAClickSavesTheCategory()
    {
        Host.Start();
        Do("click BtnPlay");
        Assert.Equal(new[] { "3 - 4 LETTERS", "3", "0%" }, new[] { Text("txtTitle"), Text("txtLevelNum"), Text("txtPerNum") });
        // The three categories appear in this order, and the first one's title, level count and
        // percent are checked above.
        Assert.Equal(new[] { "3 - 4 LETTERS", "5 LETTERS", "6 - 7 LETTERS" }, Player.ActiveObjects().Where(go => go.name == "txtTitle").Select(go => go.GetComponent<Text>().text));
        Do("click BtnCategory3");
        Assert.Equal("LevelScene", Scene());
        Assert.Equal(2, Common.GetInt(Common.KEY_CURR_TYPE));
        Assert.Equal(3, Common.GetInt(Common.KEY_CURR_MAX_LEVEL));
        Assert.Equal("6 - 7 LETTERS", Common.GetStr(Common.KEY_CURR_TITLE));
    }

    [Fact]
    public void CategoryPercentCountsReachingTheLastLevelAsDone()
    {
        Host.Start();
        // A reach of 2 is the third and last level of category 1, which counts as 100%, not 67%; a
        // reach of 1 in category 2 is 1 of 3, shown as 33%.
        Common.SetInt(Common.KEY_MAX_REACH_ARR[0], 2);
        Common.SetInt(Common.KEY_MAX_REACH_ARR[1], 1);
        Do("click BtnPlay");
        Assert.Equal(new[] { "100%", "33%", "0%" }, Player.ActiveObjects().Where(go => go.name == "txtPerNum").Select(go => go.GetComponent<Text>().text));
    }

    [Fact]
    public void LevelGridUnlocksUpToTheReachAndALockedLevelDoesNothing()
    {
        Host.Start();
        Common.SetInt(Common.KEY_MAX_REACH_ARR[0], 1);
        Do("click BtnPlay", "click BtnCategory1");
        Assert.Equal("3 - 4 LETTERS", Text("topTxt"));
        // With reach 1, levels 0 and 1 show their numbers; level 2 shows no number and its second
        // child, the lock, is active.
        Assert.Equal(new[] { "1", "2", "" }, Enumerable.Range(0, 3).Select(i => Find("btnLevel_" + i).GetComponentInChildren<Text>().text));
        Assert.Equal(new[] { false, false, true }, Enumerable.Range(0, 3).Select(i => Find("btnLevel_" + i).transform.GetChild(1).gameObject.activeSelf));
        Assert.Equal(1f, Find("scrollView").GetComponent<ScrollRect>().verticalNormalizedPosition);
        // A locked level leaves the grid open.
        Do("click btnLevel_2");
        Assert.Equal("LevelScene", Scene());
        Do("click BtnBack");
        Assert.Equal("TScene", Scene());
        Do("click BtnCategory1", "click btnLevel_1");
        Assert.Equal("GameScene", Scene());
        Assert.Equal(1, Common.GetInt(Common.KEY_CURR_LEVEL));
    }

    [Fact]
    public void FirstVisitOpensTheGuideAndSetsTheCoinsOnce()
    {
        Host.Start();
        Do("click BtnPlay", "click BtnCategory1");
        Assert.NotNull(Find("canvasGuide"));
        // The first visit to the grid sets the coins to COIN_PRICE, which the later tests take as
        // the 100 they start from.
        Assert.Equal(Common.COIN_PRICE, Coins());
        Do("click BtnGuideClose");
        Assert.Null(Find("canvasGuide"));
        Do("click BtnGuideOpen");
        Assert.NotNull(Find("canvasGuide"));
        // Because the coins are changed before the second visit, the unchanged 7 shows that the
        // coins are set only on the first visit.
        Common.SetInt(Common.KEY_COIN, 7);
        Do("click BtnBack", "click BtnCategory1");
        Assert.Null(Find("canvasGuide"));
        Assert.Equal(7, Coins());
    }

    [Fact]
    public void GameBoardLaysTheLevelLineOutWithItsWheelPanelAndBanner()
    {
        Open(1, 0);
        // TEA-100,EAT-020,MAT-002,TEAM-1002
        Assert.Equal(13, Slots().Length);
        Assert.Equal(new[] { "T", "T" }, Slots().Where(s => s != ""));
        Assert.Equal(3, Count("coin(Clone)"));
        // The wheel's four tiles are sorted before they are joined, so the order in which they are
        // laid out does not matter.
        Assert.Equal("AEMT", string.Concat(Enumerable.Range(0, 4).Select(i => Find("t_" + i).GetComponentInChildren<TextMeshPro>().text).OrderBy(s => s)));
        Assert.Equal(1, Count("panel(Clone)"));
        Assert.True(Advertisement.Banner.isShown);
        Assert.Equal("100", Text("txtCoin"));
    }

    [Fact]
    public void SwipeFillsAWordPaysItsCoinsAndRejectsRepeatsAndWrongWords()
    {
        Open(1, 0);
        // Press leaves the word's effects pending, so the praise can be read now, while the slots
        // are checked only after Run(3).
        Assert.Equal("", Host.Press("EAT"));
        Assert.Contains(Find("praise(Clone)").GetComponentInChildren<TextMeshPro>().text, Common.strs);
        Player.Run(3);
        Assert.Equal(new[] { "T", "E", "A", "T", "T" }, Slots().Where(s => s != ""));
        // EAT pays one coin, 100 to 101, and the shown count follows it.
        Assert.Equal(101, Coins());
        Assert.Equal("101", Text("txtCoin"));

        Host.Press("EAT");
        Assert.Equal("This word was found already !", Find("alert(Clone)").GetComponentInChildren<TextMeshPro>().text);
        Player.Run(3);
        Host.Press("ATM");
        // ATM is not a word of the level, so the tile marks itself wrong with no alert, and it
        // turns back to the plain letter after three seconds.
        SpriteRenderer tileA = Player.ActiveObjects().First(go => go.name.StartsWith("t_") && go.GetComponentInChildren<TextMeshPro>().text == "A").GetComponent<SpriteRenderer>();
        Assert.Equal("letterWrong", tileA.sprite.name);
        Assert.Null(Find("alert(Clone)"));
        Player.Run(3);
        Assert.Equal("letter", tileA.sprite.name);
        Assert.Equal(5, Slots().Count(s => s != ""));
        Assert.Equal(101, Coins());
    }

    [Fact]
    public void ExtraDictionaryWordPaysOnceThenAlerts()
    {
        Open(1, 0);
        // MEAT is not on the board, so it pays COIN_EXTRA_BONUS and fills no slot, leaving the two
        // shown T's.
        Do("swipe MEAT");
        Assert.Equal(100 + Common.COIN_EXTRA_BONUS, Coins());
        Host.Press("MEAT");
        Assert.Equal("This extra word: MEAT was found already !", Find("alert(Clone)").GetComponentInChildren<TextMeshPro>().text);
        Player.Run(3);
        Assert.Equal(100 + Common.COIN_EXTRA_BONUS, Coins());
        Assert.Equal(2, Slots().Count(s => s != ""));
    }

    [Fact]
    public void FinishingTheReachedLevelRaisesTheReachPaysTheBonusAndShowsTheThirdInterstitial()
    {
        Open(1, 0);
        // A count of 2 becomes 3 when the level is won, and that third win is the one that shows
        // the video interstitial.
        Common.SetInt(Common.KEY_ADS_SHOW_COUNT, 2);
        Do("swipe TEA", "swipe EAT", "swipe MAT");
        // A swipe in the second before the result board starts no second GameSuccess.
        Host.Press("TEAM");
        // Half a second lets TEAM finish the level without starting the result board, so the
        // repeated TEA lands in between and must not pay or count a second time.
        Player.Run(0.5f);
        Do("swipe TEA");
        Assert.Equal("3 - 4 LETTERS : LEVEL 1", Text("txtLevel"));
        Assert.NotNull(Find("txtCoinBonus"));
        Assert.Null(Find("BtnHint"));
        Assert.False(Advertisement.Banner.isShown);
        Assert.Equal(1, Common.GetInt(Common.KEY_MAX_REACH_ARR[0]));
        // 100 plus the 3 coins on the board plus one COIN_BONUS, and an ad count of 3 rather than
        // 4, show that only one win was counted.
        Assert.Equal(100 + 3 + Common.COIN_BONUS, Coins());
        Assert.Equal(3, Common.GetInt(Common.KEY_ADS_SHOW_COUNT));
        Assert.Equal("video", Advertisement.lastShown);

        Do("click BtnNext");
        Assert.Equal("GameScene", Scene());
        Assert.Equal(1, Common.GetInt(Common.KEY_CURR_LEVEL));
        Assert.Null(Find("canvasResult"));
        Do("click BtnBack");
        // The raised reach unlocks level index 1, whose button now shows "2".
        Assert.Equal("2", Find("btnLevel_1").GetComponentInChildren<Text>().text);
        Do("click BtnBack");
        // Reach 1 of 3 levels in category 1 gives 33%.
        Assert.Equal("33%", Text("txtPerNum"));
    }

    [Fact]
    public void ReplayedLevelHidesTheBonusAndShowsNoInterstitialYet()
    {
        // The reach is already 1, so playing level 0 again is a replay.
        Open(1, 0, reach: 1);
        Do("swipe TEA", "swipe EAT", "swipe MAT", "swipe TEAM");
        Assert.NotNull(Find("canvasResult"));
        Assert.Null(Find("txtCoinBonus"));
        Assert.Null(Find("imgCoinIcon"));
        Assert.Equal(1, Common.GetInt(Common.KEY_MAX_REACH_ARR[0]));
        // Only the 3 board coins are paid, with no COIN_BONUS, and no interstitial has been shown
        // yet.
        Assert.Equal(100 + 3, Coins());
        Assert.Null(Advertisement.lastShown);
    }

    [Fact]
    public void TheCategorysLastLevelKeepsItsReachAndNextGoesBackToTheGrid()
    {
        // Level index 2 is the last of category 1's three levels, so the reach cannot rise past 2.
        Open(1, 2, reach: 2);
        Do("swipe EAR", "swipe ERA", "swipe ARE");
        Assert.Equal("3 - 4 LETTERS : LEVEL 3", Text("txtLevel"));
        Assert.Equal(2, Common.GetInt(Common.KEY_MAX_REACH_ARR[0]));
        // Here the board pays 2 coins, and the bonus is still given because this level is the
        // reached one.
        Assert.Equal(100 + 2 + Common.COIN_BONUS, Coins());
        Do("click BtnNext");
        Assert.Equal("LevelScene", Scene());
    }

    [Fact]
    public void LevelOfSixWordsLaysThemTwoARowAndPlaysToItsEnd()
    {
        Open(2, 0);
        // HAT-100,HEAT-1002,EAT-020,RATE-1020,ART-002,HEART-10020: rows HAT HEAT, EAT RATE, ART HEART.
        var rows = Player.ActiveObjects().Where(go => go.name == "slot(Clone)").GroupBy(go => System.Math.Round(Camera.main.WorldToScreenPoint(go.transform.position).y));
        // Two words share each row: HAT and HEAT give 3 + 4, EAT and RATE give 3 + 4, and ART and
        // HEART give 3 + 5.
        Assert.Equal(new[] { 7, 7, 8 }, rows.Select(r => r.Count()));
        Do("swipe HAT", "swipe HEAT", "swipe EAT", "swipe RATE", "swipe ART", "swipe HEART");
        Assert.Equal("5 LETTERS : LEVEL 1", Text("txtLevel"));
        Assert.All(Slots(), s => Assert.NotEqual("", s));
    }

    [Fact]
    public void HintShowsOneMoreLetterForItsPrice()
    {
        Open(1, 0);
        // A hint may uncover a slot that holds a coin and pay it, so the expected coins add back
        // every coin that left the board.
        int coinsOnBoard = Count("coin(Clone)");
        Do("click BtnHint");
        // The 2 letters shown at the start plus the one the hint gave.
        Assert.Equal(3, Slots().Count(s => s != ""));
        Assert.Equal(100 - Common.COIN_HINT + coinsOnBoard - Count("coin(Clone)"), Coins());
    }

    [Fact]
    public void TooFewCoinsOfferAVideoThatPaysOnlyWhenFinished()
    {
        Open(1, 0);
        Common.SetInt(Common.KEY_COIN, 0);
        // A skipped video must pay nothing, but it must still give touch back to the board.
        Advertisement.nextResult = ShowResult.Skipped;
        Do("click BtnHint");
        Assert.NotNull(Find("canvasVideo"));
        Assert.False(GameScene.Inst.TouchState());
        Do("click BtnWatchVideo");
        Assert.Equal(0, Coins());
        Assert.True(GameScene.Inst.TouchState());
        Do("click BtnCloseVideo");
        Assert.Null(Find("canvasVideo"));

        Advertisement.nextResult = ShowResult.Finished;
        Do("click BtnHint", "click BtnWatchVideo");
        // A finished video pays 2 × COIN_HINT and spends none of it on the hint, since the slots
        // still show only 2 letters.
        Assert.Equal(2 * Common.COIN_HINT, Coins());
        Assert.Null(Find("canvasVideo"));
        Assert.True(GameScene.Inst.TouchState());
        Assert.Equal(2, Slots().Count(s => s != ""));
    }

    [Fact]
    public void SmallPartsWorkWhenCalled()
    {
        Open(1, 0);
        GameObject tile = Find("t_0");
        // The letter's text sorts one step above LETTER_ZORDER.
        Assert.Equal(Common.LETTER_ZORDER + 1, tile.GetComponentInChildren<TextMeshPro>().sortingOrder);
        Assert.True(GameFace.Inst.IsSameOrSubclassOf<MonoBehaviour>());
        Assert.False(GameFace.Inst.IsSameOrSubclassOf<Text>());

        Transform slot = Find("slot(Clone)").transform;
        float size = slot.localScale.x;
        // After 0.1 s the slot reaches twice its size, and after another 0.1 s it is back, within
        // two decimal places.
        slot.GetComponent<ScaleUp>().SU(2f, 0.1f);
        Player.Run(0.1f);
        Assert.Equal(2f, slot.localScale.x, 2);
        Player.Run(0.1f);
        Assert.Equal(size, slot.localScale.x, 2);

        Do("click BtnBack");
        // The grid is redrawn straight from KEY_MAX_REACH_LEVEL, and a reach of 1 unlocks level
        // index 1.
        Common.SetInt(Common.KEY_MAX_REACH_LEVEL, 1);
        LevelScene.Inst.ShowLevel();
        Assert.Equal("2", Find("btnLevel_1").GetComponentInChildren<Text>().text);
        Do("click btnLevel_1");
        Assert.Equal("GameScene", Scene());
    }

    [Fact]
    public void GetNumLinesCountsLevelLinesAndWidensTheWheelRange()
    {
        int min = 7, max = 3;
        // Of the three lines, the blank one is not counted; each word line widens the range, the
        // first to 3 and the second to 8, and the 2 of AB never becomes the minimum.
        Assert.Equal(2, Common.GetNumLines(new TextAsset("AB-10,TAB-100\r\n\nAB-01,ABCDEFGH-00000000"), ref min, ref max));
        Assert.Equal((3, 8), (min, max));
    }
}
