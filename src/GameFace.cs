/*
 * The game scene's canvas: the coin and level texts, the top bar's parts that hide when a level is
 * done, the result board and the video dialog, and the handlers of their buttons. One instance is
 * kept through the static Inst.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameFace : MonoBehaviour
{
    public Text txtCoin;
    public Text txtLevel;
    public Text txtCoinBonus;
    // Where flying coins land, in world units.
    public GameObject coinIcon;
    public Image imgCoinIcon;
    public GameObject imgShown;
    public GameObject txtSlide;
    public GameObject bgCoin;
    public GameObject btnHint;
    public GameObject canvasResult;
    public GameObject canvasVideo;

    public static GameFace Inst;
    void Awake()
    {
        if (Inst == null)
        {
            Inst = this;
        }
        else if (Inst != this)
        {
            Destroy(gameObject);
        }
    }

    public void SetTxtCoin(string str)
    {
        txtCoin.text = str;
    }

    public void SetTxtLevel(string str)
    {
        txtLevel.text = str;
    }

    public void SetShownImgVisible(bool b)
    {
        imgShown.SetActive(b);
    }

    public void SetTxtSlideVisible(bool b)
    {
        txtSlide.SetActive(b);
    }

    public void SetBgCoinVisible(bool b)
    {
        bgCoin.SetActive(b);
    }

    public void SetBtnHintVisible(bool b)
    {
        btnHint.SetActive(b);
    }

    public void SetCanvasResultVisible(bool b)
    {
        canvasResult.SetActive(b);
    }

    public void WatchVidDone()
    {
        canvasVideo.SetActive(false);
    }

    // With too few coins the video dialog opens instead, and touch stays off while it is open.
    public void BtnHint()
    {
        Common.ClickSound();
        if (Common.GetInt(Common.KEY_COIN) < Common.COIN_HINT)
        {
            canvasVideo.SetActive(true);
            GameScene.Inst.SetTouchToggle(false);
        }
        else if (GameScene.Inst.TouchState())
        {
            GameScene.Inst.Hint();
        }
    }

    public void BtnWatchVideo()
    {
        Common.ClickSound();
        RewardAds.instance.CallRewarded();
    }

    public void BtnCloseVideo()
    {
        Common.ClickSound();
        canvasVideo.SetActive(false);
        GameScene.Inst.SetTouchToggle(true);
    }

    // The category's last level goes back to the level grid.
    public void BtnNext()
    {
        Common.ClickSound();
        int next = Common.GetInt(Common.KEY_CURR_LEVEL) + 1;
        if (next < Common.GetInt(Common.KEY_CURR_MAX_LEVEL))
        {
            Common.SetInt(Common.KEY_CURR_LEVEL, next);
            SceneManager.LoadScene("GameScene");
        }
        else
        {
            SceneManager.LoadScene("LevelScene");
        }
    }

    public void BtnBack()
    {
        Common.ClickSound();
        SceneManager.LoadScene("LevelScene");
    }
}
