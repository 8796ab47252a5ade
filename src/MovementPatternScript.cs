/*
 * Produces one float per segment for radial movement, chosen by PatternSelect from a sine wave, a
 * mirrored travelling wave, a sign-flipping wave or a random block of three. In the sine-based
 * patterns an exact zero is nudged to 0.0001, so no value reads as zero. QuarterPattern and
 * RandomChange compare the GameControlScript score with scoreCompare and change only when the
 * score moves, keeping their results in arrays allocated in Start.
 */
using UnityEngine;

public class MovementPatternScript : MonoBehaviour {

	private int scoreCompare;
	private float sinusoidalTime;
	public GameObject GameController;
	public GameObject TimeController;
	public int noOfSegments;
	private float cubicValue;

	private float waveSpeed;
	private float[] randomSegments;
	private float[] quarterChangeSegments;
	private float phaseChange;

	// Use this for initialization
	void Start () {
		waveSpeed = -1.5f;
		scoreCompare = -1;
		randomSegments = new float[noOfSegments];
		quarterChangeSegments = new float[noOfSegments];
		phaseChange = 0;

	}

	void OnEnable(){
		waveSpeed = -1.5f;
		scoreCompare = -1;
		phaseChange = 0;
	}
	
	/// <summary>
	/// Selectors other than 0 to 3 return the all-zero array created here.
	/// </summary>
	public float[] PatternSelect(int functionSelect, float timeVariable){
		
		float[] positions = new float[noOfSegments];
		
		if (functionSelect==0){
			positions = SinusoidalChange(180,timeVariable);
		}
		
		if (functionSelect==1){
			positions = RandomChange();
		}
		if (functionSelect==2){
			positions = QuarterPattern();
		}
		if (functionSelect==3){
			positions = TransverseWave();
		}
		return positions;
	}

	public void ChangeSinDifficulty(int score){
		if (score%10==0 && score > scoreCompare){
			scoreCompare = score;
			waveSpeed = waveSpeed*(-1.0f);
		}
	}

	public float[] SinusoidalChange(int waveLength, float timeVariable){
		float angle = 0.0f;
		int i = 0;
		float[] segmentValue = new float[noOfSegments];
		while(i<noOfSegments){
			// With waveLength 180 each step is a half turn, so neighbouring segments get opposite
			// signs.
			float angleInRadians = (angle* waveLength/180)*Mathf.PI;
			// Reassigned from the current ball spawn time on every pass, so the wave advances one
			// radian per spawn interval of timeVariable.
			waveSpeed = 1.0f/TimeScript.GetInstance().ballSpawnTime;
			segmentValue[i] = Mathf.Sin(angleInRadians+ waveSpeed*timeVariable);
			if (segmentValue[i] == 0){
				segmentValue[i] = segmentValue[i]+0.0001f;
			}
			i++;
			angle = angle+ 1;
		}
		sinusoidalTime = sinusoidalTime +Time.deltaTime;
		return segmentValue;
	}

	public float[] TransverseWave(){
		
		float angle = 0.0f;
		int i = 0;
		float[] segmentValue = new float[noOfSegments];
		// Only the first six values are computed, 60 degrees apart, from Time.time; the loop below
		// copies index j into noOfSegments-1-j, e.g. 0 into 11 with twelve segments.
		while(i<6){
			float angleInRadians = (angle*60/180)*Mathf.PI;
			segmentValue[i] = Mathf.Sin(angleInRadians + (-1*Time.time));
			if (segmentValue[i] == 0){
				segmentValue[i] = segmentValue[i]+0.0001f;
			}
			i++;
			angle = angle + 1;
		}
		for (int j = 0;j<6;j++){
			segmentValue[noOfSegments-1-j] = segmentValue[j];
		}
		sinusoidalTime = sinusoidalTime +Time.deltaTime;
		return segmentValue;
	}

	public float[] QuarterPattern(){
		
		float angle = 0.0f;
		int i = 0;
		int currentScore = GameController.GetComponent<GameControlScript>().score;
		// Each score rise adds half a turn, and the wrap at 2π keeps the phase at 0 or π, so the
		// whole pattern flips sign.
		if (currentScore > scoreCompare){
			phaseChange = phaseChange + Mathf.PI;
		}
		if (Mathf.Approximately(phaseChange,2*Mathf.PI)){
			phaseChange = 0;
		}
		while(i<noOfSegments){
			float angleInRadians = (angle*60/180)*Mathf.PI;
			quarterChangeSegments[i] = Mathf.Sin(angleInRadians + phaseChange);
			if (quarterChangeSegments[i] == 0){
				quarterChangeSegments[i] = quarterChangeSegments[i] + 0.0001f;
			}
			i++;
			angle = angle + 1;
		}
		scoreCompare = currentScore;
		return quarterChangeSegments;
	}

	public float[] RandomChange(){
		int currentScore = GameController.GetComponent<GameControlScript>().score;
		int randomInt = Random.Range(0,noOfSegments);
		
		if (currentScore!=scoreCompare){
			for(int i = 0;i < noOfSegments;i++){
				randomSegments[i] = -1.0f;
			}
			// The chosen segment and its two neighbours become 1, wrapping at both ends: with
			// twelve segments a pick of 11 also sets 10 and 0.
			randomSegments[randomInt] = 1.0f;
			int value1 = randomInt+1;
			int value2 = randomInt-1;
			if (value1 > noOfSegments-1){
				randomSegments[0] = 1.0f;
			}
			else{
				randomSegments[randomInt+1] = 1.0f;
			}
			if (value2 < 0){
				randomSegments[noOfSegments-1] = 1.0f;
			}
			else{
				randomSegments[randomInt-1] = 1.0f;
			}
			scoreCompare = currentScore;
		}
		return randomSegments;
	}

}
