/*
 * Runs the kick cycle and keeps the score. Init must run first: it finds the scene views through
 * the data objects, loads the save and wait matrices from CSV resources, and builds an all-zero
 * learning matrix of the same size. Kick turns an AimInfo into a ShootResult by adding random aim
 * error, choosing the keeper animation and deciding from the matrices whether the keeper saves. It
 * then plays the shot back, records the result, resets ball and keeper and, outside trial mode,
 * may show a yellow or red card.
 */
using DG.Tweening;
using System;
using System.Collections;
using UnityEngine;

public class GameState : MonoBehaviour
{
	public const float TIMEOUT = 1.25f;

    public State state { get; protected set; }
    public BallData ball { get; private set; }
    public GoalData goal { get; private set; }
    public GoalkeeperData goalkeeper { get; private set; }
	public StadiumData stadium { get; private set; }
    public AdPanelGroupData adPanels { get; private set; }

    public Matrix matrix { get; set; }
    public Matrix waitMatrix { get; set; }
    public Matrix learnMatrix { get; set; }


    public int trialGoals { get; private set; }
    public int trialMissed { get; private set; }

    public int challengeAttempts = 0;
    public int challengeGoals = 0;
    public float challengeEfficiency = 100;
    public bool haveYellowCard = false;

    /// <summary>
    /// When debugResult is set, ShouldSave returns alwaysOrNeverSave and ShouldWait returns false.
    /// </summary>
    public static bool debugResult = false;
    public static bool alwaysOrNeverSave = false;
    public static bool ignoreRandomAimOffset = false;

    public void Init()
    {
        ball = new BallData();
        ball.CreateView();

        goal = new GoalData();
        goal.CreateView();

        goalkeeper = new GoalkeeperData();
        goalkeeper.CreateView();

		stadium = new StadiumData();
		stadium.CreateView();

        adPanels = new AdPanelGroupData();
        adPanels.CreateView();

        matrix = Matrix.LoadFromCsvResource("Matrix/throw_matrix");
        waitMatrix = Matrix.LoadFromCsvResource("Matrix/wait_matrix");
        learnMatrix = new Matrix(matrix.columns, matrix.rows, 0f);

        trialGoals = 0;
        trialMissed = 0;

        challengeAttempts = 0;
        challengeGoals = 0;
        challengeEfficiency = 100;
        haveYellowCard = false;
    }

    public void ClearTrialStatistics()
    {
        trialGoals = 0;
        trialMissed = 0;

        // This needs Init to have loaded matrix, since its size is copied.
        learnMatrix = new Matrix(matrix.columns, matrix.rows, 0f);
    }

    public void ClearChallengeStatistics()
    {
        challengeAttempts = 0;
        challengeGoals = 0;
        challengeEfficiency = 100;
        haveYellowCard = false;
    }

    public void Idle()
    {
        // Idle never moves the state out of NOTREADY.
        if (state != State.NOTREADY)
        {
            state = State.IDLE;
        }
    }

    public bool CanKick()
    {
        return state == State.IDLE;
    }

    public void Kick(AimInfo aim)
    {
        // Leaving IDLE blocks further kicks until Reset returns the state to IDLE.
        if (CanKick())
        {
            state = State.SHOOTING;

            GameUI.Instance.HideInput();
            GameUI.Instance.CancelSummaryPanel();

            ShootResult shoot = GetShootInfo(aim);
            StartCoroutine(KickRoutine(shoot));
        }
    }

