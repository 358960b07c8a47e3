using System;
using Entities;

namespace DetailEntities.SC
{
    /// <summary>
    /// jljg_info 表的行
    /// </summary>
    public class jljg_info : ParentClass, Selected
    {
    
    }
}
