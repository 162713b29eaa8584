/*
 * Row type for a chapter table with ten properties, Sync-numbered 0 to 9 in declaration order.
 * Only Id has the Unique and NotNull flags, and its setter is private, so within the class only
 * the full constructor assigns it. The parameterless constructor leaves the ints at 0 and the
 * strings null.
 */
using Framework.Reflection.SQLite3Helper;
using Framework.Reflection.Sync;
using LitJson;

namespace SQLite3TableDataTmp
{
    public class ChapterConfig : SyncBase
    {
        [SQLite3Constraint(SQLite3Constraint.Unique | SQLite3Constraint.NotNull)]
        [Sync(0)]
        public int Id { get; private set; }
        [Sync(1)]
        public int ChapterId { get; set; }
        [Sync(2)]
        public int RewardId { get; set; }
        [Sync(3)]
        public int RewardNum { get; set; }
        [Sync(4)]
        public int GroupId { get; set; }
        [Sync(5)]
        public int LevelCount { get; set; }
        [Sync(6)]
        public int StartLevelId { get; set; }
        /// <summary>
        /// AtlasPath and EffectPath are the only string columns. When they are null, ToString
        /// prints them as empty text after the label.
        /// </summary>
        [Sync(7)]
        public string AtlasPath { get; set; }
        /// <summary>
        /// saying keeps its lowercase name in the constructor parameter Insaying and in the
        /// ToString label.
        /// </summary>
        [Sync(8)]
        public int saying { get; set; }
        [Sync(9)]
        public string EffectPath { get; set; }

        public ChapterConfig() { }

        public ChapterConfig(int InId, int InChapterId, int InRewardId, int InRewardNum, int InGroupId, int InLevelCount, int InStartLevelId, string InAtlasPath, int Insaying, string InEffectPath)
        {
            Id = InId;
            ChapterId = InChapterId;
            RewardId = InRewardId;
            RewardNum = InRewardNum;
            GroupId = InGroupId;
            LevelCount = InLevelCount;
            StartLevelId = InStartLevelId;
            AtlasPath = InAtlasPath;
            saying = Insaying;
            EffectPath = InEffectPath;
        }

        public override string ToString()
        {
            string result = "ChapterConfig : ";
            result += "Id = " + Id;
            result += ", ChapterId = " + ChapterId;
            result += ", RewardId = " + RewardId;
            result += ", RewardNum = " + RewardNum;
            result += ", GroupId = " + GroupId;
            result += ", LevelCount = " + LevelCount;
            result += ", StartLevelId = " + StartLevelId;
            result += ", AtlasPath = " + AtlasPath;
            result += ", saying = " + saying;
            result += ", EffectPath = " + EffectPath;
            return result;
        }
    }
}
