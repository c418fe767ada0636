/*
 * Draws the child TextMeshPro text one sorting order above the object's SpriteRenderer so the text
 * shows on top.
 */
using UnityEngine;
using TMPro;

public class TxtFloatUp : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        int order = gameObject.GetComponent<SpriteRenderer>().sortingOrder;
        gameObject.GetComponentInChildren<TextMeshPro>().sortingOrder = order + 1;
    }
}
