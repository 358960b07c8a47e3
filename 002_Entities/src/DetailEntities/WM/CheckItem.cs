using System;
using Entities;

namespace DetailEntities.WM
{
    /// <summary>
    /// 明细检查项
    /// </summary>
    public class CheckItem : ParentClass, Selected
    {
    
    }
}
