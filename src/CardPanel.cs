/*
 * Shows a yellow or red card popup and routes its two buttons to returning to the match, switching
 * to trial mode or exiting. SetCard fills the texts and sprite and sets isYellow, which both click
 * handlers read to choose their action. Show hides the input panel and scales the card in; the
 * buttons unlock only when that tween completes. Each accepted click locks the panel at once. Hide
 * then shakes and shrinks it, deactivates it and shows the input panel again.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CardPanel : MonoBehaviour
{
    public Button greenButton;
    public Button greyButton;

    public Text greenButtonText;
    public Text greyButtonText;

    public Sprite yellowCardSprite;
    public Sprite redCardSprite;
    public Text youHaveReceived;
    public Text cardColor;
    public Image card;
    public Text description;

    public InputPanel inputPanel;
    Sequence showSequence;

    public bool isYellow = true;

    /// <summary>
    /// Gate for both click handlers; it is false only from the end of Show's scale-in until the
    /// next accepted click.
    /// </summary>
    bool locked;

    void Start()
    {
        // Clicks are ignored until Show's tween finishes and calls Unlock.
        locked = true;
        transform.localScale = Vector3.zero;
        greenButton.onClick.AddListener(() =>
        {
            OnGreenButtonClick();
        });

        greyButton.onClick.AddListener(() =>
        {
            OnGreyButtonClick();
        });
    }

    public void Show()
    {
        inputPanel.Hide();
        transform.localScale = Vector3.zero;
        gameObject.SetActive(true);
        showSequence = DOTween.Sequence();
        showSequence.Append(transform.DOScale(1, 1));
        // Unlock runs only after the one-second scale to full size, so clicks during the pop-in
        // animation are dropped.
        showSequence.OnComplete(Unlock);
    }

    public void Hide()
    {
        showSequence = DOTween.Sequence();
        showSequence.Append(transform.DOShakeScale(.5f, .5f, 6, 20));
        showSequence.Append(transform.DOScale(0, .5f));
        // Runs after the 0.5 s shake and the 0.5 s shrink, handing control back to the input
        // panel.
        showSequence.OnComplete(() =>
        {
            Deactivate();
            inputPanel.Show();
        });
    }

    public void Lock()
    {
        locked = true;
    }

    public void Unlock()
    {
        locked = false;
    }

    public void Deactivate()
    {
        gameObject.SetActive(false);
    }

    public enum CardColor
    {
        Yellow,
        Red
    }
    
    public void SetCard(CardColor color)
    {
        // Any value other than Yellow is treated as a red card.
        isYellow = color == CardColor.Yellow;

        youHaveReceived.text = GameManager.Instance.GetTr("You have received a").ToUpper();

        if (isYellow)
        {
            cardColor.text = GameManager.Instance.GetTr("yellow card").ToUpper();
            description.text = GameManager.Instance.GetTr("Your penalty score rate is dropping.").ToUpper();
            greenButtonText.text = GameManager.Instance.GetTr("Back to match").ToUpper();
            greyButtonText.text = GameManager.Instance.GetTr("Go to trial mode").ToUpper();
            card.sprite = yellowCardSprite;
        }
        else
        {
            cardColor.text = GameManager.Instance.GetTr("red card").ToUpper();
            description.text = GameManager.Instance.GetTr("You have dropped below 30%").ToUpper();
            greenButtonText.text = GameManager.Instance.GetTr("Go to trial mode").ToUpper();
            greyButtonText.text = GameManager.Instance.GetTr("Back to the locker room").ToUpper();
            card.sprite = redCardSprite;
        }
    }

    public void OnGreenButtonClick()
    {
        if (!locked)
        {
            // Locking before acting makes a second click during Hide's animation do nothing; only
            // a later Show unlocks the panel again.
            Lock();

            if (isYellow)
            {
                Hide();
            }
            else
            {
                // Red card, green button: the match is locked and trial-mode data is set before
                // the panel hides.
                APIManager.Instance.LockMatch();
                GoToTrialMode();
                Hide();
            }
        }
    }

    public void OnGreyButtonClick()
    {
        if (!locked)
        {
            Lock();

            if (isYellow)
            {
                APIManager.Instance.LockMatch();
                GoToTrialMode();
                Hide();
            }
            else
            {
                // Red card, grey button: the match is locked, the hide animation starts, and then
                // Exit is called.
                APIManager.Instance.LockMatch();
                Hide();
                APIManager.Instance.Exit();
            }
        }
    }

    public void GoToTrialMode()
    {
        // A fresh MatchData with only mode set; every other field keeps its default value.
        MatchData newData = new MatchData();
        newData.mode = Mode.TRIAL;
        GameManager.Instance.SetMatchData(newData);
    }
}
