namespace GallaRen.Remoting
{
    /// <summary>
    /// Diese Methode muss von allen Objekten aus dem Framework implementiert werden,
    /// die über ein Remoting Schnittstelle angesprochen werden. Funktion: Prüfung,
    /// ob eine Remoting verbindung noch besteht.
    /// </summary>
    public interface IFmRemotingAliveCheck
	{
		/// <summary>
		/// Called remotely; it returns normally only while the connection still exists.
		/// </summary>
		void AliveCheck();
	}
}