    IEnumerator KickRoutine(ShootResult shoot)
    {
        yield return StartCoroutine(PlaybackRoutine.Play(goalkeeper.GoalkeeperView, goal.GoalView, ball.BallView, shoot));
        // The flags the ball set during playback are copied into the result before it is recorded.
        shoot.touchedGoalGrass = ball.BallView.touchedGoalGrass;
        shoot.poleBounce = ball.BallView.poleBounce;
        shoot.crossbarBounce = ball.BallView.crossbarBounce;
        
        OnFinish(shoot);            

        yield return new WaitForSeconds(1.8f);

        Reset();

        if (!GameManager.Instance.isTrial)
        {
            // OnFinish has just counted this attempt, so challengeAttempts is at least 1. For
            // example, 5 goals in 25 attempts gives 20.
            challengeEfficiency = 100f * challengeGoals / challengeAttempts;

            if (!haveYellowCard)
            {
                // A yellow card comes at 25 or more attempts below 40%. Once a yellow is held, a
                // red card comes at 50 or more attempts below 30%, and the red branch does not
                // bring the game UI back.
                if (challengeAttempts >= 25 && challengeEfficiency < 40f)
                {
                    GameUI.Instance.cardPanel.SetCard(CardPanel.CardColor.Yellow);
                    GameUI.Instance.cardPanel.Show();
                    haveYellowCard = true;
                }
                else
                {
                    GameUI.Instance.ShowGameUI();
                }
            }
            else
            {
                if (challengeAttempts >= 50 && challengeEfficiency < 30f)
                {
                    GameUI.Instance.cardPanel.SetCard(CardPanel.CardColor.Red);
                    GameUI.Instance.cardPanel.Show();
                }
                else
                {
                    GameUI.Instance.ShowGameUI();
                }
            }            
        }
        else
        {
            GameUI.Instance.ShowGameUI();
        }
    }
	
    public void Reset()
    {
        ball.Reset();
        goalkeeper.Reset();

        Idle();
    }

    protected void OnFinish(ShootResult shoot)
    {
        APIManager.Instance.OnPlayerKick(new KickData(GameManager.Instance.isTrial, shoot.isGoal,
                                                                    shoot.poleBounce, shoot.crossbarBounce, shoot.shouldSave));

        if (GameManager.Instance.isTrial)
        {
            if (shoot.isGoal)
            {
                trialGoals++;
            }
            else
            {
                trialMissed++;
            }

            GameUI.Instance.scorePanel.SetTrialScore(trialGoals, trialMissed);
        }
        else
        {
            if (shoot.isGoal)
            {
                challengeGoals++;
            }
            challengeAttempts++;
        }

        GameUI.Instance.ShowSummaryPanel(shoot);
    }

    ShootResult GetShootInfo(AimInfo aimInfo)
    {
        ShootResult shoot = new ShootResult();

        shoot.startPosition = aimInfo.startPosition;
        // A random error is added to the aimed point, and the result is kept from going below the
        // ground.
        shoot.target = ClampBottomValue(aimInfo.target + FindRandomOffset(aimInfo.aimRadius, aimInfo.target.y, aimInfo.kickForce, aimInfo.tier));
        shoot.startVelocity = aimInfo.startVelocity;
        shoot.isInSaveRange = goalkeeper.IsInSaveRange(shoot.target);

        shoot.throwDirection = GetThrowDirection();

        if (shoot.isInSaveRange)
        {
            shoot.shouldWait = ShouldWait();
            shoot.shouldSave = ShouldSave(aimInfo, shoot.shouldWait);

            shoot.velocity = BallData.CalculateVelocityVector(shoot.startPosition, shoot.target, shoot.startVelocity);
            // This velocity only feeds the flight time. The keeper's delay is that time minus 0.7
            // s, never negative.
            float flightTime = BallData.CalculateFlightTime(Vector3.Distance(shoot.startPosition, shoot.target), shoot.velocity);
            float catchDelay = Mathf.Max(0f, flightTime - 0.7f);

            shoot.animation = goalkeeper.GoalkeeperView.GoalAnimationMatrix.GetAnimation(shoot.target, shoot.shouldSave, shoot.throwDirection, catchDelay);

            
        }
        else
        {
            shoot.shouldWait = false;
            shoot.shouldSave = false;

            shoot.animation = goalkeeper.GoalkeeperView.GoalAnimationMatrix.GetAnimation(shoot.target, false, shoot.throwDirection, 0f);          
        }

        // A debug animation from AimInfo replaces the chosen one, regardless of the save decision.
        if (aimInfo.debugAnimation != null)
        {
            shoot.animation = aimInfo.debugAnimation;
        }

        // The velocity is computed for every shot, including those outside the save range.
        shoot.velocity = BallData.CalculateVelocityVector(shoot.startPosition, shoot.target, shoot.startVelocity);

        return shoot;
    }

