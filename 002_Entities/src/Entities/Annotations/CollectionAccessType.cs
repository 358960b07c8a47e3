using System;

namespace Entities.Annotations
{
    /// <summary>
    /// Defines how a collection method invocation affects the contents of the collection.
    /// </summary>
    [Flags]
    public enum CollectionAccessType
    {
        /// <summary>
        /// UpdatedContent is 4 | 2 = 6, so testing for ModifyExistingContent also matches it.
        /// </summary>
        None            = 0,
        Read            = 1,

        /// <summary>Method does not change content of the collection</summary>
        ModifyExistingContent = 2,
        /// <summary>Method changes content of the collection</summary>
        UpdatedContent = 4 | ModifyExistingContent,
    }
}
