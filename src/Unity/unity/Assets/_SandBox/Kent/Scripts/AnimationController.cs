/*
 * Plays locomotion clips on a legacy Animation component according to a state that other code sets
 * through State. After Start it waits in LOADING until the idle, walk and run clips all exist,
 * then switches to IDLE. From then on each Update cross-fades to the clip for the current state,
 * and EVENT_MODE leaves the Animation alone.
 */
using UnityEngine;

[RequireComponent(typeof(PMO_CharacterController))]
public class AnimationController : MonoBehaviour {
	
	public Animation target;
	public enum ControllerState{
		LOADING,
		RUN,
		IDLE,
		WALK,
		EVENT_MODE,
	}
	
	private string IdleAnimation = "Gact_Bas_Basic";
	private string WalkAnimation = "Gact_Bas_Walk";
	private string RunAnimation = "Gact_Bas_Run";	
	
	[HideInInspector]
	public ControllerState controllerState = ControllerState.IDLE;
	
	public ControllerState State
	{
		get{return controllerState;}
		set{controllerState = value;}
	}
	
	void Reset ()
	{
		Setup();
	}
	
	void Awake ()
	{
	}
	
	void Setup(){
		if(this.target == null){
			this.target = this.GetComponent<Animation>();
		}
	}
	
	void Start(){
		Setup();
		// Start overrides the IDLE default, so nothing is cross-faded before the clips are
		// confirmed.
		controllerState = ControllerState.LOADING;
	}
	
	
	// Update is called once per frame
	void Update ()
	{
		switch(this.controllerState){
		case ControllerState.IDLE:
			target.CrossFade(this.IdleAnimation);	
			break;
		case ControllerState.RUN:
			target.CrossFade(this.RunAnimation);
			break;
		case ControllerState.WALK:
			target.CrossFade(this.WalkAnimation);
			break;
		case ControllerState.EVENT_MODE:
			break;
		case ControllerState.LOADING:
			if(CheckAnimation()){
				this.controllerState = ControllerState.IDLE;
			}
			break;
		}
	}
	
	private bool CheckAnimation()
	{
		return target[IdleAnimation] && target[RunAnimation] && target[WalkAnimation];
	}
}
