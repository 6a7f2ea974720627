/*
 * Checks that a collection's change hooks run around each insert, remove and clear. It also checks
 * that they stay silent while change notification is suspended. Suspend calls nest, so each one
 * needs a matching resume before the hooks run again.
 */
using System.Collections.Generic;
using Xunit;

public class CollectionTests : UiTest
{
    /// <summary>
    /// Records each hook call as text in call order. Insert hooks record the value and remove hooks
    /// record the index, so the expected list can be matched entry for entry.
    /// </summary>
    private sealed class Recording : NotifyingCollection
    {
        public readonly List<string> Calls = new List<string>();

        public Recording()
        {
            SetHooks(() => Calls.Add("clearing"), () => Calls.Add("cleared"),
                (index, value) => Calls.Add("inserting " + value), (index, value) => Calls.Add("inserted " + value),
                (index, value) => Calls.Add("removing " + index), (index, value) => Calls.Add("removed " + index));
        }

        public void Add(string value) { List.Add(value); }
        public void Pause() { Suspend(); }
        public void Go() { Resume(); }
    }

    [Fact]
    public void HooksFireAroundEachChangeButNotWhileSuspended()
    {
        Recording items = new Recording();
        items.Add("a");
        items.Pause();
        // The second Pause makes the suspension two deep. The single Go below leaves one level in
        // place, so the RemoveAt(1) that follows records nothing.
        items.Pause();
        items.Add("b");
        items.Go();
        items.RemoveAt(1);
        // This Go balances the second Pause, so the RemoveAt(0) below is recorded as "removing 0"
        // and "removed 0".
        items.Go();
        items.RemoveAt(0);
        items.Clear();
        Assert.Equal(new[] { "inserting a", "inserted a", "removing 0", "removed 0", "clearing", "cleared" }, items.Calls);
    }
}
