using System;

namespace Framework.Reflection.SQLite3Helper
{
    /// <summary>
    /// Column constraints.
    /// </summary>
    [Flags]
    public enum SQLite3Constraint
    {
        None = 0,
        NotNull = 1,
        Unique = 2
    }

    /// <summary>
    /// Constraints of a synced property's column.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class SQLite3ConstraintAttribute : Attribute
    {
        /// <summary>
        /// The constraints.
        /// </summary>
        public SQLite3Constraint Constraint { get; private set; }

        public SQLite3ConstraintAttribute(SQLite3Constraint InConstraint)
        {
            Constraint = InConstraint;
        }
    }
}
