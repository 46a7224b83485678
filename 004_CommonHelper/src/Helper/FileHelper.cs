/*
 * Static helpers for the local file system, with no state shared between calls. The main groups
 * are existence checks, deleting and clearing folders, recursive file listing and copying, reading
 * and writing text in GB2312 or UTF-8, an MD5 digest, a tab-separated file loader and path
 * building from the application base directory. The copy methods work as a pair: CopyDirectory
 * recurses through folders and calls CopyFile for each folder's direct files. Copy errors go to
 * SysLogHelper under the caller's channel instead of stopping the walk. WriteFile calls
 * CheckOrCreateDirectory first so that the parent folder exists before the file is created.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Security.Cryptography;
using System.Web;
using System.Data;
namespace Selrolio.Lib.Helper
{
    /// <summary>
    /// 文件相关操作类
    /// </summary>
    public static class FileHelper
    {
        /// <summary>
        /// 检查目录是否存在
        /// </summary>
        /// <param name="fileDirectory"></param>
        /// <returns></returns>
        public static bool CheckDirectory(string fileDirectory)
        {
            if (!Directory.Exists(fileDirectory))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 检查文件目录是否存在，不存在创建
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static bool CheckOrCreateDirectory(string path)
        {
            // Only the parent folder of the given path is checked and created, so a full file path
            // can be passed. The return value is true when the folder already existed and false
            // when it had to be created.
            var dir = System.IO.Path.GetDirectoryName(path);
            if (!System.IO.Directory.Exists(dir))
            {
                System.IO.Directory.CreateDirectory(dir);

                return false;
            }

            return true;
        }

        /// <summary>
        /// 检查文件是否存在
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static bool CheckFileExists(string filePath)
        {
            return File.Exists(filePath);
        }

        /// <summary>
        /// 获取目录下文件名
        /// </summary>
        /// <param name="path">文件全路径</param>
        /// <returns></returns>
        public static string GetFileName(string path)
        {
            return System.IO.Path.GetFileName(path);
        }

        /// <summary>
        /// 清空目录
        /// </summary>
        /// <param name="folderPath"></param>
        public static void ClearFolder(string folderPath)
        {
            if (System.IO.Directory.Exists(folderPath))
            {
                // The folder itself stays in place; only its entries are removed. A missing folder
                // is a no-op. Subfolders go through the recursive Directory.Delete overload.
                foreach (string file in System.IO.Directory.GetFileSystemEntries(folderPath))
                {
                    if (System.IO.Directory.Exists(file))
                    {
                        System.IO.Directory.Delete(file, true);
                    }
                    else
                    {
                        System.IO.File.Delete(file);
                    }
                }
            }

        }

        public static void Delete(string filePath)
        {
            // File.Delete does nothing when the file is missing, but it throws when the parent
            // directory does not exist.
            File.Delete(filePath);
        }

        /// <summary>
        /// 删除目录及子文件
        /// </summary>
        /// <param name="dir"></param>
        public static void DeleteDirectory(string dir)
        {
            // This passes isSub=false so that the recursive walk also removes the root folder once
            // it is empty.
            DeleteDirectory(dir, false);
        }

        /// <summary>
        /// 删除目录及子文件
        /// </summary>
        /// <param name="dir"></param>
        /// <param name="isSub">是否子目录下面的文件</param>
        private static void DeleteDirectory(string dir, bool isSub)
        {
            foreach (string d in System.IO.Directory.GetFileSystemEntries(dir))
            {
                if (System.IO.File.Exists(d))        //是文件则去掉只读属性后直接删除，否则按目录递归删除
                {
                    System.IO.FileInfo fileInfo = new System.IO.FileInfo(d);
                    // This tests the flag through the enum's text form. Setting Normal then clears
                    // every other attribute as well, so the following File.Delete is not refused
                    // for read-only files.
                    if (fileInfo.Attributes.ToString().IndexOf("ReadOnly") != -1)
                        fileInfo.Attributes = System.IO.FileAttributes.Normal;

                    System.IO.File.Delete(d);
                }
                else
                {
                    System.IO.DirectoryInfo d1 = new System.IO.DirectoryInfo(d);
                    // Only non-empty subfolders are walked first, because the non-recursive
                    // Directory.Delete below requires an empty folder.
                    if (d1.GetFiles().Length != 0 || d1.GetDirectories().Length != 0)
                    {
                        DeleteDirectory(d1.FullName, true);
                    }
                    System.IO.Directory.Delete(d);
                }
            }
            // Nested calls pass isSub=true, which leaves each subfolder to be deleted by its
            // caller after the recursion returns. Only the outermost call deletes the root folder
            // itself.
            if (!isSub)
            {
                System.IO.Directory.Delete(dir);
            }
        }

        /// <summary>
        /// 获取指定路局下全部文件（包含子目录文件）
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static List<String> GetFileByDir(string path)
        {
            List<string> fileList = new List<string>();
            string[] files = Directory.GetFiles(path);
            // Results are in depth-first order: the folder's own files come first, then each
            // subfolder's full list in the order GetDirectories returns. A missing path throws.
            fileList.AddRange(files);
            string[] dirs = Directory.GetDirectories(path);
            List<string> fileList2 = new List<string>();
            foreach (string dir in dirs)
            {
                fileList2 = GetFileByDir(dir);
                if (fileList2.Count > 0)
                {
                    fileList.AddRange(fileList2);
                }
            }
            return fileList;
        }

        /// <summary>
        /// 复制目录及子目录和文件
        /// </summary>
        /// <param name="sPath"></param>
        /// <param name="dPath"></param>
        /// <param name="sysLogChannel"></param>
        public static void CopyDirectory(string sPath, string dPath, SysLogChannel sysLogChannel)
        {
            string[] dirs = Directory.GetDirectories(sPath);
            if (!Directory.Exists(dPath))
            {
                Directory.CreateDirectory(dPath);
            }
            DirectoryInfo dir = new DirectoryInfo(sPath);
            DirectoryInfo[] sDir = dir.GetDirectories();
            // The source folder's own files are copied before any subfolder is visited. The
            // destination folder was created just above, so each CopyFile target folder exists.
            CopyFile(dir, dPath, sysLogChannel);
            if (sDir.Length != 0)
            {
                foreach (var d in sDir)
                {
                    // A failure inside one subfolder is logged, and the loop goes on with its
                    // remaining siblings.
                    try
                    {
                        string rPath = d.FullName;//当前路径
                        string dfPath = System.IO.Path.Combine(dPath, d.Name);
                        if (!Directory.Exists(dfPath))
                        {
                            Directory.CreateDirectory(dfPath);
                        }
                        CopyFile(d, dfPath, sysLogChannel);
                        CopyDirectory(rPath, dfPath, sysLogChannel);
                    }
                    catch (Exception ex)
                    {
                        SysLogHelper.Error(sysLogChannel, ex);
                    }
                }
            }
        }

        /// <summary>
        /// 迭代复制文件到指定路径
        /// </summary>
        /// <param name="path"></param>
        /// <param name="desPath"></param>
        public static void CopyFile(DirectoryInfo path, string desPath, SysLogChannel sysLogChannel)
        {
            string sPath = path.FullName;
            foreach (var f in path.GetFiles())
            {
                // The target path is built by swapping the source folder prefix for the
                // destination folder. For example, "D:\src\a.txt" with sPath "D:\src" and desPath
                // "E:\dst" becomes "E:\dst\a.txt". Existing targets are overwritten, and a failed
                // file is logged while the others are still copied.
                string dfPath = f.FullName.Replace(sPath, desPath);
                try
                {
                    f.CopyTo(dfPath, true);
                }
                catch (Exception ex)
                {
                    SysLogHelper.Error(sysLogChannel, ex);
                }
            }
        }

        /// <summary>
        /// 获取指定文件md5值
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        public static string GetMD5HashFromFile(string fileName, ref long size)
        {
            FileStream fs = null;
            try
            {
                // FileShare.ReadWrite lets the file be hashed while another process still has it
                // open for writing. The size is stored through ref before hashing starts.
                fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                size = fs.Length;
                MD5CryptoServiceProvider md5CryptoService = new MD5CryptoServiceProvider();
                byte[] retVal = md5CryptoService.ComputeHash(fs);
                fs.Close();

                StringBuilder sb = new StringBuilder();
                // Each of the 16 digest bytes becomes two lowercase hex digits, giving a
                // 32-character string.
                for (int i = 0; i < retVal.Length; i++)
                {
                    sb.Append(retVal[i].ToString("x2"));
                }
                return sb.ToString();
            }
            catch (Exception ex)
            {
                if (fs != null) fs.Close();
                // Any failure, including a missing file, is rethrown as a plain Exception whose
                // message contains the original error text.
                throw new Exception("GetMD5HashFromFile() fail, error:" + ex.Message);
            }
        }

        /// <summary>
        /// 获取指定文件大小
        /// </summary>
        /// <param name="FilePath"></param>
        /// <returns></returns>
        public static long GetFileSize(string FilePath)
        {
            long fileSize = 0;
            // The file is opened with ReadWrite sharing so that a file still being written can be
            // measured. A missing file throws FileNotFoundException.
            FileStream fs = File.Open(FilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            fileSize = fs.Length;
            fs.Close();
            return fileSize;
        }

        /// <summary>
        /// 加载csv报表文件到datatable
        /// </summary>
        public static DataTable OpenCSV(string filePath)
        {
            // The input is read as GB2312, and fields are split on tabs, not commas.
            Encoding encoding = Encoding.GetEncoding("gb2312");
            DataTable dt = new DataTable();
            FileStream fs = new FileStream(filePath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            StreamReader sr = new StreamReader(fs, encoding);


            string strLine = "";
            string[] aryLine = null;
            string[] tableHead = null;
            int columnCount = 0;
            bool IsFirst = true;
            while ((strLine = sr.ReadLine()) != null)
            {
                if (IsFirst == true)
                {
                    // The first line supplies the column names and fixes the column count for
                    // every later row.
                    tableHead = strLine.Split('\t');
                    IsFirst = false;
                    columnCount = tableHead.Length;
                    //创建列
                    for (int i = 0; i < columnCount; i++)
                    {
                        DataColumn dc = new DataColumn(tableHead[i]);
                        dt.Columns.Add(dc);
                    }
                }
                else
                {
                    aryLine = strLine.Split('\t');
                    DataRow dr = dt.NewRow();
                    // Only the first columnCount fields of each data line are read, and any extra
                    // fields are ignored. Each data line must have at least as many tab-separated
                    // fields as the header. The literal text "null" is stored as a null value
                    // rather than as the string.
                    for (int j = 0; j < columnCount; j++)
                    {
                        if (aryLine[j] == "null")
                        {
                            dr[j] = null;
                        }
                        else
                        {
                            dr[j] = aryLine[j];
                        }
                    }
                    dt.Rows.Add(dr);
                }
            }
            sr.Close();
            fs.Close();


            return dt;
        }

        /// <summary>
        /// 获取文件全路径
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static string GetCurrentPath(string fileName)
        {
            // Backslashes in fileName are turned into the platform separator, and the result is
            // combined with the application base directory. A relative name such as "cfg\\a.json"
            // therefore resolves under the executable's folder.
            return System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ToLocalPath(fileName));
        }

        /// <summary>
        /// 路径分隔符转为当前系统的分隔符（代码中路径以\书写）
        /// </summary>
        private static string ToLocalPath(string fileName)
        {
            // The null-conditional operator passes null through unchanged. Path.Combine above then
            // throws ArgumentNullException for it.
            return fileName?.Replace('\\', System.IO.Path.DirectorySeparatorChar);
        }


        /// <summary>
        /// 中间件的服务程序依赖中间件目录下的第三方程序
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static string GetCurrentServicePath(string fileName)
        {
            // The call is passed straight to GetCurrentPath, so both methods return the same path.
            return GetCurrentPath(fileName);
        }

        /// <summary>
        /// 获取主目录下第三方组件路径
        /// of：组件文件名
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static string GetMiddlewareMainPath(string fileName)
        {
            string serverPath = AppDomain.CurrentDomain.BaseDirectory;
            // When the program runs from an "Upgrade" subfolder, the path is resolved against the
            // parent folder instead. Cutting 9 characters removes "Upgrade\" (8) plus the
            // separator before it, so "C:\App\Upgrade\" becomes "C:\App". Base directories that
            // use '/' do not match this test.
            if (serverPath.EndsWith("Upgrade\\"))
            {
                return System.IO.Path.Combine(serverPath.Substring(0, serverPath.Length - 9), fileName);
            }

            return System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);
        }


        /// <summary>
        /// 一次性读取整个文本文件的方法(要求文件必须存在)
        /// </summary>
        /// <param name="filePath">文件路径</param>
        /// <param name="isUTF8">是否utf8</param>
        /// <returns></returns>
        public static string ReadAllText(string filePath, bool isUTF8 = false)
        {
            // Without the UTF-8 flag the text is decoded as GB2312. A missing file throws.
            using (StreamReader sr = new StreamReader(filePath, isUTF8 ? Encoding.UTF8 : Encoding.GetEncoding("gb2312")))
            {
                return sr.ReadToEnd();
            }
        }

        /// <summary>
        /// 一次性读取整个文本文件的方法(不存在返回空)
        /// </summary>
        /// <param name="filePath">文件路径</param>
        /// <param name="isUTF8">是否utf8</param>
        /// <returns></returns>
        public static string ReadAllTextDefault(string filePath, bool isUTF8 = false)
        {
            // This is the same read as ReadAllText, but a missing file returns an empty string
            // instead of throwing.
            if (System.IO.File.Exists(filePath))
            {
                using (StreamReader sr = new StreamReader(filePath, isUTF8 ? Encoding.UTF8 : Encoding.GetEncoding("gb2312")))
                {
                    return sr.ReadToEnd();
                }
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// 文件写入
        /// </summary>
        /// <param name="filePath">文件全路径,如果文件或目录不存在会自动创建</param>
        /// <param name="content">文件内容</param>
        /// <param name="isUTF8">是否utf8编码</param>
        /// <returns></returns>
        public static void WriteFile(string filePath, string content, bool isUTF8 = false)
        {
            // The parent folder is created first, because FileStream cannot create directories.
            FileHelper.CheckOrCreateDirectory(filePath);
            // FileMode.Create truncates any existing file. Encoding.GetBytes adds no byte-order
            // mark, so a UTF-8 file is written without a BOM.
            using (FileStream fs = new FileStream(filePath, FileMode.Create, FileAccess.Write))
            {
                byte[] data = null;
                if(isUTF8)
                    data = Encoding.UTF8.GetBytes(content);
                else
                    data = Encoding.GetEncoding("gb2312").GetBytes(content);
                fs.Write(data, 0, data.Length);//写入数据
            }
        }

        /// <summary>
        /// 一次性读取整个文本文件的方法，然后转换为指定类型
        /// </summary>
        /// <param name="filePath">文件路径</param>
        /// <param name="isUTF8">是否utf8</param>
        /// <returns></returns>
        public static T ReadAllText<T>(string filePath, bool isUTF8 = false)
        {
            using (StreamReader sr = new StreamReader(filePath, isUTF8 ? Encoding.UTF8 : Encoding.GetEncoding("gb2312")))
            {
                // The whole file is read with the chosen encoding, and the text is handed to
                // JsonHelper.ToJsonT to build the result. A missing file throws before that call
                // is reached.
                return JsonHelper.ToJsonT<T>(sr.ReadToEnd());
            }
        }
    }
}
