namespace Framework.Tools
{
    using UnityEngine;

    public static class RandomUtility
    {
        /// <summary>
        /// Returns InCount distinct values from [0, InRange), in ascending order. InCount must be
        /// from 1 to InRange: larger values make the loop never finish, and 0 fails on the first
        /// store.
        /// </summary>
        public static int[] GetIndexes(int InCount, int InRange)
        {
            int[] array = new int[InCount];
            int num = 0;
            while (true)
            {
                // The upper bound is exclusive for ints. Duplicates are rejected and drawn again.
                int num2 = Random.Range(0, InRange);
                bool flag = true;
                for (int i = 0; i < num; i++)
                {
                    if (array[i] == num2)
                    {
                        flag = false;
                        break;
                    }
                }
                if (flag)
                {
                    array[num] = num2;
                    num++;
                    if (num == InCount)
                    {
                        break;
                    }
                }
            }
            // Exchange sort into ascending order. Example: 7,2,5 becomes 2,5,7.
            for (int j = 0; j < InCount; j++)
            {
                for (int k = j + 1; k < InCount; k++)
                {
                    if (array[k] < array[j])
                    {
                        int num3 = array[k];
                        array[k] = array[j];
                        array[j] = num3;
                    }
                }
            }
            return array;
        }
    }
}
