/*
 * Holds a file's creation, last access and last write times, each defaulting to the moment of
 * construction.
 */
using System;

namespace LorroMex.Helper
{
    //////////////////////////////////////////////////////////////////////////
    public class CsFileTimes
    {
        public DateTime CreationTime = DateTime.Now;
        public DateTime LastAccessTime = DateTime.Now;
        public DateTime LastWriteTime = DateTime.Now;
    }
}
