namespace DalraRex.Model
{
    /// <summary>
    /// The record the adjustment is opened for (AdjustmentViewModel's constructor keeps it in its state); the code
    /// reads none of its members.
    /// </summary>
    public class sbyyEntity
    {
    }
}
