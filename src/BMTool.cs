using System;

public static class BMTool
{
    /// <summary>
    /// Calls func with each index from min to max once, in random order, until it returns false.
    /// </summary>
    public static void ExecuteForEachRandomIndex(int min, int max, Func<int, bool> func)
    {
        int count = max - min + 1;
        int[] indices = new int[count];
        for (int i = 0; i < count; ++i)
        {
            indices[i] = min + i;
        }
        for (int i = count - 1; i > 0; --i)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            int temp = indices[i];
            indices[i] = indices[j];
            indices[j] = temp;
        }

        foreach (int index in indices)
        {
            if (!func(index))
            {
                break;
            }
        }
    }
}
