/*
 * Reads the version info file from FmInstPath.VersionsInfoLocalPath.
 */
namespace GallaRen.Version
{
    using System;
    using LorroMex.Utils;

    public class VersionsInfoLocal : VersionsInfo
    {
        public static VersionsInfo Read()
        {
            return FromFile(FmInstPath.VersionsInfoLocalPath);
        }
    }
}
