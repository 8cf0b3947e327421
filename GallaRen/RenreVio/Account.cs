using System;

namespace RenreVio
{
  /// <summary>
  /// Der Zustand eines Online-Zugangs, wie ihn der Server meldet.
  /// </summary>
  [Serializable]
  public class Account
  {
    public string UserId { get; set; }
    public string EMail { get; set; }
    public OnlineAccessMode AccessMode { get; set; }
    public DateTime ExpiryDate { get; set; }
    public bool IsLocked { get; set; }
    public string LockReason { get; set; }
    public bool IsDeleted { get; set; }
  }
}
