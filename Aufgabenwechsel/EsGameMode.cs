namespace LorroMex.Game
{
    /// <summary>
    /// Welche Aufgabe gilt: nur A, nur B, abwechselnd (A, A, B, B, ...) oder zufällig gemischt.
    /// </summary>
    public enum EsGameMode
    {
        OnlyTaskA,
        OnlyTaskB,
        Alternate,
        Mixed
    }
}
