/*
 * Displays a head-to-head challenge header: scores, team logos or names, badge images and a
 * countdown to a stage end. SetTimer turns a millisecond duration into an absolute end time.
 * Update then recomputes the remaining time every frame, showing whole days above 24 hours and
 * HH:MM:SS otherwise, clamped at zero. Logos and badges are decoded from base64 strings. A failed
 * logo decode falls back to the name text, and a failed badge decode leaves the current sprite.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ChallengeUI : MonoBehaviour {

    [SerializeField]
    private Text homeScoreText;
    [SerializeField]
    private Text awayScoreText;

    [SerializeField]
    private Image homeLogo;
    [SerializeField]
    private Image awayLogo;

    [SerializeField]
    private Text homeNameText;
    [SerializeField]
    private Text awayNameText;

    [SerializeField]
    private Text timerText;
    [SerializeField]
    private Image scores;
    [SerializeField]
    private Image attempts;
    [SerializeField]
    private Image matches;

    private bool showTimer = false;

    private DateTime countdownEnd;
    /// <summary>
    /// Threshold that separates the day display from the clock display.
    /// </summary>
    private TimeSpan timeSpan24hours = new TimeSpan(24, 0, 0);

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    void Update()
    {
        if (showTimer)
        {
            var timeSpan = countdownEnd - DateTime.Now;
            if (timeSpan > timeSpan24hours)
            {
                //More than 24h to stage end
                if (timeSpan.Days == 1)
                {
                    timerText.text = GameManager.Instance.GetTr("1 day");
                }
                else
                {
                    // The translated pattern takes the day count, e.g. 50 h left gives Days = 2.
                    string dayTr = GameManager.Instance.GetTr("{0} day");
                    timerText.text = String.Format(dayTr, timeSpan.Days);
                }
            }
            else
            {
                // Once the end time has passed, the label is clamped to 00:00:00 instead of
                // showing negative components.
                if (timeSpan.Ticks < 0)
                {
                    timerText.text = string.Format("{0:D2}:{1:D2}:{2:D2}", 0, 0, 0);
                }
                else
                {
                    // In this branch Days is normally 0, so Hours covers the whole span, e.g. 5025
                    // s left gives 01:23:45.
                    timerText.text = string.Format("{0:D2}:{1:D2}:{2:D2}",
                        timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
                }
                
            }
        }
        // Runs every frame, so the label stays hidden until SetTimer has been called.
        timerText.gameObject.SetActive(showTimer);
    }
    
    public void SetScoreText(float homeScore, float awayScore, int blinkTeam)
    {
        // Two decimal places, e.g. 3.456 becomes "3.46".
        homeScoreText.text = String.Format("{0:0.00}", homeScore);
        awayScoreText.text = String.Format("{0:0.00}", awayScore);

        // 1 punches the home score and 2 the away score; any other value updates the text without
        // animation.
        if (blinkTeam == 1)
        {
            homeScoreText.transform.DOPunchScale(new Vector3(0.4f, 0.4f, 0), 0.3f, 10);
        }
        else if (blinkTeam == 2)
        {
            awayScoreText.transform.DOPunchScale(new Vector3(0.4f, 0.4f, 0), 0.3f, 10);
        }
    }

    public void SetTeamLogos(string teamHomeBase64, string teamAwayBase64)
    {
        Texture2D texture = Base64.ToTexture(teamHomeBase64);
        // A decoded logo replaces the name text. Without one, the name text set by SetTeamNames or
        // SetTeamShortNames is shown instead.
        if (texture != null)
        {
            homeNameText.gameObject.SetActive(false);
            homeLogo.gameObject.SetActive(true);
            homeLogo.sprite = ImageUtils.Texture2DToSprite(texture);
        }
        else
        {
            homeLogo.gameObject.SetActive(false);
            homeNameText.gameObject.SetActive(true);
        }
        texture = Base64.ToTexture(teamAwayBase64);
        if (texture != null)
        {
            awayNameText.gameObject.SetActive(false);
            awayLogo.gameObject.SetActive(true);
            awayLogo.sprite = ImageUtils.Texture2DToSprite(texture);
        }
        else
        {
            awayLogo.gameObject.SetActive(false);
            awayNameText.gameObject.SetActive(true);
        }
    }  
 
    public void SetTeamNames(string teamHome, string teamAway)
    {
        if (!String.IsNullOrEmpty(teamHome))
        {
            homeNameText.text = teamHome;
        }
        else
        {
            // A null or empty name shows a placeholder.
            homeNameText.text = "---";
        }
        if (!String.IsNullOrEmpty(teamAway))
        {
            awayNameText.text = teamAway;
        }
        else
        {
            awayNameText.text = "---";
        }
    }
    public void SetTeamShortNames(string teamHome, string teamAway)
    {
        if (!String.IsNullOrEmpty(teamHome))
        {
            // Keeps at most the first three characters, uppercased, e.g. "Arsenal" becomes "ARS"
            // and "Al" becomes "AL".
            homeNameText.text = teamHome.Substring(0, Mathf.Min(3, teamHome.Length)).ToUpper();
        }
        else
        {
            homeNameText.text = "---";
        }
        if (!String.IsNullOrEmpty(teamAway))
        {
            awayNameText.text = teamAway.Substring(0, Mathf.Min(3, teamAway.Length)).ToUpper();
        }
        else
        {
            awayNameText.text = "---";
        }
    }
    
    public void SetTimer(int timeToEnd)
    {
        showTimer = true;
        // timeToEnd is in milliseconds. As an int, it can express at most about 24.8 days.
        TimeSpan timeSpan = TimeSpan.FromMilliseconds(timeToEnd);
        // Stored as a wall-clock end time, so Update keeps counting down without further calls;
        // both sides use local DateTime.Now.
        countdownEnd = DateTime.Now + timeSpan;
    }

    public void SetBadges(BadgesData data)
    {
        // Each badge falls back to data.background when its own string is null. An empty string is
        // not null and is passed on as is.
        if (data.scores != null)
        {
            SetImage(data.scores, scores);
        }
        else
        {
            SetImage(data.background, scores);
        }

        if (data.attempts != null)
        {
            SetImage(data.attempts, attempts);
        }
        else
        {
            SetImage(data.background, attempts);
        }

        if (data.matches != null)
        {
            SetImage(data.matches, matches);
        }
        else
        {
            SetImage(data.background, matches);
        }
    }

    private void SetImage(string base64, Image image)
    {
        Texture2D texture = Base64.ToTexture(base64);
        // When the decode yields no texture, the image keeps its previous sprite.
        if (texture != null)
        {
            image.sprite = ImageUtils.Texture2DToSprite(texture);
        }
    }
        
}
