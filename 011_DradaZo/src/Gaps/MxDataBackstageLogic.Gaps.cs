// Helper MxDataBackstageLogic.BgdCmcodeType calls that stands in none of its pieces: the four-part string
// concatenation its update statements are built with (parts are hidden strings and the row id).
namespace DradaZo.YearEndSettlement
{
    public partial class MxDataBackstageLogic
    {
        private static object GetUpdateCol(object part1, object part2, object part3, object id)
        {
            return string.Concat(part1, part2, part3, id);
        }
    }
}
