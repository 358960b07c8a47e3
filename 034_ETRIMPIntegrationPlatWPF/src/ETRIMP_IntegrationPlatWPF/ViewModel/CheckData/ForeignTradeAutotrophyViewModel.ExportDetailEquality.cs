using System;
using System.Collections.Generic;
using ETRIMP_IntegrationPlatWPF.Model;
using DetailEntities.WM;

namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
   public partial class ForeignTradeAutotrophyViewModel : CheckDataBase
   {
   }

   /// <summary>
   /// Treats two detail lines as the same when their invoice numbers match, whatever their other
   /// fields hold.
   /// </summary>
   public class ExportDetailEquality : IEqualityComparer<ExportDetailDeclarationEntity>
   {
      /// <summary>
      /// Determines whether two entries have the same invoice number.
      /// </summary>
      /// <param name="x">The first entry to compare.</param>
      /// <param name="y">The second entry to compare.</param>
      /// <returns>true if both entries have the same invoice number; otherwise, false.</returns>
      public bool Equals(ExportDetailDeclarationEntity x, ExportDetailDeclarationEntity y)
      {
         return x.inv_no == y.inv_no;
      }

      /// <summary>
      /// Serves as a hash function for a particular type.
      /// </summary>
      /// <returns>A hash code for the current <see cref="T:System.Object"/>.</returns>
      public int GetHashCode(ExportDetailDeclarationEntity obj)
      {
         // A null entry hashes to 0, so null keys group together.
         if (object.ReferenceEquals(obj, null)) return 0;
         // The hash comes from the entry's ToString text, not from inv_no.
         return obj.ToString().GetHashCode();
      }
   }
}
