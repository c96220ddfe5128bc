/*
 * Read-only view of an ordered list for outside callers. Code in the same assembly fills, trims
 * and clears it through the internal methods. Count and enumeration read straight from the backing
 * list.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Konstrukt.Collections
{
    public class KonstruktCollection<T> : IReadOnlyCollection<T>
    {
        /// <summary>
        /// The backing list is never handed out, so outside code can only read through Count and
        /// enumeration.
        /// </summary>
        private List<T> _items;

        public KonstruktCollection()
        {
            _items = new List<T>();
        }

        public KonstruktCollection(IEnumerable<T> items)
        {
            // Copies the given items, so later changes to the source sequence do not show here.
            _items = new List<T>(items);
        }

        internal void Clear()
        {
            _items.Clear();
        }

        internal void Add(T item)
        {
            _items.Add(item);
        }

        internal void AddRange(IEnumerable<T> items)
        {
            _items.AddRange(items);
        }

        internal void Remove(T item)
        {
            // List.Remove takes out only the first equal item and does nothing when no item
            // matches.
            _items.Remove(item);
        }

        internal void RemoveAll(Predicate<T> match)
        {
            _items.RemoveAll(match);
        }

        public int Count
        {
            get
            {
                return _items.Count;
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }
}
