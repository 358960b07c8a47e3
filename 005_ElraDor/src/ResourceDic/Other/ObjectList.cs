/*
 * A Values list that, once constructed, already holds two fixed key and value pairs in a set
 * order.
 */
using System.Collections.Generic;

namespace ElraDor.ResourceDic.Other
{
   public class ObjectList:List<Values>
    {
        public ObjectList()
        {
            this.Add(new Values
            {
                Key = "WD",
                Value = "外贸"
            });
            this.Add(new Values
            {
                Key = "SC",
                Value = "生产"
            });
        }
    }

}
