/// <summary>
/// The direction GetDialog stores on each new speech cloud; the cloud only stores it.
/// </summary>
public enum DialogCloudDirection
{
    BigLeftDown,
    BigLeftUp,
    BigRight,
    BigRightWithoutTail,
    SmallLeft,
    SmallLeftDown,
    SmallRight,
    SmallRightDown,
    VeryBigRight,
    VeryBigUpWithRightTail
}
