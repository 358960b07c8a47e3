/*
 * Checks that DetailMapTableName takes its entity-to-table map from
 * GlobalSystemParam.CurrentSBVersionType when it is constructed. A map built under MergeSubstation
 * keeps giving OpUi_ names after the setting changes, a map built under Manufacturing gives SM_
 * names, and an unknown entity name throws KeyNotFoundException. The global is restored in
 * finally, so other tests see it unchanged.
 */
using System.Collections.Generic;
using DataAccess_DetailCollecting;
using ETRIMP_Common;
using Xunit;

namespace DataAccess_DetailCollecting.Tests
{
    public class DetailMapTableNameTests
    {
        [Fact]
        public void TableFollowsTheDeclareSystemTypeAtConstruction()
        {
            CommonEnum.DeclareSystemType saved = GlobalSystemParam.CurrentSBVersionType;
            try
            {
                GlobalSystemParam.CurrentSBVersionType = CommonEnum.DeclareSystemType.MergeSubstation;
                DetailMapTableName merged = new DetailMapTableName();
                GlobalSystemParam.CurrentSBVersionType = CommonEnum.DeclareSystemType.Manufacturing;
                DetailMapTableName other = new DetailMapTableName();

                Assert.Equal("OpUi_VolTransDetail", merged.GetTableNameFromEntity("VolTransDetail"));
                Assert.Equal("OpUi_ECConnectDetail", merged.GetTableNameFromEntity("EqConnectDetail"));
                Assert.Equal("SM_VTDetail", other.GetTableNameFromEntity("VolTransDetail"));
                Assert.Equal("SM_ReactorDetail", other.GetTableNameFromEntity("ReacnetorDetail"));
                Assert.Throws<KeyNotFoundException>(() => other.GetTableNameFromEntity("Unknown"));
            }
            finally
            {
                GlobalSystemParam.CurrentSBVersionType = saved;
            }
        }
    }
}
