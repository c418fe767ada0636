/*
 * Builds the level grid for the category chosen on the category screen, reading its level count,
 * title and index from Common. Each level gets a button that shows its number and hides its lock
 * once the saved reach covers it. Clicking an unlocked button stores the level index and loads the
 * game scene. The scroll view then moves toward the reached level, and the guide opens on first
 * play.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

//LevelScene
public class LevelScene : MonoBehaviour
{
    public GameObject bgTxtPrefab;
    public GameObject levelContent, scrollView;
    public GameObject btnPrefab;
    public GameObject canvasGuide;
    public Text topTxt;

    public static LevelScene Inst;
    void Awake()
    {
        // Treating 100 pixels as one world unit, a 1920-pixel-high screen gives size 9.6, so the
        // view spans the screen height exactly.
        Camera.main.orthographicSize = Screen.height / 100f / 2; //main camera focus screen

        if(Inst == null)
        {
            Inst = this;
        }
        else if(Inst != this)
        {
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        //show background
        Common.ShowTxtBg(5, bgTxtPrefab);

        //show levels - getInt
        ShowLv();

        //first time
        if(Common.GetInt(Common.KEY_FIRST_PLAY) == 0)
        {
            // The flag is set first, so the guide and starting coins appear only on the first
            // launch; coins are overwritten with Common.COIN_PRICE, not added.
            Common.SetInt(Common.KEY_FIRST_PLAY, 1);

            canvasGuide.SetActive(true);
            Common.SetInt(Common.KEY_COIN, Common.COIN_PRICE);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ShowLv()
    {
        //title
        topTxt.text = Common.GetStr(Common.KEY_CURR_TITLE);

        int max = Common.GetInt(Common.KEY_CURR_MAX_LEVEL);
        int currMaxReach = Common.GetInt(Common.KEY_MAX_REACH_ARR[Common.GetInt(Common.KEY_CURR_TYPE)]);
        for (int i = 0; i < max; i++)
        {
            GameObject btn = Instantiate(btnPrefab);
            btn.transform.SetParent(levelContent.GetComponent<RectTransform>(), false);
            btn.transform.localScale = new Vector3(1, 1, 1);
            btn.name = "btnLevel_"+i;

            // Levels are zero-based, so a reach of 3 unlocks the first four buttons. GetChild(i)
            // is the button just added only if levelContent started with no children.
            if (i <= currMaxReach)
            {
                //show level number
                Transform childTr = levelContent.transform.GetChild(i);
                childTr.transform.GetChild(0).GetComponent<Text>().text = (i + 1).ToString();
                childTr.transform.GetChild(1).gameObject.SetActive(false);     //hide locked image
            }

            // Copies i because the lambda would otherwise capture the single loop variable and see
            // max on every click; currMaxReach is captured as read when the grid was built.
            int newI = i;
            btn.GetComponent<Button>().onClick.AddListener(() => {
                //check reach the level
                if (newI <= currMaxReach)
                {
                    Common.ClickSound();
                    Common.SetInt(Common.KEY_CURR_LEVEL, newI);
                    SceneManager.LoadScene("GameScene");
                }
            });
        }

        // Rounds the reached index down to a multiple of four, so reach 10 gives 8. With 40 levels
        // the view sits at 1 - 8/40 = 0.8, where 1 is the top.
        int row = currMaxReach - currMaxReach % 4;  //check runing level - move scrollview
        scrollView.GetComponent<ScrollRect>().verticalNormalizedPosition = 1f - ((float)row) / max;
    }

    /// <summary>
    /// Does the same unlocking and scrolling as ShowLv, but over children already in levelContent,
    /// using KEY_MAX_REACH_LEVEL and Common.MAX_LEVEL instead of the per-category values.
    /// </summary>
    public void ShowLevel()
    {
        int maxReachLevel = Common.GetInt(Common.KEY_MAX_REACH_LEVEL);
        for (int i = 0; i < levelContent.transform.childCount; i++)
        {
            //reach level -> show number, hide image
            if (i <= maxReachLevel)
            {
                Transform childTr = levelContent.transform.GetChild(i);
                childTr.transform.GetChild(0).GetComponent<Text>().text = (i+1).ToString();
                childTr.transform.GetChild(1).gameObject.SetActive(false);     //hide locked image
            }
        }


        for (int i = 0; i < levelContent.transform.childCount; i++)
        {
            int newI = i;
            Button button_level = levelContent.transform.GetChild(i).GetComponent<Button>();    // add evnet for each button(each level)
            button_level.onClick.AddListener(() =>
            {
                //check reach the level
                if (newI <= maxReachLevel)
                {
                    Common.ClickSound();
                    Common.SetInt(Common.KEY_CURR_LEVEL, newI);
                    SceneManager.LoadScene("GameScene");
                }
            });
        }

        int row = maxReachLevel - maxReachLevel % 4;  //check runing level - move scrollview
        scrollView.GetComponent<ScrollRect>().verticalNormalizedPosition = 1f - ((float)row) / Common.MAX_LEVEL;
    }

    public void BtnGuideClose()
    {
        Common.ClickSound();
        canvasGuide.SetActive(false);
    }

    public void BtnGuideOpen()
    {
        Common.ClickSound();
        canvasGuide.SetActive(true);
    }

    public void BtnBack()
    {
        Common.ClickSound();
        SceneManager.LoadScene("TScene");
    }
}
