// Area C: files, paths, zip.
using System;
using System.IO;
using System.Threading;

namespace TORVIVO.Framework
{
    /// <summary>File and folder operations; each write operation retries <c>tryCount</c> times (a file may be briefly locked).</summary>
    public static partial class GFileHelper
    {
        static void Retry(int tryCount, Action action)
        {
            if (tryCount < 1) tryCount = 1;
            for (int i = 1; ; i++)
            {
                try { action(); return; }
                catch (IOException) when (i < tryCount) { Thread.Sleep(200); }
                catch (UnauthorizedAccessException) when (i < tryCount) { Thread.Sleep(200); }
            }
        }

        public static void DirectoryCreate(string dir, int tryCount = 1)
        {
            if (string.IsNullOrEmpty(dir) || Directory.Exists(dir)) return;
            Retry(tryCount, () => Directory.CreateDirectory(dir));
        }
    }
}
