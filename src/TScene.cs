/*
 * Fills the category screen: for each word-list asset it counts levels, builds a letter-range
 * title and shows the completion percentage on the matching child button of scrContent. Clicking a
 * button saves that category's index, level count and title for the level-selection scene, then
 * loads it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TScene : MonoBehaviour
{
    public GameObject scrContent;
    public GameObject bgTxtPrefab;
    public List<TextAsset> textAssets;

    int[] levelNumArr;
    string[] titles;
    void Awake()
    {
        Camera.main.orthographicSize = Screen.height / 100f / 2; //main camera focus screen
    }

    // Start is called before the first frame update
    void Start()
    {
        Common.ShowTxtBg(5, bgTxtPrefab);

        //set textAsets
        levelNumArr = new int[textAssets.Count];
        titles = new string[textAssets.Count];
        for (int i = 0; i < textAssets.Count; i++)
        {
            // min and max go in by reference and are read back as the word-length range of the
            // asset; they start at 7 and 3.
            int min = 7;
            int max = 3;
            levelNumArr[i] = Common.GetNumLines(textAssets[i], ref min, ref max);

            // Child i must be the button for textAssets[i]; the order in the hierarchy decides
            // which asset a button opens.
            Transform tr = scrContent.transform.GetChild(i);
            BtnT btnScp = tr.GetComponent<BtnT>();

            //title
            if(min == max)
            {
                titles[i] = min.ToString() + " LETTERS";
            }
            else
            {
                titles[i] = min.ToString() + " - " + max.ToString() + " LETTERS";
            }
            btnScp.SetTxt(btnScp.txtTitle, titles[i]);

            //num
            btnScp.SetTxt(btnScp.txtLevelNum, levelNumArr[i].ToString());

            //per
            int currMaxReach = Common.GetInt(Common.KEY_MAX_REACH_ARR[i]);
            // Reach is a zero-based index, so reaching the last level counts it as done: with 50
            // levels, reach 49 gives 50/50 = 100%, and reach 24 gives 48%.
            int currMax = currMaxReach;
            if(currMaxReach + 1 == levelNumArr[i])
            {
                currMax++;
            }
            int per = (int)(((float)currMax) / levelNumArr[i] * 100);
            btnScp.SetTxt(btnScp.txtPerNum, per.ToString()+"%");
        }


        //event
        for (int i = 0; i < scrContent.transform.childCount; i++)
        {
            Button bt = scrContent.transform.GetChild(i).GetComponent<Button>();
            int indexNew = i;
            bt.onClick.AddListener(() => {
                Common.ClickSound();
                Common.SetInt(Common.KEY_CURR_TYPE, indexNew);
                Common.SetInt(Common.KEY_CURR_MAX_LEVEL, levelNumArr[indexNew]);
                Common.SetStr(Common.KEY_CURR_TITLE, titles[indexNew]);
                SceneManager.LoadScene("LevelScene");
            });
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
