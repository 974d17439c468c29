/*
 * Small helpers that format byte counts as text and take the directory part of a slash-separated
 * path.
 */
using System;
using System.Security.Cryptography;
using UnityEngine;

namespace ETModel
{
    public static class XUtilTool
    {
        public static string ConvertMemoryUnitToString(long bytesLength)
        {
            // Uses 1024-based units with one decimal place, formatted in the current culture. For
            // example, 1536 gives "1.5kb" and 3145728 gives "3.0mb", while 500 gives "500.0b".
            if (bytesLength >= (1024 * 1024))
            {
                return ((double)bytesLength / (1024 * 1024)).ToString("0.0") + "mb";
            }

            if (bytesLength >= (1024))
            {
                return ((double)bytesLength / (1024)).ToString("0.0") + "kb";
            }

            return bytesLength.ToString("0.0") + "b";
        }

        public static string GetABFileDirectory(string path, string fileName)
        {
            if (!ContainsDirectory("/"))
            {
                return path;
            }

            // Scans backward for the last '/' and returns everything before it, for example
            // "ui/login/main" gives "ui/login". A path with no '/' comes back unchanged.
            for (int i = path.Length - 1; i >= 0; i--)
            {
                if (path[i] == '/')
                {
                    return path.Substring(0, i);
                }
            }

            return path;
        }

        public static bool ContainsDirectory(string fileName)
        {
            return fileName.Contains("/");
        }
        
        public static GameObject GetEditorUIPrefab(string name)
        {
            return null;
        }
    }
}