    Vector2 CalculateRadius(float force, float playerTier, float maxPlayerTier, float maxForce)
    {
        float radius = 0;
        float angle = 0;

        // Weaker kicks use more samples: force 8 of 10 averages 3 uniform values. Doubling the
        // mean's distance from 0.5 gives a radius in 0 to 1 that bunches toward 0 as the sample
        // count grows.
        int sampleCount = (int)maxForce - (int)force + 1;

        for (int i = 0; i < sampleCount; i++)
        {
            radius += UnityEngine.Random.value;
        }

        radius = Mathf.Abs((radius / sampleCount) - 0.5f);
        radius *= 2;

        // calculate chance to get missed kick
        if (UnityEngine.Random.value < force / 100d)
        {
            // With probability force/100, for example 8% at force 8, the kick goes wide: 0.5 to
            // 1.5 is added to the radius and the tier reduction is skipped.
            radius = radius + UnityEngine.Random.value + 0.5f;
            angle = UnityEngine.Random.value * Mathf.PI * 2;

            return new Vector2(radius, angle);
        }

        // decrease radius for high player tier
        radius = Mathf.Max(0, radius - (playerTier / maxPlayerTier) * 0.1f);

        // The tier reduction is 0.1 at tier 5 of 5, with a floor of 0. The direction is then drawn
        // uniformly over the full circle.
        angle = UnityEngine.Random.value * Mathf.PI * 2;
        

        return new Vector2(radius, angle);
    }

    private Vector3 FindRandomOffset(float radius, float targetY, float kickForce, float tier)
    {
        // kickForce in 0 to 1 is scaled onto a 10-point force scale, with tier out of 5. The polar
        // result becomes an x, y offset in the goal plane.
        Vector2 polar = CalculateRadius(kickForce * 10, tier, 5, 10);

        float x = polar.x * Mathf.Cos(polar.y);
        float y = polar.x * Mathf.Sin(polar.y);

        return new Vector3(x, y, 0);
    }

    Vector3 FindRandomOffset(float radius, float targetY, float kickForce)
    {
        // Harder kicks get an offset more often: there is no offset with an 80% chance up to force
        // 0.5, 60% up to 0.8, and 50% above that.
        float probOfZero = 0.8f;

        if (kickForce <= 0.5f)
        {
            probOfZero = 0.8f;
        }
        else if (kickForce <= 0.8f)
        {
            probOfZero = 0.6f;
        }
        else
        {
            probOfZero = 0.5f;
        }
      
        bool isZero = UnityEngine.Random.value <= probOfZero;

        if (isZero || GameState.debugResult && ignoreRandomAimOffset)
        {
            return Vector3.zero;
        }

        float min = -radius;

        // A target closer to the ground than radius limits the downward offset, so the point stays
        // at or above 0.
        if (targetY < radius)
        {
            min = -targetY;
        }

        float y = UnityEngine.Random.Range(min, radius);
        // maxX is the circle's half-width at height y, which keeps (x, y) inside the radius.
        float maxX = Mathf.Sqrt((radius + y) * (radius - y));
        float x = UnityEngine.Random.Range(-maxX, maxX);

        return new Vector3(x, y, 0);
    }

    Vector3 ClampBottomValue(Vector3 vector)
    {
        vector.y = Mathf.Max(0f, vector.y);

        return vector;
    }

