/*
 * List helpers: an in-place shuffle using a per-thread random generator, and a remove-and-return
 * by index.
 */
using UnityEngine;
using System.Collections.Generic;

static class MyExtensions
{
    public static void Shuffle<T>(this List<T> list, bool justABit = false)
    {
        int n = list.Count;
        while (n > 1)
        {
            n--;
            // Normally this is a full Fisher-Yates pick from 0..n. With justABit, each element
            // only swaps with the one before it or stays put, giving a light local shuffle.
            int k = ThreadSafeRandom.ThisThreadsRandom.Next(justABit ? n-1 : 0, n + 1);
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }

    public static T PopAt<T>(this List<T> list, int index)
    {
        T r = list[index];
        list.RemoveAt(index);
        return r;
    }
}
