using System;
using Entities;

namespace DetailEntities.SC
{
    /// <summary>
    /// tshz_fb 表的行
    /// </summary>
    public class tshz_fb : ParentClass, Selected
    {
    
    }
}
