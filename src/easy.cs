/*
 * Runs one play session as a scene singleton and is reached by other scripts through easy.me.
 * Start spawns the car or character at the first Respawn point and starts a score that drains
 * every tenth of a second. It also spawns bots one per second and places the end object at a
 * random spot. Touch events set short-lived drag flags and a ground target point, and the first
 * finish call loads the end screen. Other methods handle combat, bonuses, entering and leaving the
 * car, camera moves and per-pad input.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityStandardAssets.Cameras;
public class easy : MonoBehaviour {
	/// <summary>
	/// Assigned in Awake, so another instance's Awake replaces it.
	/// </summary>
	public static easy me { get; private set; }
	void Awake(){
		// Caps rendering at 40 frames per second for the whole application.
		me = this; Application.targetFrameRate = 40;
		
	}
	/// <summary>
	/// One player's input snapshot, filled by inpout, together with that player's UI references.
	/// </summary>
	[System.Serializable]
	public class control{
		//input
		public bool bta;
		public bool btb;
		public bool btx;
		public bool bty;
		public bool lsa;
		public bool rsa;
		public bool start;
		public bool back;
		public bool big_R;
		public bool big_L;
		public float trigger_R;
		public float trigger_L;
		
		public float h;
		public float v;
		public float h2;
		public float v2;
		public float h3;
		public float v3;
		public int type;
		public string bt_down;
		public GameObject cam;
		public GameObject menu;
		public UnityEngine.UI.Slider slid_life;
		public UnityEngine.UI.Slider slid_power;
		public UnityEngine.UI.Text txtpower;
		public UnityEngine.UI.Text txtscore;
		
		public int power;
		public UnityEngine.UI.Image icon;
		public Color color;
		public Gradient grad;
		public int score;
		public bool play;
	}
	[Header("BASIC")]
	public List<control>inpot;
	public bool ready;
	public bool check;
	public bool create_car;
	public bool create_player;
	public GameObject car;
	public GameObject player;
	public GameObject[] start_pos;
	public ETCButton bt_boost;
	public Sprite[] sprite;
	public int bonus_type;
	public GameObject[]obj_bonus;
	public AudioSource son_take_bonus;
	public AudioSource son_push_bonus;
	public bool boost;
	public int score;
	public UnityEngine.UI.Text txt_score;
	public GameObject menu_player;
	public GameObject menu_end;
	public bool active_end;
	public GameObject pos_out;
	public bool is_on;
	public GameObject cam_car;
	public GameObject cam_player;

	public GameObject Control_car;
	public GameObject Control_enter;
	public GameObject Control_player;
	public GameObject iam;
	public GameObject Grenade;
	public GameObject explosion;
	public GameObject[]bonus;
	public GameObject objend;
	public GameObject[] targetspawn;
	
	public int invoke_finish;
	/// <summary>
	/// Becomes true only in finish and never resets here; it stops score drain, drags and touch
	/// targeting.
	/// </summary>
	public bool isfinish;
	public float gestureangle;
	public string info;
	[Header("----------DRAG SYSTEM---------")]
	public bool Drag_always;
	public bool hitscreen;
	public bool drag_left;
	public bool drag_right;
	public bool drag_up;
	public bool drag_down;
	public bool drag_end;
	public int combo;
	public GameObject PickObj;
	public Vector2 Drag_vector;
	public float drag_float;

	public GameObject cam;
	
	public int bot_nombre;
	public GameObject[]bot;
	
	public int look_here;
	public LayerMask layer_ground;
	public LayerMask layer_other;
	
	
	/// <summary>
	/// World target set by ground raycasts on touch; Start creates one if none is assigned.
	/// </summary>
	public Transform hit_pos;
	
	
	public bool send_hit = true;
	public bool can_move = true;
	public GameObject bot_cow;
	public GameObject gopos;
	public UnityEngine.UI.Text txt_info;
	public bool shoot_ready;
	public GameObject bouton_shoot;
	public Use Last_Use;
	public float Cam_fov;
	public float Cam_Speed;
	public GroupUi UIlife;
	public int life;
	public GameObject bouton_dynamite;
	public GameObject bouton_start_fight;
	
	[Header("Camera")]
	public GameObject camera_look_here;
	
	
	public Basic_anim scriptplayer;
	
	/// <summary>
	/// Captured at Start so Resest_Camera can restore the initial view.
	/// </summary>
	private Vector3 cam_start_pos;
	private Quaternion cam_start_rot;
	
	public Vector3 pp_start_pos;
	
	public Quaternion pp_start_rot;
	
	/// <summary>
	/// Runs as a coroutine, so the steps after each wait happen frames later.
	/// </summary>
	IEnumerator Start () {
		SA_Singleton<AndroidAdMobController>.instance.LoadInterstitialAd();
		
		if (hit_pos == null) {
			hit_pos =new GameObject().transform;
			hit_pos.name = "HIT_POS";
		}
		
		
		if (Camera.main != null) {
			cam_start_pos = Camera.main.transform.position;
			cam_start_rot = Camera.main.transform.rotation;
		}
		// invoke_finish is in seconds; zero means the session has no time limit.
		if (invoke_finish != 0)
			Invoke("finish",invoke_finish);
		yield return new WaitForSeconds(.15f);
		// Both arrays get the same Respawn objects; Create_car and Create_Perso use element 0, so
		// at least one must exist.
		start_pos = GameObject.FindGameObjectsWithTag ("Respawn");
		targetspawn = GameObject.FindGameObjectsWithTag ("Respawn");
		
		if (create_car) Create_car ();
		if (create_player) Create_Perso (1);
		// Integer Random.Range excludes its upper bound, giving 7777 to 8747.
		score = Random.Range(7777 , 8748);
		// Each tick removes 1 to 4, about 25 points per second, so a start of 8000 reaches the
		// floor of 78 after roughly 317 seconds.
		InvokeRepeating("rescore",.1f,.1f);
		for (int i =0; i < bot_nombre; i++) {
			// Bot i appears i seconds from now: the first one at once, then one per second.
			Invoke("create_bot",i);
		}
		
		
		bonus = GameObject.FindGameObjectsWithTag ("Finish");
		
		// Chooses a random point within 3499 units of the origin on the y = 0 plane.
		Vector2 point = Random.insideUnitCircle * Random.Range(2500,3500);
		objend.transform.position = new Vector3(point.x,0,point.y);
		yield return new WaitForSeconds(2.5f);
		// About 2.65 seconds after Start began.
		ready = true;
		yield return new WaitForSeconds(60);
	}
	public void txt_here( Vector3 pos)
	{
		
	}
	
	
	
	public	void rescore()
	{
		if (isfinish) return;
		// For example 80 minus 4 gives 76, clamped back to 78.
		score = Mathf.Clamp( score - Random.Range(1,5),	78	,	99999);
	}
	
	/// <summary>
	/// Calling it again has no effect once isfinish is set, so only one end canvas is created.
	/// </summary>
	public virtual void finish()
	{
		if (!isfinish) {
			
			isfinish = true;
			Instantiate(Resources .Load("Canvas_end"));
			
		}
		
		
	}
	public void Create_car (){
		GameObject target = start_pos [0];
		// Uses the selected car prefab and takes the spawn point's position and rotation.
		GameObject new_car = Instantiate (GameManager.me.car[GameManager.me.incar].iam, target.transform.position, target.transform.rotation) as GameObject;
		iam = new_car;
		new_car.name = "Car";
	}
	public void Create_Perso (int iam_int) {
		
		GameObject target = start_pos [0];
		// The character is placed at the world origin; only the spawn point's rotation is used.
		GameObject perso = Instantiate (GameManager.me.perso[GameManager.me.inperso].iam, Vector3.zero, target.transform.rotation) as GameObject;
		perso.GetComponent<Basic_anim>().iam = iam_int;
		perso.GetComponent<Basic_anim>().life = 5;
		iam = perso;
		
		player = perso;
		scriptplayer = perso.GetComponent<Basic_anim>();
		perso.name = "Perso";
		// Points the follow camera and its rigidbody tracking at the new character.
		cam.GetComponent<AutoCam> ().m_Target = iam.transform;
		cam.GetComponent<AutoCam> ().targetRigidbody = iam.GetComponent<Rigidbody>();
		// Marks this pad as playing so inpout will not spawn a second character for it.
		inpot[iam_int].play = true ;
		
	}
	public	void	sound_click ()
	{
		son_push_bonus.Play();
	}
	
	
	//--------------------------------------------------------------------------------------------------------------------
	//	Subscribe to event.
	void OnEnable()
	{
		// OnDisable and OnDestroy both remove these handlers; removing a handler that is not
		// attached does nothing.
		EasyTouch .On_TouchDown 				+= On_TouchDown;
		EasyTouch .On_TouchUp 					+= On_TouchUp;
		EasyTouch .On_Drag 						+= On_Drag;
		EasyTouch .On_DragStart					+= On_DragStart;
		EasyTouch .On_DragEnd 					+= On_DragEnd; 	
		EasyTouch .On_TouchStart 				+= On_TouchStart; 	
	}
	
	
	void OnDisable()
	{
		UnsubscribeEvent ();
		
	}
	
	void OnDestroy()
	{
		UnsubscribeEvent ();
	}
	
	private	void UnsubscribeEvent()
	{
		EasyTouch .On_TouchDown 				-= On_TouchDown;
		EasyTouch .On_TouchStart 				-= On_TouchStart;
		EasyTouch .On_TouchUp 					-= On_TouchUp;
		EasyTouch .On_Drag 						-= On_Drag;
		EasyTouch .On_DragStart					-= On_DragStart;
		EasyTouch .On_DragEnd 					-= On_DragEnd; 
	}
	
	
	public virtual void On_DragStart( Gesture gesture){
		//don't use
	}
	/// <summary>
	/// Runs only with Drag_always on. Diagonals fold into left or right and never into up or down.
	/// </summary>
	public virtual void On_Drag(Gesture gesture)
	{
		if (!Drag_always) return;
		if (isfinish) return;
		
		Drag_vector = gesture.swipeVector;
		if (gesture.swipe.ToString() == "Left")	
			drag_left= true; 
		else if (gesture.swipe.ToString() == "Right")	
			drag_right= true;
		else if (gesture.swipe.ToString() == "Up")	
			drag_up= true;
		else if (gesture.swipe.ToString() == "Down")	
			drag_down= true;
		else if (gesture.swipe.ToString() == "DownRight")	
			drag_right= true;
		else if (gesture.swipe.ToString() == "DownLeft")	
			drag_left= true;
		else if (gesture.swipe.ToString() == "UpLeft")	
			drag_left= true;
		else if (gesture.swipe.ToString() == "UpRight")
			drag_right= true;
		// The flags last only about 0.1 seconds, so readers must poll them within that window.
		Invoke ("after_drag",0.1f);
		
	}
	public virtual void On_TouchUp (Gesture gesture){
		//don't use
	}
	public virtual void On_TouchStart (Gesture gesture){
		// Never cleared here.
		hitscreen = true;
		if (gesture.pickedObject != null) {
			// Any object under the touch gets a "hitme" message while send_hit is true.
			if (send_hit) gesture.pickedObject.SendMessage   ("hitme",SendMessageOptions.DontRequireReceiver);
			PickObj = gesture.pickedObject;
		}
		
	}
	/// <summary>
	/// Unlike On_Drag this is not gated by Drag_always, so a finished swipe always pulses the
	/// flags.
	/// </summary>
	public virtual void On_DragEnd(Gesture gesture)
	{
		if (isfinish) return;
		drag_float = gesture.GetSwipeOrDragAngle();
		Drag_vector = Vector2.zero;
		Debug.Log(gesture.swipe.ToString());
		if (gesture.swipe.ToString() == "Left")
		{
			
			drag_left= true;
			
		}else if (gesture.swipe.ToString() == "Right")
		{
			
			drag_right= true;
		}else if (gesture.swipe.ToString() == "Up")
		{
			drag_up= true;
		}
		else if (gesture.swipe.ToString() == "Down")
		{
			drag_down= true;
		}
		else if (gesture.swipe.ToString() == "DownRight")
		{
			drag_right= true;
		}else if (gesture.swipe.ToString() == "DownLeft")
		{
			drag_left= true;
		}else if (gesture.swipe.ToString() == "UpLeft")
		{
			drag_left= true;
		}else if (gesture.swipe.ToString() == "UpRight")
		{
			drag_right= true;
		}
		Invoke ("after_drag",0.1f);
	}
	public virtual void after_drag()
	{
		drag_left = false;
		drag_right = false;
		drag_up = false;
		drag_down = false;
	}
	/// <summary>
	/// Casts at most 500 units against layer_ground only and moves hit_pos to the hit point.
	/// </summary>
	public virtual void On_TouchDown(Gesture gesture){
		Debug.Log("easy");
		if (!can_move) return;
		if (!isfinish) {
			RaycastHit hit;
			Ray ray = Camera.main	.ScreenPointToRay(gesture.position);
			if (Physics.Raycast(ray, out hit,500,layer_ground.value)  )
			{
				// The target moves only while mouse button 0 reads as held.
				if (Input.GetMouseButton (0))	{
					hit_pos.position = hit.point;
				}
			}
		}
	}
	public	void	create_bot ()
	{
		// Integer Random.Range keeps both indexes valid, but perso and targetspawn must not be
		// empty.
		GameObject bot_garvaro = GameManager.me.perso[Random.Range(0,GameManager.me.perso.Count)].iam;
		int spawn = Random.Range(0,targetspawn.Length);
		GameObject new_bot = Instantiate (bot_garvaro, targetspawn[spawn].transform.position, targetspawn[spawn].transform.rotation) as GameObject;
		if (new_bot.GetComponent<Basic_anim>() != null)
		{
			new_bot.GetComponent<Basic_anim>().bot = true;
			
			// Bots get index 0 and 4 life, while a spawned player has 5.
			new_bot.GetComponent<Basic_anim>().iam = 0;
			new_bot.GetComponent<Basic_anim>().life = 4;
		}
	}
	public	void	hit_player ()
	{
		// The life bar is updated even after finish has been triggered.
		scriptplayer.life --;
		if (scriptplayer.life <= 0) finish();
		UIlife.change (scriptplayer.life);
	}
	public	void	addscore ()
	{
		score +=Random.Range(77,111);
		son_take_bonus.Play();
	}
	public void hitcar(int sp)
	{
		Debug.Log("Car Hit");
	}
	
	public void crash()
	{
		finish();
	}
	IEnumerator ready_to_fight ()
	{
		
		yield return new WaitForSeconds(.5f);
	}
	
	public void back_in_pose()
	{
		gopos = null;
		
		can_move = true;
		iam.transform.position = pp_start_pos;
		iam.transform.rotation = pp_start_rot;
		scriptplayer.nav.Resume();
	}
	
	/// <summary>
	/// shoot_ready is shared with player_shoot, so whichever side fires first consumes the round.
	/// </summary>
	public	void	after_shoot 	()
	{
		if (!	shoot_ready	) return;	
		shoot_ready = false;
		Debug.Log ("bot_Shoot");
		
		// Uses this class's own life counter, separate from scriptplayer.life, which hit_player
		// lowers.
		life--;
		UIlife.change (life);
		if	(	life	<=	0 ) {
			player.GetComponent <Animator>().Play	(	"dead"					);
			bot_cow.GetComponent <Animator>().Play	(	"hit"					);
			finish();
		}
		else{
			player.GetComponent <Animator>().Play	(	"hit"					);
			bot_cow.GetComponent<Animator>().Play	(	"hit"					);
			StartCoroutine(	"combat_fini");
			
		}
		player.BroadcastMessage	(	"sf",SendMessageOptions.DontRequireReceiver	);
		
		bot_cow.BroadcastMessage(	"sf",SendMessageOptions.DontRequireReceiver	);
	}
	/// <summary>
	/// Hides the shoot button, waits 1.5 seconds, then removes the opponent and hands control back
	/// to the main camera and the player script.
	/// </summary>
	IEnumerator combat_fini (){
		bouton_shoot	.GetComponent<ETCButton>().visible	=	false	;
		
		yield return new WaitForSeconds(1.5f);
		Destroy(bot_cow);
		cam.SetActive(true);
		cam_player.SetActive(false);
		scriptplayer.enabled = true;
		// The stored target becomes the player's current spot.
		hit_pos.position = player.transform.position;
	}
	
	public	void	player_shoot 	()
	{
		if (!shoot_ready) return;
		shoot_ready = false;
		Debug.Log ("Player_Shoot");
		// Adds 150 to 299 points.
		score += Random.Range(150,300);
		
		player.GetComponent <Animator>().Play	(	"Cowboy"		);
		player.GetComponent <Animator>().Play	(	"hit"			);
		bot_cow.GetComponent<Animator>().Play	(	"dead"			);
		
		player.BroadcastMessage(    "sf",SendMessageOptions.DontRequireReceiver);
		
		bot_cow.BroadcastMessage(   "sf",SendMessageOptions.DontRequireReceiver);
		StartCoroutine(   		"combat_fini");
		
	}
	
	IEnumerator dynamit	()
	{
		Instantiate (    Grenade, player.transform.position, Quaternion.identity);
		
		yield return new WaitForSeconds(1);
	}
	
	
	/// <summary>
	/// Clearing camera_look_here makes Update go back to following iam.
	/// </summary>
	public void  Resest_Camera ()
	{
		Camera.main.transform.position = cam_start_pos;
		Camera.main.transform.rotation = cam_start_rot;
		camera_look_here = null;
	}
	
	
	void	Update 	()	{
		
		if(camera_look_here!=null)
		{
			// At 40 frames per second the blend factor is 0.5, so the camera closes half the
			// remaining gap each frame.
			Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position , camera_look_here.transform.position , Time.deltaTime * 20f);
			Camera.main.transform.rotation = Quaternion.Lerp(Camera.main.transform.rotation , camera_look_here.transform.rotation , Time.deltaTime * 20f);
			// The look target's x scale is used as the wanted field of view, moved toward at 20
			// degrees per second.
			Camera.main.fieldOfView = Mathf.MoveTowards( Camera.main.fieldOfView, camera_look_here.transform.localScale.x, Time.deltaTime * 20f);
		}
		else 
			
			if (iam != null) {
			// After LookAt only the new yaw is kept; pitch and roll go back to their earlier
			// values.
			Vector3 cam_angle_back = Camera.main.transform.eulerAngles;
			Camera.main.transform.LookAt(iam.transform.position);
			Camera.main.transform.eulerAngles = new Vector3 (cam_angle_back.x,Camera.main.transform.eulerAngles.y,cam_angle_back.z);
			
		}
	}
	
	public void bot_dead(){
		score+=Random.Range(88,121);
		// Each dead bot is replaced 3 seconds later.
		Invoke ("create_bot",3);
	}
	

	/// <summary>
	/// Reset every LateUpdate, so ChangeCam acts at most once per frame even if called repeatedly.
	/// </summary>
	private bool canchange ;
	public void ChangeCam()
	{
		if (!canchange) {
			canchange = true;
			// is_on true means the player is driving; leaving places the character at pos_out and
			// switches cameras and controls to walking.
			if (is_on) {
				
				is_on = false;
				Control_car.SetActive(false);
				cam_car.SetActive(false);
				cam_player.SetActive(true);
				Control_player.SetActive(true);
				
				player.transform.position = pos_out.transform.position;
				player.transform.rotation = pos_out.transform.rotation;
				player.SetActive(true);
				Debug.Log ("Player Move");
				iam = player;
				
			} else if (!is_on) {
				Debug.Log ("Enter Car");
				is_on = true;
				
				cam_car.SetActive(true);
				Control_car.SetActive(true);
				cam_player.SetActive(false);
				Control_player.SetActive(false);
				player.SetActive(false);
				iam = car;
				
			}
		}
	}
	public void take_bonus(){
		int sprite_index = Random.Range(0,sprite.Length);
		// The same random sprite is used for both button states.
		bt_boost.normalSprite = sprite[sprite_index];
		bt_boost.pressedSprite = sprite[sprite_index];
		bt_boost.activated = true;
		bt_boost.visible = true;
		son_take_bonus.Play();
		score+=Random.Range(100,250);
	}
	
	
	/// <summary>
	/// Axis and button names are the prefix plus the pad index, so pad 2 reads "L_XAxis_2"; each
	/// must be defined in the Input Manager or Unity throws.
	/// </summary>
	public void inpout(int iam)
	{
		
		
		inpot[iam].h			=	Input.GetAxisRaw	("L_XAxis_"	+		iam.ToString()		)	;
		inpot[iam].v			=	Input.GetAxisRaw	("L_YAxis_"	+		iam.ToString()		)	;
		inpot[iam].h2			=	Input.GetAxisRaw	("R_XAxis_"	+		iam.ToString()		)	;
		inpot[iam].v2			=	Input.GetAxisRaw	("R_YAxis_"	+		iam.ToString()		)	;
		inpot[iam].h3			=	Input.GetAxisRaw	("DPad_XAxis_"	+	iam.ToString()	)	;
		inpot[iam].v3			=	Input.GetAxisRaw	("DPad_YAxis_"	+	iam.ToString()	)	;
		
		inpot[iam].trigger_R	=	Input.GetAxisRaw	("TriggersR_"	+	iam.ToString()		)	;
		inpot[iam].trigger_L	=	Input.GetAxisRaw	("TriggersL_"	+	iam.ToString()		)	;
		
		inpot[iam].bta		=	Input.GetButton		("A_"	+		iam.ToString()			);
		inpot[iam].btb		=	Input.GetButton		("B_"	+		iam.ToString()			);
		inpot[iam].btx		=	Input.GetButton		("X_"	+		iam.ToString()			);
		inpot[iam].bty		=	Input.GetButton		("Y_"	+		iam.ToString()			);	//triangle
		
		inpot[iam].big_L		=	Input.GetButton		("big_L" + 		iam.ToString()	)	;
		inpot[iam].big_R		=	Input.GetButton		("big_R" + 		iam.ToString()	)	;
		
		
		inpot[iam].lsa		=	Input.GetButton		("LB_"	+		iam.ToString()			)	;
		inpot[iam].rsa		=	Input.GetButton		("RB_"	+		iam.ToString()			)	;
		inpot[iam].start		=	Input.GetButton		("Start_"	+	iam.ToString()		)		;
		inpot[iam].back		=	Input.GetButton		("Back_"	+	iam.ToString()		)		;
		
		
		// Set to pad A's button name on every call, whether or not it is pressed.
		inpot[iam].bt_down	=	"A_"+				iam.ToString()		;
		
		// Pressing Start on a pad that is not yet playing spawns a character for it.
		if (Input.GetButton		("Start_"	+	iam.ToString()		)	&& !	inpot[iam].play	)
		{
			Create_Perso(iam);
		}
		
		}
	
	/// <summary>
	/// Returns the closest object within 1000 units, or null for an empty list or when none is
	/// closer; ties keep the earlier element.
	/// </summary>
	public GameObject proche( List<GameObject> arrayPlayers, Vector3 pos ) 
	{
		GameObject nearest 	= null;
		float dist 		= 1000;
		
		foreach( GameObject player in arrayPlayers ) 	
		{
			float currDist =Vector3.Distance(player.transform.position,pos);
				if (currDist < dist) {
					dist = currDist;
					nearest = player;
				}	
		}
		
		return nearest;
	}
	
	
	void LateUpdate (){
		canchange = false;
	}
}
