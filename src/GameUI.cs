/*
 * Singleton hub that finds the score, summary, input and card panels among its children once in
 * Awake and exposes them. Thin methods forward show, hide and cancel calls to the input and
 * summary panels.
 */
using UnityEngine;

public class GameUI : Singleton<GameUI> {

    public ScorePanel scorePanel { get; private set; }
    public SummaryPanel summaryPanel { get; private set; }
    public InputPanel inputPanel { get; private set; }
    public CardPanel cardPanel { get; private set; }

    private void Awake() {
        // Passing true also finds panels that start inactive.
        scorePanel = GetComponentInChildren<ScorePanel>(true);
        summaryPanel = GetComponentInChildren<SummaryPanel>(true);
        inputPanel = GetComponentInChildren<InputPanel>(true);
        cardPanel = GetComponentInChildren<CardPanel>(true);
    }

    #region events
    public void HideInput() {
        inputPanel.Hide();
    }
    public void ShowGameUI() {
        inputPanel.Show();
    }
    public void ShowSummaryPanel(ShootResult shoot) {
        summaryPanel.Show(shoot);
    }
    public void CancelSummaryPanel() {
        summaryPanel.Cancel();
    }
    #endregion
}
