/*
 * Loads the throw matrix resource and checks its 5 by 3 shape and that GetValue(2, 0) exceeds
 * GetValue(0, 2).
 */
using Xunit;

public class MatrixTests
{
    [Fact]
    public void LoadsTheShippedThrowMatrix()
    {
        Matrix matrix = Matrix.LoadFromCsvResource("Matrix/throw_matrix");

        Assert.Equal(5, matrix.columns);
        Assert.Equal(3, matrix.rows);
        Assert.True(matrix.GetValue(2, 0) > matrix.GetValue(0, 2));
    }
}