    bool ShouldSave(AimInfo aimInfo, bool wait)
    {
        if (GameState.debugResult)
        {
            return GameState.alwaysOrNeverSave;
        }

        Matrix selectedMatrix;
        
        if (wait)
        {
            selectedMatrix = waitMatrix;
        }
        else
        {
            selectedMatrix = matrix;
        }

        Vector3 ratio = goalkeeper.GoalkeeperView.GoalAnimationMatrix.GetPositionRatio(aimInfo.target);
        // The matrix value at the target's position ratio is the base save chance, taken from
        // waitMatrix when the keeper waits.
        float saveProbability = selectedMatrix.GetValueByRatio(ratio.x, ratio.y);

        // learn matrix
        int gridX = (int)Mathf.Clamp((learnMatrix.columns - 1) * ratio.x, 0, learnMatrix.columns);
        int gridY = (int)Mathf.Clamp((learnMatrix.rows - 1) * ratio.y, 0, learnMatrix.rows);

        // This second clamp keeps the indexes inside the grid, because the first clamp allows
        // values equal to columns or rows.
        gridX = Mathf.Clamp(gridX, 0, learnMatrix.columns - 1);
        gridY = Mathf.Clamp(gridY, 0, learnMatrix.rows - 1);

        float diminishingReturnsFactor = 0.03f;

        // bingo
        float resultProbabilityBonus = learnMatrix.GetValue(gridX, gridY);

        // connect circle
        int radius = 4;
        // The bonus was read before this update, so each kick raises the save chance only for
        // later shots near the same spot. Cells within 4 grid steps of the target's cell, inside
        // the circle, gain 0.03, capped at 1.
        int minRow = Mathf.Max(0, gridY - radius);
        int maxRow = Mathf.Min(learnMatrix.rows, gridY + radius + 1);
        int minCol = Mathf.Max(0, gridX - radius);
        int maxCol = Mathf.Min(learnMatrix.columns, gridX + radius + 1);

        int dx = 0;
        int dy = 0;

        for (int row = minRow; row < maxRow; row++)
        {
            for (int col = minCol; col < maxCol; col++)
            {
                dx = gridX - col;
                dy = gridY - row;

                // spread bingo
                if (dx * dx + dy * dy <= radius * radius)
                {                    
                    learnMatrix.SetValue(col, row, Mathf.Clamp(learnMatrix.GetValue(col, row) + diminishingReturnsFactor, 0f, 1f));
                }
            }
        }

        // Hard kicks lower the chance by up to 20% of itself, and soft kicks raise it by up to 20%
        // of the remainder. Force 1 turns 0.5 into 0.4, and force 0 turns 0.5 into 0.6.
        if (aimInfo.kickForce >= 0.5f)
        {
            float powerFactor = (aimInfo.kickForce - 0.5f) / 0.5f;
            float maxFlatteningOffset = saveProbability;
            float offset = maxFlatteningOffset * (powerFactor * 0.2f);

            saveProbability -= offset;
        }
        else
        {
            float powerFactor = 1f - aimInfo.kickForce / 0.5f;
            float maxFlatteningOffset = 1f - saveProbability;
            float offset = maxFlatteningOffset * (powerFactor * 0.2f);

            saveProbability += offset;
        }


        // The learned bonus is added after the force adjustment, and the sum is clamped to 0 to 1.
        saveProbability = Mathf.Clamp(saveProbability + resultProbabilityBonus, 0f, 1f);

        // An integer draw from 0 to 99 is compared with the percentage, so a chance of 0.4 saves
        // on draws 0 to 39.
        return UnityEngine.Random.Range(0, 100) < 100f * saveProbability;
    }

    public bool ShouldWait()
    {
        if (GameState.debugResult)
        {
            return false;
        }

        // This returns true on 46 of the 100 possible draws.
        return UnityEngine.Random.Range(0, 100) < 46;
    }

    bool GetThrowDirection()
    {
        // Each throw direction has an even chance.
        return UnityEngine.Random.Range(0, 100) < 50;
    }
}
