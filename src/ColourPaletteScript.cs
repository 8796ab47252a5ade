using UnityEngine;

/// <summary>
/// Holds the game's palette, set in the scene; ColourScript reads it through GetInstance.
/// </summary>
public class ColourPaletteScript : MonoBehaviour {

	private static ColourPaletteScript Instance;

	public Color colour0, colour1, colour2, colour3, colour4, colour5;

	/// <summary>
	/// The first palette becomes the shared instance, as TimeScript keeps its own; a palette left
	/// from an unloaded scene reads as null and is replaced.
	/// </summary>
	void Awake () {
		if (Instance == null) {
			Instance = this;
		}
	}

	public static ColourPaletteScript GetInstance () {
		return Instance;
	}
}
