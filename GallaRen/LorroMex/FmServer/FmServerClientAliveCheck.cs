using System;
using GallaRen.Remoting;

namespace LorroMex.FmServer
{
    /// <summary>
    /// Rückruf des Clients, über den der Server prüft, ob die Programminstanz noch läuft.
    /// </summary>
    public class FmServerClientAliveCheck : MarshalByRefObject, IFmRemotingAliveCheck
    {
        public void AliveCheck()
        {
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
