/*
 * Runs one sword fighter, driven by its Animator. A player fighter starts an attack from the swipe
 * direction when a drag ends, and a bot starts random attacks on a random timer. Any trigger
 * contact from another object's collider adds score, costs life, and plays a hit or death
 * animation. Each frame, Update checks whether the animator is idle, which decides if a new attack
 * may start, and moves Target to where the mouse ray hits.
 */
using UnityEngine;

public class Katana : MonoBehaviour {
   
	private Color startColor ;
	private Vector3 deltaPosition ;	
	private int fingerIndex ;

    public Animator meca;

    public string left;
    public string right;
    public string down;
    public string up;
    /// <summary>
    /// Recomputed every frame by Update: false only while layer 0 is in the idle state, so attacks
    /// can't interrupt a running animation.
    /// </summary>
    public bool action = false;



    public GameObject Target;	
    public LayerMask mask;


    public bool bot;
    public GameObject  Sabre;
    public Vector2 Bot_Speed;
    public bool dead = false ;

    /// <summary>
    /// Each damaging contact removes 5 to 9, so 200 takes at least 21 hits to reach zero.
    /// </summary>
    public int life = 200;
    RaycastHit hitInfo;

    public Vector3 axe;
    public float angle;

    public Vector3 offset;
    public float Z;
    public float gestureangle;

    void OnEnable()
	{
		// EasyTouch events are static, so OnDisable and OnDestroy both unsubscribe; removing a
		// handler that isn't subscribed leaves the delegate unchanged.
		EasyTouch.On_Drag += On_Drag ;
        EasyTouch.On_DragStart += On_DragStart;
        EasyTouch.On_DragEnd += On_DragEnd ;	
	}
	
	void OnDisable()
	{
		UnsubscribeEvent();
	}
	
	void OnDestroy()
	{
		UnsubscribeEvent();
	}
	
	void UnsubscribeEvent()
	{
		EasyTouch.On_Drag -= On_Drag ;
        EasyTouch.On_DragStart -= On_DragStart;
        EasyTouch.On_DragEnd -= On_DragEnd ;
	}
	
	void Start ()
	{
        if (bot)
        {
            // Invoke looks the method up by name, so renaming botte silently stops the bot loop.
            Invoke("botte", UnityEngine.Random.Range(Bot_Speed.x, Bot_Speed.y));
        }
	}
    public void botte()
    {
        if (dead) return;
        if (!action)
        {
            // The integer Range excludes its upper bound, giving atk1 to atk8.
            meca.Play("Base Layer.atk" + (UnityEngine.Random.Range(1, 9)));
        }
        // Reschedules even when busy, so the loop keeps going until dead makes it return.
        Invoke("botte", UnityEngine.Random.Range(Bot_Speed.x, Bot_Speed.y));
    }
    public void OnTriggerEnter(Collider other)  
    {

        // Compares roots so colliders inside this fighter's own hierarchy don't damage it.
        if (other.transform.root.gameObject != gameObject)
        {
            if (!dead)
            {
                // Score rises by 50 to 99 on every hit taken, before the damage is applied.
                easy.me.score += UnityEngine.Random.Range(50, 100);
                
                int dmg = UnityEngine.Random.Range(5, 10);
                life -= dmg;
                if (life <= 0)
                {
                    meca.SetBool("dead", true);
                    meca.Play("Base Layer.dead");
                    dead = true;
                    easy.me.finish();
                    Sabre.AddComponent<HotEnable>();
                    
                }
                else
                {
                    meca.Play("Base Layer.hit");
                }
            }
        }
    }
    public void hit()
    {
        Debug.Log("Iam Hit");
    }
	void Update ()
	{
        if (!dead)
        {
            // Hashing the idle path each frame matches the full path hash of the current layer 0
            // state.
            int resultAnim = meca.GetCurrentAnimatorStateInfo(0).fullPathHash;
            if (resultAnim == Animator.StringToHash("Base Layer.idle"))
            {
                action = false;
            }
            else
            {
                action = true;
            }
            
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // Casts up to 500 units against the mask's layers; on a miss Target keeps its last
            // position.
            if (Physics.Raycast(ray, out hitInfo, 500, mask.value))
            {
                Vector3 point = hitInfo.point;
                // PingPong over length 30 at speed 60 completes a cycle each second; divided by 30
                // it runs 0 to 1, e.g. t = 0.25 gives 15/30 = 0.5.
                offset.x = (Mathf.PingPong(Time.time * 60, 30) / 30);
                Target.transform.position = point + offset;
                // The position is reassigned before each rotation, but the orientation change adds
                // up, so Target keeps spinning by angle degrees each frame.
                Target.transform.RotateAround(transform.position, axe, angle);
                
            }
        }
	}

	void On_DragStart(Gesture gesture)
	{
	}
	void On_Drag(Gesture gesture)
	{

	}
	void On_DragEnd(Gesture gesture)
	{
        Debug.Log(gesture.swipe.ToString ());
        // Every Katana receives every global drag, so bots must ignore it here.
        if (bot)
        {
            return;
        }
        if (dead) return;

        Vector3 point = gesture.GetTouchToWorldPoint ((gesture.pickedObject != null ? gesture.pickedObject : gameObject).transform.position);

        gestureangle = gesture.GetSwipeOrDragAngle();
        

        // Swipe names are matched as enum strings; any other value plays nothing.
        if (!action)
        {
            if (gesture.swipe.ToString() == "Left")
            {
                meca.Play("Base Layer.atk1");
            }
            else if (gesture.swipe.ToString() == "Right")
            {
                meca.Play("Base Layer.atk2");
            }
            else if (gesture.swipe.ToString() == "Up")
            {
                meca.Play("Base Layer.atk3");
            }
            else if (gesture.swipe.ToString() == "Down")
            {
                meca.Play("Base Layer.atk4");
            }
            else if (gesture.swipe.ToString() == "DownRight")
            {
                meca.Play("Base Layer.atk5");
            }
            else if (gesture.swipe.ToString() == "DownLeft")
            {
                meca.Play("Base Layer.atk6");
            }
            else if (gesture.swipe.ToString() == "UpLeft")
            {
                meca.Play("Base Layer.atk7");
            }
            else if (gesture.swipe.ToString() == "UpRight")
            {
                meca.Play("Base Layer.atk8");
            }
        }
        
	}


}
