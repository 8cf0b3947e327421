// Namensraum der Protokollierung, den die Controls importieren; FmLogging selbst liegt in LorroMex.Helper.
namespace LorroMex.Logging
{
}
