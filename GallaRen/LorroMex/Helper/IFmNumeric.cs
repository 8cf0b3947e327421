/*
 * Generic arithmetic contract for a comparable value type, with two constant properties _0 and _1
 * and four binary operations.
 */
using System;


namespace LorroMex.Helper
{
	public interface IFmNumeric<T> where T : struct,IComparable<T>
    {
        T _0 { get; }
        T _1 { get; }
        T Add(T a, T b);
        T Subtract(T a, T b);
        T Multiply(T a, T b);
        T Divide(T a, T b);
    }
}
