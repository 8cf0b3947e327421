/*
 * Calls a client makes on the license server: connecting an app instance with a forceLicense flag,
 * registering and unregistering users, checking the connection, a liveness probe and
 * disconnecting.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace LorroMex.FmServer
{
    /// <summary>
    /// Interface bevor Methodes of FMAdmin
    /// </summary>
    public interface IFmServerClientService
    {
        FmServerAnswer Connect(FmServerConnectParam clientData, bool forceLicense);
        void Disconnect(string appInstanceId);
        FmServerAnswer RegisterUser(FmServerChangeUserParam userData);
                FmServerAnswer CheckConnection(string appInstanceId);
        void AliveCheck();
        void UnregisterUser(FmServerChangeUserParam userData);
    }
}
