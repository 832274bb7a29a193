/*
 * Draws one IMGUI button for each scene in the build settings, stacked upward from the bottom-left
 * corner, and loads the scene whose button is clicked.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace UnityCommon
{
    public class SceneSwitcher : MonoBehaviour
    {
        private const int BUTTON_HEIGHT = 50;
        private const int BUTTON_WIDTH = 150;

        private void OnGUI()
        {
            for (var i = 0; i < SceneManager.sceneCountInBuildSettings; i++)
            {
                // Index 0 sits at Screen.height - 50 and index 1 at Screen.height - 100, with each
                // button 50 units high.
                var ypos = Screen.height - (BUTTON_HEIGHT + (BUTTON_HEIGHT*i));
                var scenePath = SceneUtility.GetScenePathByBuildIndex(i);
                var sceneName = scenePath.GetAfter("/").GetBefore(".");

                if (GUI.Button(new Rect(0, ypos, BUTTON_WIDTH, BUTTON_HEIGHT), sceneName))
                {
                    SceneManager.LoadScene(i);
                }
            }
        }
    }
}
