using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Grid of values over the goal mouth: x is the column across the goal, y the row up from the
/// ground, so row 0 is the first CSV line.
/// </summary>
public class Matrix
{
    private float[,] values;

    public int columns { get; }
    public int rows { get; }

    public Matrix(int columns, int rows, float value)
    {
        this.columns = columns;
        this.rows = rows;
        values = new float[columns, rows];
        for (int x = 0; x < columns; x++)
        {
            for (int y = 0; y < rows; y++)
            {
                values[x, y] = value;
            }
        }
    }

    public float GetValue(int x, int y)
    {
        return values[x, y];
    }

    public void SetValue(int x, int y, float value)
    {
        values[x, y] = value;
    }

    /// <summary>
    /// Ratios 0..1 across and up the goal; outside values give the nearest edge cell.
    /// </summary>
    public float GetValueByRatio(float rx, float ry)
    {
        int x = Mathf.Clamp((int)(rx * columns), 0, columns - 1);
        int y = Mathf.Clamp((int)(ry * rows), 0, rows - 1);
        return values[x, y];
    }

    public static Matrix FromCsvText(string text)
    {
        List<string[]> lines = new List<string[]>();
        foreach (string line in text.Split('\n'))
        {
            // Trim also drops the CR of CRLF line ends.
            string trimmed = line.Trim();
            if (trimmed.Length > 0)
            {
                lines.Add(trimmed.Split(','));
            }
        }

        Matrix matrix = new Matrix(lines[0].Length, lines.Count, 0f);
        for (int y = 0; y < matrix.rows; y++)
        {
            for (int x = 0; x < matrix.columns; x++)
            {
                matrix.SetValue(x, y, float.Parse(lines[y][x], CultureInfo.InvariantCulture));
            }
        }
        return matrix;
    }

    public static Matrix LoadFromCsvResource(string path)
    {
        return FromCsvText(Resources.Load<TextAsset>(path).text);
    }
}
