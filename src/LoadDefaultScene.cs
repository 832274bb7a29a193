/*
 * On start, releases unused assets and then loads the scene named "default".
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Security.Cryptography;

public class LoadDefaultScene : MonoBehaviour {

	// Use this for initialization
	void Start () {
        Resources.UnloadUnusedAssets();
        SceneManager.LoadScene("default");
    }
}
