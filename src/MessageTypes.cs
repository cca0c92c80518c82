/// <summary>
/// Network message types. SOCIAL_LOGIN is the only member, with value 0.
/// </summary>
public enum MessageTypes
{
    SOCIAL_LOGIN = 0
}
