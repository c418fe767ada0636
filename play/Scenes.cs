/*
 * What Unity's scene and prefab files would hold, built in code: for each scene the camera, the scene
 * script with its public fields set, the canvas with its texts and its buttons (named after their
 * handlers), and the prefabs under an inactive holder. UI positions are screen pixels; the coin icon
 * is in world units. The level files and the dictionary are read from Data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// The files are sorted by path as text, so a category10.txt would come before category2.txt.
    /// TScene and GameScene are handed this same list object, so their indexes into it agree.
    /// </summary>
    static List<TextAsset> levels;
    static TextAsset dictionary;

    /// <summary>
    /// Must run before the first LoadScene. The data is read here once, and the builders are keyed
    /// by the scene names that Host and GameFace pass to LoadScene. A missing Data folder or
    /// dictionary.txt throws from Directory.GetFiles or File.ReadAllText.
    /// </summary>
    public static void Register()
    {
        string dir = Path.Combine(AppContext.BaseDirectory, "Data");
        levels = Directory.GetFiles(dir, "category*.txt").OrderBy(f => f).Select(f => new TextAsset(File.ReadAllText(f))).ToList();
        dictionary = new TextAsset(File.ReadAllText(Path.Combine(dir, "dictionary.txt")));
        SceneManager.builders["StartScene"] = BuildStart;
        SceneManager.builders["TScene"] = BuildCategories;
        SceneManager.builders["LevelScene"] = BuildLevels;
        SceneManager.builders["GameScene"] = BuildGame;
    }

    static void BuildStart()
    {
        Transform canvas = Canvas();
        StartScene scene = new GameObject("StartScene").AddComponent<StartScene>();
        scene.bgTxtPrefab = BgTxt(Prefabs());
        // Host's click command finds the button by this name, as in click BtnPlay.
        MakeButton(canvas, "BtnPlay", 375, 500, "PLAY", scene.BtnPlay);
        // RewardAds is added only in this scene, while GameFace's video button reaches it through
        // RewardAds.instance.
        new GameObject("RewardAds").AddComponent<RewardAds>();
    }

    // One category button a level file, in the order of the files.
    static void BuildCategories()
    {
        Transform canvas = Canvas();
        TScene scene = new GameObject("TScene").AddComponent<TScene>();
        scene.bgTxtPrefab = BgTxt(Prefabs());
        scene.textAssets = levels;
        scene.scrContent = Make(canvas, "scrContent", 375, 1000);
        for (int i = 0; i < levels.Count; i++)
        {
            // Buttons are numbered from 1 and stacked downwards 250 pixels apart under scrContent:
            // BtnCategory3 (i = 2) sits at local y -500, which is 500 on the canvas.
            GameObject btn = Make(scene.scrContent.transform, "BtnCategory" + (i + 1), 0, -250 * i);
            btn.AddComponent<Button>();
            BtnT btnT = btn.AddComponent<BtnT>();
            btnT.txtTitle = MakeText(btn.transform, "txtTitle", 0, 40, "");
            btnT.txtLevelNum = MakeText(btn.transform, "txtLevelNum", -150, -40, "");
            btnT.txtPerNum = MakeText(btn.transform, "txtPerNum", 150, -40, "");
        }
    }

    static void BuildLevels()
    {
        Transform canvas = Canvas();
        Transform prefabs = Prefabs();
        LevelScene scene = new GameObject("LevelScene").AddComponent<LevelScene>();
        scene.bgTxtPrefab = BgTxt(prefabs);
        scene.topTxt = MakeText(canvas, "topTxt", 375, 1250, "");
        MakeButton(canvas, "BtnBack", 70, 1250, "BACK", scene.BtnBack);
        MakeButton(canvas, "BtnGuideOpen", 680, 1250, "?", scene.BtnGuideOpen);
        scene.scrollView = Make(canvas, "scrollView", 375, 700);
        scene.scrollView.AddComponent<ScrollRect>();
        scene.levelContent = Make(scene.scrollView.transform, "levelContent", 0, 0);
        // The level button template lies under the inactive holder, so it is never drawn or
        // clicked itself. It carries a Text child and a child named lock with an Image, both at
        // its centre.
        scene.btnPrefab = Make(prefabs, "btnLevel", 0, 0);
        scene.btnPrefab.AddComponent<Button>();
        MakeText(scene.btnPrefab.transform, "Text", 0, 0, "");
        Make(scene.btnPrefab.transform, "lock", 0, 0).AddComponent<Image>();
        // The guide dialog is built active and switched off only after its children exist. While
        // it is off, ActiveObjects skips it and everything under it, so BtnGuideClose cannot be
        // clicked until the dialog is shown again.
        scene.canvasGuide = Make(canvas, "canvasGuide", 375, 667);
        MakeText(scene.canvasGuide.transform, "txtGuide", 0, 100, "SWIPE OVER THE LETTERS TO SPELL THE HIDDEN WORDS");
        MakeButton(scene.canvasGuide.transform, "BtnGuideClose", 0, -100, "OK", scene.BtnGuideClose);
        scene.canvasGuide.SetActive(false);
    }

    static void BuildGame()
    {
        Transform canvas = Canvas();
        Transform prefabs = Prefabs();
        GameScene scene = new GameObject("GameScene").AddComponent<GameScene>();
        scene.bgTxtPrefab = BgTxt(prefabs);
        // Only letter, slot, alert and praise get a TextMeshPro child, so only they suit the
        // Common.InstGO overload that sets a text; the other prefabs have no TextMeshPro for it to
        // find.
        scene.letterPrefab = Prefab(prefabs, "letter", 100, 100, true);
        scene.fillLetterPrefab = Prefab(prefabs, "slot", 100, 100, true);
        scene.fillLetterPrefab.AddComponent<ScaleUp>();
        scene.bgLetterPressedPrefab = Prefab(prefabs, "letterPressed", 100, 100, false);
        scene.bgLetterWrongPrefab = Prefab(prefabs, "letterWrong", 100, 100, false);
        scene.bgLetterFoundPrefab = Prefab(prefabs, "letterFound", 100, 100, false);
        scene.coinPrefab = Prefab(prefabs, "coin", 100, 100, false);
        scene.bgBigPrefab = Prefab(prefabs, "panel", 750, 400, false);
        scene.bgAlertPrefab = Prefab(prefabs, "alert", 600, 120, true);
        scene.txtShowPrefab = Prefab(prefabs, "praise", 400, 120, true);
        // lineRens is a root outside the inactive holder, so its children line0 to line6 are live
        // from the start.
        scene.lineRens = new GameObject("lineRens");
        for (int i = 0; i < 7; i++)
        {
            Make(scene.lineRens.transform, "line" + i, 0, 0).AddComponent<LineRenderer>();
        }
        scene.bigTexAsset = dictionary;
        scene.textAssets = levels;

        GameFace face = new GameObject("GameFace").AddComponent<GameFace>();
        MakeButton(canvas, "BtnBack", 70, 1290, "BACK", face.BtnBack);
        face.bgCoin = Make(canvas, "bgCoin", 560, 1290);
        face.bgCoin.AddComponent<Image>();
        face.txtCoin = MakeText(face.bgCoin.transform, "txtCoin", 30, 0, "");
        face.coinIcon = Make(canvas, "coinIcon", 1.45f, 6.23f);
        face.coinIcon.AddComponent<Image>();
        // The field holds the button's GameObject, so SetBtnHintVisible hides the button together
        // with its label child.
        face.btnHint = MakeButton(canvas, "BtnHint", 690, 1290, "HINT", face.BtnHint).gameObject;
        face.imgShown = Make(canvas, "imgShown", 375, 1210);
        face.imgShown.AddComponent<Image>();
        face.txtSlide = MakeText(canvas, "txtSlide", 375, 90, "SWIPE THE LETTERS TO MAKE WORDS").gameObject;

        face.canvasResult = Make(canvas, "canvasResult", 375, 667);
        face.txtLevel = MakeText(face.canvasResult.transform, "txtLevel", 0, 150, "");
        // The bonus label is fixed when the scene is built: with COIN_BONUS of 20 it reads +20.
        face.txtCoinBonus = MakeText(face.canvasResult.transform, "txtCoinBonus", 30, 50, "+" + Common.COIN_BONUS);
        face.imgCoinIcon = Make(face.canvasResult.transform, "imgCoinIcon", -40, 50).AddComponent<Image>();
        MakeButton(face.canvasResult.transform, "BtnNext", 0, -100, "NEXT", face.BtnNext);
        face.canvasResult.SetActive(false);

        face.canvasVideo = Make(canvas, "canvasVideo", 375, 667);
        MakeText(face.canvasVideo.transform, "txtVideo", 0, 100, "NOT ENOUGH COINS: WATCH A VIDEO FOR " + 2 * Common.COIN_HINT + " COINS?");
        MakeButton(face.canvasVideo.transform, "BtnWatchVideo", -120, -50, "WATCH", face.BtnWatchVideo);
        MakeButton(face.canvasVideo.transform, "BtnCloseVideo", 120, -50, "CLOSE", face.BtnCloseVideo);
        face.canvasVideo.SetActive(false);
    }

    // The scene's orthographic camera, then the canvas that the UI hangs under.
    static Transform Canvas()
    {
        new GameObject("Main Camera").AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
        // The canvas stays at the origin, so a UI item's local position under it is its screen
        // position.
        return new GameObject("Canvas").transform;
    }

    /// <summary>
    /// Holds the templates. It is inactive, so ActiveObjects and the frame loop skip everything
    /// under it. A copy made by Instantiate keeps the template's own activeSelf, which is true, and
    /// comes up as an active root.
    /// </summary>
    static Transform Prefabs()
    {
        GameObject holder = new GameObject("Prefabs");
        holder.SetActive(false);
        return holder.transform;
    }

    /// <summary>
    /// SetParent with false keeps the local values, and x and y are then relative to the parent.
    /// For example, txtCoin at (30, 0) under bgCoin at (560, 1290) sits at (590, 1290) on the
    /// canvas.
    /// </summary>
    static GameObject Make(Transform parent, string name, float x, float y)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static Text MakeText(Transform parent, string name, float x, float y, string text)
    {
        Text t = Make(parent, name, x, y).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// The label is a child named Text, so Host's show lists it as, for example, BtnPlay/Text. A
    /// click goes through onClick, which runs the given handler.
    /// </summary>
    static Button MakeButton(Transform parent, string name, float x, float y, string label, Action onClick)
    {
        Button button = Make(parent, name, x, y).AddComponent<Button>();
        button.onClick.AddListener(onClick);
        MakeText(button.transform, "Text", 0, 0, label);
        return button;
    }

    // A blank sprite of fixed pixel size; one that shows a text has a TextMeshPro child drawn above it.
    static GameObject Prefab(Transform holder, string name, int width, int height, bool withText)
    {
        GameObject go = Make(holder, name, 0, 0);
        // The sprite's rect carries the pixel size. Common.ShowTxtBg divides the screen width by
        // this width, so copies of bgTxt are scaled by Screen.width / 750.
        go.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name, rect = new Rect(0, 0, width, height) };
        if (withText)
        {
            Make(go.transform, "Text", 0, 0).AddComponent<TextMeshPro>();
            // TxtFloatUp goes on the parent, not on the text child. Under the inactive holder it
            // does not run; each copy's TxtFloatUp gets its Awake when Instantiate makes the copy.
            go.AddComponent<TxtFloatUp>();
        }
        return go;
    }

    static GameObject BgTxt(Transform prefabs)
    {
        return Prefab(prefabs, "bgTxt", 750, 267, false);
    }
}
