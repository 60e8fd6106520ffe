using UnityEngine;
using System.Collections;

public class hit : MonoBehaviour {
    public float Life = 5f;

	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {	
	}
    IEnumerator after()
    {
        
        yield return new WaitForSeconds(5f);
    }

    /// <summary>
    /// Only the Player tag collects. The pickup is deactivated so it scores once.
    /// </summary>
    void OnTriggerEnter(Collider Other)
    {
        if( Other.gameObject .tag =="Player")
        {
            easy.me.addscore ();
            gameObject .SetActive (false );
        }
    }
}
