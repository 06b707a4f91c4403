/*
 * Turns an absolute path into one relative to another by comparing them as URIs.
 */
using System;
using System.IO;

namespace PeldeVex.Features.Helpers
{
    public static class FileHelper
    {
        public static string MakeRelativePath(string fromPath, string toPath)
        {
            if (string.IsNullOrEmpty(fromPath)) throw new ArgumentNullException("fromPath");
            if (string.IsNullOrEmpty(toPath)) throw new ArgumentNullException("toPath");

            // Both paths must be absolute. From C:\a\b\ to C:\a\c\d.txt gives ..\c\d.txt, but
            // without the trailing separator b counts as a file and the result is c\d.txt.
            Uri fromUri = new Uri(fromPath);
            Uri toUri = new Uri(toPath);

            if (fromUri.Scheme != toUri.Scheme) { return toPath; }

            // Unescaping turns %20 back into spaces.
            String relativePath = Uri.UnescapeDataString(fromUri.MakeRelativeUri(toUri).ToString());

            if (toUri.Scheme.Equals("file", StringComparison.InvariantCultureIgnoreCase))
            {
                relativePath = relativePath.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
            }

            return relativePath;
        }
    }
}
