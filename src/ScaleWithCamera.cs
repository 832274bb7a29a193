/*
 * Each frame compares TouchMgr._scale with the last value applied. When it has changed, every
 * direct child gets the local scale (scale, scale, 1). UpdateAllChildScale resets the cached value
 * to 0, which forces the scale to be applied again next frame unless the scale is itself 0.
 */
using UnityEngine;

public class ScaleWithCamera : MonoBehaviour
{

    private float lasetScale;
    // Use this for initialization
    void Start()
    {

    }

    public void UpdateAllChildScale()
    {
        lasetScale = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (lasetScale != TouchMgr._scale)
        {
            lasetScale = TouchMgr._scale;
            int cnt = this.gameObject.transform.childCount;
            Vector3 s = new Vector3(lasetScale, lasetScale, 1);
            for (int i = 0; i < cnt; ++i)
            {
                // Only direct children are set. Deeper descendants inherit the scale through the
                // transform hierarchy.
                this.gameObject.transform.GetChild(i).localScale = s;
            }
        }
    }
}
