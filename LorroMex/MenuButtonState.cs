/*
 * Declares four button states; their enum values run from 0 to 3 in declared order.
 */
namespace LorroMex
{
    public enum MenuButtonState
    {
        Grundstellung,
        Ok,
        Offen,
        Begonnen
    }
}
