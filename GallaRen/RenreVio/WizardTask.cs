using System;
using System.ComponentModel;
using System.Drawing.Design;
using GallaRen.Designer;


namespace RenreVio
{
  /// <summary>
  /// Enumeration für die Aufgaben, die der Account-Assistent bearbeiten kann.
  /// </summary>
  [Flags, Editor(typeof(UIFlagsEditor), typeof(UITypeEditor))]
  public enum WizardTask: int
  {
    NewAccount=1,
    CreateAccount=2,
    ConnectAccount=4,
    ChangeId=8,
    ChangePwd=16,
    ConvertCoupon=32,
    ChangeEMail=64,
    ChangeSettings=128,
    KillAccount=256
  }
}
