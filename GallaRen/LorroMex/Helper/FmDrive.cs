/*
 * Lists drives of a given type through DriveInfo and searches them for a directory or file.
 * GetDrivesPath and GetDriveWithFileOnIt both build on GetDrives, so its filters apply to them
 * too. GetDriveType relies on GetDriveInfo and falls back to Unknown when no DriveInfo can be
 * made.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace LorroMex.Helper
{
    public class FmDrive
    {
        public static List<DriveInfo> GetDrives(DriveType driveType, bool onlyReadyDrives)
        {
            DriveInfo[] driveInfoList = DriveInfo.GetDrives();
            List<DriveInfo> drives = new List<DriveInfo>();
            foreach (DriveInfo driveInfo in driveInfoList)
            {
                // Drives whose name starts with 'a' or 'A' are left out, whatever their type.
                if (driveInfo.Name.ToLower()[0] == 'a')
                    continue;

                if (driveInfo.DriveType != driveType)
                    continue;

                // IsReady is only checked when requested, so drives that are not ready can appear
                // in the result when onlyReadyDrives is false.
                if (onlyReadyDrives && !driveInfo.IsReady)
                    continue;

                drives.Add(driveInfo);
            }
            return drives;
        }

        public static List<string> GetDrivesPath(DriveType driveType, bool onlyReadyDrives)
        {
            List<string> drives = new List<string>();
            foreach (DriveInfo driveInfo in GetDrives(driveType, onlyReadyDrives))
                drives.Add(driveInfo.Name);
            return drives;
        }

        public static System.IO.DriveType GetDriveType(string drive)
        {
            DriveInfo driveInfo = GetDriveInfo(drive);
            if (driveInfo != null)
                return driveInfo.DriveType;
            return DriveType.Unknown;
        }

        public static DriveInfo GetDriveInfo(string drive)
        {
            try
            {
                // Only the first character is kept, so "D:\data" becomes "D". An empty or null
                // string throws here, and the catch returns null.
                drive = drive.Substring(0, 1);
                return new DriveInfo(drive);
            }
            catch
            {
                return null;
            }
        }

        public static string GetDriveWithFileOnIt(System.IO.DriveType driveType, string directory, string pattern)
        {
            if (directory == null)
                directory = string.Empty;
            // Strips a leading "X:" and the separators after it so the remaining relative path can
            // be combined with each candidate drive; a path of 3 characters or fewer, such as
            // "C:\", stays unchanged.
            if (directory.Length > 3)
                if (directory[1] == ':')
                    directory = directory.Substring(2).TrimStart('\\', '/');

            List<DriveInfo> drives = GetDrives(driveType, true);
            foreach (DriveInfo drive in drives)
            {
                string path = System.IO.Path.Combine(drive.Name, directory);
                // With an empty directory the drive root itself is used, and no existence check is
                // made.
                if (directory.Length > 0 && !System.IO.Directory.Exists(path))
                    continue;

                if(string.IsNullOrEmpty(pattern))
                    return path;

                string[] files = System.IO.Directory.GetFiles(path, pattern, System.IO.SearchOption.TopDirectoryOnly);
                if (files == null || files.Length == 0)
                    continue;

                // Directory.GetFiles returns paths joined to the searched directory, so this is a
                // full path to a match on the first drive that has one, in GetDrives order.
                return files[0];
            }


            return null;
        }
    }
}
