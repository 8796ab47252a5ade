/*
 * Connects the game's saved progress to Google Play Games through Unity's Social API: it activates
 * the platform, signs the player in or out, and reports achievements and leaderboard scores.
 * SignIn and SignInWithResult replay saved progress after their callback: completed levels,
 * per-level scores from PlayerPrefs and background unlocks. Every sign-in callback and sign-out
 * raises the static OnSignInOut event so listeners can refresh. Whether the player refused sign-in
 * is stored with PlayerPrefsX; any sign-in callback clears it and sign-out sets it. Score and
 * level reports do nothing unless the local user is authenticated, but the background achievement
 * methods report without that check.
 */
using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class GooglePlayIntegrationScript : MonoBehaviour {

	public delegate void OnSignInOutAction();
	/// <summary>
	/// Raised after each sign-in callback and after sign-out; it is null when nothing has
	/// subscribed, hence the null checks before each call.
	/// </summary>
	public static event OnSignInOutAction OnSignInOut;

	public static bool signedIn;

	/// <summary>
	/// Difficulty indices 0 to 5 map onto the One to Six entries of these IDs in every switch
	/// below.
	/// </summary>
	private static string levelOneCompleteAchievement = "ACHIEVEMENT_ID_LEVEL_ONE_COMPLETE";
	private static string levelTwoCompleteAchievement = "ACHIEVEMENT_ID_LEVEL_TWO_COMPLETE";
	private static string levelThreeCompleteAchievement = "ACHIEVEMENT_ID_LEVEL_THREE_COMPLETE";
	private static string levelFourCompleteAchievement = "ACHIEVEMENT_ID_LEVEL_FOUR_COMPLETE";
	private static string levelFiveCompleteAchievement = "ACHIEVEMENT_ID_LEVEL_FIVE_COMPLETE";
	private static string levelSixCompleteAchievement = "ACHIEVEMENT_ID_LEVEL_SIX_COMPLETE";

	private static string unlockOneBackgroundAchievement = "ACHIEVEMENT_ID_UNLOCK_ONE_BACKGROUND";
	private static string unlockBackgroundIncremental = "ACHIEVEMENT_ID_UNLOCK_BACKGROUND_INCREMENTAL";
	private static string unlockSixBackground = "ACHIEVEMENT_ID_UNLOCK_SIX_BACKGROUNDS";

	private static string levelOneLeaderboard = "LEADERBOARD_ID_LEVEL_ONE";
	private static string levelTwoLeaderboard = "LEADERBOARD_ID_LEVEL_TWO";
	private static string levelThreeLeaderboard = "LEADERBOARD_ID_LEVEL_THREE";
	private static string levelFourLeaderboard = "LEADERBOARD_ID_LEVEL_FOUR";
	private static string levelFiveLeaderboard = "LEADERBOARD_ID_LEVEL_FIVE";
	private static string levelSixLeaderboard = "LEADERBOARD_ID_LEVEL_SIX";

	public UnityEngine.UI.Text debug;
	
	// Use this for initialization
	void Start () {
		//process information when the successfully logged in to Google Play Games Services
		//any actions to be taken when authenticates
		if(UnityEngine.Social.localUser.authenticated){
			// A session that is already authenticated when this object starts sends saved progress
			// at once.
			CheckPastEverything ();
		}
	}

	//UPDATES EVERYTHING THAT IS CURRENTLY BEING RECORDED 
	public static void CheckPastEverything () {
		CheckPastAchievements();
		CheckPastHighScores();
		CheckPastUnlocksNew();
	}

	private static void CheckPastAchievements() {
		int completedLevels = TimeScript.GetInstance().maxDifficultyLevel;
		// Treats maxDifficultyLevel as a count: a value of 3 reports the achievements for indices
		// 0, 1 and 2.
		for (int i = 0; i < completedLevels; i++) {
			UnlockFinishLevelAchievement(i);
		}

		// Level six has its own saved flag, because the loop above only covers indices below
		// maxDifficultyLevel.
		if (PlayerPrefsX.GetBool("levelSixComplete")){
			UnlockFinishLevelAchievement(5);
		}
	}

	private static void CheckPastHighScores () {
		for (int i = 0; i < 6; i++) {
			// Keys run from PlayerScoreLevel0 to PlayerScoreLevel5; a missing key reads as 0, and
			// that 0 is still reported.
			string levelKey = "PlayerScoreLevel" + i;
			int score = PlayerPrefs.GetInt(levelKey);
			UpdateHighScore (i, score);
		}
	}

	private static void CheckPastUnlocks(){
		int numberOfBackgrounds = BackgroundUnlocksScript.CheckNumberOfUnlocks();
		// A count of 1 earns nothing; two or more unlock the single-background achievement.
		if (numberOfBackgrounds > 1) {
			UnlockOneBackgroundAchievement();
			int oneShot = 1;
			// The saved flag lets this catch-up run at most once. With 4 backgrounds the loop
			// increments three times, once for each background beyond the first.
			if(!PlayerPrefsX.GetBool("checkedIncremental",false)){
				for(; oneShot < numberOfBackgrounds;oneShot++){
					IncrementUnlockMultipleBackgroundsAchievement();
				}
			}
			PlayerPrefsX.SetBool("checkedIncremental", true);
		}
	}

	/// <summary>
	/// Unlike CheckPastUnlocks, this leaves the incremental achievement untouched.
	/// </summary>
	private static void CheckPastUnlocksNew(){
		int numberOfBackgrounds = BackgroundUnlocksScript.CheckNumberOfUnlocks();
		if (numberOfBackgrounds > 1) {
			UnlockOneBackgroundAchievement();
		}
	}

	//SETUP AND USABILITY TOOLS
	public static void SetUpServices() {
		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
			.Build();
		PlayGamesPlatform.DebugLogEnabled = true;
		// Activate the Google Play Games platform
		PlayGamesPlatform.Activate();
	}
	
	public static bool CheckIfSignedIn () {
		return Social.localUser.authenticated;
	}

	public static void SignIn () {
		Debug.Log("sign in attempt");

		// The callback ignores success. On every outcome it clears the refused flag, replays saved
		// progress and raises OnSignInOut.
		UnityEngine.Social.localUser.Authenticate((bool success) => {
			Debug.Log ("signed in success");
			RefusedSignIn(false);
			CheckPastEverything ();
			if(OnSignInOut != null){
				OnSignInOut();
			}
		});
	}

	public static bool SignInWithResult() {
		bool successful = false;
		UnityEngine.Social.localUser.Authenticate((bool success) => {
			Debug.Log ("signed in success");
			RefusedSignIn(false);
			successful = success;
			CheckPastEverything();
			if(OnSignInOut != null){
				OnSignInOut();
			}
		});

		return successful;
	}

	/// <summary>
	/// Sign-in used at game load: it does the same as SignIn but does not replay saved progress.
	/// </summary>
	public static void GameLoadSignIn() {
		UnityEngine.Social.localUser.Authenticate((bool success) => {
			RefusedSignIn(false);
			if(OnSignInOut != null){
				OnSignInOut();
			}
		});
	}
	
	public static void SignOut () {
		// Signing out records a refusal, so CheckIfRefusedSignIn reports true until the next
		// sign-in callback clears it.
		PlayGamesPlatform.Instance.SignOut ();
		RefusedSignIn(true);
		signedIn = false;
		if(OnSignInOut != null){
			OnSignInOut();
		}
	}

	//ACTUAL USE METHODS
	public static void UpdateHighScore (int difficultyLevel, int score) {
		// difficultyLevel 2, for example, selects levelThreeLeaderboard; the score is sent as
		// given, and the callback only logs.
		if (CheckIfSignedIn ()) {
			string leaderBoardAddress = "default";
			switch(difficultyLevel){
			case 0:
				leaderBoardAddress = levelOneLeaderboard;
				break;
			case 1:
				leaderBoardAddress = levelTwoLeaderboard;
				break;
			case 2:
				leaderBoardAddress = levelThreeLeaderboard;
				break;
			case 3:
				leaderBoardAddress = levelFourLeaderboard;
				break;
			case 4:
				leaderBoardAddress = levelFiveLeaderboard;
				break;
			case 5:
				leaderBoardAddress = levelSixLeaderboard;
				break;
			}
			
			UnityEngine.Social.ReportScore(score, leaderBoardAddress, (bool success) =>
			                               {Debug.Log("successfully added highscore");});
		}
	}

	public static void UnlockFinishLevelAchievement (int difficultyLevel) {
		if (CheckIfSignedIn ()) {
			string achievementAddress = "default";
			switch(difficultyLevel){
			case 0:
				achievementAddress = levelOneCompleteAchievement;				
				break;
			case 1:
				achievementAddress = levelTwoCompleteAchievement;				
				break;
			case 2:
				achievementAddress = levelThreeCompleteAchievement;				
				break;
			case 3:
				achievementAddress = levelFourCompleteAchievement;				
				break;
			case 4:
				achievementAddress = levelFiveCompleteAchievement;				
				break;
			case 5:
				achievementAddress = levelSixCompleteAchievement;				
				break;
			}
			// A progress of 100.0 percent unlocks the achievement outright rather than partly.
			UnityEngine.Social.ReportProgress(achievementAddress, 100.0, (bool success) =>
			                                  {Debug.Log ("successfully completed achievement");});
		}
	}

	/// <summary>
	/// A count of at least 7 also unlocks the six-background achievement in the same call.
	/// </summary>
	public static void UnlockOneBackgroundAchievement () {
		UnityEngine.Social.ReportProgress(unlockOneBackgroundAchievement, 100.0, (bool success) =>
		                                  {Debug.Log ("successfully completed achievement");});
		int numberOfBackgrounds = BackgroundUnlocksScript.CheckNumberOfUnlocks();
		if (numberOfBackgrounds > 6) {
			UnityEngine.Social.ReportProgress(unlockSixBackground, 100.0, (bool success) =>
			                                  {Debug.Log ("successfully completed achievement");});
		}
	}

	public static void IncrementUnlockMultipleBackgroundsAchievement () {
		// Adds one step per call, so CheckPastUnlocks calls it once for each step it catches up;
		// the result is ignored.
		PlayGamesPlatform.Instance.IncrementAchievement (unlockBackgroundIncremental, 1, (bool success) => {
		});
	}


	//PLAYERS CAN REFUSE TO SIGN IN
	public static bool CheckIfRefusedSignIn() {
		// Defaults to false, so a player who has never chosen counts as not refusing.
		return PlayerPrefsX.GetBool("refusedSignIn", false);
	}
	
	public static void RefusedSignIn(bool hasRefusedSignIn) {
		PlayerPrefsX.SetBool("refusedSignIn", hasRefusedSignIn);
	}


	public void AchievementsButton(){
		// When the player is not signed in, the button starts sign-in instead of opening the UI,
		// and the player must press it again afterwards.
		if(CheckIfSignedIn()){
			UnityEngine.Social.ShowAchievementsUI();
			Debug.Log ("ShowAchievementsUI");
		}
		else{
			SignIn();
		}
	}

	public void LeaderboardsButton(){
		if(CheckIfSignedIn()){
			UnityEngine.Social.ShowLeaderboardUI();
			Debug.Log ("ShowLeaderboardUI");
		}
		else{
			SignIn();
		}
	}

	public void LevelSpecificLeaderboardsButton() {
		if(CheckIfSignedIn()){
			// Uses the currently selected level, mapped from 0 to 5 onto the same leaderboard IDs
			// as UpdateHighScore.
			int currentLevel = TimeScript.GetInstance().DifficultyLevelInt();
			string leaderBoardAddress = "default";
			
			switch(currentLevel){
			case 0:
				leaderBoardAddress = levelOneLeaderboard;
				break;
			case 1:
				leaderBoardAddress = levelTwoLeaderboard;
				break;
			case 2:
				leaderBoardAddress = levelThreeLeaderboard;
				break;
			case 3:
				leaderBoardAddress = levelFourLeaderboard;
				break;
			case 4:
				leaderBoardAddress = levelFiveLeaderboard;
				break;
			case 5:
				leaderBoardAddress = levelSixLeaderboard;
				break;
			}

			// PlayGamesPlatform is used here instead of Social because its ShowLeaderboardUI can
			// open a single leaderboard by ID.
			PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderBoardAddress);
		}
		else{
			SignIn();
		}
	}


	public void SignOutButton(){
		SignOut();
		Debug.Log ("Sign Out Button");
	}
	public void SignInButton(){
		SignIn();
		Debug.Log ("Sign In Button");
	}





}
