/*
 * Divides a goal-mouth rectangle anchored at this transform into a 5-by-3 grid of cells, and maps
 * world targets to cells, cell centres and goalkeeper animations. A world point is offset by the
 * transform position, clamped into the rectangle and converted to a column and row. The cell there
 * supplies either its save animation or a miss animation chosen by throw direction. Each cell also
 * holds an offset that shifts its centre for GetFixedPosition and the gizmos.
 */
using System.Collections.Generic;
using RALNEZO;
using UnityEngine;

public class GoalAnimationMatrix : MonoBehaviour {

    public const float GOAL_WIDTH = 7.32f;
    public const float GOAL_HEIGHT = 2.44f;
    public const int COLUMNS = 5;
    public const int ROWS = 3;

    /// <summary>
    /// Row-major: index = row * COLUMNS + column, so row 0 is the bottom band and each row holds
    /// five cells.
    /// </summary>
    [SerializeField] public GoalCell[] cells;

    /// <summary>
    /// Centred horizontally on the transform, spanning x from -3.66 to 3.66 and y from 0 up to 2.44
    /// as local offsets.
    /// </summary>
    public static readonly Rect SAVE_RECT = new Rect(
        x: -(GOAL_WIDTH / 2f),
        y: 0,
        width: GOAL_WIDTH,
        height: GOAL_HEIGHT);

    /// <summary>
    /// Each column is 7.32 / 5 = 1.464 wide and each row is 2.44 / 3 ≈ 0.813 high.
    /// </summary>
    public static readonly float COLUMN_SIZE = SAVE_RECT.width / COLUMNS;
    public static readonly float ROW_SIZE = SAVE_RECT.height / ROWS;

    public void CreateCells() {
        // Discards any existing cells, including their configured offsets and animations.
        cells = new GoalCell[COLUMNS * ROWS];
        for (int x = 0; x < cells.Length; x++) {
            cells[x] = new GoalCell();
        }
    }

    public GoalCell Get(int column, int row) {
        if (column < 0 || row < 0 || column > COLUMNS - 1 || row > ROWS - 1) {
            throw new UnityException($"Index out of range (column: {column} row: {row})");
        }
        // For example, column 2, row 1 gives index 7.
        return cells[row * COLUMNS + column];
    }

    public GoalkeeperAnimation GetSaveAnimation(GoalCell cell) {
        return cell.saveAnimation;
    }

    public GoalkeeperAnimation GetRandomMissAnimation(GoalCell cell, bool throwDirection) {
        List<GoalkeeperAnimation> animations = cell.missAnimations;
        if (animations == null || animations.Count == 0) {
            return null;
        }

        // After the shuffle, the first animation whose throwDirection matches is returned; when
        // none match, whichever entry is first after shuffling is used.
        animations.Shuffle();
        for (int x = 0; x < animations.Count; x++) {
            if (animations[x].throwDirection == throwDirection) {
                return animations[x];
            }
        }

        return animations[0];
    }

    public void Set(int column, int row, GoalCell cell) {
        cells[row * COLUMNS + column] = cell;
    }

    /// <summary>
    /// Uses the same clamped lookup as GetClosestCell, so targets outside the goal still map to an
    /// edge cell.
    /// </summary>
    public GoalkeeperAnimation GetAnimation(Vector3 worldTarget, bool save, bool throwDirection, float delay) {
        Vector2 cellPosition = GetClosestCellCoords(worldTarget);
        GoalCell cell = Get((int)cellPosition.x, (int)cellPosition.y);

        if (save) {
            return GetSaveAnimation(cell);
        }
        return GetRandomMissAnimation(cell, throwDirection);
    }

    public GoalCell GetClosestCell(Vector3 worldTarget) {
        Vector2 target2D = WorldToLocal2D(worldTarget);

        // just to prevent edge cases
        target2D.y = Mathf.Clamp(target2D.y, SAVE_RECT.yMin, SAVE_RECT.yMax - 0.001f);
        target2D.x = Mathf.Clamp(target2D.x, SAVE_RECT.xMin, SAVE_RECT.xMax - 0.001f);

        // Shifting x by half the width makes it run from 0 to 7.32, so x = 1.0 gives 4.66 / 1.464
        // = 3.18, which is column 3. The 0.001 margin from the clamp keeps xMax in column 4
        // instead of an out-of-range column 5.
        int column = (int)((target2D.x + SAVE_RECT.width / 2f) / COLUMN_SIZE);
        int row = (int)(target2D.y / ROW_SIZE);
        return Get(column, row);
    }

    public Vector2 GetClosestCellCoords(Vector3 worldTarget) {
        Vector2 target2D = WorldToLocal2D(worldTarget);

        // just to prevent edge cases
        target2D.y = Mathf.Clamp(target2D.y, SAVE_RECT.yMin, SAVE_RECT.yMax - 0.001f);
        target2D.x = Mathf.Clamp(target2D.x, SAVE_RECT.xMin, SAVE_RECT.xMax - 0.001f);

        int column = (int)((target2D.x + SAVE_RECT.width / 2f) / COLUMN_SIZE);
        int row = (int)(target2D.y / ROW_SIZE);
        return new Vector2(column, row);
    }

