// TEMPORARY (until the real classes land from the data and sound work): only so that the start compiles.
namespace LorroMex.Sound { public class CsSpeechCollection { public static readonly string FileExt = ".sclx3"; } }
namespace GallaRen.Data { public static class CsPlayDataQuery {
 public static bool HatErfolgreichTrainiert(int g, string u, int v, System.DateTime d) => false;
 public static bool HatTrainiert(int g, string u, int v, System.DateTime d) => false; } }
