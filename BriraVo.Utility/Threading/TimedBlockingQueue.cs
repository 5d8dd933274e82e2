using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace BriraVo.Utility.Threading
{
    /// <summary>
    /// A thread-safe queue whose readers wait, up to a timeout in ms, for an item that matches one
    /// of the keys they ask for. A timeout of -1 waits without limit and 0 only looks at what is
    /// queued; an empty key list matches every item. The blocking forms throw TimeoutException
    /// when the time runs out, the Try forms return false; a cancelled token ends any wait with
    /// OperationCanceledException.
    /// </summary>
    public class TimedBlockingQueue<TItem, TKey>
    {
        private readonly List<TItem> m_items = new List<TItem>();
        private readonly Func<TItem, TKey, bool> m_match;

        public TimedBlockingQueue(Func<TItem, TKey, bool> match)
        {
            m_match = match;
        }

        public void Enqueue(TItem item)
        {
            lock (m_items)
            {
                m_items.Add(item);
                Monitor.PulseAll(m_items);
            }
        }

        public void Flush()
        {
            lock (m_items)
                m_items.Clear();
        }

        public TItem Dequeue(int timeoutMs, CancellationToken token)
        {
            return DequeueAny(timeoutMs, new TKey[0], true, token);
        }

        public bool TryDequeue(out TItem item, int timeoutMs, CancellationToken token)
        {
            return TryDequeueAny(out item, timeoutMs, new TKey[0], true, token);
        }

        public TItem Dequeue(int timeoutMs, TKey key, bool bKeepPrecedingItems, CancellationToken token)
        {
            return DequeueAny(timeoutMs, new[] { key }, bKeepPrecedingItems, token);
        }

        public bool TryDequeue(out TItem item, int timeoutMs, TKey key, bool bKeepPrecedingItems, CancellationToken token)
        {
            return TryDequeueAny(out item, timeoutMs, new[] { key }, bKeepPrecedingItems, token);
        }

        public TItem DequeueAny(int timeoutMs, IEnumerable<TKey> keys, bool bKeepPrecedingItems, CancellationToken token)
        {
            TItem item;
            if (!TryDequeueAny(out item, timeoutMs, keys, bKeepPrecedingItems, token))
                throw new TimeoutException();
            return item;
        }

        /// <summary>
        /// Takes the first item that matches any key. The items queued before it stay in order
        /// when bKeepPrecedingItems is set, and are dropped otherwise.
        /// </summary>
        public bool TryDequeueAny(out TItem item, int timeoutMs, IEnumerable<TKey> keys, bool bKeepPrecedingItems, CancellationToken token)
        {
            List<TItem> taken = Take(timeoutMs, token, () =>
            {
                int index = m_items.FindIndex(i => Matches(i, keys));
                if (index < 0)
                    return null;
                List<TItem> found = new List<TItem> { m_items[index] };
                if (bKeepPrecedingItems)
                    m_items.RemoveAt(index);
                else
                    m_items.RemoveRange(0, index + 1);
                return found;
            });
            item = taken == null ? default(TItem) : taken[0];
            return taken != null;
        }

        public IEnumerable<TItem> DequeueAll(int timeoutMs, IEnumerable<TKey> keys, bool bOrderMatters, CancellationToken token)
        {
            IEnumerable<TItem> items;
            if (!TryDequeueAll(out items, timeoutMs, keys, bOrderMatters, token))
                throw new TimeoutException();
            return items;
        }

        /// <summary>
        /// When the order matters, waits until one item of each key stands in the queue in the
        /// keys' order (every queued item when no key is given) and takes them all, the items
        /// between them staying queued; else takes the first item that matches any key, as a
        /// single-entry list.
        /// </summary>
        public bool TryDequeueAll(out IEnumerable<TItem> items, int timeoutMs, IEnumerable<TKey> keys, bool bOrderMatters, CancellationToken token)
        {
            if (!bOrderMatters)
            {
                TItem item;
                bool found = TryDequeueAny(out item, timeoutMs, keys, true, token);
                items = found ? new List<TItem> { item } : null;
                return found;
            }
            items = Take(timeoutMs, token, () =>
            {
                List<int> indexes = new List<int>();
                if (!keys.Any())
                    indexes.AddRange(Enumerable.Range(0, m_items.Count));
                foreach (TKey key in keys)
                {
                    int index = m_items.FindIndex(indexes.Count == 0 ? 0 : indexes.Last() + 1, i => m_match(i, key));
                    if (index < 0)
                        return null;
                    indexes.Add(index);
                }
                if (indexes.Count == 0)
                    return null;
                List<TItem> found = indexes.Select(i => m_items[i]).ToList();
                for (int i = indexes.Count - 1; i >= 0; i--)
                    m_items.RemoveAt(indexes[i]);
                return found;
            });
            return items != null;
        }

        private bool Matches(TItem item, IEnumerable<TKey> keys)
        {
            return !keys.Any() || keys.Any(k => m_match(item, k));
        }

        /// <summary>
        /// Runs take under the lock until it finds something, the time runs out (null) or the
        /// token is cancelled.
        /// </summary>
        private List<TItem> Take(int timeoutMs, CancellationToken token, Func<List<TItem>> take)
        {
            Stopwatch watch = Stopwatch.StartNew();
            using (token.Register(() => { lock (m_items) Monitor.PulseAll(m_items); }))
            {
                lock (m_items)
                {
                    while (true)
                    {
                        token.ThrowIfCancellationRequested();
                        List<TItem> taken = take();
                        if (taken != null)
                            return taken;
                        int left = timeoutMs < 0 ? Timeout.Infinite : timeoutMs - (int)watch.ElapsedMilliseconds;
                        if (timeoutMs >= 0 && left <= 0)
                            return null;
                        Monitor.Wait(m_items, left);
                    }
                }
            }
        }
    }
}
