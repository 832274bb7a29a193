/*
 * Shows the frame rate in the attached Text, recomputed every updateFrequency seconds by a
 * coroutine started in Start.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnityCommon
{
    [RequireComponent(typeof(Text))]
    public class FpsDisplay : MonoBehaviour
    {
        private Text text;

        [SerializeField]
        private float updateFrequency = 1f;

        private void Awake()
        {
            text = GetComponent<Text>();
        }

        private void Start()
        {
            StartCoroutine(UpdateCounter());
        }

        private System.Collections.IEnumerator UpdateCounter()
        {
            var waitForDelay = new WaitForSeconds(updateFrequency);
            while (true)
            {
                var lastFrameCount = Time.frameCount;
                var lastTime = Time.realtimeSinceStartup;

                yield return waitForDelay;

                // Frames are divided by real elapsed time, so time scale does not change the
                // figure. For example, 30 frames in 0.5 s shows "60 FPS".
                var timeDelta = Time.realtimeSinceStartup - lastTime;
                var frameDelta = Time.frameCount - lastFrameCount;

                text.text = string.Format("{0:0.} FPS", frameDelta / timeDelta);
            }
        }
    }
}
