/*
 * Stand-in for TextMeshPro (TMPro): a world-space text with its color and sorting order; nothing is
 * drawn.
 */
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : Component
    {
        public string text = "";
        public Color color = new Color(1, 1, 1, 1);
        public int sortingOrder;
    }
}