    /// <summary>
    /// Snaps any target inside a cell to one world point: that cell's centre moved by the cell's
    /// offset.
    /// </summary>
    public Vector3 GetFixedPosition(Vector3 worldTarget) {
        GoalCell cell = GetClosestCell(worldTarget);
        Vector2 cellCentre = GetCellLocal2D(cell);

        return Local2DToWorld(cellCentre + cell.offset);
    }

    /// <summary>
    /// Not clamped: inside the rectangle both components run from 0 to 1, with the transform
    /// position giving (0.5, 0); outside it they fall below 0 or rise above 1.
    /// </summary>
    public Vector2 GetPositionRatio(Vector3 worldTarget) {
        Vector2 local = WorldToLocal2D(worldTarget);
        local.x += SAVE_RECT.width / 2f;
        local.x /= SAVE_RECT.width;
        local.y /= SAVE_RECT.height;
        return local;
    }

    public bool IsInSaveRect(Vector3 target) {
        return SAVE_RECT.Contains(WorldToLocal2D(target));
    }

    public Vector2 GetCellLocal2D(GoalCell cell) {
        // Matches by reference; a cell that is not in the array gives index -1, which yields row 0
        // and column -1.
        int index = System.Array.FindIndex(cells, x => x == cell);
        int row = index / COLUMNS;
        int column = index % COLUMNS;
        return GetCellLocal2D(column, row);
    }

    public Vector2 GetCellLocal2D(int column, int row) {
        // Column 0 gives 0 - 3.66 + 0.732 = -2.928, the centre of the leftmost column.
        float x = column * COLUMN_SIZE - SAVE_RECT.width / 2 + COLUMN_SIZE / 2;
        float y = row * ROW_SIZE + ROW_SIZE / 2;

        return new Vector2(x, y);
    }

    public Vector3 GetCellWorldPosition(GoalCell cell) {
        return Local2DToWorld(GetCellLocal2D(cell));
    }

    private Vector3 Local2DToWorld(Vector2 vector) {
        return Local2DToWorld(vector.x, vector.y);
    }

    /// <summary>
    /// Adds transform.position back, as WorldToLocal2D subtracts it.
    /// </summary>
    private Vector3 Local2DToWorld(float x, float y) {
        return transform.position + new Vector3(x, y, 0);
    }

    private Vector2 WorldToLocal2D(Vector3 vector) {
        // Converting to Vector2 drops z, so depth does not affect the cell lookup.
        return vector - transform.position;
    }

    private void OnDrawGizmos() {
        Gizmos.color = Color.red;
        Vector3 topLeft = Local2DToWorld(SAVE_RECT.xMin, SAVE_RECT.yMax);
        Vector3 topRight = Local2DToWorld(SAVE_RECT.xMax, SAVE_RECT.yMax);
        Vector3 bottomLeft = Local2DToWorld(SAVE_RECT.xMin, SAVE_RECT.yMin);
        Vector3 bottomRight = Local2DToWorld(SAVE_RECT.xMax, SAVE_RECT.yMin);
        Gizmos.DrawLine(topLeft, topRight);
        Gizmos.DrawLine(bottomLeft, bottomRight);
        Gizmos.DrawLine(topLeft, bottomLeft);
        Gizmos.DrawLine(topRight, bottomRight);
    }

    private void OnDrawGizmosSelected() {
        for (int row = 0; row < ROWS; row++) {
            for (int column = 0; column < COLUMNS; column++) {
                DrawCell(row, column);
            }
        }
    }

    private void DrawCell(int row, int column) {
        Vector2 cellPosition = GetCellLocal2D(column, row);
        Vector3 worldCellPosition = Local2DToWorld(cellPosition);
        GoalCell cell = Get(column, row);
        Vector2 cellFinalPosition = cellPosition + cell.offset;
        Vector3 worldCellFinalPosition = Local2DToWorld(cellFinalPosition);

        Gizmos.color = Color.red;
        Gizmos.DrawSphere(worldCellFinalPosition, 0.07f);
        Gizmos.color = Color.blue;
        Gizmos.DrawWireCube(worldCellPosition, new Vector3(COLUMN_SIZE, ROW_SIZE, 0));
    }
}

[System.Serializable]
public class GoalCell {
    [SerializeField] public Vector2 offset;
    [SerializeField] public GoalkeeperAnimation saveAnimation;
    [SerializeField] public List<GoalkeeperAnimation> missAnimations = new List<GoalkeeperAnimation>();

    public GoalCell() {
        saveAnimation = new GoalkeeperAnimation();
    }
}

[System.Serializable]
public class GoalkeeperAnimation {
    [SerializeField] public float catchDelay;
    [SerializeField] public bool throwDirection;
    [SerializeField] public bool wait;
    [SerializeField] public bool lookAt;
    [SerializeField] public bool catchOrPunch;
    [SerializeField] public AnimationType animation;
}
