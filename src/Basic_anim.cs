/*
 * Runs one character, either the player or a bot, mainly from LateUpdate. Each frame it calls the
 * current action delegate held in Enum and builds steering input: random bot buttons or player
 * distance input. It probes forward and down with raycasts and blends input, impact knockback and
 * jump offsets into the velocity field. Actions are looked up by the make string through
 * select_action, applied once by Every_Start under the onetime guard, and undone by Every_End. The
 * damage entry points all end in check_if_life, which handles death and reports it to easy.me.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Reflection;
using System.Linq;

public class Basic_anim : MonoBehaviour {
    
    public string choice;
    public static string[] choix;
    public AnimationHandle animationState;
    public string info;
    public string make;
    public int iam;
    public MoveStyle move_style;
    [SerializeField]
    public EnumeratedDelegate<EMenuMode, GUIMethod> Enum;
    public EMenuMode change;
    public List<MethodInfo> newww;  
    public Animator meca; // récupérer l'Animator
    public CharacterController car;
    public NavMeshAgent nav;
    public Rigidbody rig;
    public List<Anim>Action;

    public bool get_stuff;
    public Weapon weapon;
    public GameObject [] stuff_obj;
    public GameObject stuffpos;
    /// <summary>
    /// Current speed cap that movement accelerates toward; Go_Mount raises it to max_mount_speed
    /// and Dis_Mount restores max_base_speed.
    /// </summary>
    public float max_speed=5;
    public float max_base_speed=5;
    public float max_mount_speed=15;
    public Vector3 last_pos;
    public Vector3 velocity;
    public Vector3 velocity_jump;
    public Vector3 new_velocity;
    public Vector3 directionVector;
    /// <summary>
    /// Knockback added to new_velocity every frame, then moved toward zero at 60 units per second;
    /// written by takedmg, dmg_explo, Every_Start and other characters' dash hits.
    /// </summary>
    public Vector3 velocity_boost_on_impact;
    public float move_speed;
    public float move_rotation;
    public float boost;
    public bool dead;
    public GameObject Target;
    public GameObject cam;
    public bool bot;
    public GameObject pos_grenade;
    public Transform hand;
    /// <summary>
    /// Set by hit_ground: true only when a downward ray meets something within 0.3 units.
    /// </summary>
    public bool OnGroud;
    public List<GameObject> Player;

    public bool atk;
    public int life = 5;

    public float makedmg;
    /// <summary>
    /// Guard so Every_Start applies an action's effects once; Every_End, Jump, Jump_end and the
    /// move state in LateUpdate clear it again.
    /// </summary>
    public bool onetime;

    public float jump_power;
    public AnimationCurve Jump_curve;

    public GameObject Mount;


    public GameObject hit_forward_obj;
    public Vector3 shootpos;
    public AnimationClip animClip;

    public bool one_grenade;


   [SerializeField] // création d'une enum 
    public enum Imake
    {
        no,
        jump,
        atk,
        shoot,
        hit,
		bighit,
		dash,
		Explosion,
        atk2,
        atk3,
        atk4
    }

    [System.Serializable]
    public class Anim
    {
        public Imake mode;
        public AnimationClip animation;
        public float speedAnimation = 1;
        public float attackTimer = 0.5f; // time between attack for combo attack
        public float multipleDamage = 1; // damage multiplier for combo attack
        public float flichValue; // to know if it has a flich animation controlled by the middleware
        public bool speedTuning; // if you want to speed up or down the flich animation while hero attacks

        public GameObject attackFX; //particles in asset pack for different attack (to change if it doesn't go with your root motion files)
        public AudioClip soundFX; //effet sonore
        public Direction_vector direct;
        public float boost;
        public bool ready;
        public GameObject shoot;
        public GameObject Explosion;

        public float Dmg_on_dash;
        public float Velo_on_dash;
        public bool stop_move;
        public float atk_power;
        public AnimationCurve curve;
    }

    /// <summary>
    /// Bot button presses: bot_now clears all four each call, then sets at most one when the target
    /// is within 15 units.
    /// </summary>
    public bool bta;
    public bool btb;
    public bool btx;
    public bool bty;

    

    public float bh; // hor
    public float bv; // ver
    public bool gravity;
    /// <summary>
    /// World height captured by Jump_Start; Jump places the character at this height plus the curve
    /// offset.
    /// </summary>
    public float jump_start;

    public GameObject Explosion_obj;
    /// <summary>
    /// Copied from the action in Every_Start; while this and Velo_on_dash are both nonzero, the
    /// next CharacterController hit deals them and zeroes both, so one arming hurts one character.
    /// </summary>
    public float Dmg_on_dash;
    public float Velo_on_dash;
    public bool strafe;

    public GameObject[] waypoint;
    public AudioSource odio;
    public void no()
    {}

    void Awake()
    {
            // The methods are listed in the same order as the members of EMenuMode: no, Atk,
            // Jump_Start, Jump, Jump_end.
            Enum = new EnumeratedDelegate<EMenuMode, GUIMethod>
                (new GUIMethod[] { no, Atk, Jump_Start, Jump, Jump_end });  
    }
// Use this for initialization
    void Start()
    {
        // Only the player registers itself and its spawn position and rotation in easy.me; bots
        // skip this.
        if(!bot)
        {
         easy.me.iam=gameObject;
         easy.me.player=gameObject;
         easy.me.pp_start_pos=transform.position;
         easy.me.pp_start_rot=transform.rotation;
         easy.me.scriptplayer=this;
        }


        if(gameObject.GetComponent<Rigidbody>()!=null)
        {rig =gameObject.GetComponent<Rigidbody>();}
        meca = gameObject.GetComponentInChildren<Animator>(); // récupérer l'Animator

         // Integer Random.Range excludes its upper bound, so the waypoint index below stays within
         // the array.
         waypoint=GameObject.FindGameObjectsWithTag("Respawn");
                if(gameObject.GetComponent<AudioSource>()!=null)
            {odio =gameObject.GetComponent<AudioSource>();}

         
        car =gameObject.GetComponent<CharacterController>();
        if(gameObject.GetComponent<NavMeshAgent>()!=null)
        {nav =gameObject.GetComponent<NavMeshAgent>();}

         


            if(bot==true)
            {  
                Target=waypoint[UnityEngine.Random.Range(0,waypoint.Length)];
                Target=easy.me.player;

                    // These timers call one, two, tree and zero by method name every 1, 3, 5 and
                    // 0.3 seconds, so renaming those methods stops the calls without a compile
                    // error.
                    InvokeRepeating("one",1,1);
                    InvokeRepeating("two",3,3);
                    InvokeRepeating("tree",5,5);
                    InvokeRepeating("zero",0.3f,0.3f);
            }


        if(get_stuff==true)
        {
            if(bot)
            {
                    // Bots get a random weapon prefab, while the player uses the index
                    // GameManager.me.incar.
                    GameObject weapon_prefab=stuff_obj[UnityEngine.Random.Range(0,stuff_obj.Length)];

                        GameObject weapon=Instantiate(weapon_prefab,stuffpos.transform.position,weapon_prefab.transform.rotation)as GameObject;
                        // After parenting, the local rotation and position are zeroed so the
                        // weapon sits exactly on stuffpos whatever the spawn point was.
                        weapon.transform.parent=stuffpos.transform;
                        weapon.transform.localEulerAngles=Vector3.zero;
                        weapon.transform.localPosition=Vector3.zero;
            }
            else
            {
                        GameObject weapon=Instantiate(stuff_obj[GameManager.me.incar],stuffpos.transform.localPosition,Quaternion.identity)as GameObject;
                        weapon.transform.parent=stuffpos.transform;
                        weapon.transform.localEulerAngles=Vector3.zero;
                        weapon.transform.localPosition=Vector3.zero;

            }
        }


        
    }
    public void check_target()
    {

        // Gathers Player-tagged objects other than itself that carry a Basic_anim. When none
        // remain, Target is left unchanged, which can leave it null.
        Player=new List<GameObject>((GameObject.FindGameObjectsWithTag("Player")));
         Player=Player.Where(EnemyChar=>EnemyChar!=gameObject && EnemyChar.GetComponent<Basic_anim>()!=null).ToList();
         if(Player.Count!=0)
         {Target=Player[UnityEngine.Random.Range(0,Player.Count)];}
        
    }
    public void bot_do()
    {

    }
    public void Move()
    {  
       

    }
    public GameObject hit_forward()
    {
        RaycastHit hit;
        // The mask covers every layer except the character's own, so the ray skips its own
        // collider. For layer 8, 1<<8 is 256 and inverting it excludes only layer 8.
        int layer=1 << gameObject.layer;
        layer=~layer;

        Vector3 pos=transform.position;
        // The ray starts 0.35 units above the pivot and reaches 0.5 units ahead.
        pos.y+=0.35f;
        Debug.DrawLine(pos, pos + transform.forward * 0.5f,Color.red,1f);
        
        if(Physics.Raycast(pos, transform.forward,out hit,0.5f, layer))
        {
            // Eases surfaceNormal toward the hit normal by lerpSpeed*deltaTime; with lerpSpeed 0
            // it does not change.
            surfaceNormal = Vector3.Lerp(surfaceNormal, hit.normal, lerpSpeed * Time.deltaTime);
            return hit.collider.gameObject;
        }
        return null;



    }
    public void Atk()
    {


    }
    public void Every_Start()
    {   if(!onetime)
        {
        onetime=true;
        
     // Returns -1 for make "no" or when no Action entry matches, and then nothing below runs.
     int id_finalkit=select_action(make);
     Debug.Log(make+"ATK"+id_finalkit);
        if(id_finalkit!=-1)
        {

        if(Action[id_finalkit].attackFX!=null)
        {GameObject fx =Instantiate(Action[id_finalkit].attackFX,transform.position, transform.rotation) as GameObject;
            fx.transform.parent=transform;
            Destroy(fx,1.5f);
        }
        // The sound is skipped while the source is already playing, so an earlier clip is not cut
        // off.
        if(Action[id_finalkit].soundFX!=null && !odio.isPlaying)
        {
            Debug.Log("Play Sound");
            odio.clip=Action[id_finalkit].soundFX;
            odio.Play();
        }
        if(Action[id_finalkit].shoot!=null)
        {
        Shoot(Action[id_finalkit].shoot);
        }

        if(Action[id_finalkit].Explosion!=null)
        {
        // The explosion is only stored here; hit_ground spawns it on the next grounded check and
        // clears it, so it fires once on landing.
        Explosion_obj=Action[id_finalkit].Explosion;
        }


        Dmg_on_dash=Action[id_finalkit].Dmg_on_dash;
        Velo_on_dash=Action[id_finalkit].Velo_on_dash;
       
        

        // Sends the action's ready flag to this object and its children; Every_End sends false
        // again.
        gameObject.BroadcastMessage("ready_to_fight",Action[id_finalkit].ready);
        if(Action[id_finalkit].direct!= Direction_vector.nothing)
        {
         // For example, direct forward with boost 3 stores transform.forward*3, which decays at 60
         // units per second in LateUpdate.
         velocity_boost_on_impact= direction_vector(Action[id_finalkit].direct)* Action[id_finalkit].boost;
        }
         
         if(Action[id_finalkit].stop_move)
         {
            // Zeroes steering in LateUpdate until Every_End sets can_move back to true.
            can_move=false;
         }
         
         }
        }

        
    }
    public void Every_Update()
    {
       
    }
    public void Every_End()
    {
        onetime=false;
        can_move=true;
        gameObject.BroadcastMessage("ready_to_fight",false,SendMessageOptions.DontRequireReceiver);

    
        
    }

    public void Explosion(GameObject expl)
    {
        Debug.Log("Explosion");
        Instantiate(expl,transform.position,Quaternion.identity);
        // Sweeps a 15-unit sphere 15 units upward and sends dmg_explo, with this as the source, to
        // each hit collider not on this object.
        RaycastHit [] hits=   Physics.SphereCastAll(transform.position, 15, transform.up,15);
        for(int i=0;i<hits.Length;i++)
        {
            if(hits[i].collider.gameObject!=gameObject)
            {
                hits[i].collider.gameObject.SendMessage("dmg_explo",this,SendMessageOptions.DontRequireReceiver);
            }
        }
        
    }

    public void Shoot(GameObject obj)
    {
        // shootpos is added in world axes, so the offset does not turn with the character; the
        // missile is destroyed after 1 second.
        GameObject missile=Instantiate(obj,transform.position+shootpos,transform.rotation)as GameObject;

         Destroy(missile,1f);
        

         // Gives the missile a reference to the character that fired it.
         missile.GetComponent<Missile>().mono=this;

    }
     public void begin_anim()
     {
        
     }
    public void Jump_Start()
     {
                Debug.Log("Jump_Start");
                jump_start=transform.position.y;

     }

    public void Jump(){
            Debug.Log("Jump");
            AnimatorStateInfo currentState = meca.GetCurrentAnimatorStateInfo(0);


            // Keeps only the fraction of a looping state, so a normalized time of 2.4 becomes 0.4.
            float normalizedTime = currentState.normalizedTime % 1;
            

            Vector3 pos=transform.position;
            Debug.Log("currentState.length"+currentState.length);
            

            // Height above jump_start is jump_power times the curve value: jump_power 2 and a
            // curve value of 0.5 put the character 1 unit up.
            float output=Jump_curve.Evaluate(normalizedTime);
            float jump=jump_power*output;

            pos.y=jump_start+jump;

           if(OnGroud==false || normalizedTime<0.3f)

            {
            if(normalizedTime>0.05f)
            transform.position=pos;
            onetime=false;

            if( hit_forward_obj!=null)
            {
                


            }


            }

            
            if(normalizedTime>=0.9f)
            {


            }



    }
    
   public void Jump_end()
   {
        Debug.Log("end jump");
        onetime=false;
        // Returns the Animator to the move state and drops any leftover jump velocity.
        meca.Play("move"); 

        velocity_jump=Vector3.zero;
        

   }


    public void push()
    {
        if(hit_forward_obj!=null)
        { 



        }

    }
    public void grip_update()
    {
       
          
             
            gravity=false;
            
        
          
    }


    public void takedmg(Basic_anim action)
    {
       
        // A character's own attack does not damage it.
        if(action==this)
        {
            return;
        }

        Debug.Log("TaKEDMG");
        int id_action=select_action(action.make);
        if(id_action!=-1)   
       {
       // When the attacker's make matches an action, this character is pushed 0.5 units directly
       // away from the attacker.
       velocity_boost_on_impact=(transform.position-action.gameObject.transform.position).normalized*0.5f;

       }
            // invu blocks further hits until after_hit clears it 0.1 seconds later; dead
            // characters take no more hits here.
            if(!invu && !dead)
        {
        invu=true;
        life--;

        easy.me.score+=UnityEngine.Random.Range (100,200); // random entre 100 et 200

        int resultAnim = meca.GetCurrentAnimatorStateInfo (0).fullPathHash;

                // The hit animation is not restarted if the character is already in the hit state.
                if(resultAnim != Animator.StringToHash("Base Layer.hit"))
                    {
                    meca.Play ("hit");
                   }
                   else
                   {
                   }
        check_if_life();

        Invoke("after_hit",0.1f);
        }


    }

    public void dmg_explo(Basic_anim action)
    {
         // Knockback shrinks with distance. At 4 units, 10-4 gives 6, so the push is 3 units along
         // the direction away from the blast and its vertical part is multiplied by 6 again. At 10
         // units or more there is no push, but one life is still lost.
         float distance  = Vector3.Distance(transform.position, action.gameObject.transform.position);
         distance=Mathf.Clamp(10-distance,0,10);
         Vector3 knockback=( transform.position - action.gameObject.transform.position).normalized*distance/2;
         
         knockback.y*=distance;

         velocity_boost_on_impact+=knockback;

         life--;
         easy.me.score+=25;

         
         check_if_life();
    }

    public void takedmg_direct(int dmg)
    {
     

        // Unlike takedmg_direct2, this also adds the damage to easy.me.score.
        life-=dmg;
        easy.me.score+=dmg;
        

        check_if_life();


    }

    public void takedmg_direct2(int dmg)
    {
     

        // Damage with no score change; LateUpdate uses it to kill characters that fall below -140.
        life-=dmg;
        check_if_life();


    }
   

    public void check_if_life()
    {

        if(bot==false)
        { 

            // For the player, the life display is refreshed on every call, not only on death.
            easy.me.UIlife.change(life);


        }
        // Death comes at zero life, so a character starting with 5 life dies on the fifth single
        // hit; dead stops this block from running twice.
        if(life<=0 && !dead)
        {
            
            dead=true;

                meca.Play("dead",0,0); // layers start of the anim
                meca.SetBool("dead",true);
                if(!bot)
                {
                    easy.me.finish();
                }
                else if(bot)
                {
                    easy.me.bot_dead();
                    // The 3-second delay leaves time for the dead animation before the bot is
                    // removed.
                    Destroy(gameObject,3);
                }
            }
        }
    

    public void after_hit()
    {
        invu=false;
    }
   

   
    public void Death()
    {
        
       
    }
      

    public void change_action(string action)
    {
        // The name is passed to Enum, whose current function LateUpdate then runs each frame.
        Enum.SetFunctionByName(action);
    }

    public void Move_now()
    {
       

    }
    public void bot_now()
    {

                    bv=1;
                     float maxAngleToDetectEnemy=5;
                     // aimFactor is the signed angle in degrees times 5, clamped to -1..1. A
                     // target at local (1,0,1) gives 45 degrees, 225 and then 1, so any angle
                     // above 0.2 degrees steers at full rate.
                     Vector3 localTarget = transform.InverseTransformPoint (Target.transform.position);
                     float angleToTarget = Mathf.Atan2 (localTarget.x, localTarget.z) * Mathf.Rad2Deg;
                     float aimFactor = Mathf.Clamp( angleToTarget * maxAngleToDetectEnemy, -1, 1);
                     bh=aimFactor;

                    lookme(Target);
                     float distance= Vector3.Distance(transform.position, Target.transform.position);


                     bta=false;
                     btb=false;
                     btx=false;
                     bty=false;
                    // Within 15 units the bot stops and presses one random button; integer
                    // Range(0,4) returns 0 to 3.
                    if (distance < 15 )
                    {
                        // If the target is not a character, for example a waypoint, a new target
                        // is chosen and no button is pressed this frame.
                        if(Target.GetComponent<Basic_anim>()==null)
                        {
                            check_target();
                            return;
                        }
                        bv=0;
                        bh=0;
                        int button =UnityEngine.Random.Range(0,4);
                        if (button == 0)
                            {
                                bta=true;
                            }
                          else if(button == 1)
                            {
                                btb=true;
                            } 
                          else if(button == 2)
                            {
                                btx=true;
                            } 
                          else if(button == 3)
                            {
                                bty=true;
                            } 
                    }

                    
    }
    public void player_now()
    {
        
    }

    public void hit_ground()
    {
        RaycastHit hit;

        Debug.DrawLine(transform.position, transform.position-transform.up*0.5f,Color.green,1f);

        // Ground counts only within 0.3 units; a farther hit up to 100 units, or no hit, means
        // airborne.
        if(Physics.Raycast(transform.position, -transform.up,out hit,100))
        {
            if(hit.distance>0.3f)
            {OnGroud=false;}
            else
            {
              surfaceNormal = Vector3.Lerp(surfaceNormal, hit.normal, lerpSpeed * Time.deltaTime);

              // Records the time of the last ground contact, as OnControllerColliderHit does for
              // Terrain.
              last_hit=Time.time;

             OnGroud=true;
             if(Explosion_obj!=null)
             {
                Explosion(Explosion_obj);
                    Explosion_obj=null;
             }
            }
        }
        else
        {
            OnGroud=false;
        }

    }

    public float Distance;

    void LateUpdate () {
  
            // While easy.me.gopos is set, the character is pinned to it each frame and its agent
            // is stopped.
            if(easy.me.gopos!=null)
        {
            transform.position=easy.me.gopos.transform.position ;
          transform.rotation=easy.me.gopos.transform.rotation;
          if(nav!=null){nav.Stop();}
        }
        else
        {
            if(nav!=null){nav.Resume();}
        }


        if(transform.position.y<-140)
        {
            // Falling below -140 deals 5000 damage, enough to trigger death through check_if_life.
            takedmg_direct2(5000);
        }


        if(Target==null)
        {
            check_target();
        }
        //===============
        if(!dead)
        {
            Enum.CurrentFunction();  // State Machine
            push();
        }

        if(bot)
        {
            bot_now();
        }
        else
        {
            player_now();
            // Player forward input grows with distance to easy.me.hit_pos: 2.5 units gives 0.5,
            // and 5 or more gives 1. Bots do not update Distance here.
            Distance =Vector3.Distance(transform.position, easy.me.hit_pos.position);
            bv=Mathf.Clamp(Distance/5,0,1);
        }

        // Runs after bot or player input, so stop_move and mounting override any steering.
        if(!can_move)
        {
            bh=0;
            bv=0;
        }

        hit_forward_obj=hit_forward();
        hit_ground();
        if( hit_forward_obj!=null)
        {
            if(hit_forward_obj.GetComponent<Rigidbody>()!=null)
        {
            
        }
      
        }

        if(Distance>5)
        {
            // With Distance above 5, bv goes from 1 to 2, doubling forward speed in the non-strafe
            // formula.
            bv*=2;
        }

        int resultAnim = meca.GetCurrentAnimatorStateInfo (0).fullPathHash;
            if(resultAnim == Animator.StringToHash ("Base Layer.jump"))
                {
                // Gravity is turned off only while the Animator is in the jump state.
                gravity=false;
                 }
                 else
                {
                    gravity=true;
                }

        
     if(Mathf.Abs(bh)+Mathf.Abs(bv)!=0)
     {

               // Eases toward max_speed by deltaTime*20 per frame. At 60 fps that is a factor of
               // about 0.33, so from 0 toward 5 the first frame reaches about 1.67; with no input
               // the speed drops to 0 at once.
               move_speed=Mathf.Lerp(move_speed,max_speed,Time.deltaTime*20); // accéleration progressive
     }else
     {
         move_speed=0;
     }

     


if(!bot)
{

}

       if(strafe)
            {
                // Strafe always moves forward, at speed plus boost plus the summed input size.
                new_velocity=transform.forward*(move_speed+ boost  +(   Mathf.Abs(bh)+Mathf.Abs(bv)))*Time.deltaTime;
            }else
            {
                // Otherwise sideways input moves at half speed: move_speed 5 with bh 1 and bv 1
                // gives 2.5 to the right and 5 forward, scaled by deltaTime.
                new_velocity=(transform.right*(move_speed/2*bh) + transform.forward*(move_speed*bv))*Time.deltaTime;
            }
        

        new_velocity+=velocity_boost_on_impact;
        new_velocity+=velocity_jump;




        // Both decay at 60 units per second, so a boost of 3 is gone in 0.05 seconds.
        boost=Mathf.MoveTowards(boost,0,Time.deltaTime*60);
        velocity_boost_on_impact=Vector3.MoveTowards(velocity_boost_on_impact,Vector3.zero,Time.deltaTime*60);



        
        velocity=Vector3.Lerp(velocity,new_velocity,Time.deltaTime*20);
    
    if(dead)
    {

        velocity=Vector3.zero;
    }


    if(bot)
    {
    }
    
        if(resultAnim == Animator.StringToHash ("Base Layer.move"))
            {
                        onetime=false;
                // Rand gets 0, 1 or 2, drawn anew every frame the move state is active.
                meca.SetFloat("Rand", UnityEngine.Random.Range(0,3) );

            }
    else
    {}

         if(resultAnim == Animator.StringToHash ("Base Layer.move"))
            {
                info="Move";

            }  
            else  if(resultAnim == Animator.StringToHash ("Base Layer.bta"))
            {
            }  
            else  if(resultAnim == Animator.StringToHash ("Base Layer.btb"))
            {
            }  
             else  if(resultAnim == Animator.StringToHash ("Base Layer.bty"))
            {
            }  
            else  if(resultAnim == Animator.StringToHash ("Base Layer.btx"))
            {
            }  
            else  if(resultAnim == Animator.StringToHash ("Base Layer.jump"))
            {
                info="Jump";
            }  





            if(resultAnim == Animator.StringToHash ("Base Layer.Rifle_Hit_L_1"))
            {
            }   

    }
    //==========================
    //========================== Simple code 
    public void calcul_move()
{
}
    //=================================================
    //========================== Nav agent 



    public void nav_mesh_update()
    {
        // With no hit_pos there is no destination, so the agent keeps its current one.
        if(easy.me.hit_pos==null)
        {
                return;
        }
        nav.SetDestination (easy.me.hit_pos.position);
    }
    //=================================================

    public float last_hit;
    public float lerpSpeed;


   public float Magnitude;
   public Vector3 calcul_velocity;
    public void FixedUpdate() { 


        if(nav!=null)
        {
        nav_mesh_update();}

         // Inside FixedUpdate, Time.deltaTime returns the fixed step. A move of 0.1 units over
         // 0.02 seconds gives a measured speed of 5.
         calcul_velocity=(transform.position- last_pos)/Time.deltaTime;

       
        Magnitude=calcul_velocity.magnitude;

        // Stored after the measurement so the next step measures from here.
        last_pos=transform.position;
    }
    //==========================
            
    public bool isMount;
    public void Go_Mount()
    {
        
        Debug.Log("Go_Mount");
        isMount=true;
        Mount.SendMessage("Go_Mount");
        // Movement stays frozen while mounted, the speed cap rises, and the dynamite, shoot and
        // start-fight buttons are hidden.
        can_move=false;
        max_speed=max_mount_speed;

                        easy.me.bouton_dynamite.GetComponent<ETCButton>().visible=false;
        easy.me.bouton_shoot.GetComponent<ETCButton>().visible=false;
        easy.me.bouton_start_fight.GetComponent<ETCButton>().visible=false;
        

    }

    public void takedmgB()
    {
        Debug.Log("hit");
        // Only the player loses life here, and from the shared easy.me.life rather than this
        // character's life.
        if(!bot)
        {
            easy.me.life--;
            easy.me.UIlife.change(easy.me.life);
            // The level ends when the shared easy.me.life lowered above reaches zero.
            if(easy.me.life<=0)
            {
                easy.me.finish();
            }
        }

    }


    public Vector3 mount_offset;



    public void Dis_Mount()
    {
        Debug.Log("Dis_Mount");
        isMount=false;
        Mount.SendMessage("Dis_Mount");
        // can_move stays false after dismounting; Every_End is the shown place that sets it back
        // to true.
        can_move=false;
        max_speed=max_base_speed;
    }


    public void OnTriggerEnter(Collider Other)
    {
        
        if(Other.gameObject.tag=="Cheval")
        {
  
        }


        // The dynamite button is shown while inside a Build trigger and hidden again in
        // OnTriggerExit; Saloon does the same for the start-fight button.
        if(Other.gameObject.tag=="Build")
        {
                easy.me.bouton_dynamite.GetComponent<ETCButton>().visible=true;
  
        }

        if(Other.gameObject.tag=="Saloon")
        {
            easy.me.bouton_start_fight.GetComponent<ETCButton>().visible=true;
  
        }
    }
    public void OnTriggerStay(Collider Other)
    {

        
        if(Other.gameObject.tag=="Cheval")
        {


              


        }


        if(Other.gameObject.tag=="Build")
        {

  
        }

        if(Other.gameObject.tag=="Saloon")
        {
  
        }
    }
    public void OnTriggerExit(Collider Other)
    { 
        if(Other.gameObject.tag=="Cheval")
        {


        }
        if(Other.gameObject.tag=="Build")
        {
            easy.me.bouton_dynamite.GetComponent<ETCButton>().visible=false;
        }

        if(Other.gameObject.tag=="Saloon")
        {
            easy.me.bouton_start_fight.GetComponent<ETCButton>().visible=false;
        }


    }

    public float last_velocity;

    public void OnCollisionStay(Collision Other)
    { 


        if(Other.gameObject.tag=="Cheval")
        {
            // While touching a Cheval object, the rigidbody's linear and angular motion are
            // cleared every physics contact step.
            rig.velocity=Vector3.zero;
            rig.angularVelocity=Vector3.zero;
        }

    }



    public void lookme(GameObject target)
    {
        if(target!=null  && !dead)
        {

        Vector3 dir = target.transform.position - this.transform.position;

        // Flattening the direction keeps the turn to yaw only, so the character never tilts toward
        // a higher or lower target.
        dir.y=0;

        Quaternion look_rotation = Quaternion.LookRotation(dir);
        //Use time to make the rotation smoth
        this.transform.rotation = Quaternion.Lerp(this.transform.rotation, look_rotation, Time.deltaTime*4);
        }
    }

    public void inpout()
    {
        
    }    
    public bool check_player(Vector3 pos, Vector3 look)
    {
        bool  hit_player= false;
        RaycastHit hit;  //creation d'un raycast point zero
        // 1<<8 is 256, a mask that hits only layer 8, up to 100 units.
        int layer = 1 << 8 ;


        if (Physics.Raycast (pos, look, out hit, 100 ,layer))
            {
                hit_player=true;
            } else 
            {
                    
            }
        return hit_player;
    }


    void OnControllerColliderHit(ControllerColliderHit hit) {
        if(hit.gameObject.tag=="Terrain")
        {
         surfaceNormal = Vector3.Lerp(surfaceNormal, hit.normal, lerpSpeed * Time.deltaTime);
         last_hit=Time.time;

        }

        if(Dmg_on_dash!=0 && Velo_on_dash!=0)
        {
                if(hit.gameObject.GetComponent<CharacterController>()!=null)
        {
          
            Vector3 knockback=(hit.gameObject.transform.position-transform.position).normalized*Velo_on_dash;
            // Overwrites, rather than adds to, the other character's knockback, then applies the
            // dash damage and restarts its bighit animation.
            hit.gameObject.GetComponent<Basic_anim>().velocity_boost_on_impact=knockback;
            hit.gameObject.GetComponent<Basic_anim>().takedmg_direct((int) Dmg_on_dash);

           hit.gameObject.GetComponent<Basic_anim>().meca.Play("bighit",0,0); // layers start of the anim
            Debug.Log("HIT CARAH");

            // Disarms the dash so later contacts in the same dash deal nothing.
            Dmg_on_dash=0;
            Velo_on_dash=0;

        }
        }

        

    }

    

    public int select_action(string select)
    {
        if(select!="no")
        {
             for (int i=0 ; i < Action.Count ; i++)
            {
                // Enum.Parse is case-sensitive and throws ArgumentException for a name that is not
                // an Imake member; make "atk2" parses to Imake.atk2 and returns the first entry
                // with that mode.
                if(Action[i].mode== (Imake)System.Enum.Parse(typeof(Imake),select))
                {
                    return i;
                }
            }

        }
        
            return -1;
    }




    public bool pause;
    public void one()
    {

    }
    public void two()
    {

        // Every 3 seconds the bot's pause flag is cleared.
        pause=false;

    }
    public void tree()
    {
        if(UnityEngine.Random.Range(0,75)>75)
        {
        pause=true;
        }
    }

    public void zero()
    {

    }

    
    public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
        
    }

    public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){



    }

    public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
    }

    public void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){

    }

    public void OnStateIK(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
    }

    public void OnStateMachineEnter(Animator animator, int stateMachinePathHash){
    }

    public void OnStateMachineExit(Animator animator, int stateMachinePathHash){
    }

    //-------------------
    //animation
    public delegate void AnimationHandle();

    [SerializeField]
    public enum Direction_vector
    {
        nothing,
        forward,
        backward,
        up,
        down,
        hit
	 }
    /// <summary>
    /// Turns an Action's direct setting into a world direction from the character's transform;
    /// nothing yields Vector3.zero.
    /// </summary>
    public Vector3 direction_vector(Direction_vector direct)
    {
        Vector3 dir=Vector3.zero;

       if(direct ==Direction_vector.nothing)
        {    
            
        }
        else if(direct ==Direction_vector.backward)
        {    
             dir=-transform.forward;
        }
        else if(direct ==Direction_vector.down)
        {    
             dir=-transform.up;
        }
        else if(direct ==Direction_vector.forward)
        {    
             dir=transform.forward;
        }
        else if(direct ==Direction_vector.hit)
        {    
            
            // hit points at the current target, normalized, and falls back to facing forward when
            // there is no target.
            if(Target!=null)
            dir=( Target.transform.position - transform.position ).normalized ;
           else
            dir=transform.forward;

        }
        else if(direct ==Direction_vector.up)
        {    
             dir=transform.up;
        }
        else if(direct ==Direction_vector.up)
        {    
             dir=transform.right;
        }
        else if(direct ==Direction_vector.up)
        {    
             dir=-transform.right;
        }
        return dir;
    }

    [SerializeField]
    public enum MoveStyle
    {
        nothing,
        Nav,
        Car,
        Rig
    }

    /// <summary>
    /// The member order matches the delegate array built in Awake.
    /// </summary>
    [SerializeField]
    public enum EMenuMode
    {
        no,
    Atk,
    Jump_Start,
    Jump,
    Jump_end



    }

    [SerializeField]
    public Dictionary<string, Anim> diction = new Dictionary<string, Anim>();   
    public List<string> _keys = new List<string>();
    public List<Anim> _values = new List<Anim>();
    
    

    public bool can_move=true;
   

    public bool gobot;

  

	/// <summary>
	/// Eased toward contact normals by hit_forward, hit_ground and Terrain collisions at
	/// lerpSpeed*deltaTime.
	/// </summary>
	public Vector3 surfaceNormal;
    
    public delegate void GUIMethod();
    
    
	public bool invu;

}
