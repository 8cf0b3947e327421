// TEMPORARY (until the real classes land from the data and sound work): only so that the start compiles.
namespace LorroMex.Sound { public class CsSpeechCollection { public static readonly string FileExt = ".sclx3"; } }
