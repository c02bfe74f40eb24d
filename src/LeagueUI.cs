/*
 * Fills one panel with either the player's league and team positions or the number of shots left,
 * choosing by shotsLeft and setting the panel width to fit. Every label comes from
 * GameManager.GetTr and is uppercased.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeagueUI : MonoBehaviour
{
    [SerializeField]
	private Text yourLeague;
    [SerializeField]
    private Text league;
    [SerializeField]
    private Text yourTeam;
    [SerializeField]
    private Text team;
    [SerializeField]
    private GameObject rank;
    [SerializeField]
    private Text shotsLeft;
    [SerializeField]
    private RectTransform rectTransform;

    /// <summary>
    /// Height stays at 50; each branch of SetRanking sets only the width.
    /// </summary>
    private Vector2 sizeDelta = new Vector2(300, 50);
    public void SetRanking(LeagueData data)
    {
        this.gameObject.SetActive(true);

        // With no shots left, the ranking shows at width 300. Positions are set in rich-text
        // markup that renders the number white and at size 38.
        if (data.shotsLeft == 0)
        {
            sizeDelta.x = 300;
            rectTransform.sizeDelta = sizeDelta;
            rank.SetActive(true); 
            shotsLeft.gameObject.SetActive(false);
            yourLeague.text = GameManager.Instance.GetTr("YourL").ToUpper();
            league.text = GameManager.Instance.GetTr("League").ToUpper() + string.Format(": <color=#FFF>#<size=38>{0}</size></color>", data.leaguePosition);
            yourTeam.text = GameManager.Instance.GetTr("YourT").ToUpper();
            team.text = GameManager.Instance.GetTr("Team").ToUpper() + string.Format(": <color=#FFF>#<size=38>{0}</size></color>", data.teamPosition);
        }
        else
        {
            rank.SetActive(false);
            sizeDelta.x = 460;
            rectTransform.sizeDelta = sizeDelta;
            shotsLeft.gameObject.SetActive(true);
            // More than one uses the translated plural format with the count; any other nonzero
            // value, such as 1, uses the fixed singular string.
            if (data.shotsLeft > 1)
            {
                shotsLeft.text = string.Format(GameManager.Instance.GetTr("{0} shots left"), data.shotsLeft).ToUpper();
            }
            else
            {
                shotsLeft.text = GameManager.Instance.GetTr("1 shot left").ToUpper();
            }
        }
    }
}
