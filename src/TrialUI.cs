/*
 * Draws a trial score line and a goal percentage, with an animated fill bar.
 */
using UnityEngine;
using DG.Tweening;

using UnityEngine.UI;

public class TrialUI : MonoBehaviour
{
	/// <summary>
	/// Placeholders 0–2 are shots (goals plus missed), goals and missed. Placeholders 3–5 are the
	/// translated labels, with goals shown in green and missed in red.
	/// </summary>
	const string SCORE_FORMATTED = "{0} {3}     {4}: <color=#7BF61E>{1}</color>     {5}: <color=#E35064>{2}</color>";

	#region SerializeField & fields
	[SerializeField] Text			scoreText;
	[SerializeField] Text			percentageText;
	[SerializeField] Image			percentageFillImage;
	#endregion


	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void SetScore(int goals, int missed)
	{
		int total = goals + missed;

		float fillAmount = 0;
		// Zero shots gives 0% instead of dividing by zero. For example, 2 goals and 1 miss gives
		// 0.666…, which the int cast truncates to "66%".
		if (total == 0)
			fillAmount = 0;
		else
			fillAmount = (float)goals / total;


		scoreText.text = string.Format(SCORE_FORMATTED, goals + missed, goals, missed, 
												GameManager.Instance.GetTr("Shots").ToUpper(),
												GameManager.Instance.GetTr("Goals").ToUpper(),
												GameManager.Instance.GetTr("Missed").ToUpper());
		percentageText.text = ((int)(fillAmount * 100)).ToString() + "%";
		// Stop any running fill tween first, so only the new half-second tween drives the fill.
		percentageFillImage.DOKill();
		percentageFillImage.DOFillAmount(fillAmount, 0.5f).SetEase(Ease.InSine);
	}
}
