/*
 * At startup, finds the four children named "1" to "4" and logs their local x and y on one line
 * formatted as "x,y;x,y;x,y;x,y"; Update does nothing.
 */
using UnityEngine;

public class GetP : MonoBehaviour {

    // Use this for initialization
    void Start () {
        Transform t1 = transform.Find("1");
        Transform t2 = transform.Find("2");
        Transform t3 = transform.Find("3");
        Transform t4 = transform.Find("4");

        Debug.Log(t1.localPosition.x + "," +t1.localPosition.y + ";"
                    + t2.localPosition.x + "," + t2.localPosition.y + ";"
                    + t3.localPosition.x + "," + t3.localPosition.y + ";"
                    + t4.localPosition.x + "," + t4.localPosition.y);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
