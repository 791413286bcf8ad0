/*
 * Provides a lazy DistinctBy that yields the first element for each key, in source order,
 * comparing keys with default equality; by first letter, ["ab", "ac", "b"] gives "ab" and "b".
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TORVILOR
{
    public static class Extensions
    {
        public static IEnumerable<TSource> DistinctBy<TSource, TKey> (this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
        {
            HashSet<TKey> seenKeys = new HashSet<TKey>();
            foreach (TSource element in source)
            {
                if (seenKeys.Add(keySelector(element)))
                {
                    yield return element;
                }
            }
        }
        
    }
}
