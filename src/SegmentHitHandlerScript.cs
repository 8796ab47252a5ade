/*
 * Relays SegmentScript hit events through its own static events and scores one point per good hit;
 * a bad hit is reported only after a .01 second Invoke, which a good hit arriving first cancels.
 */
using UnityEngine;

public class SegmentHitHandlerScript: MonoBehaviour {

	public delegate void OnSuccessfulCollisionAction();
	public static event OnSuccessfulCollisionAction OnSuccessfulCollision;
	public delegate void OnCollisionAction();
	public static event OnCollisionAction OnCollision;

	Coroutine hitCheckRoutine;
	public GameObject GameController;
	GameControlScript gameControlScriptRef;


	void Start(){
		gameControlScriptRef = GameController.GetComponent<GameControlScript>();
	}

	void OnEnable(){
		SegmentScript.OnSuccessfulCollision+= CallGoodHit;
		SegmentScript.OnCollision+= CallBadHit;
	}

	void OnDisable(){
		SegmentScript.OnSuccessfulCollision-= CallGoodHit;
		SegmentScript.OnCollision-= CallBadHit;
	}

	
	public void CallGoodHit(){
		// CancelInvoke drops every pending Invoke on this component, including a queued
		// BadHitResult.
		CancelInvoke();
		if (OnSuccessfulCollision!=null){
			OnSuccessfulCollision();
		}
		gameControlScriptRef.ChangeScore(1);
	}

	public void CallBadHit(){
		Invoke("BadHitResult",.01f);
	}

	void BadHitResult(){
		if (OnCollision!=null){
			OnCollision();
		}
	}
}
