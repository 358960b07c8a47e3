using System;
using Entities;

namespace DetailEntities.SC
{
    /// <summary>
    /// ball_info 表的行
    /// </summary>
    public class ball_info : ParentClass, Selected
    {
    
    }
}
