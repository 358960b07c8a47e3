// The enterprise-type score pass of 014's feedback read-in (WinYZQFKViewModel.ScoresAndXml sjqy_cl) calls these members, which
// stand nowhere in the repository; written from that caller. Types in TB_ENTTYPE (Ent_TypeId, Ent_TypeName), scores in
// TB_SCORE (Ent_name = type id, Score, Day_Result), as Upd_BafbFk writes them. Names chosen plainly.
namespace TalviFen
{
    public partial class BizLogic
    {
        /// <summary>every enterprise type</summary>
        public System.Data.DataSet GetAllEntType()
        {
            return dataOperate.Query("select Ent_TypeId, Ent_TypeName from TB_ENTTYPE");
        }

        /// <summary>the scored types: type id and the score it carries now</summary>
        public System.Data.DataSet Get_sjqy_Score()
        {
            return dataOperate.Query("select Ent_name as Ent_TypeId, Score as Ent_TypeName from TB_SCORE");
        }

        /// <summary>a type's score, "0" when it has none</summary>
        public string havezdylslm(string score)
        {
            return string.IsNullOrWhiteSpace(score) ? "0" : score.Trim();
        }

        /// <summary>the statement storing a day's result for the types of this score (run by Upddata)</summary>
        public string GetSjxydm(string score, string dayResult)
        {
            return "update TB_SCORE set Day_Result = '" + (dayResult ?? string.Empty).Replace("'", "''") + "' where Score = '" + (score ?? string.Empty).Replace("'", "''") + "'";
        }

        /// <summary>runs the collected statements together</summary>
        public bool Upddata(string[] sqls)
        {
            return dataOperate.Update(sqls);
        }
    }
}
