/*
 * Orbits the camera in a circle around the world origin in the XY plane and keeps it aimed at the
 * origin. Update advances an angle only while the shared difficulty level is above 2. RotateCamera
 * turns that angle and the current radius into a position, and LateUpdate re-aims after any
 * movement. CameraRadiusTransition eases the radius over one ball spawn period and calls
 * ResetCamera when the target radius is zero.
 */
using UnityEngine;
using System.Collections;

public class CameraControlScript : MonoBehaviour {

	private float radius = 0;
	public float cameraVaryTime;
	public float rotationSpeed;

	// Use this for initialization
	void Start () 
	{
		radius = 0;
		rotationSpeed = 0;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(TimeScript.GetInstance().difficultyLevel > 2)
		{
			CameraVary();
		}
	}
	
	void LateUpdate () 
	{
		transform.LookAt(new Vector3(0, 0, 0));
	}

	public void CameraVary()
	{
		// The angle grows by rotationSpeed radians per second. Start sets rotationSpeed to 0, so
		// the camera stays still until something assigns a speed.
		cameraVaryTime = cameraVaryTime + Time.deltaTime * rotationSpeed; 
		RotateCamera(cameraVaryTime);
	}
	
	public void RotateCamera(float timeVariable)
	{
		transform.position = new Vector3(radius * Mathf.Cos(timeVariable), radius * Mathf.Sin(timeVariable), transform.position.z);
	}
	
	public IEnumerator CameraRadiusTransition(float endRadius)
	{
		float lerpinTime = 0;
		float startTime = Time.time;
		float T = 0;
		float initialRadius = radius;
		float finalRadius = endRadius;
		
		while(lerpinTime < 1)
		{
			radius = Mathf.Lerp(initialRadius, finalRadius, lerpinTime);
			
			lerpinTime = Mathf.SmoothStep(0, 1, T);
			
			// T is updated after SmoothStep, so each frame's lerp uses the previous frame's eased
			// value, and the radius may stop just short of endRadius.
			T =  ((Time.time - startTime) / (TimeScript.GetInstance().ballSpawnTime));
			
			yield return null;
		}
		
		if(endRadius == 0)
		{
			ResetCamera();
		}
	}
	
	public void SetRadius(float newRadius)
	{
		radius = newRadius;
	}
	
	public float GetRadius()
	{
		return radius;
	}

	public void ResetCamera ()
	{
		radius = 0;
		transform.position = new Vector3(0, 0, -10);
		transform.eulerAngles = new Vector3(0,0,0);
	}
	
}
