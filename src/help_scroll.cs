using UnityEngine;

public class help_scroll : MonoBehaviour {
    public RectTransform rec;
    // Use this for initialization
    void Start () {
        Vector3 _pos = rec.position;
        // Half the rect width divided by 100. A width of 800 gives x = 4.
        _pos .x = rec.sizeDelta.x/2 /100;
        rec.position = _pos;
	}
	
	// Update is called once per frame
	void Update () {
	}
}
