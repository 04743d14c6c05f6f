/*
 * Runs one round of a timing game: a tick slides back and forth along a bar, and the player taps
 * the left or right screen half while the tick is over the matching zone, never the same side
 * twice in a row. Start resets state and runs an intro of camera move, prompts and countdown, and
 * play begins after three seconds. Update moves the tick, colours hints, detects missed zones and
 * reads taps. Each match raises the count, speeds the tick and narrows both zones. Any wrong tap
 * or miss runs Gameover, which saves the high score and returns to the menu; the static count and
 * PlayedGame carry the result there.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Simulator : MonoBehaviour
{
	// Logic
	public Transform farCamHolder;
	public Transform footCamHolder;
	/// <summary>
	/// Static so the last count survives the scene change and LastSteps can report it to the menu;
	/// Start resets it to 0.
	/// </summary>
	private static int matches = 0;
	private int Matches {
		get { return matches; }
		// Every assignment recomputes speed, labels and zone widths from the new count.
		set { matches = value; UpdateGameDifficulty(); }
	}
	
	private enum Footstep {
		Left,
		Right,
		None
	};
	
	public GameObject walker;
	
	public UILabel stepsTitle;
	public UILabel stepsCount;
	public List<UISprite> cheers = new List<UISprite>();
	public UISprite legBar;
	public UISprite legTick;
	public UISprite leftBar;
	public UISprite rightBar;
	public float startSpeed = 0.125f; // width per second
	/// <summary>
	/// Records which side was matched last, so the same side cannot be matched twice in a row.
	/// </summary>
	private Footstep lastFootstep = Footstep.None;
	public UISprite gameover;
	
	public UISprite start;
	public UILabel countdown;
	
	public List<AudioClip> footstepSounds = new List<AudioClip>();
	public List<AudioClip> cheerSounds = new List<AudioClip>();
	public List<AudioClip> countdownSounds = new List<AudioClip>();
	public AudioClip loseSound;
	public AudioClip matchSound;
	private int currentFootstepIndex = 0;
	private int currentCheerIndex = 0;
	
	public bool moveLeft = false;
	public UILabel directions;
	public Camera vfxCamera;
	
	public Transform matchEffect;
	public Transform loseEffect;
	
	private bool startedGame = false;
	
	void Start() 
	{
		HideCheers();
		gameover.alpha = 0;
		start.alpha = 0;
		directions.alpha = 0;
		legBar.alpha = 0;
		legTick.alpha = 0;
		stepsCount.alpha = 0;
		stepsTitle.alpha = 0;
		countdown.alpha = 0;
		stepsCount.text = "" + 0;
		leftHand.alpha = 0;
		rightHand.alpha = 0;
		
		sliderSpeed  = startSpeed;
		Matches = 0;
		PlayedGame = true;
		
		Camera.main.transform.position = farCamHolder.position;
		Camera.main.transform.rotation = farCamHolder.rotation;
		
		Pregame();
	}
	
	private void Pregame()
	{
		StartCoroutine(CameraTransition(footCamHolder, 3));
		StartCoroutine(StartAnimation());
		StartCoroutine(StartCountdown());
		// The three-second delay equals the camera transition, so play starts as the camera
		// reaches the foot view.
		Invoke("StartGame", 3);
	}
	
	private IEnumerator CameraTransition(Transform destination, float duration)
	{
		Vector3 startPos = Camera.main.transform.position;
		Quaternion startRot = Camera.main.transform.rotation;
		Vector3 endPos = destination.position;
		Quaternion endRot = destination.rotation;
		
		float t = 0;
		while (t < 1) {
			yield return null;
			
			Camera.main.transform.position = Vector3.Lerp(startPos, endPos, t);
			Camera.main.transform.rotation = Quaternion.Slerp(startRot, endRot, t);
			
			// t grows by the frame's share of duration, so a duration of 3 takes about three
			// seconds of frames.
			t += Time.deltaTime / duration;
		}
	}
	
	private void StartGame()
	{
		TweenAlpha.Begin(stepsCount.gameObject, 0.25f, 1);
		TweenAlpha.Begin(stepsTitle.gameObject, 0.25f, 1);
		TweenAlpha.Begin(legBar.gameObject, 0.25f, 1);
		TweenAlpha.Begin(legTick.gameObject, 0.25f, 1);
		
		walker.animation.CrossFade("walk");
		
		startedGame = true;
		
		if (Everyplay.IsSupported()) Everyplay.StartRecording();
	}
	
	private IEnumerator StartAnimation()
	{
		directions.alpha = 1;
		yield return new WaitForSeconds(2);
		
		TweenAlpha.Begin(start.gameObject, 0.125f, 1);
		StartCoroutine(UIEffects.Bounce(start.gameObject, 1.0f, 1.2f));
		yield return new WaitForSeconds(1);
		
		TweenAlpha.Begin(start.gameObject, 0.125f, 0);
		directions.alpha = 0;
	}
	
	private IEnumerator StartCountdown()
	{
		int count = 3;
		foreach (AudioClip clip in countdownSounds) {
			yield return new WaitForSeconds(0.5f);
			AudioSource.PlayClipAtPoint(clip, Camera.main.transform.position);
			
			// Clips play 0.5 seconds apart; the first three show 3, 2 and 1, and any further clip
			// hides the number.
			if (count >= 1) {
				countdown.alpha = 1;
				StartCoroutine(UIEffects.Bounce(countdown.gameObject, 1.0f, 1.2f));
				countdown.text = "" + count;
			} else {
				countdown.alpha = 0;
			}
			
			count = count - 1;
		}
	}
	
	private void OnLeft()
	{
		if (CurrentStep() == Footstep.Left && lastFootstep != Footstep.Left) {
			
			lastFootstep = Footstep.Left;
			moveLeft = false;
			
			leftBar.color = Color.gray;
			
			OnMatch();
			
		} else {
			 
			// A tap outside the left zone, or a second left tap in a row, ends the game.
			StartCoroutine(Gameover());
			
		}
	}
	
	private void OnRight()
	{
		if (CurrentStep() == Footstep.Right && lastFootstep != Footstep.Right) {
			
			lastFootstep = Footstep.Right;
			moveLeft = true;
			
			rightBar.color = Color.gray;
			
			OnMatch();
			
		} else {
			
			StartCoroutine(Gameover());
			
		}
	}
	
	private void OnMatch()
	{
		Matches++;
		if (matchSound != null) AudioSource.PlayClipAtPoint(matchSound, Camera.main.transform.position);
		
		if (matchEffect != null && vfxCamera != null) {
			Transform effect = Instantiate(matchEffect, vfxCamera.transform.position + vfxCamera.transform.forward, vfxCamera.transform.rotation) as Transform;
			Destroy(effect.gameObject, 1);
		}
		
		UpdateGameDifficulty();
		
		FootstepEffect();
		
		// Cheers play on counts 1, 6, 11 and so on.
		if (Matches % 5 == 1) {
			StartCoroutine(CheerEffect());
		}
		
		StartCoroutine(UIEffects.Bounce(stepsCount.gameObject, 1.0f, 1.2f));
	}
	
	private void UpdateGameDifficulty()
	{
		const float shrink = 0.975f;
		leftBar.transform.localScale = new Vector3(shrink * leftBar.transform.localScale.x, leftBar.transform.localScale.y, leftBar.transform.localScale.z);
		rightBar.transform.localScale = new Vector3(shrink * rightBar.transform.localScale.x, rightBar.transform.localScale.y, rightBar.transform.localScale.z);
		
		// Speed is in bar widths per second and grows by half the start speed per match: with
		// startSpeed 0.125 and 4 matches it is (1 + 2) * 0.125 = 0.375.
		sliderSpeed = (1 + (float)matches / 2) * startSpeed;
		
		stepsCount.text = "" + matches;
		stepsTitle.text = matches == 1 ? "Step" : "Steps";
		
		// The walk animation runs at twice the slider speed, so the walker's pace follows the
		// difficulty.
		SetAnimationSpeed(2 * sliderSpeed);
	}
	
	public UISprite leftHand;
	public UISprite rightHand;
	
	private float sliderSpeed;
	
	void Update()
	{
		// Nothing moves or reads input until StartGame sets the flag, and Gameover clears it
		// again.
		if (! startedGame) return;
		
		Vector2 legBarSize = legBar.localSize;
		Vector3 moveVec = legBar.localSize.x * sliderSpeed * Time.deltaTime * Vector3.right;
		if (moveLeft) moveVec = -moveVec;
		
		Footstep current = CurrentStep();
		Vector3 oldPos = legTick.transform.localPosition;
		legTick.transform.localPosition = oldPos + moveVec;
		Footstep newStep = CurrentStep();
		// Moving out of a zone that has not been matched, into the gap between zones, counts as a
		// miss and ends the game.
		if (current != Footstep.None && lastFootstep != current && newStep == Footstep.None) {
			
			StartCoroutine(Gameover());
			
		} else if (newStep == Footstep.Left && lastFootstep != Footstep.Left) {
			
			// Show hint
			leftBar.color = Color.green;
			rightBar.color = Color.red;
			
			// Hand hints only appear while the count is 0 or 1.
			if (matches <= 1) {
				leftHand.alpha = 1;
				rightHand.alpha = 0;
			}
			
		} else if (newStep == Footstep.Right && lastFootstep != Footstep.Right) {
			
			// Show hint
			leftBar.color = Color.red;
			rightBar.color = Color.green;
			
			if (matches <= 1) {
				leftHand.alpha = 0;
				rightHand.alpha = 1;
			}
			
		} else {
			
			leftBar.color = Color.red;
			rightBar.color = Color.red;
			leftHand.alpha = 0;
			rightHand.alpha = 0;
		
		}
		
		Vector3 barPos = legBar.transform.localPosition;
		
		// At either end of the bar the tick is clamped to the edge and reverses direction.
		if (legTick.transform.localPosition.x <= barPos.x - legBarSize.x / 2 && moveLeft) {
			moveLeft = false;
			legTick.transform.localPosition = new Vector3(barPos.x - legBarSize.x / 2, oldPos.y, 0);
		} else if (legTick.transform.localPosition.x >= barPos.x + legBarSize.x / 2 && !moveLeft) {
			moveLeft = true;
			legTick.transform.localPosition = new Vector3(barPos.x + legBarSize.x / 2, oldPos.y, 0);
		}
		
		if (Input.GetMouseButtonDown(0)) {
			Vector3 mousePosition = Input.mousePosition;
			
			// Taps on the left half of the screen, including the exact middle, count as left
			// steps.
			if (mousePosition.x <= Screen.width/2) {
				OnLeft();
			} else {
				OnRight();
			}
		}
	}
	
	private bool TickIsInside(UISprite spot)
	{
		Vector3 tickPos = legTick.transform.localPosition;
		Vector3 spotPos = spot.transform.localPosition;
		float scale = spot.transform.localScale.x;
		// Width includes localScale.x, so the shrinking from UpdateGameDifficulty narrows the hit
		// zone; delta adds 2 units of slack on each side.
		float spotWidth = scale * spot.localSize.x;
		const float delta = 2.0f;
		return tickPos.x >= spotPos.x - spotWidth / 2 - delta && tickPos.x <= spotPos.x + spotWidth / 2 + delta;
	}
	
	private Footstep CurrentStep()
	{
		// Left is tested first, so where the zones overlap the tick counts as left.
		if (TickIsInside(leftBar)) return Footstep.Left;
		if (TickIsInside(rightBar)) return Footstep.Right;
		return Footstep.None;
	}
	
	private IEnumerator Gameover()
	{
		music.Stop();
		// Clearing the flag stops Update from moving the tick or reading taps during the sequence.
		startedGame = false;
		HideCheers();
		
		NGUITools.SetActive(legBar.gameObject, false);
		NGUITools.SetActive(legTick.gameObject, false);
		leftHand.alpha = 0;
		rightHand.alpha = 0;
		
		if (loseEffect != null && vfxCamera != null) {
			Instantiate(loseEffect, vfxCamera.transform.position + vfxCamera.transform.forward, vfxCamera.transform.rotation);
		}
		
		walker.animation.CrossFade("Death");
		StartCoroutine(CameraTransition(farCamHolder, 2));
		yield return new WaitForSeconds(1);
		AudioSource.PlayClipAtPoint(loseSound, Camera.main.transform.position);
		TweenAlpha.Begin(gameover.gameObject, 0.125f, 1);
		StartCoroutine(UIEffects.Bounce(gameover.gameObject, 1.0f, 1.2f));
		yield return new WaitForSeconds(1);
		
		walker.animation.Stop("Death");
		
		if (Everyplay.IsSupported()) {
			Everyplay.SetMetadata("steps", matches);
			Everyplay.StopRecording();
			Everyplay.ShowSharingModal();
		}
		
		TweenAlpha.Begin(gameover.gameObject, 0.125f, 1);
		
		// HighScore defaults to -1, so even a 0-step game stores 0 when no score exists yet.
		if (matches > HighScore()) {
			PlayerPrefs.SetInt("highscore", matches);
		}
		
		// The menu scene loads about three seconds after the miss.
		Invoke("NextScreen", 1);
	}
	
	private void HideCheers()
	{
		foreach (UISprite cheer in cheers) {
			cheer.alpha = 0;
		}
	}
	
	private void NextScreen()
	{
		Application.LoadLevel("StartMenu");
	}
	
	private IEnumerator CheerEffect()
	{
		UISprite cheer = cheers[currentCheerIndex];
		TweenAlpha.Begin(cheer.gameObject, 0.125f, 1);
		StartCoroutine(UIEffects.Bounce(cheer.gameObject, 1.0f, 1.2f));
		
		AudioSource.PlayClipAtPoint(cheerSounds[currentCheerIndex], Camera.main.transform.position);
		// The index wraps by cheerSounds.Count but also selects from cheers, so cheers needs at
		// least as many entries as cheerSounds.
		currentCheerIndex = (currentCheerIndex + 1) % cheerSounds.Count;
		
		yield return new WaitForSeconds(1);
		
		cheer.alpha = 0;
	}
	
	private void FootstepEffect()
	{
		AudioSource.PlayClipAtPoint(footstepSounds[currentFootstepIndex], Camera.main.transform.position);
		// Cycles through the clips in order; the list must not be empty.
		currentFootstepIndex = (currentFootstepIndex + 1) % footstepSounds.Count;
	}
	
	private void SetAnimationSpeed(float speed)
	{
		walker.animation["walk"].speed = speed;
	}
	
	public AudioSource music;
	
	/// <summary>
	/// Set when a game starts and cleared by the menu after it shows an interstitial.
	/// </summary>
	static public bool PlayedGame = false;
	
	static public int HighScore() 
	{
		// Returns -1 when no high score has been saved.
		return PlayerPrefs.GetInt("highscore", -1);
	}
	
	static public int LastSteps()
	{
		return matches;
	}
}
