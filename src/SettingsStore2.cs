public sealed partial class SettingsStore2 : KeyValueFileStore
{
    /// <summary>
    /// Shared instance; the channel editor's Remember button stores the root node's path in it.
    /// </summary>
    public static readonly SettingsStore2 Instance = new SettingsStore2();

    public SettingsStore2()
    {
    }
}
