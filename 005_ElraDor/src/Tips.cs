namespace ElraDor
{
    /// <summary>
    /// 提示信息（选项窗口）。The table itself is absent from the repository; each text is its own
    /// name, which is the message.
    /// </summary>
    public static class Tips
    {
        public const string 保存设置错误 = "保存设置错误";
        public const string 单一窗口发送邮箱失败 = "单一窗口发送邮箱失败";
        public const string 单证网设置文件 = "单证网设置文件";
        public const string 发送邮箱失败 = "发送邮箱失败";
        public const string 备份天数不能为空 = "备份天数不能为空";
        public const string 备份路径不能为空 = "备份路径不能为空";
        public const string 打开pdf报文探前文件成功 = "打开pdf报文探前文件成功";
        public const string 打开pdf报文文件成功 = "打开pdf报文文件成功";
        public const string 打开pdf文件错误 = "打开pdf文件错误";
        public const string 打开pdf文件错误1 = "打开pdf文件错误1";
        public const string 打开pdf文件错误2 = "打开pdf文件错误2";
        public const string 请选择不支持随附单证明细的海关免费区线 = "请选择不支持随附单证明细的海关免费区线";
        public const string 请选择转发基地 = "请选择转发基地";
        public const string 请选择随附单证保存路径 = "请选择随附单证保存路径";
        public const string 邮件内容 = "邮件内容";
        public const string 邮件内容1 = "邮件内容1";
    }
}
