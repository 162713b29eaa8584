using UnityEngine;

namespace Framework.Tools
{
    /// <summary>
    /// Transform helpers for UI hierarchies.
    /// </summary>
    public static class UGUIUtility
    {
        /// <summary>
        /// Destroys every child.
        /// </summary>
        public static void ClearChild(this Transform InTrans)
        {
            for (int i = InTrans.childCount - 1; i >= 0; i--)
            {
                Object.Destroy(InTrans.GetChild(i).gameObject);
            }
        }

        /// <summary>
        /// Puts InTrans under InParent at InLocalPos with InLocalScale (default one) and no rotation.
        /// </summary>
        public static void SetCusParent(this Transform InTrans, Transform InParent, Vector3 InLocalPos = default(Vector3), Vector3? InLocalScale = null)
        {
            InTrans.SetParent(InParent, false);
            InTrans.localPosition = InLocalPos;
            InTrans.localRotation = Quaternion.identity;
            InTrans.localScale = InLocalScale ?? Vector3.one;
        }

        /// <summary>
        /// Puts InTrans under InParent; each flag keeps that local value, false resets it.
        /// </summary>
        public static void SetCusParent(this Transform InTrans, Transform InParent, bool InKeepPos, bool InKeepRot, bool InKeepScale)
        {
            InTrans.SetParent(InParent, false);
            if (!InKeepPos)
            {
                InTrans.localPosition = Vector3.zero;
            }
            if (!InKeepRot)
            {
                InTrans.localRotation = Quaternion.identity;
            }
            if (!InKeepScale)
            {
                InTrans.localScale = Vector3.one;
            }
        }
    }
}
