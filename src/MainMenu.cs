/*
 * Drives the start menu. On Start it fills or hides the last-score and high-score labels from the
 * static state the game scene leaves in Simulator. It also wires each button's click handler and
 * shows whichever sound button fits the current volume. Chartboost is set up on enable and torn
 * down on disable. Every click handler does nothing while an ad impression is visible. After a
 * played game, one interstitial is shown.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour 
{
	public UIButton startButton;
	public UIButton scoresButton;
	public UIButton soundOnButton;
	public UIButton soundOffButton;
	public UIButton moreGamesButton;
	public UILabel scoreLabel;
	public UILabel scoreCountLabel;
	public UILabel highscoreLabel;
	public UILabel highscoreCountLabel;
	
	public void Start()
	{
		int highscore = Simulator.HighScore();
		// HighScore returns -1 when nothing was saved, so with no record both high-score labels
		// are hidden.
		if (highscore > 0) {
			highscoreCountLabel.text = "" + highscore;
		} else {
			NGUITools.SetActive(highscoreLabel.gameObject, false);
			NGUITools.SetActive(highscoreCountLabel.gameObject, false);
		}
		
		int score = Simulator.LastSteps();
		if (score > 0) {
			scoreCountLabel.text = "" + score;
		} else {
			NGUITools.SetActive(scoreLabel.gameObject, false);
			NGUITools.SetActive(scoreCountLabel.gameObject, false);
		}
		
		EventDelegate.Add(startButton.onClick, OnStart);
		EventDelegate.Add(scoresButton.onClick, OnScores);
		EventDelegate.Add(soundOnButton.onClick, OnSoundOn);
		EventDelegate.Add(soundOffButton.onClick, OnSoundOff);
		EventDelegate.Add(moreGamesButton.onClick, OnMoreGames);
		
		// The scores button is hidden at start even though its click handler is registered.
		NGUITools.SetActive(scoresButton.gameObject, false);
		
		// Only a volume of exactly 1 counts as sound on; the visible button is the one that
		// switches to the other state.
		bool hasAudio = AudioListener.volume == 1;
		NGUITools.SetActive(soundOffButton.gameObject, hasAudio);
		NGUITools.SetActive(soundOnButton.gameObject, !hasAudio);
		
		if (Simulator.PlayedGame) {
			Chartboost.CBBinding.showInterstitial(null);
			// Clearing the flag limits the interstitial to one per finished game.
			Simulator.PlayedGame = false;
		}
	}
	
	public void Update() 
	{
		if (Input.GetKeyUp(KeyCode.Escape)) 
		{
			if (Chartboost.CBBinding.onBackPressed()) 
			{
				// An interstitial is visible and will be dismissed.
			} else {
				Application.Quit();
			}
		}
	}
	
	private void OnEnable()
	{
		Chartboost.CBBinding.init("YOUR_CHARTBOOST_APP_ID", "YOUR_CHARTBOOST_APP_SIGNATURE");
		Chartboost.CBBinding.cacheMoreApps();
	}
	
	private void OnApplicationPause(bool paused) 
	{
		Chartboost.CBBinding.pause(paused);
	}
	
	private void OnDisable()
	{
		Chartboost.CBBinding.destroy();
	}
	
	private bool waitingForAd()
	{
		return Chartboost.CBBinding.isImpressionVisible();
	}
	
	private void OnStart()
	{
		if (!waitingForAd()) Application.LoadLevel("Game");
	}
	
	private void OnSoundOn()
	{
		if (!waitingForAd()) {
			AudioListener.volume = 1;
			NGUITools.SetActive(soundOffButton.gameObject, true);
			NGUITools.SetActive(soundOnButton.gameObject, false);
		}
	}
	
	private void OnSoundOff()
	{
		if (!waitingForAd()) {
			AudioListener.volume = 0;
			NGUITools.SetActive(soundOffButton.gameObject, false);
			NGUITools.SetActive(soundOnButton.gameObject, true);
		}
	}
	
	private void OnScores()
	{
		if (!waitingForAd()) Social.ShowLeaderboardUI();
	}
	
	private void OnMoreGames()
	{
		if (!waitingForAd()) Chartboost.CBBinding.showMoreApps();
	}
}
