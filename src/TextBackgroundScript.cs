/*
 * Sizes this UI element's RectTransform to the PartnerText rect's width and height once on enable
 * and again every frame, so the background follows the text's size.
 */
using UnityEngine;

public class TextBackgroundScript : MonoBehaviour {

	public GameObject PartnerText;

	// Use this for initialization
	void Start () 
	{
	}

	void OnEnable()
	{
		ScaleToParent ();
	}

	void ScaleToParent()
	{
		Vector2 newSize = new Vector2 (PartnerText.GetComponent<RectTransform> ().rect.width, PartnerText.GetComponent<RectTransform> ().rect.height);
		print (newSize);

		gameObject.GetComponent<RectTransform> ().sizeDelta = newSize;
	}

	void Update()
	{
		Vector2 newSize = new Vector2 (PartnerText.GetComponent<RectTransform> ().rect.width, PartnerText.GetComponent<RectTransform> ().rect.height);

		gameObject.GetComponent<RectTransform> ().sizeDelta = newSize;
	}
}
