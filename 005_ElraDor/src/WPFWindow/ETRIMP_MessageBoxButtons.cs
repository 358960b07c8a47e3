/*
 * Button layouts for a message box, numbered 0 to 26, each value unique. Names that read alike,
 * such as OK, Ok and ok, are distinct members and compare unequal.
 */
namespace ElraDor.WPFWindow
{
    public enum ETRIMP_MessageBoxButtons
    {
        OK = 0,
        OKCancel = 1,
        RetryCancel = 2,
        YesNo = 3,
        确定 = 4,
        Yes = 5,
        Sure = 6,
        Ok = 7,
        确认 = 8,
        ok = 9,
        是否 = 10,
        YesOrNo = 11,
        Empty = 12,
        OkCancel = 13,
        确定取消 = 14,
        Yes_No = 15,
        YesNoCancel = 16,
        X = 17,
        Default = 18,
        正常 = 19,
        是或否 = 20,
        yesNo = 21,
        YesAndNo = 22,
        SureOrCancel = 23,
        Continue_Cancel = 24,
        AcceptAndCancel = 25,
        是 = 26,
    }
}
