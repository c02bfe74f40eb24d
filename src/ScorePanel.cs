/*
 * Shows or hides a score panel and passes score, team, timer and badge updates to one of two child
 * views: a challenge view and a trial view. SetMode picks which child is visible and sets the
 * title text. In CHALLENGE mode the title is blank, and in TRIAL mode it is the translated "Trial"
 * in upper case. The setters pass data to their view whether or not that view is visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScorePanel : MonoBehaviour
{
	#region SerializeField & fields
	[SerializeField] Text					tileText;
	[SerializeField] ChallengeUI 			challengeUI;
	[SerializeField] TrialUI 				trialUI;
	#endregion

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Any mode other than CHALLENGE or TRIAL leaves both views and the title unchanged.
	/// </summary>
	public void SetMode(Mode mode)
	{
		if (mode == Mode.CHALLENGE)
		{
			challengeUI.Show();
			trialUI.Hide();
			tileText.text = string.Empty;
		}
		else if (mode == Mode.TRIAL)
		{
			challengeUI.Hide();
			trialUI.Show();
			tileText.text = GameManager.Instance.GetTr("Trial").ToUpper();
		}
	}

	public void SetScore(float homeScore, float awayScore, int blinkTeam)
	{
		challengeUI.SetScoreText(homeScore, awayScore, blinkTeam);
	}

	public void SetTrialScore(int goals, int missed)
	{
		trialUI.SetScore(goals, missed);
	}

	public void SetTeamLogos(string teamHomeBase64, string teamAwayBase64)
	{
		challengeUI.SetTeamLogos(teamHomeBase64, teamAwayBase64);
	}

	public void SetTeamNames(string teamHome, string teamAway)
	{
		challengeUI.SetTeamNames(teamHome, teamAway);
	}

	public void SetTimer(int timeToEnd)
	{
		challengeUI.SetTimer(timeToEnd);
	}

	public void SetBadges(BadgesData data)
	{
		challengeUI.SetBadges(data);
	}
}
