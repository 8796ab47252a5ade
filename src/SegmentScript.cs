/*
 * Runs one coloured ring segment that balls strike. When a ball's colour matches, or the shared
 * impossibleToLose flag is on, the segment flashes and spawns a ghost segment. It then adds to its
 * own fill, starts the circle's pattern script filling its neighbours, deactivates the ball and
 * raises OnSuccessfulCollision. A mismatch raises OnCollision and reparents the ball. Fill is held
 * as a value from 0 down to -1 and animated by one coroutine at a time, and reaching -1 reports a
 * filled segment to the game controller.
 */
using UnityEngine;
using System.Collections;

[ExecuteInEditMode]
public class SegmentScript : AllSegmentsScript {

	public delegate void OnCollisionAction();
	public delegate void OnSuccessfulCollisionAction();

	/// <summary>
	/// Static events are shared by every segment, so a subscriber hears hits on all of them.
	/// </summary>
	public static event OnCollisionAction OnCollision;
	public static event OnSuccessfulCollisionAction OnSuccessfulCollision;

	public int colour;
	SpriteRenderer spriteRenderer;
	public int position;

	public GameObject GameController;
	public GameObject BackingSegment;
	public GameObject FillSegment;
	public GameObject FullLightSegment;
	public GameObject FillSegmentCore;
	public GameObject Circle;
	public GameObject[] SegmentComponents;
	ColourScript BackingSegmentColourRef, FillSegmentColourRef, FullLightSegmentColourRef;
	ColourScript[] SegmentComponentsColourRef;
	public SegmentHitHandlerScript SegmentHitHandlerScriptRef;
	GameObject CollidedBall;
	public bool canColide;
	public bool activeLevelSelection;

	/// <summary>
	/// Runs from 0 when empty down to -1 when full; its magnitude drives the fill mesh radius
	/// offset.
	/// </summary>
	private float fillAmount;
	/// <summary>
	/// Kept so a new fill change can stop the animation already running before starting its own.
	/// </summary>
	private Coroutine ChangeSegmentFillRoutine;

	// Use this for initialization
	void Start () 
	{
		BackingSegmentColourRef = BackingSegment.GetComponent<ColourScript>();
		FillSegmentColourRef = FillSegment.GetComponent<ColourScript>();
		FullLightSegmentColourRef = FullLightSegment.GetComponent<ColourScript>();

		SegmentComponentsColourRef = new ColourScript[SegmentComponents.Length];
		for (var i = 0; i < SegmentComponentsColourRef.Length; i++) 
		{
			SegmentComponentsColourRef[i] = SegmentComponents[i].GetComponent<ColourScript>();
		}

		canColide = true;

		origin = new Vector3 (0, 0, 0);
		transform.localPosition = findStartPosition (radius);
	}
	
	/// <summary>
	/// Backing, fill and light parts take the colour index plus 2, the other components take the
	/// raw index, and colour is stored for matching against balls.
	/// </summary>
	public void SetComponentSegmentsColour(int newColour)
	{
		colour = newColour;

		BackingSegmentColourRef.SetColourInt(newColour + 2);
		FullLightSegmentColourRef.SetColourInt(newColour + 2);
		FillSegmentColourRef.SetColourInt(newColour + 2);

		for (var i = 0; i < SegmentComponents.Length; i++) 
		{
			SegmentComponentsColourRef[i].SetColourInt(newColour);
		}
	}

	void OnCollisionEnter2D(Collision2D other)
	{
		if(canColide && other.gameObject.tag == "Ball")
		{
			bool compValue = CompareColourInts(gameObject, other.gameObject);

			if(compValue)
			{
				HitEffect();


				// Example: difficulty 0 gives 1/3 and difficulty 1 gives 2/3, both clamped to 1,
				// so fillChange is 0.2 and five matching hits fill a segment. Difficulty 5 gives
				// 2, so fillChange is 0.1.
				float hitTimeMultiplier = ((TimeScript.GetInstance().difficultyLevel + 1f) / 3f);
				if(hitTimeMultiplier < 1f)
				{
					hitTimeMultiplier = 1f;
				}
				float fillChange = 0.2f / hitTimeMultiplier;
				
				if (!Mathf.Approximately (fillAmount, 1f)) 
				{
					IncreaseSegmentFill (fillChange);
				}

				StartCoroutine(Circle.GetComponent<SegmentPatternSetScript>().FillAdjacentSegments(position, fillChange));
				other.gameObject.SetActive(false);
				other.gameObject.transform.position = origin;


				if(OnSuccessfulCollision != null)
				{
					OnSuccessfulCollision();
				}
			}

			else
			{
				if(OnCollision != null)
				{
					OnCollision();

					// Only when OnCollision has a subscriber is the ball reparented to the
					// segment's parent and every segment on the circle stopped from colliding.
					other.transform.SetParent(transform.parent);
					Circle.GetComponent<SegmentPatternSetScript>().SetSegmentCanColide(false);
				}
			}
		}
	}

