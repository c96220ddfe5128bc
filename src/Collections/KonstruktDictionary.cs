/*
 * Read-only dictionary for public callers, backed by a ConcurrentDictionary, with internal methods
 * to add, remove and clear. Adding a duplicate key throws, removing a missing key is silent, and
 * the indexer returns the type's default value for an unknown key instead of throwing.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Konstrukt.Collections
{
    public class KonstruktDictionary<TKey, TValue> : IReadOnlyDictionary<TKey, TValue>
    {
        private readonly ConcurrentDictionary<TKey, TValue> _items;
        
        public KonstruktDictionary()
        {
            _items = new ConcurrentDictionary<TKey, TValue>();
        }

        public KonstruktDictionary(IEnumerable<KeyValuePair<TKey, TValue>> items)
        {
            _items = new ConcurrentDictionary<TKey, TValue>(items);
        }

        internal void Clear()
        {
            _items.Clear();
        }

        internal void Add(TKey key, TValue value)
        {
            // The update callback runs only when the key already exists, and it throws, so the
            // stored value is kept and the caller gets an ArgumentException naming the key. For
            // example, Add("a", 1) then Add("a", 2) throws, and "a" still maps to 1.
            _items.AddOrUpdate(key, value, (key, oldValue) =>
            {
                throw new ArgumentException($"Can't add item with key {key} as an item with that key has already been registered");
            });
        }

        internal void Remove(TKey key)
        {
            // TryRemove returns false for a missing key; both the result and the removed value are
            // discarded.
            _items.TryRemove(key, out TValue value);
        }

        public TValue this[TKey key]
        {
            get
            {
                // An unknown key gives default, which is null for reference types, rather than a
                // KeyNotFoundException.
                if (!_items.ContainsKey(key))
                {
                    return default;
                }

                return _items[key];
            }
        }

        public IEnumerable<TKey> Keys
        {
            get
            {
                return _items.Keys;
            }
        }

        public IEnumerable<TValue> Values
        {
            get
            {
                return _items.Values;
            }
        }

        public int Count
        {
            get
            {
                return _items.Count;
            }
        }

        public bool ContainsKey(TKey key)
        {
            return _items.ContainsKey(key);
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        public bool TryGetValue(TKey key, [MaybeNullWhen(false)] out TValue value)
        {
            return _items.TryGetValue(key, out value);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }
}
