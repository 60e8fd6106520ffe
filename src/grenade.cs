/*
 * Start drives a grenade's whole life as one coroutine: launch after 0.3 s, then explode 3 s
 * later. The explosion spawns the shared effect, sends 50 damage to every collider in a sphere
 * sweep, and destroys the grenade.
 */
using UnityEngine;
using System.Collections;

public class grenade : MonoBehaviour
{
    public Vector3 velo;
    Vector3 last_pos;
    public bool start = false;
    // Use this for initialization
    IEnumerator Start()
    {
        // 15 units per second along its forward, plus 5 upward in world space.
        velo = transform.forward * 15;
        velo.y += 5;
        yield return new WaitForSeconds(0.3f);
        // For the first 0.3 s the collider is a trigger, so it detects overlaps but doesn't
        // collide.
        GetComponent<Collider>().isTrigger = false;
        transform.parent = null;
        GetComponent<Rigidbody>().velocity = velo;
        start = true;
        yield return new WaitForSeconds(1);
        yield return new WaitForSeconds(1);
        yield return new WaitForSeconds(1);
        Instantiate(easy.me.explosion, transform.position, Quaternion.identity);
        // Sweeps a 20-radius sphere 20 units along up; an object with several hit colliders gets
        // the message once per collider.
        RaycastHit[] hitall = Physics.SphereCastAll(transform.position, 20, transform.up, 20);
        Debug.Log("hitgrenade" + hitall.Length);
        for (int i = 0; i < hitall.Length; i++)
        {
            hitall[i].collider.gameObject.SendMessage("takedmgB", 50, SendMessageOptions.DontRequireReceiver);
        }
        Destroy(gameObject);
    }
    // Update is called once per frame
    void Update()
    {
    }
}