	void OnTriggerEnter2D (Collider2D other)
	{
		if(other.gameObject.tag == "Ball")
		{

			// Remembered so the delayed BadHitEffect knows which ball to reparent.
			CollidedBall = other.gameObject;
			bool compValue = CompareColourInts(gameObject, other.gameObject);
			
			if(compValue)
			{
				HitEffect();

				float hitTimeMultiplier = ((TimeScript.GetInstance().difficultyLevel + 1f) / 3f);
				if(hitTimeMultiplier < 1f)
				{
					hitTimeMultiplier = 1f;
				}
				float fillChange = 0.2f / hitTimeMultiplier;
				
				if (!Mathf.Approximately (fillAmount, 1f)) 
				{
					IncreaseSegmentFill (fillChange);

				}
	
				StartCoroutine(Circle.GetComponent<SegmentPatternSetScript>().FillAdjacentSegments(position, fillChange));
				other.gameObject.SetActive(false);
				other.gameObject.transform.position = origin;


					if(OnSuccessfulCollision != null)
					{
						OnSuccessfulCollision();
					}
			}
			
			else
			{
				// Reparenting is delayed 0.01 seconds through Invoke, so CancelBadHitEffectInvoke
				// can stop it before it runs.
				Invoke("BadHitEffect", 0.01f);

				if(OnCollision != null)
				{
					OnCollision();
				}
			}
		}
	}

	public void CancelBadHitEffectInvoke()
	{
		CancelInvoke("BadHitEffect");
	}

	public void BadHitEffect()
	{
		// A ball that was deactivated during the delay is left where it is.
		if(CollidedBall.activeSelf)
		{
			CollidedBall.transform.SetParent(transform.parent);
		}
	}

	public void HitEffect()
	{
		// The backing fades in over 0.1 seconds to alpha 0.3, and HitEffectTimer fades it out
		// again after a third of the ball spawn time.
		StartCoroutine(BackingSegment.GetComponent<ColourScript>().FadeIn(0.1f, 0.3f));
		
		GameController.GetComponent<GameControlScript>().SpawnGhostSegment(colour, radius, transform.eulerAngles.z, transform.position);

		StartCoroutine(HitEffectTimer(TimeScript.GetInstance().ballSpawnTime));
	}

	public void ChangeBackingSegmentAlpha(float newAlpha)
	{
		// The flag is set here and cleared in ResetBackingSegment, bracketing a fade to the given
		// alpha.
		BackingSegmentColourRef.usesColorModifier = true;
		StartCoroutine(BackingSegmentColourRef.FadeIn(0.1f, newAlpha));
	}

	public void ResetBackingSegment()
	{
		BackingSegmentColourRef.usesColorModifier = false;
		StartCoroutine(BackingSegmentColourRef.FadeIn(0.1f, 0f));
	}

	IEnumerator HitEffectTimer(float time)
	{
		yield return new WaitForSeconds (time/3);
		ResetSegment ();
	}

	void ResetSegment()
	{
		BackingSegment.GetComponent<ColourScript> ().FadeOutKeepActive (TimeScript.GetInstance().ballSpawnTime / 3);
	}

	/// <summary>
	/// Only objectB's ColourScript colour is compared with this segment's stored colour index.
	/// impossibleToLose makes every hit a match.
	/// </summary>
	bool CompareColourInts(GameObject objectA, GameObject objectB)
	{
		if(TimeScript.GetInstance().impossibleToLose)
		{
			return true;
		}

		if (colour == objectB.GetComponent<ColourScript>().GetColour ()) 
		{
			return true;
		}

		else
		{
			return false;
		}
	}

