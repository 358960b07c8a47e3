using System.Collections.Generic;
using TalviFen;

namespace SyneTiaBizLogic
{
    /// <summary>
    /// 证明单证采集 业务逻辑: the entity descriptions of XMLInfo/EntityInfo.xml (GetEntityProperty,
    /// GetEntityColums, LoadEntitiesDictionary) stand in TalviFen.BizXMLLogic and are taken from there.
    /// </summary>
    public class CertificationCollectingBizLogic : BizXMLLogic
    {
    }
}
