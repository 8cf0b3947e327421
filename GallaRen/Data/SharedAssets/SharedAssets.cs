// Der Namensraum GallaRen.Data.SharedAssets wird von TestObjectCopier eingebunden.
namespace GallaRen.Data.SharedAssets
{
}