	/// <summary>
	/// Compares the two sprites' colours channel by channel and accepts differences below 0.003 in
	/// each.
	/// </summary>
	bool CompareColour (GameObject objectA, GameObject objectB)
	{
		SpriteRenderer rendererA = objectA.GetComponent<SpriteRenderer>();
		SpriteRenderer rendererB = objectB.GetComponent<SpriteRenderer>();

		float differenceA = rendererA.color.a - rendererB.color.a;
		float differenceR = rendererA.color.r - rendererB.color.r;
		float differenceB = rendererA.color.b - rendererB.color.b;
		float differenceG = rendererA.color.g - rendererB.color.g;

		if (Mathf.Abs(differenceA) < 0.003f && Mathf.Abs(differenceR) < 0.003f 
		    && Mathf.Abs(differenceB) < 0.003f && Mathf.Abs(differenceG) < 0.003f)
		{
			return true;
		}

		else
		{
			print (differenceR);
			print (differenceB);
			print (differenceG);

			return false;
		}
	}

	public void ResetSegmentFill()
	{
		if(ChangeSegmentFillRoutine != null)
		{
			StopCoroutine(ChangeSegmentFillRoutine);
		}
		
		// Passing -fillAmount makes the target 0. For example, a fill of -0.6 gets a change of
		// +0.6.
		ChangeSegmentFillRoutine = StartCoroutine(ChangeSegmentFill(-fillAmount));
	}
	
	public void IncreaseSegmentFill(float fillChange)
	{
		if(ChangeSegmentFillRoutine != null)
		{
			StopCoroutine(ChangeSegmentFillRoutine);
		}
		
		// A change is not started once the segment is already full.
		if(!Mathf.Approximately (fillAmount, -1f))
		{
			ChangeSegmentFillRoutine = StartCoroutine(ChangeSegmentFill(-fillChange));
		}
	}
	
	
	IEnumerator ChangeSegmentFill(float change)
	{
		float lerpinTime = 0;
		float startTime = Time.time;
		float T = 0;
		float initialFillAmount = fillAmount;
		// Example: -0.78 plus a change of -0.2 gives -0.98, which is below -0.95 and snaps to -1,
		// so a nearly full segment becomes exactly full.
		float finalFillAmount = fillAmount + change;
		
		if(finalFillAmount < -1f)
		{
			finalFillAmount = -1f;
		}
		
		if(finalFillAmount < -0.95f)
		{
			finalFillAmount = -1f;
		}
		
		while(lerpinTime < 1)
		{
			// The animation lasts about a quarter of ballSpawnTime, as set by T below. Each lerp
			// uses the eased value from the previous frame.
			fillAmount = Mathf.Lerp(initialFillAmount, finalFillAmount, lerpinTime);

			// The mesh offset is the fill divided by 5/3, so a full fill of -1 gives -0.6. The
			// core is offset by 0.06 times that value.
			FillSegment.GetComponent<SegmentMeshScript>().radiusDiff = fillAmount/1.666666f;
			FillSegment.GetComponent<SegmentMeshScript>().ReDrawMesh();
			ScaleSegmentCoreRelative(fillAmount/(5f/3f));
			
			lerpinTime = Mathf.SmoothStep(0, 1, T);
			
			T =  ((Time.time - startTime) / (TimeScript.GetInstance().ballSpawnTime / 4));
			
			yield return null;
		}
		
		// Set exactly after the loop, because the last lerp ran with an eased value still below 1.
		fillAmount = finalFillAmount;
		
		FillSegment.GetComponent<SegmentMeshScript>().radiusDiff = fillAmount/(5f/3f);
		FillSegment.GetComponent<SegmentMeshScript>().ReDrawMesh();
		ScaleSegmentCoreRelative(fillAmount/1.666666f);
		
		// A full segment counts one filled segment, but only while the controller's parent is
		// active. It also shows the light segment at offset 0.6, and any other result hides it at
		// 0.
		if(Mathf.Approximately(fillAmount, -1f) && GameController.transform.parent.gameObject.activeSelf)
		{
			GameController.GetComponent<GameControlScript>().ChangeFilledSegments(1);
			
			FullLightSegment.GetComponent<SegmentMeshScript>().radiusDiff = 0.6f;
			FullLightSegment.GetComponent<SegmentMeshScript>().ReDrawMesh();
		}
		
		else
		{
			FullLightSegment.GetComponent<SegmentMeshScript>().radiusDiff = 0f;
			FullLightSegment.GetComponent<SegmentMeshScript>().ReDrawMesh();
		}
	}
	
	void ScaleSegmentCoreRelative(float amount)
	{
		FillSegmentCore.GetComponent<SegmentMeshScript>().radiusDiff = 0.06f * amount;
		FillSegmentCore.GetComponent<SegmentMeshScript>().ReDrawMesh();
	}
}
