using System;

/// <summary>
/// A request a friend sent the player: a gift or a wish for one.
/// </summary>
[Serializable]
public class MailRequestData
{
    public string RequestId;
    public string RequestType;
    public string UserFBID;
    public string GiftId;
}
