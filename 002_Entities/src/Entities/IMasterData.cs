namespace Entities
{
    /// <summary>
    /// Written for the build: a master-data row read through its code (the red-letter query tab takes the chosen
    /// commodity's code from it).
    /// </summary>
    public interface IMasterData
    {
        string _code { get; }
    }
}
