namespace LorroMex.Game
{
    /// <summary>
    /// Was die Zahlenknöpfe zeigen: nur Zahlen oder auch Rechenaufgaben (Summen).
    /// </summary>
    public enum TextCreationMode
    {
        NurZahlen,
        ZahlenUndRechenaufgaben
    }
}
