/*
 * Shows the highlighted sprite while saved money reaches newBackgroundCost and some background is
 * still locked, otherwise the normal one. It re-checks on enable and on each money change while
 * enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackgroundsButtonScript : MonoBehaviour {

    public Sprite normalSprite;
    public Sprite canUnlockSprite;
    Image image;
    public int newBackgroundCost;

    // Use this for initialization
    void Start () {
        image = gameObject.GetComponent<Image>();
    }
	
	void OnEnable () {
        // Fetched again because OnEnable runs before Start and SetCorrectSprite needs it.
        image = gameObject.GetComponent<Image>();
        SetCorrectSprite();
        MoneyScript.OnMoneyChange += SetCorrectSprite;
	}

    void OnDisable() {
        MoneyScript.OnMoneyChange -= SetCorrectSprite;
    }

    public void SetCorrectSprite() {
        int moneyToCheck = PlayerPrefs.GetInt("money");
        bool allUnlocked = BackgroundUnlocksScript.allBackgroundsUnlocked;

        if (moneyToCheck >= newBackgroundCost && allUnlocked == false) {
            ChangeToCanUnlockSprite();
        } else {
            ChangeToNormalSprite();
        }
    }

    void ChangeToNormalSprite() {
        image.sprite = normalSprite;
    }

    void ChangeToCanUnlockSprite() {
        image.sprite = canUnlockSprite;
    }

}
