/*
 * Drives the ring of segment objects: Awake spaces them evenly and caches their SegmentScripts,
 * and Update recolours them from PatternScript each frame unless GameControlScript.transitioning
 * is set. The public methods move segments radially, fill them and mark level-selection segments.
 * Radial moves start AllSegmentsScript or SegmentScript coroutines on this component, with
 * circleRadius as the resting ring. Most loops run a fixed twelve times, so they expect at least
 * twelve segments.
 */
using UnityEngine;
using System.Collections;
using Random = UnityEngine.Random;

public class SegmentPatternSetScript : MonoBehaviour {
	
	public GameObject increaseLevelButton;
	public GameObject decreaseLevelButton;
	public GameObject levelText;
	public GameObject[] segments;
	SegmentScript[] segmentScriptRefs;
	PatternScript patternScriptRef;
	int[] coloursInt;
	int[] coloursIntSaved;
	public int noOfColours;
	public int currentPatternSelection;
	public float circleRadius;
	public bool endMovementPattern;

	void Awake(){

		int i = 0;
		segmentScriptRefs = new SegmentScript[segments.Length];
		
		while (i < segments.Length){
			// Integer division: with 12 segments each is 30 degrees on, and the rotation below
			// uses the same angle in the opposite sense.
			segments[i].GetComponent<SegmentScript>().angle = i*(360/segments.Length);
			segments[i].GetComponent<SegmentScript>().circleRadius = circleRadius;
			segments[i].GetComponent<SegmentScript>().radius = circleRadius;

			Quaternion t1 = Quaternion.Euler(new Vector3 (0,0,i*-(360/segments.Length)));
			segments[i].transform.localRotation = t1;
			segmentScriptRefs[i] = segments[i].GetComponent<SegmentScript>();
			segmentScriptRefs[i].position = i;
			i++;
		}

		patternScriptRef = GetComponent<PatternScript>();
		coloursInt = new int[segments.Length];
		endMovementPattern = false;
		coloursIntSaved = new int[segments.Length];
	}

	void Update(){
		if(!GameControlScript.transitioning){
			UpdateColours(currentPatternSelection);
			UpdateSegmentColours(segments,coloursInt);
		}
	}

	public void ResetSegmentsForPlay(){
		for(int i = 0; i < 12; i++){
			// Only segments flagged as level selections are returned to circleRadius, unflagged
			// and reset; ResetSegmentsPositions handles the others.
			if (segments[i].GetComponent<SegmentScript>().activeLevelSelection){
				StartCoroutine(segments[i].GetComponent<AllSegmentsScript>().RadialMovementTransition(circleRadius));
				segmentScriptRefs[i].activeLevelSelection = false;
				segmentScriptRefs[i].ResetBackingSegment();
			}
		}
	}

	public void ResetSegmentsFill(){
		for(int i = 0; i < 12; i++){
			segmentScriptRefs[i].ResetSegmentFill();
		}
	}
	
	public void FillAllSegments(){
		for(int i = 0; i < 12; i++){
			segmentScriptRefs[i].IncreaseSegmentFill (1);
		}
	}

	public void SetSegmentCanColide(bool canColide){
		//if on begin transition we want to stop the shrink routines from continuing
		for(int i = 0; i < 12; i++){
			segments[i].GetComponent<SegmentScript>().StopAllCoroutines();
		}
		
		for(int i = 0; i < 12; i++){
			segments[i].GetComponent<SegmentScript>().canColide = canColide;
		}
	}

	public IEnumerator FillAdjacentSegments(int hitSegment, float fillAmount){
		int n = 1;
		int segmentsLength = segments.Length;
		// Fill halves at each step outward in both directions: with twelve segments and fillAmount
		// 1, distances 1 to 5 get .5, .25, .125, .0625 and .03125, waiting ballSpawnTime/24
		// between steps; distance 6 is not reached.
		while(n < segmentsLength/2){
			fillAmount*=.5f;
			segmentScriptRefs[MyMathsScript.nthPlusMthInArray(segmentsLength,hitSegment,n)].IncreaseSegmentFill(fillAmount);
			segmentScriptRefs[MyMathsScript.nthPlusMthInArray(segmentsLength,hitSegment,-n)].IncreaseSegmentFill(fillAmount);
			n++;
			yield return new WaitForSeconds(TimeScript.GetInstance().ballSpawnTime/24.0f);
		}
	}

