/*
 * Describes one BGDEntity row of the kind AICustomsBGDEntity keeps in body: a bgdNo, an invNo and
 * four string flags, all settable without checks. Five values sit behind NoInlining accessors,
 * while ysFlag is an auto-property without that mark.
 */
namespace Entities.YCSBEntities
{
    using System.Runtime.CompilerServices;

    public class BGDEntity
    {
        private string _bgdNo;
        private string _invNo;
        /// <summary>
        /// The flags are strings, not bools, so any value can be stored, including null or empty,
        /// and nothing here maps them to true or false.
        /// </summary>
        private string _tsFlag;
        private string _sbFlag;
        private string _xxqqFlag;

        /// <summary>
        /// Here bgdNo is one string per row, unlike the bgdNo on AICustomsBGDEntity, which is a
        /// list of strings.
        /// </summary>
        public string bgdNo
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._bgdNo;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._bgdNo = value;
            }
        }

        public string invNo
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._invNo;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._invNo = value;
            }
        }

        public string tsFlag
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._tsFlag;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._tsFlag = value;
            }
        }

        public string sbFlag
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._sbFlag;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._sbFlag = value;
            }
        }

        public string xxqqFlag
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._xxqqFlag;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._xxqqFlag = value;
            }
        }
        public string ysFlag { get; set; }
    }
}
