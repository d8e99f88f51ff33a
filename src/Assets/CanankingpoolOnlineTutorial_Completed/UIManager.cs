using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Drives the match HUD through English strings: current player, the target ball family, a timed
/// central message and a rolling info feed. ShowMainMessage starts a timer that Update checks each
/// frame to clear the message. GameInfoLog keeps every message but renders only the newest few.
/// </summary>
public class UIManager : MonoBehaviour {
	IBilliardsText text = new BilliardsTextEnglish();
	public Text currentPlayerIndicator;
	public Text currentPlayerFamilyIndicator;
	public Text mainGameMessage;
	public Text gameInfofeed;

	/// <summary>
	/// Time.time when the current main message appeared; Update measures its age from here.
	/// </summary>
	float timeShowedMainMessage;
	/// <summary>
	/// Display length in seconds, not an absolute time.
	/// </summary>
	float currentMessageExpiryTime;
	bool showingMessage;

	List<string> logMessages = new List<string>();
	int numMessagesToShow=5;

	/// <summary>
	/// A new message replaces any current one and restarts its timer.
	/// </summary>
	public void ShowMainMessage (string message, float duration)
	{
		timeShowedMainMessage = Time.time;
		mainGameMessage.text = message;
		currentMessageExpiryTime = duration;
		showingMessage = true;
	}

	public void GameInfoLog (string message)
	{
		logMessages.Add(message);
		var formedLog = string.Empty;
		// Newest first, at most numMessagesToShow lines. With 7 messages this shows indices 6 down
		// to 2. With 2 messages, i = 2 to 4 give negative indices and are skipped.
		for(var i=0;i<numMessagesToShow;i++) {
			var msgIndex = logMessages.Count-1-i;
			if(msgIndex >= 0) {
				formedLog += logMessages[msgIndex];
				formedLog += "\n";
			}

		}
		gameInfofeed.text = formedLog;
	}

	public void UpdateCurrentPlayerIndicator (BilliardPlayer currentlyPlaying, bool isCPU=false)
	{
		// Unity's bool conversion skips this when no Text is assigned.
		if(currentPlayerIndicator) {
			currentPlayerIndicator.text = (currentlyPlaying == BilliardPlayer.ONE ? text.PLAYER_ONE : text.PLAYER_TWO) + (isCPU ? " (CPU)": string.Empty);
		}
	}

	public void UpdateCurrentFamilyTargetIndicator (BilliardBallFamily family)
	{
		if(currentPlayerFamilyIndicator) {
			var msg = string.Empty;
			switch (family) {
			case BilliardBallFamily.SOLIDS:
				msg = text.SOLIDS;
				break;
			case BilliardBallFamily.STRIPES:
				msg = text.STRIPES;
				break;
			// SPECIAL and UNDECIDED both show the undecided label.
			default:
				msg = text.UNDECIDED;
				break;
			}
			currentPlayerFamilyIndicator.text = msg;
		}
	}

	void Update () {
		// Strict comparison: the message clears on the first frame after its duration has passed.
		if(showingMessage && (Time.time-timeShowedMainMessage) > currentMessageExpiryTime)
		{
			mainGameMessage.text = string.Empty;
			showingMessage = false;
		}
	}
}
