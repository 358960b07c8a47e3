namespace ElraDor.WPFControl
{
    /// <summary>
    /// WPF 中繼行環境的ListBox控制項 專用的條件類
    /// </summary>
    public class ListBoxCondition
    {
        /// <summary>
        /// Every property stays settable after construction, so a condition can be edited in place
        /// after it is built.
        /// </summary>
        public string ConditionStr { get; set; }
        public string LogicStr { get; set; }
        public string ValueStr { get; set; }
        public string RelationStr { get; set; }
        #region 建構子

        /// <summary>
        /// 條件建構子
        /// </summary>
        /// <param name="conditionStr">條件欄位</param>
        /// <param name="logicStr">邏輯關係</param>
        /// <param name="valueStr">比較值</param>
        /// <param name="relationStr">AND or OR</param>
        public ListBoxCondition(string conditionStr, string logicStr, string valueStr, string relationStr = "") // 原條件 : ListBox、圖表
        {
            this.ConditionStr = conditionStr;
            this.LogicStr = logicStr;
            this.ValueStr = valueStr;
            // RelationStr defaults to an empty string, never null, when the caller omits it, which
            // suits a single or final condition with nothing to join.
            this.RelationStr = relationStr;
        }
        #endregion
    }
}
