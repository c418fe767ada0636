/*
 * Plays a quick scale pulse on its object.
 */
using UnityEngine;
using DG.Tweening;

public class ScaleUp : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// With Yoyo and two loops it scales to r over time, then back, so r 1.2 and time 0.1 take 0.2s
    /// in all.
    /// </summary>
    public void SU(float r, float time)
    {
		var tr = gameObject.transform.DOScale(r, time);
		tr.SetLoops(2, DG.Tweening.LoopType.Yoyo);
	}
}
