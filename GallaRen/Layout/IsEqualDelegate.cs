/*
 * A caller-supplied equality test between two items of the same type.
 */
namespace GallaRen.Layout
{
    public delegate bool IsEqualDelegate<T>(T item1, T item2);
}
