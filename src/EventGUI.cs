/*
 * Drives the in-game HUD through the single instance stored in SP. The parts are a queue of
 * feedback messages shown one at a time, a scoreboard that slides in and out, an announcement
 * banner that fades, a timed special message, and an event line with a number placed after its
 * text. Awake must run before the other methods, because it caches the banner sprite, the event
 * text scale and the event line width. One coroutine drains feedbackList, while each special
 * message restarts its own coroutine.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class EventGUI : MonoBehaviour {
	public static EventGUI SP;
	
	public UILabel feedbackText;
	
	public GameObject scoreboardParent;
	
	public UILabel scoreboardPlayerTabText;
	public UILabel scoreboardScoreTabText;
	
	public UILabel scoreboardPlayers;
	public UILabel scoreboardScore;
	public UILabel scoreboardRankings;
	
	public UILabel infoMessageText;
	public GameObject infoMessageBackgroundGO;
	private UISprite infoMessageBackground;
	
	public UISprite specialMessageBackground;
	public UILabel specialMessageTopText;
	public UILabel specialMessageBotText;
	
	public UILabel eventText;
	public UILabel eventTextNumber;
	private Vector3 orginalEventScale;
	
	private bool scoreBoardShown = true;
	
	/// <summary>
	/// One queued feedback message; showTime is the time at full size, not counting the 0.25 s
	/// scale-in and scale-out.
	/// </summary>
	public class FeedbackText
	{
		public string text;
		public Color color;
		public float showTime;
		
	}
	
	private List<FeedbackText> feedbackList = new List<FeedbackText>();
	
	
	void Awake()
	{
		SP = this;
		// Starts collapsed so nothing is visible until a feedback message scales it in.
		feedbackText.transform.localScale = Vector3.zero;
		infoMessageBackground = infoMessageBackgroundGO.transform.GetComponentInChildren<UISprite>();
		
		specialMessageBackground.gameObject.SetActive(false);
		specialMessageTopText.gameObject.SetActive(false);
		specialMessageBotText.gameObject.SetActive(false);
		
		orginalEventScale = eventText.transform.localScale;
		
		// Screen width in GUI units at the fixed GUI height; for example, 1920x1080 gives
		// 1536*1.778≈2731, so the event line wraps at 1731.
		float actualWidth = GUIUtils.GUIHeight * ((float)Screen.width / (float)Screen.height);
		float margin = actualWidth - 1000;
		
		eventText.lineWidth = (int)margin;
	}
	
	void Start()
	{
		SetEventAnnouncement(string.Empty); // start hiding
	}
	
	public void ShowFeedback(string text)
	{
		ShowFeedback(text, Color.black, 1);
	}
	
	public void ShowFeedback(string text, Color color, float textShowTime)
	{		
		FeedbackText ft = new FeedbackText();
		ft.text = text;
		ft.color = color;
		ft.showTime = textShowTime;
		
		feedbackList.Add(ft);
		
		// Only the first item added to an empty list starts the coroutine; later items wait in the
		// list until the running loop reaches them.
		if(feedbackList.Count == 1)
		{
			StartCoroutine(FeedbackRoutine());
		}
	}	
	
	IEnumerator FeedbackRoutine()
	{
		// Each message takes 0.25 s plus showTime plus 0.25 s. It is removed only afterwards,
		// which keeps Count above zero so ShowFeedback starts no second routine meanwhile.
		while(feedbackList.Count != 0)
		{
			FeedbackText curText = feedbackList[0];
			float textShowTime = curText.showTime;
			
			feedbackText.color = curText.color;
			feedbackText.text = curText.text;
			
			feedbackText.transform.localScale = Vector3.one * 0.0001f;
			
			float fadeInTime = 0.25f;
			
			TweenScale ts = TweenScale.Begin(feedbackText.gameObject, fadeInTime, Vector3.one * 75);
			ts.method = UITweener.Method.EaseOut;
			yield return new WaitForSeconds(fadeInTime + textShowTime);

			
			ts = TweenScale.Begin(feedbackText.gameObject, fadeInTime, Vector3.one * 0.0001f);
			ts.method = UITweener.Method.EaseIn;
			yield return new WaitForSeconds(fadeInTime);
			
			feedbackList.Remove(curText);
		}
	}
	
	public void EnableScoreboard(bool show)
	{
		// Calls with the current state are ignored, so the slide tween is not restarted. Hiding
		// also sets the score caption to a bare colon through SetScoreTabText.
		if(show != scoreBoardShown)
		{
			scoreBoardShown = show;
			if(!show)
			{
				SetScoreTabText(string.Empty);
			}
			Vector3 pos = show ? Vector3.zero : new Vector3(-750, 0, 0);
			TweenPosition tp = TweenPosition.Begin(scoreboardParent, 1, pos);
			tp.method = UITweener.Method.BounceIn;
		}
	}
	
	public void SetScoreTabText(string text)
	{
		scoreboardScoreTabText.text = text + ":";
	}
	
	public void UpdateScoreboard(PhotonPlayer[] players, int[] rankings)
	{
		// A null current event means round-based scoring, which shows the totalwins property
		// instead of the event's formatted score.
		bool isRoundBased = EventManager.SP.currentEvent == null;
		
		string playersText = string.Empty;
		string scoreText = string.Empty;
		string rankingsText = string.Empty;
		
		for(int i = 0; i < players.Length; i++)
		{
			PhotonPlayer p = players[i];
			
			string extra = string.Empty;
			
			if(Application.isEditor)
			{
				extra = p.isMasterClient ? " (MC)" : string.Empty;
			}
			
			string color = p.isLocal ? "[80FF80]" : "[FFFFFF]";
			if(EventManager.SP.markPlayerAsYellow == p)
			{
				color = "[ff4500]";
			}
			int playerLevel = 1;
			if(p.customProperties.ContainsKey("plevel"))
			{
				playerLevel = (int)p.customProperties["plevel"];
			}
			
			playersText += string.Format("{0}{1}{2}[-]\n", color, p.name, extra);
			// A rank of zero writes an empty line so score rows stay aligned with player rows;
			// rankings needs at least as many entries as players.
			if(rankings[i] == 0)
			{
				scoreText += "\n"; // dummy text for the row
			}
			else if(isRoundBased)
			{
				scoreText += string.Format("{0}{1}\n[-]", color, ((float)p.customProperties["totalwins"]).ToString());
			}
			else
			{				
				scoreText += string.Format("{0}{1}\n[-]", color, EventManager.SP.currentEvent.FormatScore((float)p.customProperties["score"]));
			}
			
			// The rankings label shows each player's plevel property, defaulting to 1, not the
			// rank value.
			rankingsText += string.Format("{0}\n", playerLevel);
		}

		if(PlatformQualitySettings.mayConnect)
		{
			if(PhotonNetwork.offlineMode || !PhotonNetwork.connected)
			{
				playersText += "[BDBDBD]" + Language.Get("MENU_CONNECT_DISC", "Game") + "[-]\n";
			}
		}
		
		scoreboardRankings.text = rankingsText;
		
		scoreboardPlayers.text = playersText;
		

		
		float padding = 25;
		
		// Printed sizes are multiplied by the label's x scale to get local-space widths.
		Vector2 bb = scoreboardPlayers.font.CalculatePrintedSize(playersText, true, UIFont.SymbolStyle.Uncolored) * scoreboardPlayers.transform.localScale.x;
		Vector2 bb2 = scoreboardPlayerTabText.font.CalculatePrintedSize(scoreboardPlayerTabText.text, true, UIFont.SymbolStyle.Uncolored) * scoreboardPlayerTabText.transform.localScale.x;
		
		
		float x1 = scoreboardPlayers.transform.localPosition.x + bb.x + padding;
		float x2 = scoreboardPlayerTabText.transform.localPosition.x + bb2.x + padding;
		
		
		// The score column and its caption start 25 units past the wider of the player list and
		// the player caption. For example, names ending at x=300 and a caption ending at x=250 put
		// the column at 325.
		scoreboardScore.transform.localPosition = new Vector3(Mathf.Max(x1, x2), scoreboardScore.transform.localPosition.y, scoreboardScore.transform.localPosition.z);
		scoreboardScoreTabText.transform.localPosition = new Vector3(Mathf.Max(x1, x2), scoreboardScoreTabText.transform.localPosition.y, scoreboardScoreTabText.transform.localPosition.z);
		
		scoreboardScore.text = scoreText;

	}
	
	public void SetEventAnnouncement(string infoMessage)
	{
		infoMessageText.text = infoMessage;
		
		// An empty message fades the background out, and AlphaTween then disables it. The fade-in
		// runs only while the sprite is disabled, so further non-empty messages just change the
		// text.
		if(infoMessage == string.Empty)
		{
			GUIUtils.AlphaTween(infoMessageBackground, 0, 0.5f, UITweener.Method.EaseIn);
		}
		else if(!infoMessageBackground.enabled)
		{
			infoMessageBackground.enabled = true;			
			GUIUtils.AlphaTween(infoMessageBackground, 1, 0.5f, UITweener.Method.EaseOut);
			
		}
	}
	
	public void SetEventText(string infoMessage)
	{
		SetEventText(infoMessage, string.Empty);
	}
	
	public void SetEventText(string infoMessage, int quickChangingNumberAtTheEnd)
	{
		SetEventText(infoMessage, GameUtils.MinSecFormat(quickChangingNumberAtTheEnd));
	}
	
	public void SetEventText(string infoMessage, string quickChangingNumberAtTheEnd)
	{
		// The scale resets to the value captured in Awake only when the text changes, so calls
		// that only update the number keep the current scale.
		if(infoMessage != eventText.text)
		{
			eventText.transform.localScale = orginalEventScale;
		}
		
		eventText.text = infoMessage;

		eventTextNumber.text = quickChangingNumberAtTheEnd;
		eventTextNumber.transform.localScale = eventText.transform.localScale;
		float w = eventText.font.CalculatePrintedSize(infoMessage, true, UIFont.SymbolStyle.Uncolored).x * eventText.transform.localScale.x;
		// Moves the number right of the text's position by half the text's scaled printed width;
		// for example, text 400 wide at scale 1 puts it 200 to the right.
		eventTextNumber.transform.localPosition = eventText.transform.localPosition + new Vector3(w * 0.5f, 0, 0);
	}
		
	public void ShowSpecialMessage(string topText, string botText, float textShowTime)
	{
		specialMessageTopText.text = topText;
		specialMessageBotText.text = botText;
		
		// Stopping by name first lets a new call replace a running message instead of the old
		// routine hiding the new one early.
		StopCoroutine("SpecialMessageRoutine");
		StartCoroutine("SpecialMessageRoutine", textShowTime);
	}

	IEnumerator SpecialMessageRoutine(float textShowTime)
	{	
		specialMessageBackground.gameObject.SetActive(true);
		specialMessageTopText.gameObject.SetActive(true);
		specialMessageBotText.gameObject.SetActive(true);
		
		float fadeInTime = 0.25f;
		
		// Waits the 0.25 s lead-in plus showTime, although nothing fades here; the objects just
		// switch on and off.
		yield return new WaitForSeconds(fadeInTime + textShowTime);

		
		specialMessageBackground.gameObject.SetActive(false);
		specialMessageTopText.gameObject.SetActive(false);
		specialMessageBotText.gameObject.SetActive(false);
		
	}
}
