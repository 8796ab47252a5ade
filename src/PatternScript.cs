/*
 * Builds a per-segment float array used for colouring, picked by PatternSelect, and records in
 * noOfColours how many colours the chosen pattern uses. The sine and travelling waves move with
 * Time.time. QuarterPattern and RandomChange change only while canChangePattern is true and then
 * clear it; the CanChangePattern coroutine sets it again once the GameControlScript score passes
 * scoreCompare, so those two patterns step once per score rise.
 */
using UnityEngine;
using System.Collections;

public class PatternScript : MonoBehaviour {

	public int scoreCompare;
	private float sinusoidalTime;
	public GameObject GameController;
	public GameObject TimeController;
	public int noOfColours;
	public int noOfSegments;
	private float cubicValue;
	public bool canChangePattern;

	private float waveSpeed;
	private float[] randomSegments;
	private float[] quarterChangeSegments;
	private float phaseChange;


	// Use this for initialization
	void Start () {
		waveSpeed = -1.5f;
		Time.timeScale = 1;
		scoreCompare = -1;
		canChangePattern = true;
		randomSegments = new float[noOfSegments];
		quarterChangeSegments = new float[noOfSegments];
		phaseChange = 0;
	}

	void OnEnable(){
		canChangePattern = true;
		waveSpeed = -1.5f;
		Time.timeScale = 1;
		scoreCompare = -1;
		phaseChange = 0;
	}
	
	/// <summary>
	/// Unknown selectors return the all-zero array; CubicPattern is not among the cases.
	/// </summary>
	public float[] PatternSelect(int functionSelect){
		
		float[] columnData = new float[noOfSegments];
		
		switch(functionSelect){

		case 0:
			columnData = SinusoidalChange(30);
			break;

		case 1:
			columnData = RandomChange();
			break;

		case 2:
			columnData = QuarterPattern();
			break;

		case 3:
			columnData = TransverseWave();
			break;

		case 4:
			columnData = PlainColourPattern();
			break;
		}
		return columnData;
	}

	/// <summary>
	/// Reverses the wave direction when the score is a multiple of 10 above scoreCompare; the
	/// change shows through waveSpeed in SinusoidalChange.
	/// </summary>
	public void ChangeSinDifficulty(int score){
		if (score%10==0 && score > scoreCompare){
			waveSpeed = waveSpeed*(-1.0f);
		}
	}


	public IEnumerator CanChangePattern(){
		// Polls once per frame until the score exceeds scoreCompare, then records that score.
		while (scoreCompare >= GameController.GetComponent<GameControlScript>().score){
			yield return null;
		}
		canChangePattern = true;
		scoreCompare = GameController.GetComponent<GameControlScript>().score;
	}

	public float[] SinusoidalChange(int waveLength){
		float angle = 0.0f;
		int i = 0;
		float[] segmentValue = new float[noOfSegments];
		while(i<noOfSegments){
			// Each step is waveLength degrees; with 30, twelve segments span one full period, so
			// roughly half read positive and half negative.
			float angleInRadians = (angle* waveLength/180)*Mathf.PI;
			segmentValue[i] = Mathf.Sin(angleInRadians + waveSpeed*Time.time);
			if (segmentValue[i] == 0){
				segmentValue[i] = segmentValue[i]+0.0001f;
			}
			i++;
			angle = angle + 1;
		}
		sinusoidalTime = sinusoidalTime +Time.deltaTime;
		noOfColours = 2;
		return segmentValue;
	}

	public float[] TransverseWave(){

		float angle = 0.0f;
		int i = 0;
		float[] segmentValue = new float[noOfSegments];
		while(i<6){
			float angleInRadians = (angle*60/180)*Mathf.PI;
			segmentValue[i] = Mathf.Sin(angleInRadians + (-1*Time.time));
			if (segmentValue[i] == 0){
				segmentValue[i] = segmentValue[i]+0.0001f;
			}
			i++;
			angle = angle + 1;
		}
		// Mirrors the six computed values into the top indices, which needs at least six segments.
		for (int j = 0;j<6;j++){
			segmentValue[noOfSegments-1-j] = segmentValue[j];
		}
		sinusoidalTime = sinusoidalTime +Time.deltaTime;
		noOfColours = 1;
		return segmentValue;
	}

	public float[] QuarterPattern(){

		float angle = 0.0f;
		int i = 0;

		// The phase advances only while the flag is set; the wrap at 2π holds it at 0 or π, so
		// each permitted change inverts the pattern.
		if (canChangePattern){
			phaseChange = phaseChange + Mathf.PI;
		}
		if (Mathf.Approximately(phaseChange,2*Mathf.PI)){
			phaseChange = 0;
		}
		while(i<noOfSegments){
			float angleInRadians = (angle*60/180)*Mathf.PI;
			quarterChangeSegments[i] = Mathf.Sin(angleInRadians + phaseChange+30);
			if (quarterChangeSegments[i] == 0){
				quarterChangeSegments[i] = quarterChangeSegments[i] + 0.0001f;
			}
			i++;
			angle = angle + 1;
		}
		canChangePattern = false;
		noOfColours = 2;
		return quarterChangeSegments;
	}

	public float[] RandomChange(){
		int randomInt = Random.Range(0,noOfSegments);

		// A new block of three adjacent 1s among -1s is drawn only while the flag is set;
		// otherwise the previous array comes back unchanged.
		if (canChangePattern){
			for(int i = 0;i < noOfSegments;i++){
				randomSegments[i] = -1.0f;
			}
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

		}
		canChangePattern = false;
		noOfColours = 1;
		return randomSegments;
	}

	public float[] CubicPattern(){
		int currentScore = GameController.GetComponent<GameControlScript>().score;
		float[] segmentValue = new float[noOfSegments];
		int i = 0;
		cubicValue = cubicValue + Time.deltaTime*1;
		// PingPong swings 0 to 1 and back, shifted here to -0.5..0.5; tVar maps indices 0..11 to
		// -0.917..0.917, and products beyond ±0.01 become ±1, smaller ones 0.
		float rotValue = Mathf.PingPong (Time.time*.35f, 1);
		rotValue = rotValue -.5f;
		
		while (i < 12){
			float tVar = (i+.5f-6)/6.0f;
			float valueToBe = rotValue * MyMathsScript.ZigZagFunction(tVar);
			if (valueToBe > .01f){
				segmentValue[i] = 1;
			}
			else if(valueToBe < -.01f){
				segmentValue[i] = -1;
			}
			else{
				segmentValue[i] = 0;
			}
			i++;
		}
		
		scoreCompare = currentScore;
		noOfColours = 2;
		return segmentValue;
	}

	public int[] ResetPattern(){
		// Half a period across twelve segments at 15 degrees each; non-negative values map to
		// colour 0, negative to 1. This call also sets noOfColours to 2.
		float[] HalfSinFunc = SinusoidalChange(15);
		int[] colorFunc = new int[12];
		
		for (int i = 0; i < 12;i++){
			if (HalfSinFunc[i] >= 0){
				colorFunc[i] = 0;
			}
			if (HalfSinFunc[i] < 0){
				colorFunc[i] = 1;
			}
		}
		return colorFunc;
	}
	public float[] PlainColourPattern(){
		
		float[] segmentValue = new float[noOfSegments];
		int i = 0;
		
		while (i < noOfSegments){
			segmentValue[i] = 1;
			i++;
		}
		
		noOfColours = 1;
		return segmentValue;
	}

	public int NoOfColours(){
		return noOfColours;
	}
}
