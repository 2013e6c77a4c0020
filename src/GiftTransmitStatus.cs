/// <summary>
/// A gift to a friend: not sent, on its way or sent.
/// </summary>
public enum GiftTransmitStatus
{
    No,
    Processing,
    Transmitted
}
