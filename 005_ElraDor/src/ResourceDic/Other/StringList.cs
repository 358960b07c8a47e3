/*
 * Names List<string> as a plain class with a parameterless constructor.
 */
using System.Collections.Generic;

namespace ElraDor.ResourceDic.Other
{
    public class StringList : List<string>
    {
        public StringList()
        {
        }
    }
}
