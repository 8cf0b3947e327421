/*
 * Delegate shape that takes two objects and returns one object.
 */
namespace LorroMex.Helper
{
    public delegate object SelectEqualItemDelegate(object item1, object item2);
}
