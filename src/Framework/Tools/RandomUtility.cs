/*
 * Picks a requested number of distinct random integers from a range and returns them in ascending
 * order.
 */
namespace Framework.Tools
{
    using UnityEngine;

    public static class RandomUtility
    {
        public static int[] GetIndexes(int InCount, int InRange)
        {
            int[] indexes = new int[InCount];
            int foundCount = 0;
            // Draws from 0 up to but not including InRange and keeps a value only if it is not
            // among those already found, so the loop runs until InCount distinct values exist.
            while (true)
            {
                int candidate = Random.Range(0, InRange);
                bool isNew = true;
                for (int i = 0; i < foundCount; i++)
                {
                    if (indexes[i] == candidate)
                    {
                        isNew = false;
                        break;
                    }
                }
                if (isNew)
                {
                    indexes[foundCount] = candidate;
                    foundCount++;
                    if (foundCount == InCount)
                    {
                        break;
                    }
                }
            }
            // Exchange sort into ascending order; for example 7, 2, 5 becomes 2, 5, 7.
            for (int j = 0; j < InCount; j++)
            {
                for (int k = j + 1; k < InCount; k++)
                {
                    if (indexes[k] < indexes[j])
                    {
                        int swap = indexes[k];
                        indexes[k] = indexes[j];
                        indexes[j] = swap;
                    }
                }
            }
            return indexes;
        }
    }
}
