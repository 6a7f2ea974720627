public abstract partial class NotifyingCollection
{
    public delegate void VoidHandler();

    public delegate void ItemHandler(int index, object value);

    /// <summary>
    /// A subclass names its hooks once; a null hook is skipped.
    /// </summary>
    protected void SetHooks(VoidHandler clearing, VoidHandler cleared, ItemHandler inserting, ItemHandler inserted, ItemHandler removing, ItemHandler removed)
    {
        this.clearing = clearing;
        this.cleared = cleared;
        this.inserting = inserting;
        this.inserted = inserted;
        this.removing = removing;
        this.removed = removed;
    }

    /// <summary>
    /// Each Suspend needs its Resume before the hooks fire again.
    /// </summary>
    protected void Suspend()
    {
        suspendCount++;
    }

    protected void Resume()
    {
        suspendCount--;
    }

    protected bool IsSuspended()
    {
        return suspendCount > 0;
    }
}
