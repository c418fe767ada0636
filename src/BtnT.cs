/*
 * A category button on the category screen: its title, level count and done-percentage texts.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnT : MonoBehaviour
{
    public Text txtTitle;
    public Text txtLevelNum;
    public Text txtPerNum;

    public void SetTxt(Text txt, string str)
    {
        txt.text = str;
    }
}
