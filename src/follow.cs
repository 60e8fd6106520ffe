/*
 * Copies the target's world position on each enabled axis every frame, and its rotation if rotat
 * is set. Without a target it takes easy.me.iam and starts following on the next frame.
 */
using UnityEngine;

public class follow : MonoBehaviour {
    public GameObject target;
    public bool rotat;
    public bool x=true ;
    public bool y =true ;
    public bool z =true ;


	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {	
     if( target)
	{		
        Vector3 pos = transform.position ;		
		// A disabled axis keeps this object's own current value.
		if( x)pos .x = target .transform .position .x;
		if( y)pos .y = target .transform .position .y;
		if( z)pos .z = target .transform .position .z;
          transform .position = pos;
		
		if( rotat )transform .rotation = target .transform .rotation ;
	}	
    else {
    if( easy.me.iam )target = easy.me.iam ;
    }
		}
}
