/*
 * Three outcomes for an action; Done has value 0 and is the default.
 */
namespace GallaRen.Controls
{
    public enum EsActionState { Done, TimeoutOut, Canceled }
}
