using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace Selrolio.Lib.Helper
{
    /// <summary>
    /// Zip压缩、解压
    /// </summary>
    public static class ZipHelper
    {
        /// <summary>
        /// 默认压缩级别
        /// </summary>
        private const int DefaultLevel = 6;

        /// <summary>
        /// 压缩目录（含子目录）
        /// </summary>
        /// <param name="zipPath">生成的zip文件路径</param>
        /// <param name="folder">要压缩的目录</param>
        /// <param name="comment">压缩包注释，为空不设</param>
        /// <param name="password">密码，为空不加密</param>
        /// <param name="level">压缩级别0-9</param>
        public static void ZipFolder(string zipPath, string folder, string comment, string password, int level)
        {
            if (!Directory.Exists(folder))
            {
                throw new DirectoryNotFoundException("要压缩的目录不存在：" + folder);
            }
            string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string zipFullPath = Path.GetFullPath(zipPath);
            CreateParentDirectory(zipFullPath);
            using (ZipOutputStream zipStream = new ZipOutputStream(File.Create(zipFullPath)))
            {
                zipStream.SetLevel(level);
                if (!string.IsNullOrEmpty(password))
                {
                    zipStream.Password = password;
                }
                if (!string.IsNullOrEmpty(comment))
                {
                    zipStream.SetComment(comment);
                }
                foreach (string file in Directory.GetFiles(root, "*", SearchOption.AllDirectories))
                {
                    string fullPath = Path.GetFullPath(file);
                    if (string.Equals(fullPath, zipFullPath, StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }
                    AddFile(zipStream, fullPath, fullPath.Substring(root.Length));
                }
                zipStream.Finish();
            }
        }

        /// <summary>
        /// 压缩单个文件
        /// </summary>
        /// <param name="filePath">要压缩的文件</param>
        /// <param name="zipPath">生成的zip文件路径</param>
        public static void ZipFile(string filePath, string zipPath)
        {
            CreateParentDirectory(zipPath);
            using (ZipOutputStream zipStream = new ZipOutputStream(File.Create(zipPath)))
            {
                zipStream.SetLevel(DefaultLevel);
                AddFile(zipStream, filePath, Path.GetFileName(filePath));
                zipStream.Finish();
            }
        }

        /// <summary>
        /// 解压zip文件到目录（目录不存在时创建，同名文件覆盖）
        /// </summary>
        /// <param name="zipPath">zip文件路径</param>
        /// <param name="targetDirectory">解压目录</param>
        public static void UnZipFile(string zipPath, string targetDirectory)
        {
            Directory.CreateDirectory(targetDirectory);
            new FastZip().ExtractZip(zipPath, targetDirectory, null);
        }

        /// <summary>
        /// 向压缩流写入一个文件
        /// </summary>
        private static void AddFile(ZipOutputStream zipStream, string filePath, string entryName)
        {
            FileInfo fileInfo = new FileInfo(filePath);
            ZipEntry entry = new ZipEntry(ZipEntry.CleanName(entryName));
            entry.DateTime = fileInfo.LastWriteTime;
            entry.Size = fileInfo.Length;
            zipStream.PutNextEntry(entry);
            using (FileStream fs = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                fs.CopyTo(zipStream);
            }
            zipStream.CloseEntry();
        }

        /// <summary>
        /// 创建文件所在目录
        /// </summary>
        private static void CreateParentDirectory(string filePath)
        {
            string dir = Path.GetDirectoryName(Path.GetFullPath(filePath));
            if (!string.IsNullOrEmpty(dir))
            {
                Directory.CreateDirectory(dir);
            }
        }
    }
}
