/*
 * Groups three strings, method, param and InterfaceType, in one mutable holder with NoInlining
 * accessors and no checks on any value.
 */
namespace Entities.YCSBEntities
{
    using System.Runtime.CompilerServices;

    public class WebCommInterfaceEntity
    {
        private string _method;
        /// <summary>
        /// param is a single string, so any structured parameters have to be packed into text by
        /// the caller, and both null and empty are accepted.
        /// </summary>
        private string _param;
        private string _interfaceType;

        public string method
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._method;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._method = value;
            }
        }

        public string param
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._param;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._param = value;
            }
        }

        /// <summary>
        /// InterfaceType starts with a capital letter while method and param do not, so code that
        /// looks up properties by exact name must use these spellings.
        /// </summary>
        public string InterfaceType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._interfaceType;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._interfaceType = value;
            }
        }
    }
}
