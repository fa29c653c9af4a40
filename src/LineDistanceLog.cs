using UnityEngine;
using UnityEngine.UI;

public class LineDistanceLog : MonoBehaviour {

    public RectTransform LineDynamicLeft;
    public RectTransform LineDynamicRight;
	// Use this for initialization
	void Start () {

        // Logs once, at start, the world-space offset between the two line ends and its length.
        Vector3 a = LineDynamicLeft.position - LineDynamicRight.position;
        Debug.Log(a);
        Debug.Log(a.magnitude);

    }

    // Update is called once per frame

    void Update () {
	
	}
}
