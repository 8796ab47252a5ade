using UnityEngine;

/// <summary>
/// Drives this object from the changes of another object relative to the pose saved by Initialise,
/// which must run before isCopying is set.
/// </summary>
public class CopyTransformScript : MonoBehaviour {

    public GameObject gameObjectToCopy;

    Vector3 initialRotation;
    Vector3 initialScale;
    Vector3 initialPosition;
    

    public bool isCopying;

	// Use this for initialization
	public void Initialise () {

        initialRotation = gameObjectToCopy.transform.rotation.eulerAngles;
        initialScale = gameObjectToCopy.transform.localScale;
        initialPosition = gameObjectToCopy.transform.position;

    }
	
	// Update is called once per frame
	void Update () {
        if (isCopying)
        {
            // Rotate adds the offset every frame, so rotation keeps accumulating while the source
            // stays turned away from its start.
            transform.Rotate(gameObjectToCopy.transform.rotation.eulerAngles - initialRotation);
            // Scale becomes the difference from the start scale, so an unchanged source gives zero
            // scale.
            transform.localScale = gameObjectToCopy.transform.localScale - initialScale;
            transform.position = gameObjectToCopy.transform.position - initialPosition;
        }
	}
}
