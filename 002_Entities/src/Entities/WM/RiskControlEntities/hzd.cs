using System;

namespace Entities.WM.RiskControlEntities
{
    /// <summary>
    /// hzd 表的行
    /// </summary>
    public class hzd : ParentClass
    {
    }
}
