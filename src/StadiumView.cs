/*
 * Recolours the stadium's flags and crowd by finding the Flag and Crawd components under two
 * container objects and setting a colour on each. The two-colour flag variant shuffles the flags
 * first, so the second colour lands on a random subset.
 */
using RALNEZO;
using UnityEngine;

public class StadiumView : EntityView
{
    [SerializeField] private GameObject flagsContainer;
    [SerializeField] private GameObject crawdContainer;

    public StadiumData StadiumData => Data as StadiumData;

    public void SetFlagsColor(Color color)
    {
        // Flags are collected on every call, so flags added under the container later are also
        // recoloured.
        var flags = flagsContainer.GetComponentsInChildren<Flag>();

        if (flags != null && flags.Length > 0)
        {
            for (int i = 0; i < flags.Length; i++)
            {
                flags[i].SetColor(color);
            }
        }
    }

    public void SetFlagsColor(Color colorA, Color colorB)
    {
        var flags = flagsContainer.GetComponentsInChildren<Flag>();

        if (flags != null && flags.Length > 0)
        {
            // The shuffle randomises which flags take colour B; without it, colour B would always
            // go to the same positions in the hierarchy.
            ShuffleArray(flags);

            for (int i = 0; i < flags.Length; i++)
            {
                // Every third shuffled index (0, 3, 6, and so on) gets colour B. For example, with
                // 10 flags, indices 0, 3, 6 and 9 give 4 B and 6 A.
                flags[i].SetColor(i % 3 == 0 ? colorB : colorA);
            }
        }
    }

    public void SetFlagsImage(Texture texture)
    {
    }

    public void SetFansColor(Color color)
    {
        var crawd = crawdContainer.GetComponentsInChildren<Crawd>();

        if (crawd != null && crawd.Length > 0)
        {
            for (int i = 0; i < crawd.Length; i++)
            {
                crawd[i].SetColor(color);
            }
        }
    }

    /// <summary>
    /// Shuffles arr in place; null arrays and arrays with fewer than two elements are left
    /// untouched.
    /// </summary>
    public static void ShuffleArray<T>(T[] arr)
    {
        if (arr == null || arr.Length < 2)
        {
            return;
        }

        for (int i = arr.Length - 1; i > 0; i--)
        {
            // The integer Random.Range excludes its upper bound, so swapIndex is between 0 and i -
            // 1 and slot i always swaps with an earlier slot.
            int swapIndex = UnityEngine.Random.Range(0, i);

            T temp = arr[i];
            arr[i] = arr[swapIndex];
            arr[swapIndex] = temp;
        }
    }
}
