/*
 * Drives simple UI transitions on its own GameObject in one of two ways: it plays entrance or exit
 * AnimationClips through an Animation component, or it runs coroutines that ease local position,
 * z-rotation and scale toward the inspector's start or end values. Each transition method first
 * raises the static OnBeginTextTransition event, passing true for entrance and false for exit, but
 * only when triggerSoundEffect is set and the object has a Text component. Exit paths schedule the
 * object's deactivation after the transition time. OnDisable can then snap the transform back to
 * the start values, so the next entrance begins from them. The three lerps are separate
 * coroutines, so any combination can run at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BasicTransitionsScript : MonoBehaviour 
{
	public Vector3 startPosition;
	public Vector3 endPosition;
	public float startRotation;
	public float endRotation;
	public Vector3 startScale;
	public Vector3 endScale;
	public float startAlpha;
	public float endAlpha;
	public float transitionDuration;
	public bool returnToStartValuesOnDisable;
	public AnimationClip entranceAnimation;
	public AnimationClip exitAnimation;
	Animation thisAnimation;
	/// <summary>
	/// Set once in Start; together with triggerSoundEffect it decides whether StartEvent raises the
	/// event.
	/// </summary>
	bool hasText;
	public delegate void BeginTextTransitionAction(bool entrance);
	public bool triggerSoundEffect;
	public int effectInt;

	/// <summary>
	/// Static, so one set of subscribers hears transitions from every instance of this script.
	/// </summary>
	public static event BeginTextTransitionAction OnBeginTextTransition;
	
	void Start()
	{
		if(gameObject.GetComponent<Animation>() != null)
		{
			thisAnimation = gameObject.GetComponent<Animation>();
		}

		if(gameObject.GetComponent<Text>() != null)
		{
			hasText = true;
		}
	}

	void OnDisable()
	{
		if(returnToStartValuesOnDisable)
		{
			transform.localPosition = startPosition;
			transform.localScale = startScale;
			// Only the z angle is stored, so the rotation is rebuilt as a pure z-axis quaternion.
			Quaternion rotation = Quaternion.Euler(new Vector3(0, 0, startRotation));
			transform.localRotation = rotation;
		}
	}

	void StartEvent(bool entrance)
	{
		if(triggerSoundEffect && hasText)
		{
			// The event is null when nothing has subscribed, so it is raised only after this
			// check.
			if(OnBeginTextTransition != null)
			{
				OnBeginTextTransition(entrance);
			}
		}
	}

	#region Animations

	public void StartEntranceAnimation()
	{
		StartEvent(true);

		// Covers a call that arrives before Start has cached the component.
		if(thisAnimation == null)
		{
			thisAnimation = gameObject.GetComponent<Animation>();
		}

		thisAnimation.clip = entranceAnimation;
		thisAnimation.Play();
	}

	public void StartExitAnimation()
	{
		StartEvent(false);

		if(thisAnimation == null)
		{
			thisAnimation = gameObject.GetComponent<Animation>();
		}

		thisAnimation.clip = exitAnimation;
		thisAnimation.Play();

		// The exit deactivates the object after a fixed 0.5 seconds, whatever the clip's length.
		StartCoroutine(DisableAfterDelay(0.5f));
	}

	#endregion Animations

	#region Basic Translations

	/// Use Translate Default Values to move between start and end positions
	/// Use it for a translation based on your starters (set by the Inspector)
	public void EnableTranslateDefaultValues(bool translatePosition, bool translateRotation, bool translateScale)
	{
		StartEvent(true);

		if(translatePosition)
		{
			StartCoroutine(SmoothLerpPosition(endPosition, transitionDuration));
		}

		if(translateRotation)
		{
			StartCoroutine(SmoothLerpRotation(endRotation, transitionDuration));
		}

		if(translateScale)
		{
			StartCoroutine(SmoothLerpScale(endScale, transitionDuration));
		}
	}

	/// same as above but you can set the transition duration
	public void EnableTranslateDefaultValues(bool translatePosition, bool translateRotation, bool translateScale, float duration)
	{
		StartEvent(true);

		if(translatePosition)
		{
			StartCoroutine(SmoothLerpPosition(endPosition, duration));
		}
		
		if(translateRotation)
		{
			StartCoroutine(SmoothLerpRotation(endRotation, duration));
		}
		
		if(translateScale)
		{
			StartCoroutine(SmoothLerpScale(endScale, duration));
		}
	}


	/// Disable translate default values to lerp back to the starting positions
	/// Use when you need to lerp between end and start positions
	public void DisableTranslateDefaultValues(bool translatePosition, bool translateRotation, bool translateScale)
	{
		StartEvent(false);

		if(translatePosition)
		{
			StartCoroutine(SmoothLerpPosition(startPosition, transitionDuration));
		}
		
		if(translateRotation)
		{
			StartCoroutine(SmoothLerpRotation(startRotation, transitionDuration));
		}
		
		if(translateScale)
		{
			StartCoroutine(SmoothLerpScale(startScale, transitionDuration));
		}

		// Turn transform back off
		StartCoroutine(DisableAfterDelay(transitionDuration)); 
	}

	/// Same as above with custom set transition time
	public void DisableTranslateDefaultValues(bool translatePosition, bool translateRotation, bool translateScale, float duration)
	{
		StartEvent(false);

		if(translatePosition)
		{
			StartCoroutine(SmoothLerpPosition(startPosition, duration));
		}
		
		if(translateRotation)
		{
			StartCoroutine(SmoothLerpRotation(startRotation, duration));
		}
		
		if(translateScale)
		{
			StartCoroutine(SmoothLerpScale(startScale, duration));
		}

		// Turn transform back off
		StartCoroutine(DisableAfterDelay(duration)); 
	}

	#endregion 

	#region Utility

	IEnumerator DisableAfterDelay(float delay)
	{
		yield return new WaitForSeconds(delay);

		// Deactivating the object stops this component's running coroutines and triggers
		// OnDisable, which resets the transform when returnToStartValuesOnDisable is set.
		gameObject.SetActive(false);
	}

	public void Disable()
	{
		gameObject.SetActive(false);
	}
	#endregion Utility
	
	#region Support Methods

	IEnumerator SmoothLerpPosition(Vector3 finalPosition, float duration)
	{
		float lerpinTime = 0f;
		float startTime = Time.time;
		float t = 0;
		Vector3 initialPosition = transform.localPosition;
		
		// The applied factor lags t by one frame, so the first frame applies 0. SmoothStep eases
		// both ends: with duration 2 and 0.5 s elapsed, t is 0.25 and the factor is 0.15625. The
		// loop ends once t reaches 1, and the line after it snaps to the exact target.
		while (lerpinTime < 1.0f)
		{
			transform.localPosition = Vector3.Lerp(initialPosition, finalPosition, lerpinTime);
			lerpinTime = Mathf.SmoothStep(0.0f, 1.0f, t);
			t = (Time.time - startTime) / duration;
			
			yield return null;
		}
		transform.localPosition = finalPosition;
	}
	
	IEnumerator SmoothLerpRotation(float finalRotation, float duration)
	{
		
		float lerpinTime = 0f;
		float startTime = Time.time;
		float t = 0;
		float initialRotation = transform.localRotation.eulerAngles.z;
		Vector3 rotation = Vector3.zero;

		// Equal start and end angles would give no motion, so the target is pushed a full turn
		// ahead. For example, 90 to 90 becomes a 90 to 450 spin.
		if(finalRotation == initialRotation)
		{
			finalRotation += 360;
		}

		while (lerpinTime < 1.0f)
		{
			float angle = Mathf.Lerp(initialRotation, finalRotation, lerpinTime);
			rotation.z = angle;
			transform.localRotation = Quaternion.Euler(rotation);
			lerpinTime = Mathf.SmoothStep(0.0f, 1.0f, t);
			t = (Time.time - startTime) / duration;
			
			yield return null;
		}
		// The target angle may be above 360 here; Euler wraps it to the same orientation.
		transform.localRotation = Quaternion.Euler(new Vector3(0, 0, finalRotation));
	}
	
	IEnumerator SmoothLerpScale(Vector3 finalScale, float duration)
	{
		float lerpinTime = 0f;
		float startTime = Time.time;
		float t = 0;
		Vector3 initialScale = transform.localScale;
		
		// The scale is eased with the same SmoothStep timing as the position lerp, so the two stay
		// in step when both run with one duration.
		while (lerpinTime < 1.0f)
		{
			transform.localScale = Vector3.Lerp(initialScale, finalScale, lerpinTime);
			lerpinTime = Mathf.SmoothStep(0.0f, 1.0f, t);
			t = (Time.time - startTime) / duration;
			
			yield return null;
		}
		transform.localScale = finalScale;
	}
	#endregion Support Methods
}
