/*
 * Row type with four int columns: Id, LevelId, WordId and ChapterId, Sync-numbered 0 to 3. Only Id
 * has the Unique and NotNull flags, and only the constructor can set it. The parameterless
 * constructor leaves all four at 0.
 */
using Framework.Reflection.SQLite3Helper;
using Framework.Reflection.Sync;
using LitJson;

namespace SQLite3TableDataTmp
{
    public class LevelConfig : SyncBase
    {
        [SQLite3Constraint(SQLite3Constraint.Unique | SQLite3Constraint.NotNull)]
        [Sync(0)]
        public int Id { get; private set; }
        [Sync(1)]
        public int LevelId { get; set; }
        [Sync(2)]
        public int WordId { get; set; }
        [Sync(3)]
        public int ChapterId { get; set; }

        public LevelConfig() { }

        public LevelConfig(int InId, int InLevelId, int InWordId, int InChapterId)
        {
            Id = InId;
            LevelId = InLevelId;
            WordId = InWordId;
            ChapterId = InChapterId;
        }

        /// <summary>
        /// Concatenates the four values, in Sync order, after the "LevelConfig : " label.
        /// </summary>
        public override string ToString()
        {
            string result = "LevelConfig : ";
            result += "Id = " + Id;
            result += ", LevelId = " + LevelId;
            result += ", WordId = " + WordId;
            result += ", ChapterId = " + ChapterId;
            return result;
        }
    }
}
