using System.Collections.Generic;

/// <summary>
/// ForEach for any sequence, as lists have it.
/// </summary>
public static class EnumerableExtensions
{
    public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
    {
        foreach (T item in source)
            action(item);
    }
}
