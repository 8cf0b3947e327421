namespace LorroMex.FmServer
{
    /// <summary>
    /// RC = Return Code
    /// </summary>
    /// <remarks>Don't forget to update Client:FmAdmin.ApplicationBase.ShowConnectStateErrorMessage(FmServerAnswer answer)</remarks>
    public enum FmServerRetcode { Ok, UserLocked, NewLicenseNotConnected, NoAvailableMachineLicense, 
        /// <summary>
        /// Every new code needs a matching message on the client side.
        /// </summary>
        ToManyConcurrentClients, ServerNotAvailable, UnknownClient };
}
