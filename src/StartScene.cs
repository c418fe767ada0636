/*
 * Fits the camera to the screen, draws the text background and resets the saved ad-show count to
 * zero on every visit; the play button loads the category screen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

//StartScene
public class StartScene : MonoBehaviour
{
    //text Background
    public GameObject bgTxtPrefab;

    void Awake()
    {
        Camera.main.orthographicSize = Screen.height / 100f / 2; //main camera focus screen
    }
    // Start is called before the first frame update
    void Start()
    {
        //show background
        Common.ShowTxtBg(5, bgTxtPrefab);

        Common.SetInt(Common.KEY_ADS_SHOW_COUNT, 0);
    }

    //event start game
    public void BtnPlay()
    {
        //sound
        Common.ClickSound();
        SceneManager.LoadScene("TScene");
    }
}