	public void ResetSegmentsPositions(){

		for(int i = 0; i < 12; i++){
			if (!segments[i].GetComponent<SegmentScript>().activeLevelSelection){
				StartCoroutine(segments[i].GetComponent<AllSegmentsScript>().RadialMovementTransition(circleRadius));
			}
		}
	}
	public void ActiveLevelIndicator(int difficultyLevel){
		
		int i = 0;
		int currentLevel = TimeScript.GetInstance().DifficultyLevelInt();
		// Indicator segments sit 6+difficultyLevel steps from the current level's index and from
		// its two neighbours, as given by nthPlusMthInArray.
		int indicatorOffset = 6+difficultyLevel;
		int positionPlusOne = MyMathsScript.nthPlusMthInArray(12,currentLevel,1);
		int positionMinusOne = MyMathsScript.nthPlusMthInArray(12,currentLevel,-1);
		
		// Retracts any segments still marked from an earlier call and resets their backing before
		// the new three are extended.
		while (i < 12){
			if (segments[i].GetComponent<SegmentScript>().activeLevelSelection){
				StartCoroutine(segments[i].GetComponent<SegmentScript>().RadialMovementTransition(circleRadius));
				segments[i].GetComponent<SegmentScript>().activeLevelSelection = false;
				segments[i].GetComponent<SegmentScript>().ResetBackingSegment();
			}
			i++;
		}

		// The three chosen segments move out to radius 2.75, dim their backing to alpha .2 and are
		// flagged, and the two side ones become the colour sources for the level buttons.
		float extention = 2.75f;
		StartCoroutine(segments[MyMathsScript.nthPlusMthInArray(12,currentLevel,indicatorOffset)].GetComponent<AllSegmentsScript>().RadialMovementTransition(extention));
		StartCoroutine(segments[MyMathsScript.nthPlusMthInArray(12,positionPlusOne,indicatorOffset)].GetComponent<AllSegmentsScript>().RadialMovementTransition(extention));
		StartCoroutine(segments[MyMathsScript.nthPlusMthInArray(12,positionMinusOne,indicatorOffset)].GetComponent<AllSegmentsScript>().RadialMovementTransition(extention));
		segments[MyMathsScript.nthPlusMthInArray(12,currentLevel,indicatorOffset)].GetComponent<SegmentScript>().ChangeBackingSegmentAlpha(.2f);
		segments[MyMathsScript.nthPlusMthInArray(12,positionPlusOne,indicatorOffset)].GetComponent<SegmentScript>().ChangeBackingSegmentAlpha(.2f);
		segments[MyMathsScript.nthPlusMthInArray(12,positionMinusOne,indicatorOffset)].GetComponent<SegmentScript>().ChangeBackingSegmentAlpha(.2f);

		segments[MyMathsScript.nthPlusMthInArray(12,currentLevel,indicatorOffset)].GetComponent<SegmentScript>().activeLevelSelection = true;
		segments[MyMathsScript.nthPlusMthInArray(12,positionPlusOne,indicatorOffset)].GetComponent<SegmentScript>().activeLevelSelection = true;
		decreaseLevelButton.GetComponent<ColourHighLightScript>().objectToMatchColour = segments[MyMathsScript.nthPlusMthInArray(12,positionPlusOne,indicatorOffset)];
		segments[MyMathsScript.nthPlusMthInArray(12,positionMinusOne,indicatorOffset)].GetComponent<SegmentScript>().activeLevelSelection = true;
		increaseLevelButton.GetComponent<ColourHighLightScript>().objectToMatchColour = segments[MyMathsScript.nthPlusMthInArray(12,positionMinusOne,indicatorOffset)];
	}

	public void PatternUnlockIndicator(int difficultyLevel){
		int currentLevel = TimeScript.GetInstance().DifficultyLevelInt();
		int indicatorOffset = 6 +difficultyLevel;
		// Pushes the current level's indicator segment further out, to radius 4.
		StartCoroutine(segments[MyMathsScript.nthPlusMthInArray(12,currentLevel,indicatorOffset)].GetComponent<AllSegmentsScript>().RadialMovementTransition(4.0f));
	}

