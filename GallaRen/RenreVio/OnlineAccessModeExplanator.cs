/*
 * Gives the short label for an access mode; every mode other than ReadOnly and WriteOnly gets the
 * load-and-save text.
 */
namespace RenreVio
{
  public static class OnlineAccessModeExplanator
  {
    public static string ExplainShort(OnlineAccessMode mode)
    {
      switch (mode)
      {
        case OnlineAccessMode.ReadOnly: return "nur Laden";
        case OnlineAccessMode.WriteOnly: return "nur Speichern";
        default: return "Laden und Speichern";
      }
    }
  }
}
