using UnityEngine;

public class instance_Random : MonoBehaviour {	
	// Use this for initialization
	void Start () {
        // The int Range max is exclusive, so every index can be picked. An empty obj_bonus makes
        // the index out of range.
        Instantiate(easy.me.obj_bonus[UnityEngine.Random.Range(0, easy.me.obj_bonus.Length)], transform.position, Quaternion.identity);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
