/*
 * Holds eleven untyped slots: Value1 to Value9, Key and Value. Each slot is a plain get and set
 * over its own field, with no checks, conversion or change notice, so callers must cast what they
 * read. Because the class raises no property change events, a binding reads a slot but does not
 * see later assignments to it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace ElraDor.ResourceDic.Other
{
    public class Values
    {
        /// <summary>
        /// Starts as null, as every slot here does, since nothing in the class supplies a default.
        /// </summary>
        private Object value1;
        public Object Value1
        {
            get
            {
                return this.value1;
            }
            set
            {
                this.value1 = value;
            }

        }

        private Object value2;
        public Object Value2
        {
            get
            {
                return this.value2;
            }
            set
            {
                this.value2 = value;
            }

        }

        private Object value3;
        public Object Value3
        {
            get
            {
                return this.value3;
            }
            set
            {
                this.value3 = value;
            }

        }

        private Object value4;
        public Object Value4
        {
            get
            {
                return this.value4;
            }
            set
            {
                this.value4 = value;
            }

        }

        private Object value5;
        public Object Value5
        {
            get
            {
                return this.value5;
            }
            set
            {
                this.value5 = value;
            }

        }

        private Object value6;
        public Object Value6
        {
            get
            {
                return this.value6;
            }
            set
            {
                this.value6 = value;
            }

        }

        private Object value7;
        public Object Value7
        {
            get
            {
                return this.value7;
            }
            set
            {
                this.value7 = value;
            }

        }

        private Object value8;
        public Object Value8
        {
            get
            {
                return this.value8;
            }
            set
            {
                this.value8 = value;
            }

        }

        private Object value9;
        public Object Value9
        {
            get
            {
                return this.value9;
            }
            set
            {
                this.value9 = value;
            }

        }

        /// <summary>
        /// Key has no link to Value or to the numbered slots, and pairing them is left to whoever
        /// sets them.
        /// </summary>
        private Object key;
        public Object Key
        {
            get
            {
                return this.key;
            }
            set
            {
                this.key = value;
            }

        }

        private Object value;
        public Object Value
        {
            get
            {
                return this.value;
            }
            set
            {
                // Inside this setter the bare name value means the incoming argument, so
                // this.value is needed to reach the field of the same name; without this., the
                // argument would only be assigned to itself.
                this.value = value;
            }

        }

    }
}
