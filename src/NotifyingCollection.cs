/*
 * Forwards the before and after hooks that CollectionBase runs around Clear, insertion and removal
 * to seven handler fields. Each handler is called only when it is set and IsSuspended() returns
 * false. The before handlers run while the change has not yet happened, and an exception from one
 * stops the change.
 */
using System.Collections;

public abstract partial class NotifyingCollection : CollectionBase
{
    private int suspendCount;
    private VoidHandler clearing;
    private VoidHandler cleared;
    private ItemHandler inserting;
    private ItemHandler inserted;
    private ItemHandler removing;
    private ItemHandler removed;

    public NotifyingCollection()
    {
        suspendCount = 0;
    }

    protected override void OnClear()
    {
        if (!IsSuspended() && clearing != null)
        {
            clearing();
        }
    }

    protected override void OnClearComplete()
    {
        if (!IsSuspended() && cleared != null)
        {
            cleared();
        }
    }

    /// <summary>
    /// Receives the index and item about to be inserted.
    /// </summary>
    protected override void OnInsert(int index, object value)
    {
        if (!IsSuspended() && inserting != null)
        {
            inserting(index, value);
        }
    }

    protected override void OnInsertComplete(int index, object value)
    {
        if (!IsSuspended() && inserted != null)
        {
            inserted(index, value);
        }
    }

    protected override void OnRemove(int index, object value)
    {
        if (!IsSuspended() && removing != null)
        {
            removing(index, value);
        }
    }

    protected override void OnRemoveComplete(int index, object value)
    {
        if (!IsSuspended() && removed != null)
        {
            removed(index, value);
        }
    }
}
