namespace LorroMex.Game
{
    /// <summary>
    /// Wie lange ein Zahlenknopf lebt; Normal: 8 bis 16 Sekunden.
    /// </summary>
    public enum AliveTimeMode
    {
        Normal
    }
}
