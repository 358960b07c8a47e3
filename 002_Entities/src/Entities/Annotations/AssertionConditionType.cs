namespace Entities.Annotations
{
    /// <summary>
    /// Specify what is expected for an asserting method
    /// </summary>
    public enum AssertionConditionType
    {
        /// <summary>Indicates that the marked method will assert a condition is true</summary>
        IS_TRUE = 0,
        /// <summary>Indicates that the marked method will assert a condition is false</summary>
        IS_FALSE = 1,
        /// <summary>Indicates that the marked method will assert that an output is null</summary>
        IS_NULL = 2,
        /// <summary>Indicates that the marked method will assert that an output is not null</summary>
        IS_NOT_NULL = 3,
    }
}
