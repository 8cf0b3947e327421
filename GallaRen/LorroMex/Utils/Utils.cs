// Der Namensraum LorroMex.Utils wird von den Versionsklassen eingebunden.
namespace LorroMex.Utils
{
}
