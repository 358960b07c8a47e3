namespace SyneTia.Model
{
    /// <summary>
    /// 下拉框选项 (written for the build from its callers: the import screen's business types ID/Name/ItemName,
    /// the batch-edit and table-edit screens' field choices key/value).
    /// </summary>
    public class ComboxModel
    {
        public string ID { get; set; }

        public string Name { get; set; }

        public string ItemName { get; set; }

        public string key { get; set; }

        public string value { get; set; }
    }
}
