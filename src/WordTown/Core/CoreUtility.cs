/*
 * Two random helpers over UnityEngine.Random: one returns an index in [0, range), or 0 for a range
 * of zero or less; the other runs a chance test.
 */
using UnityEngine;

namespace WordTown.Core
{
    public static class CoreUtility
    {
        public static int GetRandomIndex(int InRange)
        {
            if (0 >= InRange)
            {
                return 0;
            }
            return Random.Range(0, InRange);
        }

        public static bool IsPositive(int InProbability)
        {
            switch (InProbability)
            {
                case 0:
                    return true;
                case 100:
                    return false;
                default:
                    // The roll is an integer from 1 to 99, so e.g. 30 returns true for rolls 31 to
                    // 99, which is 69 of the 99 outcomes.
                    return Random.Range(1, 100) > InProbability;
            }
        }
    }
}
