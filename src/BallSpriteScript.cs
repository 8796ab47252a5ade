using UnityEngine;

[ExecuteInEditMode]

public class BallSpriteScript : MonoBehaviour {

    //Array element should match parent's colour index
    public Sprite[] ballSprites;

    //reference to the parent's sprite renderer
    SpriteRenderer spriteRend;

    public int whichSprite;

    //rough start
    public Sprite sprite1;

    /// <summary>
    /// Fetched in Awake so the renderer exists before OnEnable runs, also in edit mode.
    /// </summary>
    private void Awake() {
        spriteRend = gameObject.GetComponent<SpriteRenderer>();
    }
    void OnEnable () {
        spriteRend.sprite = ballSprites[whichSprite];
	}
}
