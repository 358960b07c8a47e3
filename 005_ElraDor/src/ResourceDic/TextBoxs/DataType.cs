/*
 * Three kinds of input data: Decimal is 0, Integer is 1 and String is 2.
 */
namespace ElraDor.ResourceDic.TextBoxs
{
    public enum DataType
    {
        Decimal = 0,
        Integer = 1,
        String = 2,
    }
}
