using System;

namespace Entities.WM.RiskControlEntities
{
    /// <summary>
    /// tzd 表的行
    /// </summary>
    public class tzd : ParentClass
    {
    }
}
