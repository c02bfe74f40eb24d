/*
 * Checks the keeper's goal grid of five columns by three rows, and the CSV matrix used for goal
 * values. GoalGridTests uses the scene's keeper and goal. GoalMatrixTests builds a bare
 * GoalAnimationMatrix with CreateCells and checks cell lookup, ratios across the goal mouth, fixed
 * positions with cell offsets, range checks and row-major storage. The last test parses CSV text.
 */
using UnityEngine;
using Xunit;

public class GoalGridTests : SceneTest
{
    [Fact]
    public void KeeperMatrixMapsATargetToItsCellAndTheGoalBlocksOrPasses()
    {
        GameState state = GameManager.Instance.gameState;
        GoalAnimationMatrix matrix = state.goalkeeper.GoalkeeperView.GoalAnimationMatrix;
        // A target near the top right corner maps to column 4, row 2, the last cell. With both
        // flags set, that target gives the RIGHT_FAR_2 animation.
        var topRight = new Vector3(3, 2.2f, 0);

        Assert.Equal(new Vector2(4, 2), matrix.GetClosestCellCoords(topRight));
        Assert.Equal(AnimationType.RIGHT_FAR_2, matrix.GetAnimation(topRight, true, true, 0).animation);

        Collider mouth = Find<BoxCollider>("Goal");
        // Blocking makes the goal's box collider solid, and unblocking makes it a trigger again.
        state.goal.GoalView.SetBlockGoal(true);
        Assert.False(mouth.isTrigger);
        state.goal.GoalView.SetBlockGoal(false);
        Assert.True(mouth.isTrigger);
    }
}

public class GoalMatrixTests
{
    static GoalAnimationMatrix NewMatrix()
    {
        Engine.Reset();
        var matrix = new GameObject("Keeper").AddComponent<GoalAnimationMatrix>();
        matrix.CreateCells();
        return matrix;
    }

    [Fact]
    public void TargetsOutsideTheGoalGiveTheNearestCellButAnUnclampedRatio()
    {
        GoalAnimationMatrix matrix = NewMatrix();

        // Far-off targets fall into the corner cells, but ratios are not clamped. With a mouth
        // 7.32 wide centred on x = 0 and 2.44 high, x = -10.98 gives 0.5 - 10.98 / 7.32 = -1, and
        // y = 4.88 gives 4.88 / 2.44 = 2.
        Assert.Equal(new Vector2(0, 0), matrix.GetClosestCellCoords(new Vector3(-10, -1, 5)));
        Assert.Equal(new Vector2(4, 2), matrix.GetClosestCellCoords(new Vector3(10, 10, 0)));
        Assert.Equal(new Vector2(2, 1), matrix.GetClosestCellCoords(new Vector3(0, 1.22f, 0)));
        Assert.True(new Vector2(-1, 2) == matrix.GetPositionRatio(new Vector3(-10.98f, 4.88f, 0)));
        Assert.True(new Vector2(0.5f, 0.25f) == matrix.GetPositionRatio(new Vector3(0, 0.61f, 0)));

        // The fixed position is the cell's centre moved by the cell's offset.
        matrix.Get(4, 2).offset = new Vector2(0.1f, -0.2f);
        // Five columns across 7.32 put the last column's centre at 3.66 - 0.732 = 2.928. Three
        // rows over 2.44 put the top row's centre at 5/6 of the height.
        Assert.True(new Vector3(2.928f + 0.1f, 2.44f * 5 / 6 - 0.2f, 0) == matrix.GetFixedPosition(new Vector3(10, 10, 0)));

        // Away from the origin, world positions follow the keeper's position.
        matrix.transform.position = new Vector3(1, 0.5f, 2);
        Assert.True(new Vector3(1 + 2.928f + 0.1f, 0.5f + 2.44f * 5 / 6 - 0.2f, 2) == matrix.GetFixedPosition(new Vector3(11, 10, 0)));
        // Cell (0, 0) sits in the mirrored column and the bottom row, at 2.44 / 6, shifted by the
        // keeper's position.
        Assert.True(new Vector3(1 - 2.928f, 0.5f + 2.44f / 6, 2) == matrix.GetCellWorldPosition(matrix.Get(0, 0)));
    }

    [Fact]
    public void GetChecksItsRangeAndCellsAreRowMajor()
    {
        GoalAnimationMatrix matrix = NewMatrix();

        // Columns run from 0 to 4 and rows from 0 to 2; one past either end throws UnityException.
        foreach (var (column, row) in new[] { (-1, 0), (5, 0), (0, -1), (0, 3) })
        {
            Assert.Throws<UnityException>(() => matrix.Get(column, row));
        }

        var cell = new GoalCell();
        matrix.Set(1, 2, cell);
        Assert.Same(cell, matrix.Get(1, 2));
        // In row-major order, column 1 of row 2 sits at index 2 * 5 + 1 = 11.
        Assert.Same(cell, matrix.cells[11]);
        Assert.Same(cell, matrix.GetClosestCell(new Vector3(-1.5f, 2, 0)));

        // Calling CreateCells again makes 15 new distinct cells and replaces the one set by hand.
        // The top right cell gets a save animation and no miss animations.
        matrix.CreateCells();
        Assert.Equal(15, new System.Collections.Generic.HashSet<GoalCell>(matrix.cells).Count);
        Assert.NotSame(cell, matrix.Get(1, 2));
        Assert.NotNull(matrix.Get(4, 2).saveAnimation);
        Assert.Empty(matrix.Get(4, 2).missAnimations);
    }

    [Fact]
    public void CsvTextWithCrlfAndBlankLinesParsesAndRatiosClampIntoTheGrid()
    {
        // Blank lines, CRLF line ends and spaces around values are all skipped, leaving 3 columns
        // by 2 rows. GetValue takes the column first, then the row.
        Matrix matrix = Matrix.FromCsvText("0.1,0.2,0.3\r\n\r\n0.4, 0.5 ,0.6\r\n\n");

        Assert.Equal(3, matrix.columns);
        Assert.Equal(2, matrix.rows);
        Assert.Equal(0.6f, matrix.GetValue(2, 1));
        // Ratios outside 0..1 are clamped into the grid. (-1, 5) lands in column 0 of the last
        // row, and (1, 0) in the last column of the first row.
        Assert.Equal(0.5f, matrix.GetValueByRatio(0.5f, 0.5f));
        Assert.Equal(0.4f, matrix.GetValueByRatio(-1, 5));
        Assert.Equal(0.3f, matrix.GetValueByRatio(1, 0));
    }
}
