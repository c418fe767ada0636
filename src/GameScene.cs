/*
 * Runs one level of a letter-wheel word puzzle. GameBegin reads the level's "word-format" entries
 * and lays out a slot for each letter of each word. It shuffles the last word's letters onto a
 * circle of touchable letters. Update polls the pointer: a press or a hover adds letters to the
 * current selection and draws line segments, and a release calls CheckResult. CheckResult matches
 * the selection against the level words, then the extra-word list, and reveals letters with coin
 * flights. It then resets the shared selection state (iLst, currStr, bTouchArr, letterShowInsts)
 * and briefly blocks touch. When the last word is found, GameSuccess opens the result board and
 * updates the stored progress and coins.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using DG.Tweening;
using System;
using TMPro;

/// <summary>
/// All board state lives in instance fields. Input, layout and scoring all run on Unity's main
/// thread through Update, coroutines and DOTween completion callbacks, so no locking is involved.
/// </summary>
public class GameScene : MonoBehaviour {
    public GameObject bgTxtPrefab;
    public GameObject letterPrefab;
    public GameObject fillLetterPrefab;
    public GameObject bgLetterPressedPrefab;
    public GameObject bgLetterWrongPrefab;
    public GameObject bgLetterFoundPrefab;
    public GameObject coinPrefab;
    public GameObject bgBigPrefab;
    public GameObject bgAlertPrefab;
    public GameObject lineRens;
    public GameObject txtShowPrefab;

    /// <summary>
    /// Dictionary for extra words. Only lines of 3 to 7 characters are kept from it, in bigLst.
    /// </summary>
    public TextAsset bigTexAsset;

    /// <summary>
    /// Source read only by RecreateFile when it regenerates level lines with random formats.
    /// </summary>
    public TextAsset textAsset;
    /// <summary>
    /// One level file per puzzle type, picked by the stored KEY_CURR_TYPE index in GetCurrLevel.
    /// </summary>
    public List<TextAsset> textAssets;

    /// <summary>
    /// Row and column counts for the grid helpers InitLetters and GetLetterPos.
    /// </summary>
    int letterRow = 4;
    int letterCol = 4;
    Vector2[,] gLetterPos;
    float gLetterSc = 1;
    float gFillLetterSc = 1;
    Vector2[] fillLetterPos;

    string resultStr = string.Empty;
    string keyStr;
    /// <summary>
    /// keyStr is the word whose letters ShowResult and ShowHint reveal one per step into
    /// gFillLetterInst.
    /// </summary>
    string modelStr;

    /// <summary>
    /// Grid cells touched in order, read by the parameterless DrawLR to connect the last two cells.
    /// </summary>
    List<INDEX> touchIndexLst = new List<INDEX>();

    /// <summary>
    /// Singleton handle set in Awake; a second GameScene destroys its own GameObject.
    /// </summary>
    public static GameScene Inst;
    /// <summary>
    /// Grid-layout counterparts: gLetterInst holds letter objects by [row, col], and touchArr flags
    /// touched cells for ResetTouchArr.
    /// </summary>
    GameObject[,] gLetterInst;
    GameObject[] gFillLetterInst;
    bool[,] touchArr;
    GameObject[] gFoundLetterInst;

    //---Drawing lines
    LineRenderer[] lines;
    /// <summary>
    /// Frame counter while the pointer is held: hover checks and the rubber-band line run only when
    /// it reaches 2, i.e. every second frame.
    /// </summary>
    int countMove;
    bool isMouseMoving;

    /// <summary>
    /// Input gate for Update. CheckResult clears it, ResetSpriteToNormal restores it 0.1 s later,
    /// GameSuccess clears it for good, and SetTouchToggle sets it from outside.
    /// </summary>
    bool touchAllowed = true;
    Vector2[] circlePosArr;
    /// <summary>
    /// Letters of the level's last word after shuffling. Index i here matches circlePosArr[i],
    /// gTouchLetterInsts[i] and bTouchArr[i].
    /// </summary>
    List<string> myLetters;

    GameObject[] gTouchLetterInsts;
    /// <summary>
    /// bTouchArr marks wheel letters already in the current selection, so each letter is used at
    /// most once per word. bFoundArr marks solved level words by index.
    /// </summary>
    bool[] bTouchArr;
    bool[] bFoundArr;
    /// <summary>
    /// Wheel indices in the order they were touched. Segment k of lines joins iLst[k] and
    /// iLst[k+1], and the last slot carries the rubber band to the pointer.
    /// </summary>
    List<int> iLst = new List<int>();
    /// <summary>
    /// Letters selected so far, in touch order; compared case-insensitively on release.
    /// </summary>
    string currStr = string.Empty;
    /// <summary>
    /// Enlarged preview copies of the selected letters, destroyed on each release.
    /// </summary>
    List<GameObject> letterShowInsts = new List<GameObject>();
    /// <summary>
    /// Cell size in screen pixels for the answer slots, as computed by GetLetterFilledPos.
    /// </summary>
    float gFillLetterWidth = 1f;
    /// <summary>
    /// Side of a wheel letter in screen pixels; also the size of its square hit box in
    /// CheckMouseOver.
    /// </summary>
    float gLetterWidth = 1f;

    /// <summary>
    /// fillInstLst[i][j] is the slot for letter j of word i. coinInstLst has the same shape, with
    /// null where the format has no coin.
    /// </summary>
    List<List<GameObject>> fillInstLst;
    List<List<GameObject>> coinInstLst;

    /// <summary>
    /// Copies of the level words and their formats. Hint rewrites entries of gFormatLst as it
    /// reveals letters.
    /// </summary>
    List<string> gStrLst;
    List<string> gFormatLst;

    Vector2 centerPos;
    /// <summary>
    /// Wheel diameter as a fraction of screen height. With 1920 px height, the radius in GetPos is
    /// 0.15 × 1920 = 288 px.
    /// </summary>
    float D = 0.3F;

    /// <summary>
    /// Extra words already rewarded during this scene, so a repeat only shows an alert.
    /// </summary>
    List<string> extraLst = new List<string>();
    List<string> bigLst;

    /// <summary>
    /// Start and end points of the ShowUpTxt caption, set in Start once the camera size is fixed.
    /// </summary>
    Vector2 middlePos;
    Vector2 nextPos;

    void Awake() {
        // Half the screen height in world units at 100 px per unit: 1920 px gives size 9.6, so one
        // world unit spans 100 screen pixels.
        Camera.main.orthographicSize = Screen.height / 100f / 2f;
        Application.targetFrameRate = 60;
        if (Inst == null) {
            Inst = this;
        } else if (Inst != this) {
            Destroy(gameObject);
        }
    }

    void Start() {
        // Computed here rather than in Awake so the orthographic size set there is already in
        // effect.
        middlePos = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width/2f,Screen.height/2f));
        nextPos = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width/2f,Screen.height*0.6F));
        //----Show TxT background
        Common.ShowTxtBg(5, bgTxtPrefab);

        //----Initialize lines drawing
        lines = new LineRenderer[lineRens.transform.childCount];
        // Each child LineRenderer is one segment. CheckMouseOver and DrawLR(Vector2) index it by
        // selection length, so there must be at least as many children as wheel letters.
        for (int i = 0; i < lineRens.transform.childCount; i++) {
            lines[i] = lineRens.transform.GetChild(i).gameObject.GetComponent<LineRenderer>();
            lines[i].sortingOrder = Common.LETTER_ZORDER - 1;
            // Width scales with screen width: a 1500 px wide screen gives 0.2 × 2 = 0.4 world
            // units.
            lines[i].startWidth = 0.2f * (Screen.width / 750f);
            lines[i].endWidth = 0.2f * (Screen.width / 750f);
        }

        GameBegin();

        Common.ShowBanner();
        Common.CreateAds();

        GameFace.Inst.SetTxtCoin(Common.GetInt(Common.KEY_COIN).ToString());
    }

    /// <summary>
    /// Swaps the slot to the found sprite and sets its text label.
    /// </summary>
    void SetFoundLetter(GameObject _go, string letter) {
        ReplaceSprite(_go, bgLetterFoundPrefab.GetComponent<SpriteRenderer>().sprite);
        _go.GetComponentInChildren<TextMeshPro>().text = letter;
    }

    /// <summary>
    /// Returns the entries of Common.alphaStrs that do not occur as a character of s. The
    /// comparison is exact string equality, so case matters.
    /// </summary>
    List<string> GetRemainLetters(string s) {
        List<string> res = new List<string>();
        List<string> sLst = new List<string>();
        for (int i = 0; i < s.Length; i++) {
            sLst.Add(s[i].ToString());
        }
        for (int i = 0; i < Common.alphaStrs.Length; i++) {
            if (!IsInLst(Common.alphaStrs[i], sLst)) {
                res.Add(Common.alphaStrs[i]);
            }
        }
        return res;
    }

    /// <summary>
    /// Linear search with ordinal equality. The overload below takes the same arguments in the
    /// opposite order.
    /// </summary>
    bool IsInLst(string s, List<string> lst) {
        bool state = false;
        for (int i = 0; i < lst.Count; i++) {
            if (s == lst[i]) {
                state = true;
                break;
            }
        }
        return state;
    }

    List<string> BreakStrToLetters(string s) {
        List<string> letterLst = new List<string>();
        for (int i = 0; i < s.Length; i++) {
            letterLst.Add(s[i].ToString());
        }
        return letterLst;
    }

    /// <summary>
    /// Performs ceil(f × Count) random swaps, each between two independently drawn indices that may
    /// coincide. For 7 letters and f = 0.9 the loop runs while i &lt; 6.3, so 7 swaps. The result
    /// is not a uniform shuffle and can equal the input order.
    /// </summary>
    void MessALst(List<string> lst, float f) {
        for (int i = 0; i < f * lst.Count; i++) {
            int ind0 = UnityEngine.Random.Range(0, lst.Count);
            int ind1 = UnityEngine.Random.Range(0, lst.Count);
            string tmp = lst[ind0];
            lst[ind0] = lst[ind1];
            lst[ind1] = tmp;
        }
    }

    void GameBegin() {
        // The stored level number is used directly as the line index into the current type's level
        // file.
        int currLevel = Common.GetInt(Common.KEY_CURR_LEVEL);

        List<string> lst = new List<string>();
        List<string> formatLst = new List<string>();
        GetCurrLevel(currLevel, lst, formatLst);
        bFoundArr = new bool[lst.Count];
        for (int i = 0; i < lst.Count; i++) {
            bFoundArr[i] = false;
        }

        // The wheel is built only from the last entry of the level, so every word is typed with
        // that entry's letters.
        myLetters = BreakStrToLetters(lst[lst.Count-1]);
        MessALst(myLetters, 0.9f);
        circlePosArr = GetPos(myLetters.Count);

        fillInstLst = new List<List<GameObject>>();
        coinInstLst = new List<List<GameObject>>();
        float _dw = 1f;
        // _dw comes back as the cell size in screen pixels; lSc turns it into a sprite scale by
        // dividing by the sprite's pixel width.
        List<List<Vector2>> lPosLst = GetLetterFilledPos(lst, ref _dw);
        gFillLetterWidth = _dw;
        float lSc = Common.FILL_L_SC * _dw / fillLetterPrefab.GetComponent<SpriteRenderer>().sprite.rect.width;
        for (int i = 0; i < lPosLst.Count; i++) {
            List<Vector2> posLst = lPosLst[i];
            List<GameObject> instLst = new List<GameObject>();
            List<GameObject> coinLst = new List<GameObject>();
            string s = lst[i];
            string f = formatLst[i];
            for (int j = 0; j < posLst.Count; j++) {
                GameObject _inst = Common.InstGO(fillLetterPrefab, posLst[j], 0, "", lSc, Common.LETTER_ZORDER);
                // Each format digit belongs to the letter at the same index. 1 shows the letter in
                // advance at 0.7 alpha on the found sprite, 2 puts a coin on the slot, and 0
                // leaves it blank. A format shorter than its word or holding a non-digit throws
                // here.
                int _k = int.Parse(f[j].ToString());
                if (_k == 1) {
                    SetTxt(_inst, s[j].ToString(), Common.whiteColor, 0.7f);
                    ReplaceSprite(_inst, bgLetterFoundPrefab.GetComponent<SpriteRenderer>().sprite);
                }
                if (_k == 2) {
                    GameObject _inst1 = Common.InstGO(coinPrefab, posLst[j], 0, Common.LETTER_ZORDER + 2);
                    coinLst.Add(_inst1);
                    // The coin grows to 0.8 × the slot scale over 0.3 s after a 0.05 s wait.
                    StartCoroutine(ScaleUp(0.05f, _inst1, 0.3f, lSc * 0.8f));
                } else {
                    // A null placeholder keeps coinLst index-aligned with the word's letters.
                    coinLst.Add(null);
                }
                instLst.Add(_inst);
            }
            fillInstLst.Add(instLst);
            coinInstLst.Add(coinLst);
        }

        //----initialize touch letters---------------
        int num = myLetters.Count;
        gTouchLetterInsts = new GameObject[num];

        // Fewer letters get bigger tiles: 6–7 letters use 8, 4–5 use 7, and any other count uses
        // 6.
        int deno1 = 8;
        if (num == 7 || num == 6) {
            deno1 = 8;
        } else if (num == 5 || num == 4) {
            deno1 = 7;
        } else {
            deno1 = 6;
        }

        // Tile width in pixels. For 1080 px width and 6 letters: 1080 / (8 + 5 × 1080 / 7500) =
        // 1080 / 8.72 ≈ 124 px.
        float dw1 = Screen.width / (deno1 + 5 * (Screen.width / 7500f));
        gLetterWidth = dw1;
        float ll = dw1 / letterPrefab.GetComponent<SpriteRenderer>().sprite.rect.width;//---letter's scale---
        for (int i = 0; i < num; i++) {
            GameObject _inst = Common.InstGO(letterPrefab, circlePosArr[i], 0, myLetters[i], ll, Common.LETTER_ZORDER);
            _inst.name = "t_" + i.ToString();
            gTouchLetterInsts[i] = _inst;
        }

        bTouchArr = new bool[num];
        for (int i = 0; i < num; i++) {
            bTouchArr[i] = false;
        }
        gStrLst = new List<string>();
        gFormatLst = new List<string>();

        for (int i = 0; i < lst.Count; i++) {
            gStrLst.Add(lst[i]);
            gFormatLst.Add(formatLst[i]);
        }

        // Screen positions of the first slot in the top row and the bottom row. The board
        // background is centred between them and is 1.75 cells taller than the distance between
        // those row centres.
        Vector2 v0 = Camera.main.WorldToScreenPoint(lPosLst[0][0]);
        Vector2 v1 = Camera.main.WorldToScreenPoint(lPosLst[lPosLst.Count-1][0]);
        float csY = v1.y + (v0.y - v1.y) / 2f;
        float delHeight = v0.y-v1.y+1.75f*gFillLetterWidth;
        Vector2 posCenter = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width/2f, csY));

        InstBigBG(posCenter, delHeight);

        // Only words of 3 to 7 characters can count as extra words.
        bigLst = ReadAllLines(bigTexAsset, 3, 7);
    }

    void InstBigBG(Vector2 posCenter, float h) {
        // The x scale stretches the sprite to the full screen width measured in sprite pixels, and
        // the y scale gives height h.
        float w = Screen.width / bgBigPrefab.GetComponent<SpriteRenderer>().sprite.rect.width;
        float sc = h/bgBigPrefab.GetComponent<SpriteRenderer>().sprite.rect.height;
        GameObject _go = Instantiate(bgBigPrefab,posCenter,Quaternion.identity);
        _go.transform.localScale = new Vector2(w, sc);

        // Integer half of the letter sorting order, so the board is drawn below the slots.
        _go.GetComponent<SpriteRenderer>().sortingOrder = Common.LETTER_ZORDER/2;
    }

    /// <summary>
    /// Waits, then tweens the object's uniform scale to sUp over time seconds.
    /// </summary>
    IEnumerator ScaleUp(float waitTime, GameObject _go, float time, float sUp) {
        yield return new WaitForSeconds(waitTime);
        _go.transform.DOScale(sUp, time);
    }

    /// <summary>
    /// Grid-style slot row at positions from GetFillLetterPos, scaled by gFillLetterSc.
    /// </summary>
    GameObject[] InitFillLetters(Vector2[] posArr) {
        GameObject[] gs = new GameObject[posArr.Length];
        for (int i = 0; i < posArr.Length; i++) {
            gs[i] = Common.InstGO(fillLetterPrefab, posArr[i], 0, "", 0.9f * gFillLetterSc, Common.LETTER_ZORDER);
        }
        return gs;
    }

    /// <summary>
    /// Builds a row × col grid of letter objects at gLetterPos, so GetLetterPos must have filled
    /// that array first.
    /// </summary>
    GameObject[,] InitLetters(int row, int col) {
        GameObject[,] gs = new GameObject[row, col];
        for (int i = 0; i < row; i++) {
            for (int j = 0; j < col; j++) {
                gs[i, j] = Common.InstGO(letterPrefab, gLetterPos[i, j], 0, "X", gLetterSc, Common.LETTER_ZORDER);
            }
        }
        return gs;
    }

    void Update() {
        if (touchAllowed) {
            // A press starts a selection and tests the pointer at once. A release evaluates it.
            // While held, the test and the rubber band run every second frame.
            if (Input.GetMouseButtonDown(0)) {
                isMouseMoving = true;
                CheckMouseOver(Input.mousePosition);
                countMove = 0;
            } else if (Input.GetMouseButtonUp(0)) {
                isMouseMoving = false;
                countMove = 0;
                CheckResult();
            }

            if (isMouseMoving) {
                countMove++;
                if (countMove == 2) {
                    CheckMouseOver(Input.mousePosition);
                    countMove = 0;
                    DrawLR(Camera.main.ScreenToWorldPoint(Input.mousePosition));
                }
            }
        }
    }

    /// <summary>
    /// Length of the longest string. The list must be non-empty, because element 0 is read first.
    /// </summary>
    int GetMaxStrLength(List<string> lst) {
        int maxL = lst[0].Length;
        for (int i = 1; i < lst.Count; i++) {
            if (maxL < lst[i].Length) {
                maxL = lst[i].Length;
            }
        }
        return maxL;
    }

    /// <summary>
    /// Selection sort into ascending length. Equal lengths may change their relative order.
    /// </summary>
    void ArrangeLst(List<string> lst) {
        for (int i = 0; i < lst.Count-1; i++) {
            int minPos = i;
            for (int j = i; j < lst.Count; j++) {
                if (lst[j].Length < lst[minPos].Length) {
                    minPos = j;
                }
            }
            if (minPos != i) {
                string tmp = lst[i];
                lst[i] = lst[minPos];
                lst[minPos] = tmp;
            }
        }
    }

    /// <summary>
    /// Largest combined length of consecutive pairs (0,1), (2,3) and so on, with a floor of 1. An
    /// odd last item is not counted. ["cat","dog","bird","at"] gives 6.
    /// </summary>
    void GetMaxLength(List<string> lst, ref int _maxL) {
        int numItems = lst.Count / 2;
        int _maxLength = 1;
        for (int i = 0; i < numItems; i++) {
            int pos = 2 * i;
            int wordLength = lst[pos].Length + lst[pos + 1].Length;
            if (wordLength > _maxLength) {
                _maxLength = wordLength;
            }
        }
        _maxL = _maxLength;
    }

    /// <summary>
    /// Interleaves the first half with the second half: [a,b,c,d,e,f] becomes [a,d,b,e,c,f], so
    /// each row pair joins a word from each half. With an odd count the last item is not copied
    /// back. _maxL receives the longest pair sum.
    /// </summary>
    void ReorderLstLengthPair(List<string> lst, ref int _maxL) {
        List<string> lstNew = new List<string>();
        int numItems = lst.Count;
        int _maxLength = 1;
        int n = numItems / 2;
        for (int i = 0; i < numItems / 2; i++) {
            lstNew.Add(lst[i]);
            lstNew.Add(lst[n + i]);
            int wordLength = lst[i].Length + lst[n + i].Length;
            if (wordLength > _maxLength) {
                _maxLength = wordLength;
            }
        }
        lst.Clear();
        for (int i = 0; i < lstNew.Count; i++) {
            lst.Add(lstNew[i]);
        }
        _maxL = _maxLength;
    }

    /// <summary>
    /// Same interleaving as above, without reporting a length.
    /// </summary>
    void ReorderLstLengthPair(List<string> lst) {
        List<string> lstNew = new List<string>();
        int numItems = lst.Count;
        int n = numItems / 2;
        for (int i = 0; i < numItems / 2; i++) {
            lstNew.Add(lst[i]);
            lstNew.Add(lst[n + i]);
        }
        lst.Clear();
        for (int i = 0; i < lstNew.Count; i++) {
            lst.Add(lstNew[i]);
        }
    }

    /// <summary>
    /// Removes and returns the first element; throws on an empty list.
    /// </summary>
    string GetStr(List<string> lst) {
        string s = lst[0];
        lst.RemoveAt(0);
        return s;
    }

    List<List<Vector2>> GetLetterFilledPos(List<string> lst, ref float _dw) {
        List<List<Vector2>> mainList = new List<List<Vector2>>();

        int maxStrLeng = GetMaxStrLength(lst);
        // Up to 4 words use 5 rows of cell height, and 5 words use 6. For 6 to 10 words, words
        // share rows in pairs: rows = (int)(count / 2 + 0.5), so 6→3, 7→4, 8→4, 9→5, 10→5. The row
        // width becomes the longest pair plus one gap column.
        int numRow = 5;
        int num = lst.Count;
        if (num <= 4) {
            numRow = 5;
        } else if (num == 5) {
            numRow = 6;
        } else if (num <= 10) {
            numRow = (int)(num / 2f + 0.5f);
            GetMaxLength(lst, ref maxStrLeng);
            maxStrLeng += 1;
            num = numRow;
        }
        // Cell size comes from height first, then shrinks to fit the width. With maxH = 1000 px
        // and 5 rows, dw = 200, but a 7-letter row needs 1400 > 0.96 × 1080 ≈ 1037, so dw becomes
        // about 148.
        float maxW = 0.96f * Screen.width;
        float maxH = (Common.TOP_Y - Common.BOT_Y) * Screen.height;
        float dw = maxH / numRow;
        if ((dw * maxStrLeng) > maxW) {//ajust dw if width > max width
            dw = maxW / maxStrLeng;
        }
        _dw = dw;
        // delW centres the rows horizontally. delH spreads the unused height evenly over num + 1
        // gaps.
        float delW = (Screen.width - maxStrLeng * dw) / 2f;
        float delH = (maxH - dw * num) / (num + 1);
        float firstH = Screen.height * Common.TOP_Y -dw/2f;
        for (int i = 0; i < num; i++) {
            List<Vector2> posLst = new List<Vector2>();
            float posW = delW-dw/2f;
            // Steps down before placing, so the first row centre sits dw + delH below TOP_Y ×
            // height − dw / 2.
            firstH -= (dw + delH);
            for (int j = 0; j < maxStrLeng; j++) {
                posW += dw;
                Vector2 pos = Camera.main.ScreenToWorldPoint(new Vector2(posW, firstH));
                posLst.Add(pos);
            }
            mainList.Add(posLst);
        }
        List<List<Vector2>> resLst = PosFilter(mainList, lst, maxStrLeng);
        return resLst;
    }

    /// <summary>
    /// Trims each full-width row to the slots a word needs. Up to 5 words, row i gives word i its
    /// leftmost positions. Beyond that, each row carries a pair: the even-index word starts at the
    /// left, and the odd-index word starts at column length of lst[Count − 2] + 1.
    /// </summary>
    List<List<Vector2>> PosFilter(List<List<Vector2>> posLst, List<string> lst, int maxLength) {
        List<List<Vector2>> resLst = new List<List<Vector2>>();
        if (lst.Count <= 5) {
            for (int i = 0; i < lst.Count; i++) {
                List<Vector2> _lst = new List<Vector2>();
                List<Vector2> vLst = posLst[i];
                for (int j = 0; j < lst[i].Length; j++) {
                    _lst.Add(vLst[j]);
                }
                resLst.Add(_lst);
            }
        } else {
            int pos = 0;
            int delLength = lst[lst.Count - 2].Length+1;
            for (int i = 0; i < lst.Count/2; i++) {
                List<Vector2> _lst = new List<Vector2>();
                List<Vector2> vLst = posLst[i];
                for (int j = 0; j < lst[pos].Length; j++) {
                    _lst.Add(vLst[j]);
                }
                pos++;
                resLst.Add(_lst);
                List<Vector2> _lst1 = new List<Vector2>();
                for (int j = 0; j < lst[pos].Length; j++) {
                    _lst1.Add(vLst[delLength + j]);
                }
                resLst.Add(_lst1);
                pos++;
            }
        }
        return resLst;
    }

    /// <summary>
    /// Spreads col slots across the screen at a pitch of width / max(max, col + 1), centred. For
    /// 1080 px width, 5 slots and max 9: pitch 120 and centres at 300, 420 … 780. sc receives the
    /// matching sprite scale.
    /// </summary>
    Vector2[] GetFillLetterPos(int col, float y, ref float sc, int max=9) {
        Vector2[] posArr = new Vector2[col];
        int mm = max;
        if (col >= max) {
            mm = col + 1;
        }
        float dw = Screen.width / mm;
        float excW = (Screen.width - col * dw) / 2f;
        float fstX = excW - dw / 2f;
        for (int i = 0; i < col; i++) {
            fstX += dw;
            posArr[i] = Camera.main.ScreenToWorldPoint(new Vector2(fstX, y));
        }
        sc = dw / fillLetterPrefab.GetComponent<SpriteRenderer>().sprite.rect.width;
        return posArr;
    }
    
    Vector2[,] GetLetterPos(int row, int col) {
        Vector2[,] posArr = new Vector2[row, col];
        // Square area of side min(0.92 W, 0.54 H). With col cells of dw and col − 1 gaps of _h,
        // the row fills it exactly. For 1080×1920 and 4 columns: side 993.6, dw = 216, _h = 43.2.
        float maxH = 0.54f * Screen.height;
        float maxW = Screen.width * 0.92f;
        if (maxW > maxH) {
            maxW = maxH;
        }
        float deno = 0.6f;
        float dw = maxW / (col + deno);
        gLetterSc = dw / letterPrefab.GetComponent<SpriteRenderer>().sprite.rect.width;
        float _h = deno * dw / (col-1);// space between two letters
        // Rows are placed upward from 14 % of screen height.
        float firstY = 0.14f * Screen.height + dw / 2f;
        float excW = (Screen.width - maxW)/2f;
        for (int j = 0; j < row; j++) {
            float posX = excW + dw / 2f;
            for (int i = 0; i < col; i++) {
                posArr[j, i] = Camera.main.ScreenToWorldPoint(new Vector2(posX, firstY));
                posX = posX + dw + _h;
            }
            firstY = firstY + _h + dw;
        }
        return posArr;
    }

    void ReplaceSprite(GameObject _go, Sprite spr) {
        _go.GetComponent<SpriteRenderer>().sprite = spr;
    }

    /// <summary>
    /// Takes line currLevel of the current type's file. Each comma-separated entry must be
    /// "word-format", because a missing '-' throws when index 1 is read.
    /// </summary>
    void GetCurrLevel(int currLevel, List<string> _lst, List<string> _formatLst) {
        List<string> allLst = ReadAllLines(textAssets[Common.GetInt(Common.KEY_CURR_TYPE)]);
        string[] entryStrArr = allLst[currLevel].Split(','); 
        for (int i = 0; i < entryStrArr.Length; i++) {
            string[] wordFormat = entryStrArr[i].Split('-');
            _lst.Add(wordFormat[0]);
            _formatLst.Add(wordFormat[1]);//"1" = lighten letter, "0" = dark letter, "2" = coin
        }
    }

    /// <summary>
    /// Splits on '\n' and strips '\r', so files with CRLF line endings give clean lines. Empty
    /// lines, including a trailing one, are kept.
    /// </summary>
    List<string> ReadAllLines(TextAsset textFile) {
        List<string> res = new List<string>();
        string[] stringList = textFile.text.Split('\n');
        for (int i = 0; i < stringList.Length; i++) {
            stringList[i] = stringList[i].Replace("\n", string.Empty).Replace("\r", string.Empty);
            res.Add(stringList[i]);
        }
        return res;
    }

    /// <summary>
    /// Same as above, but keeps only lines whose length is within [minL, maxL] inclusive.
    /// </summary>
    List<string> ReadAllLines(TextAsset textFile, int minL, int maxL) {
        List<string> res = new List<string>();
        string[] stringList = textFile.text.Split('\n');
        for (int i = 0; i < stringList.Length; i++) {
            stringList[i] = stringList[i].Replace("\n", string.Empty).Replace("\r", string.Empty);
            if (stringList[i].Length <= maxL && stringList[i].Length >= minL) {
                res.Add(stringList[i]);
            }
        }
        return res;
    }

    /// <summary>
    /// Position of cell (i, j) in lst, or −1 if absent.
    /// </summary>
    int PosInLst(int i, int j, List<INDEX> lst) {
        int state = -1;
        for (int n = 0; n < lst.Count; n++) {
            if (i == lst[n].i && j == lst[n].j) {
                state = n;
                break;
            }
        }
        return state;
    }

    /// <summary>
    /// Random self-avoiding walk over 8-connected grid cells. Once the last cell has no unvisited
    /// neighbour, every later step finds none either, so the result can be shorter than length.
    /// </summary>
    List<INDEX> DFS(int length, int maxRow, int maxCol) {
        List<INDEX> resLst = new List<INDEX>();
        int i0 = Common.RndInt(0, maxRow);
        int j0 = Common.RndInt(0, maxCol);
        resLst.Add(new INDEX(i0, j0));
        for (int i = 1; i < length; i++) {
            INDEX _index = resLst[resLst.Count - 1];
            int _i = _index.i;
            int _j = _index.j;
            List<INDEX> indexLst = GetNeighbors(_i, _j, maxRow, maxCol);
            RemoveSameIndexFromNeighborLst(resLst, indexLst);
            if (indexLst.Count > 0) {
                int n = Common.RndInt(0, indexLst.Count);
                resLst.Add(indexLst[n]);
            }
        }
        return resLst;
    }

    /// <summary>
    /// Removes visited cells from the neighbour list in place. pos advances only when an element is
    /// kept, so a removal does not skip the element that slides into its place.
    /// </summary>
    void RemoveSameIndexFromNeighborLst(List<INDEX> _searchingLst, List<INDEX> _neighborLst) {
        int total = _neighborLst.Count;
        int pos = 0;
        for (int i = 0; i < total; i++) {
            bool state = false;
            for (int j = 0; j < _searchingLst.Count; j++) {
                if (IsSameIndex(_searchingLst[j], _neighborLst[pos])) {
                    state = true;
                    _neighborLst.RemoveAt(pos);
                    break;
                }
            }
            if (!state) {
                pos++;
            }
        }
    }

    bool IsSameIndex(INDEX index0, INDEX index1) {
        if (index0.i == index1.i && index0.j == index1.j) {
            return true;
        } else {
            return false;
        }
    }

    /// <summary>
    /// Up to eight surrounding cells, diagonals included, clipped to the grid. A corner cell yields
    /// 3.
    /// </summary>
    List<INDEX> GetNeighbors(int i, int j, int maxRow, int maxCol) {
        List<INDEX> indexLst = new List<INDEX>();
        for (int a = i - 1; a <= i + 1; a++) {
            for (int b = j - 1; b <= j + 1; b++) {
                bool inRow = a >= 0 && a < maxRow;
                bool inCol = b >= 0 && b < maxCol;
                bool isCenter = a == i && b == j;
                if (inRow && inCol && !isCenter) {
                    indexLst.Add(new INDEX(a, b));
                }
            }
        }
        return indexLst;
    }

    /// <summary>
    /// Tests every untouched wheel letter against a square of side gLetterWidth centred on its
    /// screen position. A hit marks the letter, appends it to iLst and currStr, and presses the
    /// sprite.
    /// </summary>
    void CheckMouseOver(Vector2 pos) {
        for (int i = 0; i < bTouchArr.Length; i++) {
            if (!bTouchArr[i]) {
                Vector2 v = Camera.main.WorldToScreenPoint(gTouchLetterInsts[i].transform.position);
                Rect _rect = new Rect(v.x - gLetterWidth / 2f, v.y - gLetterWidth / 2f, gLetterWidth, gLetterWidth);
                if (_rect.Contains(pos)) {
                    Common.TouchSound();
                    bTouchArr[i] = true;
                    iLst.Add(i);
                    currStr += myLetters[i];
                    ReplaceSprite(gTouchLetterInsts[i], bgLetterPressedPrefab.GetComponent<SpriteRenderer>().sprite);
                    // The fixed segment goes into slot Count − 2, the same slot DrawLR(Vector2)
                    // was using for the rubber band, so the rubber band becomes this segment.
                    if (iLst.Count >= 2) {
                        DrawLR(iLst.Count - 2, iLst[iLst.Count - 2], iLst[iLst.Count - 1]);
                    }
                    //---Large text showning...
                    float delX = 0f;
                    Vector2 nextV = new Vector2();
                    float size = Common.SHOW_L_SC * gLetterWidth;
                        // The first preview goes to screen centre at MIDDLE_Y. For each later one,
                        // every preview shifts left by half a size and the new one lands one size
                        // right of the last. With size 100, the second letter moves the first to
                        // centre − 50 and appears at centre + 50, so the row stays centred.
                        if (letterShowInsts.Count == 0) {
                            delX = 0f;
                            nextV = new Vector2(Screen.width/2f,Screen.height*Common.MIDDLE_Y);
                        }else {
                            delX = size/2f;
                        }
                        for (int k = 0; k < letterShowInsts.Count; k++) {
                        Vector2 v1 = Camera.main.WorldToScreenPoint(letterShowInsts[k].transform.position);
                        v1.x -= delX;
                        nextV.x = v1.x + size;
                        nextV.y = v1.y;
                        v1 = Camera.main.ScreenToWorldPoint(v1);
                        // A 0.001 s tween is effectively an immediate move.
                        letterShowInsts[k].transform.DOMove(v1, 0.001f);
                        }
                    nextV = Camera.main.ScreenToWorldPoint(nextV);
                    float sc = 0.88f * size/letterPrefab.GetComponent<SpriteRenderer>().sprite.rect.width;
                    GameObject go = Common.InstGO(letterPrefab, nextV, 0, myLetters[i].ToUpper(), sc, Common.LETTER_ZORDER + 10);
                    letterShowInsts.Add(go);
                }
            }
        }
    }

    void DrawLR(int lI, int i0, int i1) {
        lines[lI].positionCount = 2;
        lines[lI].SetPosition(0, gTouchLetterInsts[i0].transform.position);
        lines[lI].SetPosition(1, gTouchLetterInsts[i1].transform.position);
    }

    /// <summary>
    /// Rubber band from the most recently touched letter to the pointer, drawn in slot Count − 1,
    /// the next free segment.
    /// </summary>
    void DrawLR(Vector2 currPos) {
        int numTouch = iLst.Count;
        if (numTouch > 0) {
            lines[numTouch - 1].positionCount = 2;
            lines[numTouch - 1].SetPosition(0, gTouchLetterInsts[iLst[numTouch - 1]].transform.position);
            lines[numTouch - 1].SetPosition(1, currPos);
        }
    }

    /// <summary>
    /// Grid version: connects the last two cells in touchIndexLst.
    /// </summary>
    void DrawLR() {
        if (touchIndexLst.Count >= 2) {
            int n = touchIndexLst.Count-1;
            int n1 = n - 1;
            lines[n1].positionCount = 2;
            lines[n1].SetPosition(0, gLetterInst[touchIndexLst[n1].i, touchIndexLst[n1].j].transform.position);
            lines[n1].SetPosition(1, gLetterInst[touchIndexLst[n].i, touchIndexLst[n].j].transform.position);
        }
    }

    /// <summary>
    /// Zero points hide every segment.
    /// </summary>
    void ResetLR() {
        for (int i = 0; i < lines.Length; i++) {
            lines[i].positionCount = 0;
        }
    }

    Sprite GetSprite(GameObject _go) {
        return _go.GetComponent<SpriteRenderer>().sprite;
    }

    /// <summary>
    /// Every touched grid cell flashes the wrong sprite, clears its flag, and goes back to normal
    /// 0.1 s later.
    /// </summary>
    void ResetTouchArr(int numRow, int numCol) {
        for (int i = 0; i < numRow; i++) {
            for (int j = 0; j < numCol; j++) {
                if (touchArr[i, j]) {
                    touchArr[i, j] = false;
                    ReplaceSprite(gLetterInst[i, j], bgLetterWrongPrefab.GetComponent<SpriteRenderer>().sprite);
                    StartCoroutine(ResetToNormal(0.1f, gLetterInst[i, j]));
                }
            }
        }
    }

    IEnumerator ResetToNormal(float waitTime, GameObject _go) {
        yield return new WaitForSeconds(waitTime);
        _go.GetComponentInChildren<TextMeshPro>().color = Common.normalColor;
        ReplaceSprite(_go, letterPrefab.GetComponent<SpriteRenderer>().sprite);
    }

    /// <summary>
    /// The text alpha is a byte: 0.7 gives 178. The SpriteRenderer alpha is set to the same
    /// fraction.
    /// </summary>
    void SetTxt(GameObject _go, string _txt, Color32 _color, float alphaVal) {
        _color.a = (byte)(alphaVal * 255f);
        _go.GetComponentInChildren<TextMeshPro>().text = _txt;
        _go.GetComponentInChildren<TextMeshPro>().color = _color;
        Color _c = _go.GetComponent<SpriteRenderer>().color;
        _c.a = alphaVal;
        _go.GetComponent<SpriteRenderer>().color = _c;
    }

    /// <summary>
    /// Reveals letter i after waitTime, then starts itself for i + 1, so letters light up one per
    /// waitTime. str is a separate string reference, so clearing currStr right after the start does
    /// not change it. Each slot pulses to 1.1 × the cell scale and back over 4 × waitTime.
    /// </summary>
    IEnumerator SetMatchStr(float waitTime, int i, List<GameObject> lst, List<GameObject> myCoins,  string str) {
        if (i < lst.Count) {
            yield return new WaitForSeconds(waitTime);
            ReplaceSprite(lst[i], bgLetterFoundPrefab.GetComponent<SpriteRenderer>().sprite);
            SetTxt(lst[i], str[i].ToString().ToUpper(), Common.whiteColor, 1f);

            float fUp = 1.1F* gFillLetterWidth / fillLetterPrefab.GetComponent<SpriteRenderer>().sprite.rect.width;
            Tweener _tween = lst[i].transform.DOScale(fUp, 2f * waitTime);
            _tween.SetLoops(2, LoopType.Yoyo);

            if (myCoins[i] != null) {//---Coin Flying--
                CoinFly(myCoins[i]);
            }
            StartCoroutine(SetMatchStr(waitTime, i + 1, lst, myCoins, str));
        }
    }

    /// <summary>
    /// Flight time is 0.0004 s per pixel of distance to the coin icon, e.g. 1000 px → 0.4 s. The
    /// coin is destroyed and one coin is saved only when the move completes. Meanwhile the scale
    /// goes to the slot scale and back within the same total time.
    /// </summary>
    void CoinFly(GameObject _myCoin) {
        float _dis = Vector2.Distance(Camera.main.WorldToScreenPoint(_myCoin.transform.position), GameFace.Inst.coinIcon.GetComponent<RectTransform>().position);
        float _t = _dis * 0.0004f;
        Vector2 v = GameFace.Inst.coinIcon.transform.position;
        _myCoin.transform.DOMove(v, _t).OnComplete(()=> {
            Destroy(_myCoin);
            int num = Common.GetInt(Common.KEY_COIN) + 1;
            Common.SetInt(Common.KEY_COIN, num);
            GameFace.Inst.SetTxtCoin(num.ToString());
            Common.ScoreSound();
            });
        float sc = Common.FILL_L_SC * gFillLetterWidth / fillLetterPrefab.GetComponent<SpriteRenderer>().sprite.rect.width;
        Tweener t = _myCoin.transform.DOScale(sc, _t / 2f);
        t.SetLoops(2, LoopType.Yoyo);
    }

    /// <summary>
    /// Compares case-insensitively against each dictionary word of equal length. The already-found
    /// check on extraLst uses the selection exactly as typed. A new word adds COIN_EXTRA_BONUS.
    /// </summary>
    void CheckExtraWords(string _str) {
        for (int i = 0; i < bigLst.Count; i++) {
            if (bigLst[i].Length == _str.Length) {
                if (bigLst[i].ToLower() == _str.ToLower()) {
                    if (!IsInLst(extraLst, _str)) {
                        extraLst.Add(_str);
                        Alert("You found this: " + _str + " as an extra word !",0.5f,2f);
                        int num = Common.GetInt(Common.KEY_COIN) + Common.COIN_EXTRA_BONUS;
                        Common.SetInt(Common.KEY_COIN, num);
                        GameFace.Inst.SetTxtCoin(num.ToString());
                    } else {
                        Alert("This extra word: " + _str + " was found already !", 0.5f, 2f);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same linear search as the overload above, with the arguments in the opposite order.
    /// </summary>
    bool IsInLst(List<string> lst, string str) {
        bool state = false;
        for (int i = 0; i < lst.Count; i++) {
            if (lst[i] == str) {
                state = true;
                break;
            }
        }
        return state;
    }

    //---Showing up a word from middle and move to left-top
    void ShowUpTxt() {
        // Picks a random caption, shows it at screen centre and moves it over 1 s straight up to
        // 60 % of screen height (nextPos), then destroys it.
        int n = Common.RndInt(0, Common.strs.Length);
        string str = Common.strs[n];
        float sc = 0.75f*Screen.width/txtShowPrefab.GetComponent<SpriteRenderer>().sprite.rect.width;
        GameObject inst = Common.InstGO(txtShowPrefab, middlePos, 0, str, sc, Common.LETTER_ZORDER * 10);
        inst.transform.DOMove(nextPos, 1f).OnComplete(()=> {
            Destroy(inst);
        });
    }

    void CheckResult() {
        bool _state = false;
        // Snapshot before this release, so success starts only on the transition to all-found.
        bool _wasDone = IsDone();

        for (int i = 0; i < gStrLst.Count; i++) {
            // Only the first word equal to the selection is considered, because of the break. A
            // repeat still sets _state, so it skips the extra-word check and the wrong-letter
            // flash.
            if (gStrLst[i].ToLower() == currStr.ToLower()) {
                if (!bFoundArr[i]) {
                    _state = true;
                    bFoundArr[i] = true;
                    List<GameObject> lst = fillInstLst[i];
                    List<GameObject> coinLst = coinInstLst[i];
                    ShowUpTxt();
                    StartCoroutine(SetMatchStr(0.1f,0, lst, coinLst, currStr));
                } else {
                    Alert("This word was found already !",0.5f,1f);
                    _state = true;
                }
                break;
            }
        }
        if (!_state) {
            CheckExtraWords(currStr);
        }
        // The selection is cleared here, but iLst is kept until ResetSpriteToNormal, which needs
        // it to restore the pressed sprites. Touch stays off in between so a new selection cannot
        // mix with the old indices.
        ResetLR();
        for (int i = 0; i < bTouchArr.Length; i++) {
            bTouchArr[i] = false;
        }
        currStr = string.Empty;
        touchAllowed = false;
        if (!_state) {
            for (int i = 0; i < iLst.Count; i++) {
                ReplaceSprite(gTouchLetterInsts[iLst[i]], bgLetterWrongPrefab.GetComponent<SpriteRenderer>().sprite);
            }
        }
        for (int i = 0; i < letterShowInsts.Count; i++) {
            Destroy(letterShowInsts[i]);
        }
        letterShowInsts.Clear();
        StartCoroutine(ResetSpriteToNormal(0.1f));

        // Only the release that finds the last word starts GameSuccess, one second later while its
        // letters are still showing.
        if (!_wasDone && IsDone()) {
            Debug.Log("Done.");
            StartCoroutine(GameSuccess(1f));
        }
    }

    /// <summary>
    /// True when every word is found; an empty array also counts as done.
    /// </summary>
    bool IsDone() {
        bool _state = true;
        for (int i = 0; i < bFoundArr.Length; i++) {
            if (!bFoundArr[i]) {
                _state = false;
                break;
            }
        }
        return _state;
    }

    /// <summary>
    /// Restores the touched letters, empties iLst and reopens input; it is the only place touch
    /// comes back after a release.
    /// </summary>
    IEnumerator ResetSpriteToNormal(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        for (int i = 0; i < iLst.Count; i++) {
            ReplaceSprite(gTouchLetterInsts[iLst[i]], letterPrefab.GetComponent<SpriteRenderer>().sprite);
        }
        iLst.Clear();
        touchAllowed = true;
    }

    /// <summary>
    /// Writes keyStr into the slots one per waitTime with a scale pop from the ScaleUp component.
    /// After the last letter it starts GameSuccess 1.5 s later.
    /// </summary>
    IEnumerator ShowResult(float waitTime, int n) {
        yield return new WaitForSeconds(waitTime);
        if (n < keyStr.Length) {
            ReplaceSprite(gFillLetterInst[n], bgLetterFoundPrefab.GetComponent<SpriteRenderer>().sprite);
            gFillLetterInst[n].GetComponentInChildren<TextMeshPro>().text = keyStr[n].ToString();
            ScaleUp _su = gFillLetterInst[n].GetComponent<ScaleUp>();
            float _sU = Common.FILL_SCALE * gFillLetterSc * 1.15f;
            _su.SU(_sU, 0.1f);
            StartCoroutine(ShowResult(waitTime, n + 1));
        } else {
            StartCoroutine(GameSuccess(1.5f));
        }
    }

    /// <summary>
    /// Hides the in-game UI and banner and locks input. The result board opens 0.15 s later and the
    /// ad 0.2 s later.
    /// </summary>
    IEnumerator GameSuccess(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        GameFace.Inst.SetShownImgVisible(false);
        GameFace.Inst.SetTxtSlideVisible(false);
        GameFace.Inst.SetBgCoinVisible(false);
        GameFace.Inst.SetBtnHintVisible(false);
        touchAllowed = false;
        Common.HideBanner();
        StartCoroutine(ResultBoard(0.15f));
        StartCoroutine(ShowAds(0.2f));
    }

    IEnumerator ShowAds(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        Common.ShowAds();
    }

    /// <summary>
    /// Shrinks the object to zero, then destroys it.
    /// </summary>
    void Disappear(GameObject _go, float time) {
        _go.transform.DOScale(0, time).OnComplete(() => {
            Destroy(_go);
        });
    }

    IEnumerator ResultBoard(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        GameFace.Inst.SetCanvasResultVisible(true);
        int currLevel = Common.GetInt(Common.KEY_CURR_LEVEL);
        int maxReachLevel = Common.GetInt(Common.KEY_MAX_REACH_ARR[Common.GetInt(Common.KEY_CURR_TYPE)]);
        // Progress and coin bonus apply only when the finished level is the highest reached for
        // this type. Replays hide the bonus UI instead. The stored maximum stops at
        // KEY_CURR_MAX_LEVEL − 1, so with 100 levels it never passes index 99.
        if (currLevel == maxReachLevel) {//---Done a new Max Level----"for reward and for increasing currLevel"--
            if (maxReachLevel < Common.GetInt(Common.KEY_CURR_MAX_LEVEL) - 1) {
                Common.SetInt(Common.KEY_MAX_REACH_ARR[Common.GetInt(Common.KEY_CURR_TYPE)], maxReachLevel + 1);
            }
            Common.SetInt(Common.KEY_COIN, Common.GetInt(Common.KEY_COIN) + Common.COIN_BONUS);
        } else {
            GameFace.Inst.txtCoinBonus.gameObject.SetActive(false);
            GameFace.Inst.imgCoinIcon.gameObject.SetActive(false);
        }
        // The title shows the level one-based: index 4 displays "LEVEL 5".
        GameFace.Inst.SetTxtLevel(Common.GetStr(Common.KEY_CURR_TITLE)+" : LEVEL "+(currLevel+1).ToString());
    }

    /// <summary>
    /// Reopens input and grants twice the hint price in coins.
    /// </summary>
    public void RewardSuccess() {
        touchAllowed = true;
        //--Reward--
        int num = Common.GetInt(Common.KEY_COIN) + 2 * Common.COIN_HINT;
        Common.SetInt(Common.KEY_COIN, num);
        GameFace.Inst.SetTxtCoin(num.ToString());

        GameFace.Inst.WatchVidDone();
    }

    public void SetTouchToggle(bool b) {
        touchAllowed = b;
    }

    /// <summary>
    /// Starts at index 1, so the first letter of keyStr is left as is.
    /// </summary>
    public void ShowHint() {
        StartCoroutine(ShowHint(0.1f, 1));
    }

    public IEnumerator ShowHint(float waitTime, int n) {
        yield return new WaitForSeconds(waitTime);
        if (n < keyStr.Length) {
            gFillLetterInst[n].GetComponentInChildren<TextMeshPro>().text = keyStr[n].ToString();
            ScaleUp _su = gFillLetterInst[n].GetComponent<ScaleUp>();
            float _sU = Common.FILL_SCALE * gFillLetterSc * 1.15f;
            _su.SU(_sU, 0.1f);
            StartCoroutine(ShowHint(waitTime, n + 1));
        }
    }

    /// <summary>
    /// Spaces letters evenly on a circle centred at (0.5 W, 0.31 H), with the angle step 2 × 3.14 /
    /// n. Sine drives x and cosine drives y, so index 0 sits on top and the others go clockwise.
    /// For 6 letters on a 1920 px tall screen, letter 1 sits about 249 px right and 144 px above
    /// the centre.
    /// </summary>
    Vector2[] GetPos(int numLetters) {
        Vector2[] posArr = new Vector2[numLetters];
        float _rad = 2f / numLetters * 3.14f;
        float delW = 0.5f * Screen.width;
        float delH = 0.31f * Screen.height;
        centerPos = Camera.main.ScreenToWorldPoint(new Vector2(delW, delH));
        float R = D/2f * Screen.height;
        for (int i = 0; i < numLetters; i++) {
            float _w = Mathf.Sin(i * _rad) * R + delW;
            float _h = Mathf.Cos(i * _rad) * R + delH;
            posArr[i] = Camera.main.ScreenToWorldPoint(new Vector2(_w, _h));
        }
        return posArr;
    }

    /// <summary>
    /// Regenerates a level file. Each line of textAsset is split on commas, lines with more than 5
    /// words are interleaved into row pairs, and each word gets a random format. Lines are written
    /// as "word-format,word-format".
    /// </summary>
    void RecreateFile(string fileName) {
        List<string> resLst = new List<string>();
        List<string> data = ReadAllLines(textAsset);
        for (int i = 0; i < data.Count; i++) {
            string[] entryStrArr = data[i].Split(',');
            List<string> strLst = new List<string>();
            for (int j = 0; j < entryStrArr.Length; j++) {
                strLst.Add(entryStrArr[j]);
            }
            if (strLst.Count > 5) {
                ReorderLstLengthPair(strLst);
            }
            string s = string.Empty;
            for (int j = 0; j < strLst.Count; j++) {
                string v = RndStrVal(strLst[j]);
                if (j < strLst.Count - 1) {
                    s = s + strLst[j] + "-" + v + ",";
                } else {
                    s = s + strLst[j] + "-" + v;
                }
            }
            resLst.Add(s);
        }
        SaveToFile(resLst, fileName);
    }

    /// <summary>
    /// Builds a digit string as long as the word, starting from all "0". Depending on length and
    /// RndInt draws, some letters become 1 (shown in advance) and some free slots become 2 (coin).
    /// The 3-letter case sets at most one slot, to 1 or 2.
    /// </summary>
    string RndStrVal(string str) {
        string s = MakeStr(str.Length, "0");
        if (str.Length == 3) {
            int _rI = Common.RndInt(0, 2);
            if (_rI == 0) {
                int n = Common.RndInt(0, str.Length);
                s = ReplaceStrEle(s, n, Common.RndInt(1,3));
            }
        } else if (str.Length == 4) {
            int _rI = Common.RndInt(0, 2);
            if (_rI == 0) {
                s = ReplaceStrEle(s, 0, 1);
            }
            _rI = Common.RndInt(0, 3);
            if (_rI == 1) {
                s = ReplaceStrEle(s, str.Length - 1, 1);
            }
            List<int> inds = FreeSlots(s);
            int ind = Common.RndInt(0, inds.Count);
            _rI = Common.RndInt(0, 3);
            if (_rI == 1) {
                s = ReplaceStrEle(s, inds[ind], 2);
            }
        } else if (str.Length == 5) {
            // From 5 letters up, the first letter is always shown. The last is shown when the draw
            // is 0, and two more draws may reveal a free slot or add a coin.
            s = ReplaceStrEle(s, 0, 1);
            int _rI = Common.RndInt(0, 2);
            if (_rI == 0) {
                s = ReplaceStrEle(s, str.Length - 1, 1);
            }
            for (int i = 0; i < 2; i++) {
                List<int> inds = FreeSlots(s);
                int ind = Common.RndInt(0, inds.Count);
                if (i == 0) {
                    int _r = Common.RndInt(0, 2);
                    if (_r == 0) {
                        s = ReplaceStrEle(s, inds[ind], 1);
                    }
                } else {
                    int _r = Common.RndInt(0, 2);
                    if (_r == 0) {
                        s = ReplaceStrEle(s, inds[ind], 2);
                    }
                }
            }
        } else {
            // Every other length takes this branch: first letter shown, last maybe, then one draw
            // for a reveal and two draws for coins among the free slots.
            s = ReplaceStrEle(s, 0, 1);
            int _rI = Common.RndInt(0, 2);
            if (_rI == 0) {
                s = ReplaceStrEle(s, str.Length - 1, 1);
            }
            for (int i = 0; i < 3; i++) {
                List<int> inds = FreeSlots(s);
                int ind = Common.RndInt(0, inds.Count);
                if (i == 0) {
                    int _r = Common.RndInt(0, 2);
                    if (_r == 0) {
                        s = ReplaceStrEle(s, inds[ind], 1);
                    }
                } else {
                    int _r = Common.RndInt(0, 2);
                    if (_r == 0) {
                        s = ReplaceStrEle(s, inds[ind], 2);
                    }
                }
            }
        }
        return s;
    }

    string MakeStr(int length, string _char) {
        string resStr = string.Empty;
        for (int i = 0; i < length; i++) {
            resStr = resStr + _char;
        }
        return resStr;
    }

    /// <summary>
    /// Rebuilds s with the digits of val at pos. A pos outside the string returns an unchanged
    /// copy.
    /// </summary>
    string ReplaceStrEle(string s, int pos, int val) {
        string resS = string.Empty;
        for (int i = 0; i < s.Length; i++) {
            if (pos == i) {
                resS = resS + val.ToString();
            } else {
                resS = resS + s[i].ToString();
            }
        }
        return resS;
    }

    /// <summary>
    /// Indices still "0", the only slots the generator may change.
    /// </summary>
    List<int> FreeSlots(string str) {
        List<int> resLst = new List<int>();
        for (int i = 0; i < str.Length; i++) {
            if (str[i].ToString() == "0") {
                resLst.Add(i);
            }
        }
        return resLst;
    }

    /// <summary>
    /// Slots still hidden ("0" or "2"), i.e. those a hint may reveal.
    /// </summary>
    List<int> AvailSlots(string str) {
        List<int> resLst = new List<int>();
        for (int i = 0; i < str.Length; i++) {
            if (str[i].ToString() == "0" || str[i].ToString() == "2") {
                resLst.Add(i);
            }
        }
        return resLst;
    }

    /// <summary>
    /// Writes a newline after every line but the last. b = true appends instead of overwriting.
    /// </summary>
    void SaveToFile(List<string> lst, string fileName, bool b = false) {
        StreamWriter sw = new StreamWriter(fileName, b);
        for (int i = 0; i < lst.Count; i++) {
            if (i < lst.Count - 1) {
                sw.WriteLine(lst[i]);
            } else {
                sw.Write(lst[i]);
            }
        }
        sw.Close();
    }

    /// <summary>
    /// Picks a random unsolved word that still has hidden slots, then a random hidden slot. A coin
    /// on that slot flies to the counter. The letter is shown and the format digit becomes 1, so it
    /// is not picked again. The slot pulses to 1.2 × scale over six half-cycles, and COIN_HINT is
    /// deducted.
    /// </summary>
    public void Hint() {
        List<int> indexLst = new List<int>();
        List<string> res = AvailLst(indexLst);
        if (res.Count > 0) {
            int n = Common.RndInt(0, res.Count);
            List<int> aSlot = AvailSlots(res[n]);
            int ind = aSlot[Common.RndInt(0, aSlot.Count)];

            string format = gFormatLst[indexLst[n]];
            List<GameObject> fInst = fillInstLst[indexLst[n]];
            string strLetter = gStrLst[indexLst[n]];

            if (format[ind].ToString() == "0") {
                //nothing is needed to do
            } else if (format[ind].ToString() == "2") {
                List<GameObject> coins = coinInstLst[indexLst[n]];
                GameObject coin = coins[ind];
                CoinFly(coin);
            }
            SetTxt(fInst[ind], strLetter[ind].ToString(), Common.normalColor, 1f);
            gFormatLst[indexLst[n]] = ReplaceStrEle(format, ind, 1);
            float fUp = 1.2F * Common.FILL_L_SC * gFillLetterWidth / fillLetterPrefab.GetComponent<SpriteRenderer>().sprite.rect.width;
            Tweener _tween = fInst[ind].transform.DOScale(fUp, 0.3f);
            _tween.SetLoops(6, LoopType.Yoyo);

            Common.SetInt(Common.KEY_COIN, Common.GetInt(Common.KEY_COIN) - Common.COIN_HINT);
            GameFace.Inst.SetTxtCoin(Common.GetInt(Common.KEY_COIN).ToString());
        }        
    }    

    /// <summary>
    /// Returns the formats of unsolved words with hidden slots. indexLst receives their word
    /// indices in the same order, linking the two lists.
    /// </summary>
    List<string> AvailLst(List<int> indexLst) {
        List<string> resLst = new List<string>();
        for (int i = 0; i < bFoundArr.Length; i++) {
            if (!bFoundArr[i]) {
                if (AvailSlots(gFormatLst[i]).Count > 0) {
                    resLst.Add(gFormatLst[i]);
                    indexLst.Add(i);
                }
            }
        }
        return resLst;
    }

    void Alert(string mess, float time, float timeDelay) {
        // The banner is 80 % of screen width. It starts half its height above the top edge and
        // slides down in time seconds until its top meets the screen edge. The local nextPos
        // shadows the field of the same name, which is left unchanged.
        float sc = Screen.width*0.8f / bgAlertPrefab.GetComponent<SpriteRenderer>().sprite.rect.width;
        float h1 = sc * bgAlertPrefab.GetComponent<SpriteRenderer>().sprite.rect.height;
        Vector2 posBorn = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width/2f, h1/2 + Screen.height));
        Vector2 nextPos = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width/2f,Screen.height - h1/2));
        GameObject instAlert = Common.InstGO(bgAlertPrefab, posBorn, 0, mess, sc, Common.LETTER_ZORDER + 20);
        instAlert.transform.DOMove(nextPos, time).OnComplete(()=> {
            StartCoroutine(Delay(timeDelay, instAlert, posBorn, time));
        });
    }

    /// <summary>
    /// Called with the start position, so the banner slides back off screen before it is destroyed.
    /// </summary>
    IEnumerator Delay(float waitTime, GameObject _go, Vector2 _nextPos, float time) {
        yield return new WaitForSeconds(waitTime);
        _go.transform.DOMove(_nextPos, time).OnComplete(()=> {
            Destroy(_go);
        });
    }

    public bool TouchState() {
        return touchAllowed;
    }

    /// <summary>
    /// Evaluates the current selection as a release would.
    /// </summary>
    public void TestBtn() {
        CheckResult();
    }
}
