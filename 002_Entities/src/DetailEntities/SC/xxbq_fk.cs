using System;
using Entities;

namespace DetailEntities.SC
{
    /// <summary>
    /// xxbq_fk 表的行
    /// </summary>
    public class xxbq_fk : ParentClass, Selected
    {
    
    }
}
