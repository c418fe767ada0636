/*
 * Shared across the scenes: saved values over PlayerPrefs and their keys, coin prices, layout shares,
 * the praise words and colors, spawning of prefab copies, the letter background, level-file counting,
 * the sounds, the banner and interstitial ads, and the rewarded video's result.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using TMPro;

public static class Common
{
    public const string KEY_COIN = "coin";
    public const string KEY_CURR_LEVEL = "currLevel";
    public const string KEY_CURR_TYPE = "currType";
    public const string KEY_CURR_MAX_LEVEL = "currMaxLevel";
    public const string KEY_CURR_TITLE = "currTitle";
    public const string KEY_FIRST_PLAY = "firstPlay";
    public const string KEY_ADS_SHOW_COUNT = "adsShowCount";
    public const string KEY_MAX_REACH_LEVEL = "maxReachLevel";
    // One key per category file: the highest level reached in it.
    public static readonly string[] KEY_MAX_REACH_ARR = { "maxReach0", "maxReach1", "maxReach2" };

    public const int COIN_PRICE = 100;
    public const int COIN_HINT = 50;
    public const int COIN_BONUS = 20;
    public const int COIN_EXTRA_BONUS = 5;

    public const int LETTER_ZORDER = 10;
    public const float FILL_L_SC = 0.9f;
    public const float SHOW_L_SC = 0.7f;
    // Height shares: the preview row sits above the wheel, whose top is at 0.46; the word grid lies
    // between BOT_Y and TOP_Y, below the top bar.
    public const float MIDDLE_Y = 0.53f;
    public const float TOP_Y = 0.9f;
    public const float BOT_Y = 0.62f;
    public const float FILL_SCALE = 1f;
    public const int MAX_LEVEL = 40;

    public static readonly string[] alphaStrs = { "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M",
        "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z" };
    public static readonly string[] strs = { "GOOD", "GREAT", "NICE", "AWESOME", "EXCELLENT" };
    public static readonly Color32 whiteColor = new Color32(255, 255, 255, 255);
    public static readonly Color32 normalColor = new Color32(255, 200, 40, 255);

    const string GAME_ID = "YOUR_ANDROID_GAME_ID";
    const string BANNER_ID = "banner";
    const string INTERSTITIAL_ID = "video";
    const int ADS_EVERY = 3;

    public static int GetInt(string key)
    {
        return PlayerPrefs.GetInt(key, 0);
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public static string GetStr(string key)
    {
        return PlayerPrefs.GetString(key, "");
    }

    public static void SetStr(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }

    // max is excluded, so callers pass counts.
    public static int RndInt(int min, int max)
    {
        return Random.Range(min, max);
    }

    public static GameObject InstGO(GameObject prefab, Vector2 pos, float rotZ, string text, float scale, int order)
    {
        GameObject go = InstGO(prefab, pos, rotZ, order);
        go.transform.localScale = new Vector3(scale, scale, scale);
        go.GetComponentInChildren<TextMeshPro>().text = text;
        return go;
    }

    public static GameObject InstGO(GameObject prefab, Vector2 pos, float rotZ, int order)
    {
        GameObject go = Object.Instantiate(prefab, pos, Quaternion.Euler(0, 0, rotZ));
        go.GetComponent<SpriteRenderer>().sortingOrder = order;
        return go;
    }

    /// <summary>
    /// n copies of the prefab, stretched to the screen's width, one above the other from the bottom
    /// to the top, behind everything else.
    /// </summary>
    public static void ShowTxtBg(int n, GameObject prefab)
    {
        float sc = Screen.width / prefab.GetComponent<SpriteRenderer>().sprite.rect.width;
        for (int i = 0; i < n; i++)
        {
            Vector2 pos = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width / 2f, Screen.height * (i + 0.5f) / n));
            InstGO(prefab, pos, 0, -1).transform.localScale = new Vector3(sc, sc, sc);
        }
    }

    /// <summary>
    /// Counts the level lines, empty ones left out, and widens min and max to the shortest and
    /// longest wheel word: each line's last entry, before its '-'.
    /// </summary>
    public static int GetNumLines(TextAsset asset, ref int min, ref int max)
    {
        int num = 0;
        foreach (string line in asset.text.Split('\n'))
        {
            string s = line.Trim();
            if (s.Length > 0)
            {
                num++;
                string[] entries = s.Split(',');
                int length = entries[entries.Length - 1].Split('-')[0].Length;
                if (length < min)
                {
                    min = length;
                }
                if (length > max)
                {
                    max = length;
                }
            }
        }
        return num;
    }

    public static void ClickSound()
    {
        PlaySound("click");
    }

    public static void TouchSound()
    {
        PlaySound("touch");
    }

    public static void ScoreSound()
    {
        PlaySound("score");
    }

    static void PlaySound(string clip)
    {
        AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("Sounds/" + clip), Camera.main.transform.position);
    }

    public static void ShowBanner()
    {
        Advertisement.Banner.Show(BANNER_ID);
    }

    public static void HideBanner()
    {
        Advertisement.Banner.Hide();
    }

    public static void CreateAds()
    {
        if (Advertisement.isSupported && !Advertisement.isInitialized)
        {
            Advertisement.Initialize(GAME_ID, false);
        }
    }

    /// <summary>
    /// Counts a finished level; every ADS_EVERY levels an interstitial shows.
    /// </summary>
    public static void ShowAds()
    {
        int count = GetInt(KEY_ADS_SHOW_COUNT) + 1;
        SetInt(KEY_ADS_SHOW_COUNT, count);
        if (count % ADS_EVERY == 0 && Advertisement.IsReady(INTERSTITIAL_ID))
        {
            Advertisement.Show(INTERSTITIAL_ID);
        }
    }

    public static void RewardSuccess()
    {
        GameScene.Inst.RewardSuccess();
    }

    public static void RewardFail()
    {
        GameScene.Inst.SetTouchToggle(true);
    }
}
