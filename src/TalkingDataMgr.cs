using UnityEngine;

public class TalkingDataMgr : MonoBehaviour {

	// Use this for initialization
	void Start () 
    {
        Debug.Log("Unity SDK  init begin ");
        // Runs once per component instance, before its first Update.
        TalkingDataGA.OnStart("YOUR_TALKINGDATA_APP_ID", "TalkingData");
        Debug.Log("Unity SDK  init completed ");
	}

    // Update is called once per frame
    void Update()
    {

    }
}
