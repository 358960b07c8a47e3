namespace ZaltaVik.Model
{
    /// <summary>
    /// Values follow declaration order, MDT = 0 and WZF = 1; reordering changes stored numbers.
    /// </summary>
    public enum YDType
    {
        MDT,  //马道头
        WZF   //外展放
    }
}
