/*
 * A UI button that, on press, forwards an action named after its doo value to the Menu singleton.
 * The call goes either as a coroutine or as a SendMessage carrying a string or an int. A
 * held-state flag is set on press and cleared on release.
 */
using UnityEngine.EventSystems;
using UnityEngine;


public class bouton : MonoBehaviour, IPointerUpHandler, IPointerDownHandler {
	[SerializeField]
	public enum Do{
		Golevel 
		,Facebook
		,Tweeter
		,Gauche
		,Droite
		,Buy
		,Garvaro
		,GolevelNumber
		,Buy_all
		,Boost
		,GoToThisLevel 
		
	};
	/// <summary>
	/// Its name is used verbatim as the coroutine or method name looked up on Menu.
	/// </summary>
	public Do doo ;
    public bool ready;
    public float next_time=0;
    /// <summary>
    /// Sent as the argument only when info is empty.
    /// </summary>
    public int type;
    /// <summary>
    /// When true, the action runs as a Menu coroutine and takes this GameObject's name as its int
    /// argument.
    /// </summary>
    public bool routine;
    /// <summary>
    /// A non-empty value is sent instead of type.
    /// </summary>
    public string info;
    public int cost;
    // Use this for initialization
	void Start () {
	
	}
	public void OnPointerUp(PointerEventData eventData){
		Debug.Log("OnPointerUp");
		// Ends the held state that Update checks.
		ready = false;
	}
	public void OnPointerDown(PointerEventData eventData){
		Debug.Log("OnPointerDown");
		ready = true;
		// Without a Menu instance in the scene a press does nothing beyond setting ready.
		if  ( Menu	.me	!=	null	)	{
			if (routine) {
				// int.Parse throws if the object's name is not a whole number, so routine buttons
				// must be named like "3".
				Menu.me.StartCoroutine( doo.ToString(),int.Parse( gameObject.name)) ;
			}
			else{
				Debug.Log("Menu.me.gameObject"+Menu.me.gameObject.name);
				// DontRequireReceiver lets the message go unanswered without an error when Menu
				// has no method of that name.
				if(info != string.Empty)
				Menu.me.gameObject.SendMessage( doo.ToString () , info ,SendMessageOptions.DontRequireReceiver) ;
				else Menu.me.gameObject.SendMessage( doo.ToString () , type ,SendMessageOptions.DontRequireReceiver) ;
			}
		} 
		
	}

    // Update is called once per frame

	void Update () {
        // While the button is held, next_time advances in 0.1 second steps; nothing else reads it
        // here.
        if(next_time	<=	Time.time	&&	ready) {
            next_time=Time.time+0.1f;
        }
        
	}
}
