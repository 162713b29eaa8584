/*
 * One row of the UI layer table, holding for each UI its name, path, integer Layer and three flags
 * for what happens when it opens: closing the main UI, showing a shadow backing and playing an
 * animation. As with the other table rows, the [Sync(n)] indices 0 to 6 order the properties for
 * SyncBase. Id carries the NotNull and Unique SQLite3 column constraints, so two rows may not
 * share an Id.
 */
using Framework.Reflection.Sync;
using Framework.Reflection.SQLite3Helper;
using UnityEngine;

namespace SQLite3TableDataTmp
{
    /// <summary>
    /// UI层级配置
    /// </summary>
    public class UiLayerConfig : SyncBase
    {
        /// <summary>
        /// 默认构造函数
        /// </summary>
        public UiLayerConfig()
        {

        }

        /// <summary>
        /// 初始化构造函数
        /// </summary>
        public UiLayerConfig(int InId, string InName, string InPath, int InLayer, bool InIsCloseMainUI, bool InIsShowShadow, bool InIsPlayAnim)
        {
            // Id can only be assigned here, because of its private setter; Name and Path stay null
            // when the parameterless constructor is used.
            Id = InId;
            Name = InName;
            Path = InPath;
            Layer = InLayer;
            IsCloseMainUI = InIsCloseMainUI;
            IsShowShadow = InIsShowShadow;
            IsPlayAnim = InIsPlayAnim;
        }

        /// <summary>Id</summary>
        [Sync(0)]
        [SQLite3Constraint(SQLite3Constraint.NotNull | SQLite3Constraint.Unique)]
        public int Id
        {
            get;
            private set;
        }

        /// <summary>Ui名</summary>
        [Sync(1)]
        public string Name
        {
            get;
            set;
        }

        /// <summary>Ui路径</summary>
        [Sync(2)]
        public string Path
        {
            get;
            set;
        }

        /// <summary>层级</summary>
        [Sync(3)]
        public int Layer
        {
            get;
            set;
        }

        /// <summary>打开时关闭主界面</summary>
        [Sync(4)]
        public bool IsCloseMainUI
        {
            get;
            set;
        }

        /// <summary>打开时显示背板</summary>
        [Sync(5)]
        public bool IsShowShadow
        {
            get;
            set;
        }

        /// <summary>打开时播放动画</summary>
        [Sync(6)]
        public bool IsPlayAnim
        {
            get;
            set;
        }

        /// <summary>
        /// 转成String方便显示
        /// </summary>
        /// <returns>描述</returns>
        public override string ToString()
        {
            // A null Name or Path is written as an empty string by the concatenation, and the
            // flags print as True or False.
            return "UiLayerConfig : Id = " + Id + ", Name = " + Name + ", Path = " + Path + ", Layer = " + Layer + ", IsCloseMainUI = " + IsCloseMainUI + ", IsShowShadow = " + IsShowShadow + ", IsPlayAnim = " + IsPlayAnim;
        }
    }
}
