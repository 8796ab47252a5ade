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
            // The rotation is set to the source's turn from its start, not added to every frame.
            transform.eulerAngles = gameObjectToCopy.transform.rotation.eulerAngles - initialRotation;
            // Scale is one plus the change from the start scale, so an unchanged source gives scale
            // one.
            transform.localScale = gameObjectToCopy.transform.localScale - initialScale + Vector3.one;
            transform.position = gameObjectToCopy.transform.position - initialPosition;
        }
	}
}
