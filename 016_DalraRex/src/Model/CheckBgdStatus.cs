/*
 * Four-state enum; with no explicit values, Wait is 0 and Succeed is 3.
 */
namespace DalraRex.Model
{
    public enum CheckBgdStatus
    {
        Wait,
        Error,
        Proceed,
        Succeed
    }
}
