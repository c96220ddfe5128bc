/*
 * Walks nested item trees depth first, running an action on each item before its children. One
 * overload also passes each item's parent, and a plain ForEach is provided.
 */
using System;
using System.Collections.Generic;

namespace Konstrukt.Extensions
{
    internal static class EnumerableExtensions
    {
        internal static void Recursively<TItem>(this IEnumerable<TItem> items, Func<TItem, IEnumerable<TItem>> nestedCollectionAccessor, Action<TItem> action)
            where TItem : class
        {
            foreach (var item in items)
            {
                // Pre-order: for A with children B and C, where B has child D, the order is A, B,
                // D, C; a null child collection ends that branch.
                action(item);

                var nestedCollection = nestedCollectionAccessor(item);
                if (nestedCollection != null)
                {
                    Recursively(nestedCollection, nestedCollectionAccessor, action);
                }
            }
        }

        internal static void Recursively<TItem, TParent>(this IEnumerable<TItem> items,
            Func<TItem, IEnumerable<TItem>> nestedCollectionAccessor,
            Action<TItem, TParent> action,
            TParent parent = null)
            where TItem : class
            where TParent : class
        {
            foreach (var item in items)
            {
                action(item, parent);

                var nestedCollection = nestedCollectionAccessor(item);
                if (nestedCollection != null)
                {
                    // Children receive their item as parent only if it is a TParent, otherwise
                    // null; top-level items get the parent argument, which defaults to null.
                    Recursively(nestedCollection, nestedCollectionAccessor, action, item as TParent);
                }
            }
        }

        internal static void ForEach<TItem>(this IEnumerable<TItem> items, Action<TItem> action)
        {
            foreach (var item in items)
            {
                action(item);
            }
        }
    }
}
