using System;
using Entities;

namespace DetailEntities.WM
{
    /// <summary>
    /// ytsk_fk 表的行
    /// </summary>
    public class ytsk_fk : ParentClass, Selected
    {
    
    }
}