	public void ActiveLevelIndicatorOriginal(){
		
		int i = 0;
		int currentLevel = TimeScript.GetInstance().DifficultyLevelInt();
		
		while (i < 12){
			if (segments[i].GetComponent<SegmentScript>().activeLevelSelection){
				StartCoroutine(segments[i].GetComponent<SegmentScript>().RadialMovementTransition(circleRadius));
				segments[i].GetComponent<SegmentScript>().activeLevelSelection = false;
			}
			i++;
		}
		
		// Marks a single segment, six steps from the current level, at radius 2.2.
		StartCoroutine(segments[MyMathsScript.nthPlusMthInArray(12,currentLevel,6)].GetComponent<AllSegmentsScript>().RadialMovementTransition(2.2f));
		
		segments[MyMathsScript.nthPlusMthInArray(12,currentLevel,6)].GetComponent<SegmentScript>().activeLevelSelection = true;
	}

	void UpdateColours(int patternSelect){
		
		int i = 0;
		float[] columnData = patternScriptRef.PatternSelect(patternSelect);
		noOfColours = patternScriptRef.noOfColours;
		
		while(i < 12){
			// Sign maps to a colour index: positive 0, negative 1, exact zero 2.
			if (columnData[i] > 0){
				coloursInt[i] = 0;
			}
			if (columnData[i] < 0){
				coloursInt[i] = 1;
			}
			if (columnData[i] == 0){
				coloursInt[i] = 2;
			}
			i++;
		}
	}

	public IEnumerator TriggerAllHitEffects(float delay){
		int i = 11;
		// Goes from index 11 down to 0, waiting delay before each; a delay of zero triggers all
		// twelve in the same frame.
		while (i > -1){
			if (delay>0){
				yield return new WaitForSeconds(delay);
			}
			segments[i].GetComponent<SegmentScript>().HitEffect();
			i--;
		}
	}

	void UpdatePositions(int patternSelect,float timeVariable,float amplitude){
		int i = 0;
		float[] columnData = GetComponent<MovementPatternScript>().PatternSelect(patternSelect,timeVariable);
		while(i < 12){
			
			// Negative values leave a segment where it is; others move to circleRadius plus
			// amplitude times the value, e.g. 3 + .5×.6 = 3.3.
			if (columnData[i] >= 0){
				float targetVariable = circleRadius+(amplitude*columnData[i]);
				segments[i].transform.localPosition = segments[i].GetComponent<AllSegmentsScript>().findStartPosition(targetVariable);
				segments[i].GetComponent<AllSegmentsScript>().ScaleSizeAll();
			}

			i++;
		}
	}

	public IEnumerator MovingSegments(int patternSelect, int numberOfBalls, float timeScaler, float amplitude){
		float timeVariable = 0;
		float endTime = Time.time;
		// Runs for numberOfBalls spawn intervals, e.g. 4 balls at .5 seconds each gives 2 seconds;
		// UpdatePositions is given pattern 0 here.
		endTime = endTime + numberOfBalls * TimeScript.GetInstance().ballSpawnTime;
		while (Time.time < endTime){
			UpdatePositions(0,timeVariable,amplitude);
			timeVariable = timeVariable + (Time.deltaTime*timeScaler);
			// Setting endMovementPattern ends the loop after this frame; the flag is then cleared
			// and unselected segments return to circleRadius.
			if (endMovementPattern){
				endTime = 0;
			}
			yield return null;
		}
		endMovementPattern = false;
		ResetSegmentsPositions();
		yield break;
	}

	void UpdateSegmentColours(GameObject[] segments, int[] coloursInt){
		for (int i = 0; i < segments.Length; i++){
			// coloursIntSaved starts at zero, so a first colour of 0 sends no update.
			if (coloursInt[i]!=coloursIntSaved[i]){
				segmentScriptRefs[i].SetComponentSegmentsColour(coloursInt[i]);
				coloursIntSaved[i] = coloursInt[i];
			}
		}
	}
	public void CancelAllSegmentInvokes(){
		for (int i = 0; i < segments.Length; i++){
		}
	}
}
