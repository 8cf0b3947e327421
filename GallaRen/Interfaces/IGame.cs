namespace GallaRen.Interfaces
{
    /// <summary>
    /// Erbt von ITest. Grund: Spiele verwalten ihren GameController intern, werden aber manchmal auch von außen
    /// aufgerufen. In einem solchen Fall erwartet das Testframework auch ITest-Implementationen.
    /// </summary>
    public interface IGame : GallaRen.Test.ITest 
    {
        void Run();
        bool ForcedTimeLimitCancel { get; set; }
    }
}
