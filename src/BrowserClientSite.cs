/// <summary>
/// The client site handed to the hidden link browser's engine object.
/// </summary>
public sealed class BrowserClientSite
{
}
