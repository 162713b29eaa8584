using System;

namespace Framework.Reflection.Sync
{
    /// <summary>
    /// Marks a synced property: its column index; index 0 is the key.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class SyncAttribute : Attribute
    {
        /// <summary>
        /// Column index.
        /// </summary>
        public int Index { get; private set; }

        public SyncAttribute(int InIndex)
        {
            Index = InIndex;
        }
    }
}
