/*
 * Shows a short verdict after each shot and tracks a streak of consecutive goals. The text is
 * picked from the ShootResult in priority order. A DOTween sequence then shakes the text, waits
 * and hides the panel. isShown blocks new results while one is displayed. Cancel ends the display
 * early, and Reset clears the streak.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SummaryPanel : MonoBehaviour
{
    [SerializeField]
    private Text summaryText;

    private bool isShown;
    private Sequence showSequence;
    private int consecutiveGoals;

    public void Show(ShootResult shoot)
    {
        // A result arriving while a verdict is showing is dropped completely, so it does not
        // change the streak either.
        if (!isShown)
        {
            isShown = true;
            gameObject.SetActive(true);
            if (shoot.isGoal)
            {
                consecutiveGoals++;
                // Streak text appears at exactly 3, 5 and 10 and at any count above 5, and it
                // outranks the crossbar, post and corner texts.
                if (consecutiveGoals == 3 || consecutiveGoals == 5 || consecutiveGoals == 10)
                {
                    summaryText.text = string.Format(GameManager.Instance.GetTr("{0} in a row!"), consecutiveGoals).ToUpper();
                }
                else if (consecutiveGoals > 5)
                {
                    summaryText.text = string.Format(GameManager.Instance.GetTr("{0} in a row!"), consecutiveGoals).ToUpper();
                }
                else if (GameManager.Instance.language == "nb" && shoot.crossbarBounce)
				{
                    summaryText.text = "Tverrligger inn!".ToUpper();
                }
                else if (GameManager.Instance.language == "nb" && shoot.poleBounce)
                {
                    summaryText.text = "Stang inn!".ToUpper();
                }
                else if (Mathf.Abs(shoot.target.x) >= 2.3f && Mathf.Abs(shoot.target.y) >= 1.7f)
				{
                    summaryText.text = GameManager.Instance.GetTr("Top corner!").ToUpper();
                 
				}
				else
				{
                    summaryText.text = GameManager.Instance.GetTr("Goal!").ToUpper();
				}

                FXManager.Instance.PlayGoalFX();
            }
            else
            {
                // Any miss resets the streak.
                consecutiveGoals = 0;
                if (shoot.crossbarBounce)
                {
                    summaryText.text = GameManager.Instance.GetTr("Crossbar!").ToUpper();
                }
                else if (shoot.poleBounce)
                {
                    summaryText.text = GameManager.Instance.GetTr("Off the post!").ToUpper();

                }
                else if (Mathf.Abs(shoot.target.x) <= 3.54f && shoot.target.y > 2.5f)
                {
                    summaryText.text = GameManager.Instance.GetTr("Sky high!").ToUpper();
                }
                else
				{
                    summaryText.text = GameManager.Instance.GetTr("Missed!").ToUpper();
				}
            }

            // The shake lasts 1 s and is followed by a 3 s wait, so the panel hides about 4 s
            // after it appears.
            showSequence = DOTween.Sequence();
            showSequence.Append(summaryText.transform.DOShakeScale(1, 0.5f, 6));
            showSequence.AppendInterval(3);
            showSequence.OnComplete(Hide);
        }
    }

    public void Reset()
    {
        consecutiveGoals = 0;
    }

    public void Cancel()
	{
        if (isShown)
        {
            if (showSequence != null && showSequence.IsPlaying())
            {
                // Completing with callbacks runs Hide through OnComplete; without a playing
                // sequence, Hide is called directly.
                showSequence.Complete(true);
            }
            else
			{
                Hide();

            }
		}
	}

    private void Hide()
    {
        isShown = false;
        gameObject.SetActive(false);
    }
}
