/*
 * Keeps the coin balance in PlayerPrefs under "money", shows it as a "coins" label and raises the
 * static OnMoneyChange event; StartChangeMoneyRoutine animates a count-up while saving the new
 * total at once.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.Advertisements;

public class MoneyScript : MonoBehaviour {

	public delegate void OnMoneyChangeAction();
	public static event OnMoneyChangeAction OnMoneyChange;

	int money;
	public GameObject MoneyChangeText;

	public void ChangeMoney(int change){
		int money = PlayerPrefs.GetInt("money");

		money += change;
		PlayerPrefs.SetInt("money",money);

		if (change!=0 && OnMoneyChange != null){
			OnMoneyChange();
		}
	}

	public void StartChangeMoneyRoutine(int change){
		// Started before ChangeMoney so the routine's first run, up to its first yield, reads the
		// balance before the change is saved.
		StartCoroutine(ChangeMoneyRoutine(change));
		ChangeMoney(change);
	}

	IEnumerator ChangeMoneyRoutine(int change){
		int originalMoney = PlayerPrefs.GetInt("money");
		int currentMoney = originalMoney;
		int currentChange = change;
		float changeTime = .2f;
		while(currentMoney < originalMoney + change){
			if (OnMoneyChange!=null && change > 0)
				OnMoneyChange();
			currentMoney++;
			currentChange--;
			MoneyChangeText.GetComponent<Text>().text = "+"+currentChange.ToString();
			this.gameObject.GetComponent<Text>().text = "coins "+ currentMoney.ToString();
			// Shortens each step's delay by the remaining change over 100; for change 5 the delays
			// run .16, .13, .11, .10 and .10 seconds.
			if(changeTime-(currentChange/100.0f) < .2f){
				changeTime -= currentChange/100.0f;
			}
			yield return new WaitForSeconds(changeTime);
		}
		yield break;
	}


	public void SetText(){
		this.gameObject.GetComponent<Text>().text = "coins "+ PlayerPrefs.GetInt("money").ToString();
	}

}
