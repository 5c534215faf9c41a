/*
 * Wraps directory and file operations in retry loops, so a create, delete, copy or move that fails
 * is tried again after a 300 ms pause, and the last exception is rethrown once the attempts run
 * out. DirectoryCopy builds on DirectoryCreate and FileCopy, and FileMove builds on
 * DirectoryCreate and FileDelete. Each of those inner calls has its own five-attempt budget inside
 * the caller's loop.
 */
using System;
using System.IO;
using System.Threading;

namespace TORVIVO.Installer.v2 { 

    public class GFileHelper{
        /// <summary>
        /// Mirrors the tree under source into dest by replacing the source text in each path with
        /// dest, e.g. source C:\a, dest D:\b and file C:\a\x\f.txt give D:\b\x\f.txt.
        /// Subdirectories are created first, so empty folders are mirrored too, and files already
        /// present at dest are skipped rather than overwritten.
        /// </summary>
        public static void DirectoryCopy(String source, String dest)
        {
            DirectoryCreate(dest, 5);
            foreach (string dir in Directory.GetDirectories(source, "*", SearchOption.AllDirectories))
            {
                DirectoryCreate(dir.Replace(source, dest), 5);
            }
            foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                if(!File.Exists(file.Replace(source, dest)))
                    FileCopy(file, file.Replace(source, dest), 5);
            }
        }
        /// <summary>
        /// With times 5, failures leave 4, 3, 2, 1 and then 0, which throws, so there are five
        /// attempts and four 300 ms waits. A times of 0 or less allows a single attempt.
        /// </summary>
        public static void DirectoryCreate(String source, int times = 5)
        {
            while (true)
            {
                try
                {
                    if (!Directory.Exists(source))
                    {
                        Directory.CreateDirectory(source);//若文件夹不存在则新建文件夹   
                    }
                    break;
                }
                catch (Exception e)
                {
                    times -= 1;
                    if (times <= 0)
                    {
                        throw e;
                    }
                    Thread.Sleep(300);
                }
            }
        }
        public static void DirectoryDelete(String source, int times = 5)
        {
            while (true)
            {
                try
                {
                    if (Directory.Exists(source))
                    {
                        Directory.Delete(source, true);
                    }
                    break;
                }
                catch (Exception e)
                {
                    times -= 1;
                    if (times <= 0)
                    {
                        throw e;
                    }
                    Thread.Sleep(300);
                }
            }
        }
        public static void FileMove(String source, String dest, int times = 5)
        {
            while (true)
            {
                try
                {
                    // A failure in any of these three steps costs one attempt of this loop, even
                    // one whose own retries are already used up, and the whole create, delete and
                    // move sequence then starts again.
                    GFileHelper.DirectoryCreate(Path.GetDirectoryName(dest), 5);
                    GFileHelper.FileDelete(dest, 5);
                    File.Move(source, dest);
                    break;
                }
                catch (Exception e)
                {
                    times -= 1;
                    if (times <= 0)
                    {
                        throw e;
                    }
                    Thread.Sleep(300);
                }
            }
        }

        public static void FileCopy(String source, String dest, int times = 5)
        {
            // Identical path strings return at once without copying.
            if (source == dest)
                return;
            while (true)
            {
                try
                {
                    GFileHelper.DirectoryCreate(Path.GetDirectoryName(dest), 5);
                    File.Copy(source, dest, true);
                    break;
                }
                catch (Exception e)
                {
                    times -= 1;
                    if (times <= 0)
                    {
                        throw e;
                    }
                    Thread.Sleep(300);
                }
            }
        }
        public static void FileDelete(String source, int times = 5)
        {
            while (true)
            {
                try
                {
                    if (File.Exists(source))
                    {
                        File.Delete(source);
                    }
                    break;
                }
                catch (Exception e)
                {
                    times -= 1;
                    if (times <= 0)
                    {
                        throw e;
                    }
                    Thread.Sleep(300);
                }
            }
        }
    }
}
