/*
 * Holds a ball reference; Start does nothing.
 */
using UnityEngine;

public class BallLauncherScript : MonoBehaviour {
    public GameObject BallToBeLaunched;

	void Start () {
		
	}
	
}
