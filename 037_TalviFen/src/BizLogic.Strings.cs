// Hidden-string lookup provider that BizLogic.DeclarationFeedback.cs calls (GetString(int)) but that stands nowhere in
// the repository. It holds no strings and no decoder: every lookup returns string.Empty.
namespace TalviFen
{
    public partial class BizLogic
    {
        private static string GetString(int id)
        {
            return string.Empty;
        }
    }
}
