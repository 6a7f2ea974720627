public sealed partial class ChannelStore : KeyValueFileStore
{
    /// <summary>
    /// Shared instance; the channel editor's OK button writes found paths into it.
    /// </summary>
    public static readonly ChannelStore Instance = new ChannelStore();

    public ChannelStore()
    {
    }
}
