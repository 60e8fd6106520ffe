/*
 * Decides on Start whether its GameObject stays active, according to the atstart mode. The time
 * mode hides objects whose Start runs late in the level, Distance uses local x, and isfinish and
 * pow read shared game state. The life and nothing modes leave the object as it is.
 */
using UnityEngine;

public class Sactive : MonoBehaviour {
	
    public enum Do{
        time,
        Distance,
        rand,
        isfinish,
        pow,
        life,
        nothing

    }

    public Do atstart, inupdate;
	// Use this for initialization
	void Start () {
        // Repeats an empty method every 0.1 s from 0.1 s on.
        InvokeRepeating("fake", 0.1f, 0.1f);
            if (atstart == Do.time)
            {
                // Start runs the first frame the object is active, so one enabled more than 2.5 s
                // into the level is hidden.
                if (Time.timeSinceLevelLoad > 2.5f)
                {
                    gameObject.SetActive(false);
                }
                else {
                    gameObject.SetActive(true);
                }
            }
            else if (atstart == Do.Distance)
            {
                // For example x = -5 hides the object, while x = -12 keeps it.
                if (transform.localPosition.x > -10)
                {
                    gameObject.SetActive(false);
                }
            }
            else if (atstart == Do.isfinish)
            {
                if (easy.me.isfinish)
                {
                    gameObject.SetActive(false);
                }
            }
            else if (atstart == Do.pow)
            {
                if (GameManager.me.pow == 0) gameObject.SetActive(false);
            }
            else if (atstart == Do.life)
            {
            }
	}
	void fake()
    {

    }
}
