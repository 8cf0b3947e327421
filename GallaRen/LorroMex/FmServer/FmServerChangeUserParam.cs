using System;

namespace LorroMex.FmServer
{
    /// <summary>
    /// Meldet dem Server einen Anwender der Programminstanz an oder ab.
    /// </summary>
    [Serializable]
    public class FmServerChangeUserParam
    {
        public string AppInstanceId { get; set; }
        public string UserId { get; set; }
        public string UserName { get; set; }
    }
}
