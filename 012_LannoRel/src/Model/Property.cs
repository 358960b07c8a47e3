/*
 * Attribute that holds one text string, given to the constructor and kept in Value.
 */
using System;

namespace LannoRel.Model
{
    class Property : System.Attribute
    {
        public Property(String txt)
        {
            Value = txt;
        }
        public String Value { get; set; }
    }
}
