namespace GardeDex.Control
{
    /// <summary>
    /// 显示当前视图是否等待状态 (a restore table's progress mark), in the namespace the backup view model names;
    /// the same enum stands in 010's and 034's exes, which 017 cannot reference.
    /// </summary>
    public enum ShowCurrentProgress
    {
        Null = 0,
        Wait = 1,
        Complete = 2
    }
}
