/*
 * Migrates an old installation on its first automatic upgrade by rebuilding the JSON customer
 * files under the service CustConfig folder from the old XML settings and the database they point
 * to. TryFirstUpgrade drives the flow: IsFirstUpgrade gates CopyCustSet, and only a successful
 * copy leads to CreateDesktopLnk. CopyCustSet reads the old XML through GetOldConfig and
 * XmlDeserializer, builds a connection string (decrypting the stored password for SQL logins), and
 * queries that database. Product code 15 takes a multi-shop path that matches per-shop XML files
 * against the CustomerDb table and posts a channel reset to a remote API. Every other code writes
 * a single-shop entry plus optional CustSys settings read from Rolled.xml.
 */
using IWshRuntimeLibrary;
using Selrolio.BI.Sys;
using Selrolio.DI.Sys;
using Selrolio.Lib.Helper;
using Selrolio.Model.Sys.DBHelp;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Selrolio.BI.Other
{
    public class OldExeFirstUpgradeBI
    {
        /// <summary>
        /// 老的exe第一次进行自动升级-准备需要的配置文件及数据
        /// </summary>
        public static bool TryFirstUpgrade()
        {
            // The && short-circuits, so CopyCustSet runs only when IsFirstUpgrade holds; the
            // shortcut is created only after CopyCustSet returns true, and either false result
            // returns false with no shortcut.
            if (IsFirstUpgrade() && CopyCustSet())
            {
                CreateDesktopLnk();
                return true;
            }
            return false;

        }
        #region 发现老的exe是首次进行自动升级,则创建新的配置文件和获取数据
        /// <summary>
        /// 判断是否是老exe首次升级
        /// </summary>
        /// <returns></returns>
        private static bool IsFirstUpgrade()
        {
            // All three checks must pass: the process must not be the service run, the customer
            // config list must be empty (so an install that already has customer entries is
            // skipped), and the old Config\SystemSetConfig.xml must exist in the program folder.
            if (!ApplicationRunType.isServiceRun && CustConfigHelper.GetInstrance().Count == 0 && FileHelper.CheckFileExists(FileHelper.GetCurrentPath("Config\\SystemSetConfig.xml")))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 复制客户设置数据
        /// </summary>
        private static bool CopyCustSet()
        {
            // Any exception below, including a missing old file, a bad Base64 password or a failed
            // query, lands in the catch, is logged and yields false; JSON files written before the
            // failure stay in place.
            try
            {
                //根据以前配置文件生成数据连接字符串
                SystemSetConfigModel bean = GetOldConfig(FileHelper.GetCurrentPath("Config/SystemSetConfig.xml"));
                // GetOldConfig returns null only when the file is missing; this turns that case
                // into the logged failure path.
                if (bean == null)
                {
                    throw new Exception("配置文件不存在");
                }
                string dbConnStr = string.Empty;
                // Only the exact string "Window" selects Windows authentication; any other value,
                // including null, builds a SQL login whose stored password is first Base64-decoded
                // and decrypted.
                if (bean.DataBase.LoginType == "Window")
                {
                    dbConnStr = string.Format("Data Source={0};Integrated Security=True;Initial Catalog={1}", bean.DataBase.ServiceName, bean.DataBase.DataBaseName);
                }
                else
                {
                    dbConnStr = string.Format("Data Source={0};User ID={1};Password={2};Initial Catalog={3}", bean.DataBase.ServiceName, bean.DataBase.LoginName, Decrypt(bean.DataBase.LoginPass), bean.DataBase.DataBaseName);
                }

                //查询信鸽应用状态
                string sql = "if exists(select 1 from sysobjects where name = 'pda_restful_config') begin SELECT * from pda_restful_config end";
                // The batch returns a result set only when the pda_restful_config table exists, so
                // a database without it gives no rows and no CustSetCom.json is written.
                DataSet ds = SysDI.QueryData(dbConnStr, sql, null, CommandType.Text);

                // Only the first row is used; its ip and port columns become the REST settings
                // with RestIsRuning fixed to "1".
                if (ds != null && ds.Tables?.Count >= 1 && ds.Tables[0].Rows?.Count >= 1)
                {
                    // Doubled braces are literal braces in string.Format, so an ip of srv01 and
                    // port 8080 give {"RestIP":"srv01","RestPort":"8080","RestIsRuning":"1"}.
                    var str = string.Format("{{\"RestIP\":\"{0}\",\"RestPort\":\"{1}\",\"RestIsRuning\":\"1\"}}", ds.Tables[0].Rows[0]["ip"], ds.Tables[0].Rows[0]["port"]);
                    FileHelper.WriteFile(FileHelper.GetCurrentServicePath("CustConfig/CustSetCom.json"), str);
                }

                // Product code "15" is the multi-shop case, where each shop has its own XML file
                // and its own database listed in CustomerDb; any other code is handled as one shop
                // taken from the main file.
                if (bean.Product.Code == "15")
                {
                    string pofpsql = "select * from dbo.CustomerDb";
                    DataSet pofpset = SysDI.QueryData(dbConnStr, pofpsql, null, CommandType.Text);

                    if (pofpset == null || pofpset.Tables?.Count < 0)
                    {
                        throw new Exception("小蛙在线配置库表CustomerDb表异常");
                    }
                    // Scans every file in the Config folder; the length test skips a file named
                    // exactly _SystemSetConfig.xml, so A01_SystemSetConfig.xml is read, while the
                    // main SystemSetConfig.xml never ends with the underscore suffix.
                    var dirs = new DirectoryInfo(FileHelper.GetCurrentPath("Config"));
                    var fileInfos = dirs.GetFiles();
                    string suffix = "_SystemSetConfig.xml";
                    string custConfigStr = string.Empty;
                    string custSetStr = string.Empty;
                    string custSysStr = string.Empty;
                    foreach (FileInfo item in fileInfos)
                    {
                        if (item.Name.EndsWith(suffix) && item.Name.Length > suffix.Length)
                        {
                            SystemSetConfigModel shopBean = GetOldConfig(item.FullName);
                            // Single quotes in the client code are doubled so the DataTable.Select
                            // filter stays a valid string literal, and a null code matches as an
                            // empty string. Only the first matching CustomerDb row is used, and
                            // shops with no row are skipped.
                            var custRow = pofpset.Tables[0].Select("BossCustId='" + (shopBean.ShopInfo.ClientInfoSet.ClientCode ?? string.Empty).Replace("'", "''") + "'").FirstOrDefault();
                            if (custRow != null)
                            {
                                // The shop database comes from the row's ServerLinkStr;
                                // GetDBInfoBy returns null unless it contains "User ID=", and such
                                // shops are skipped.
                                SystemSetDataBase dbBean = GetDBInfoBy(custRow["ServerLinkStr"].ToString());
                                if (dbBean != null)
                                {
                                    // Unlike the main connection, this password is used as parsed
                                    // from ServerLinkStr, with no Decrypt step.
                                    string custDbConnStr = string.Format("Data Source={0};User ID={1};Password={2};Initial Catalog={3}", dbBean.ServiceName, dbBean.LoginName, dbBean.LoginPass, dbBean.DataBaseName);
                                    // The serial number returned for the shop's product code and
                                    // database goes into that branch's SerialNo field.
                                    string shopSerialNo = SysBI.InsertUpdateSeriaNo(shopBean.Product.Code, custDbConnStr);
                                    // Backslashes in the connection string are doubled so a server
                                    // such as srv\inst stays a valid JSON string. Other values are
                                    // inserted as they are, and CustId is written unquoted, so it
                                    // must be numeric for the result to be valid JSON.
                                    string i1 = string.Format(
                                 "{{\"CustConfigBrs\":[{{\"BranchNo\":\"{0}\",\"BranchName\":\"{1}\",\"BranchType\":\"{2}\",\"Mobile\":\"{3}\",\"ShopAddress\":\"{4}\",\"BranchDescription\":\"{5}\",\"SerialNo\":\"{6}\",\"SqlConStr\":\"{7}\"}}],\"CustId\":{8},\"CustName\":\"{9}\",\"OrganNo\":\"{10}\",\"ProductCode\":\"{11}\",\"ProductCodeExt\":\"{12}\",\"Token\":\"{13}\",\"Contacter\":\"{14}\",\"Mobile\":\"{15}\"}}",
                                 shopBean.ShopInfo.ShopInfoSet.ShopCode,
                                 shopBean.ShopInfo.ShopInfoSet.ShopName,
                                 shopBean.ShopInfo.ShopInfoSet.ShopType,
                                 shopBean.ShopInfo.ShopInfoSet.ShopMobile,
                                 shopBean.ShopInfo.ShopInfoSet.ShopAddress,
                                 shopBean.ShopInfo.ShopInfoSet.ShopDescription,
                                 shopSerialNo,
                                 custDbConnStr.Replace("\\", "\\\\"),
                                 shopBean.ShopInfo.ClientInfoSet.ClientCode,
                                 shopBean.ShopInfo.ClientInfoSet.ClientName,
                                 shopBean.ShopInfo.ClientInfoSet.DealersNo,
                                 shopBean.Product.Code,
                                 shopBean.Product.CodeExt,
                                 shopBean.ShopInfo.ClientInfoSet.Token,
                                 shopBean.ShopInfo.ClientInfoSet.Contacter,
                                 shopBean.ShopInfo.ClientInfoSet.Mobile
                             );
                                    // Each shop object is appended with a trailing comma, which is
                                    // trimmed before the array is written.
                                    custConfigStr += i1 + ",";

                                    // Every multi-shop entry is enabled with IsSelect "0", while
                                    // the single-shop path marks its one shop selected.
                                    string custSetOne = string.Format(
                                      "{{\"CustId\":{0},\"BranchNo\":\"{1}\",\"IsEnable\":\"1\",\"IsSelect\":\"0\",\"BoosApp\":\"0\",\"SupplyApp\":\"0\",\"ScreenApp\":\"0\",\"DatacubeApp\":\"0\",\"CYRAVANApp\":\"1\",\"IsZhongTai\":\"0\"}}",
                                      shopBean.ShopInfo.ClientInfoSet.ClientCode,
                                      shopBean.ShopInfo.ShopInfoSet.ShopCode
                                  );
                                    custSetStr += custSetOne + ",";

                                    // Two channel keys per shop: client C1 with shop S1 adds
                                    // ChannelValue#C1,ChannelValue#C1#S1, to the list sent with
                                    // the reset call.
                                    custSysStr += "ChannelValue#" + shopBean.ShopInfo.ClientInfoSet.ClientCode + ",ChannelValue#" + shopBean.ShopInfo.ClientInfoSet.ClientCode + "#" + shopBean.ShopInfo.ShopInfoSet.ShopCode + ",";
                                }
                            }
                        }
                    }

                    // Files are written only when at least one shop matched; if none did, nothing
                    // is written or posted and the method still returns true.
                    if (!string.IsNullOrWhiteSpace(custConfigStr))
                    {
                        // Trim strips the trailing comma, so {a},{b}, becomes [{a},{b}].
                        FileHelper.WriteFile(FileHelper.GetCurrentServicePath("CustConfig/CustConfig.json"), string.Format("[{0}]", custConfigStr.Trim(new char[] { ',' })));
                        FileHelper.WriteFile(FileHelper.GetCurrentServicePath("CustConfig/CustSet.json"), string.Format("[{0}]", custSetStr.Trim(new char[] { ',' })));
                        // CustSys.json is an empty array on this path.
                        FileHelper.WriteFile(FileHelper.GetCurrentServicePath("CustConfig/CustSys.json"), "[]");
                        //通知推送服务重置推送渠道数据
                        string SerialNo = SysBI.InsertUpdateSeriaNo(bean.Product.Code, dbConnStr, null);
                        string url = AppConfigHelper._baseUrl + "/api/base/ClientSync/DeleteCustGroupBySerialNo";
                        string data = JsonHelper.ToJsonStr(new { serialNo = SerialNo, dataJson = custSysStr });
                        // Posts the serial and the comma-separated channel list to the
                        // DeleteCustGroupBySerialNo endpoint under the configured base URL.
                        HttpHelper.PostHttp(null, url, data);
                    }
                }
                else
                {
                    // Single-shop path: one branch built from the main XML and the main connection
                    // string, written as a one-element array.
                    string serial = SysBI.InsertUpdateSeriaNo(bean.Product.Code, dbConnStr);
                    string json = string.Format(
                    "[{{\"CustConfigBrs\":[{{\"BranchNo\":\"{0}\",\"BranchName\":\"{1}\",\"BranchType\":\"{2}\",\"Mobile\":\"{3}\",\"ShopAddress\":\"{4}\",\"BranchDescription\":\"{5}\",\"SerialNo\":\"{6}\",\"SqlConStr\":\"{7}\"}}],\"CustId\":{8},\"CustName\":\"{9}\",\"OrganNo\":\"{10}\",\"ProductCode\":\"{11}\",\"ProductCodeExt\":\"{12}\",\"Token\":\"{13}\",\"Contacter\":\"{14}\",\"Mobile\":\"{15}\"}}]",
                    bean.ShopInfo.ShopInfoSet.ShopCode,
                    bean.ShopInfo.ShopInfoSet.ShopName,
                    bean.ShopInfo.ShopInfoSet.ShopType,
                    bean.ShopInfo.ShopInfoSet.ShopMobile,
                    bean.ShopInfo.ShopInfoSet.ShopAddress,
                    bean.ShopInfo.ShopInfoSet.ShopDescription,
                    serial,
                    dbConnStr.Replace("/", "//").Replace("\\", "\\\\"),
                    bean.ShopInfo.ClientInfoSet.ClientCode,
                    bean.ShopInfo.ClientInfoSet.ClientName,
                    bean.ShopInfo.ClientInfoSet.DealersNo,
                    bean.Product.Code,
                    bean.Product.CodeExt,
                    bean.ShopInfo.ClientInfoSet.Token,
                    bean.ShopInfo.ClientInfoSet.Contacter,
                    bean.ShopInfo.ClientInfoSet.Mobile
                );
                    FileHelper.WriteFile(FileHelper.GetCurrentServicePath("CustConfig/CustConfig.json"), json);

                    // The only shop is written with IsSelect "1".
                    string json2 = string.Format(
                     "[{{\"CustId\":{0},\"BranchNo\":\"{1}\",\"IsEnable\":\"1\",\"IsSelect\":\"1\",\"BoosApp\":\"0\",\"SupplyApp\":\"0\",\"ScreenApp\":\"0\",\"DatacubeApp\":\"0\",\"CYRAVANApp\":\"1\",\"IsZhongTai\":\"0\"}}]",
                    bean.ShopInfo.ClientInfoSet.ClientCode,
                    bean.ShopInfo.ShopInfoSet.ShopCode
                );
                    FileHelper.WriteFile(FileHelper.GetCurrentServicePath("CustConfig/CustSet.json"), json2);
                    // Reads Config/Rolled.xml; a missing or unreadable file yields the defaults
                    // "0" and "5000", which lead to an empty CustSys.json.
                    CheckRolled isCompress = GetIsCompressAndWcfPageSize();
                    // A row is written when compression is "1" or the cloud query count differs
                    // from "5000". A missing CloudApiQueryCount element deserializes as null,
                    // which also differs, so a file holding only CompressCyravanSlowDuplx "0"
                    // still writes a row, with 5000 substituted below.
                    if (isCompress.CompressCyravanSlowDuplx == "1" || isCompress.CloudApiQueryCount != "5000")
                    {
                        // MiddlewareApiQueryCount is fixed at 15000 whatever Rolled.xml holds.
                        string json3 = string.Format(
                       "[{{\"CustId\":{0},\"BranchNo\":\"{1}\",\"CompressCyravanSlowDuplx\":\"{2}\",\"CloudApiQueryCount\":\"{3}\",\"MiddlewareApiQueryCount\":\"15000\"}}]",
                      bean.ShopInfo.ClientInfoSet.ClientCode,
                      bean.ShopInfo.ShopInfoSet.ShopCode,
                      isCompress.CompressCyravanSlowDuplx,
                      isCompress.CloudApiQueryCount == null ? "5000" : isCompress.CloudApiQueryCount
                  );
                        FileHelper.WriteFile(FileHelper.GetCurrentServicePath("CustConfig/CustSys.json"), json3);
                    }
                    else
                    {
                        FileHelper.WriteFile(FileHelper.GetCurrentServicePath("CustConfig/CustSys.json"), "[]");
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(null, ex);
            }
            return false;
        }

        /// <summary>
        /// 清除老的dll文件
        /// </summary>
        private static void ClearOldDll()
        {
            //当前目录的文件
            DirectoryInfo dir = new DirectoryInfo(FileHelper.GetCurrentPath(""));
            FileInfo[] fileInfos = dir.GetFiles();
            if (fileInfos != null)
            {
                List<string> mainPathFiles = GetMainPathFiles();
                foreach (FileInfo item in fileInfos)
                {
                    if (!mainPathFiles.Contains(item.Name))
                    {
                        Delete(item.FullName);
                    }
                }
            }

            //当前目录的文件夹
            DirectoryInfo[] dirInfos = dir.GetDirectories();
            if (dirInfos != null)
            {
                foreach (DirectoryInfo item in dirInfos)
                {
                    if (item.Name.ToLower() == "upgrade")
                    {
                        //Upgrade目录的文件
                        FileInfo[] fileInfos1 = item.GetFiles();
                        if (fileInfos1 != null)
                        {
                            List<string> upgradePathFiles = GetUpgradePathFiles();
                            foreach (FileInfo item2 in fileInfos1)
                            {
                                //以前的C++老的exe必须存在这个配置文件才能进行自动升级
                                if (!upgradePathFiles.Contains(item2.Name) && item2.Name != "JalvaRen.AutoUpdateApp_v1_0.exe.config")
                                {
                                    Delete(item2.FullName);
                                }
                            }
                        }
                        //Upgrade目录的文件夹
                        DirectoryInfo[] dirInfos2 = item.GetDirectories();
                        if (dirInfos2 != null)
                        {
                            foreach (DirectoryInfo item2 in dirInfos2)
                            {
                                if (item2.Name != "Temp")
                                {
                                    DeleteDirectory(item2.FullName);
                                }
                            }
                        }
                    }
                    else
                    {
                        if (item.Name.ToLower() != "logs" && item.Name.ToLower() != "log" && item.Name.ToLower() != "config"
                            && item.Name != "CustConfig" && item.Name != "SQL" && item.Name != "AppConfig")
                        {
                            DeleteDirectory(item.FullName);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 创建桌面快捷方式
        /// </summary>
        private static void CreateDesktopLnk()
        {
            // Failures anywhere here are only logged, so a failed shortcut step never turns a
            // successful migration into a false result.
            try
            {
                string fileName = "示例.云商助手.lnk";
                string desktop = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "\\";
                // Removes any shortcut of the same name from the current user's desktop and from
                // the public desktop; the new one is then saved to the user's desktop only.
                if (System.IO.File.Exists(desktop + fileName))
                {
                    System.IO.File.Delete(desktop + fileName);
                }
                if (System.IO.File.Exists(@"C:\Users\Public\Desktop\" + fileName))
                {
                    System.IO.File.Delete(@"C:\Users\Public\Desktop\" + fileName);
                }
                // Uses the WSH COM shell to create the .lnk; nothing is written until Save is
                // called.
                WshShell shell = new WshShell();
                IWshShortcut shortcut = (IWshShortcut)shell.CreateShortcut(desktop + fileName);
                // The target is the middleware executable in the program folder, while the working
                // directory is whatever the process's current directory is at call time.
                shortcut.TargetPath = FileHelper.GetCurrentPath("JalvaRen.Middleware.exe");
                shortcut.WorkingDirectory = Environment.CurrentDirectory;
                // WindowStyle 1 opens the target in a normal window.
                shortcut.WindowStyle = 1;
                shortcut.Description = fileName;
                shortcut.Arguments = "";
                shortcut.Save();

                //删除 C:\Users\Administrator\AppData\Local\Downloaded Installations下安装目录
                string path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData).Replace("\\Roaming", "")
                + @"\Local\Downloaded Installations" + "\\";
                if (Directory.Exists(path))
                {
                    foreach (var itemPath in Directory.GetDirectories(path))
                    {
                        DirectoryInfo folder = new DirectoryInfo(itemPath);
                        FileInfo[] files = folder.GetFiles("示例.云商助手.msi");
                        if (files.Length > 0)
                        {
                            FileHelper.DeleteDirectory(itemPath);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(null, "CreateDesktopLnk异常", ex.Message + ex.StackTrace, "");
            }


        }

        #endregion

        #region 私有方法
        /// <summary>
        /// Parses a connection string laid out as User ID, Password, Initial Catalog, Data Source
        /// and one trailing character, slicing each value between fixed markers. Strings without
        /// "User ID=" give null, and a different order gives a negative length, so Substring throws
        /// into the caller's catch.
        /// </summary>
        private static SystemSetDataBase GetDBInfoBy(string sqlCon)
        {
            if (!string.IsNullOrWhiteSpace(sqlCon))
            {
                SystemSetDataBase bean = new SystemSetDataBase();
                if (sqlCon.Contains("User ID="))
                {
                    // LoginType "1" is set here but not read by the caller, which always builds a
                    // SQL-login string from the result.
                    bean.LoginType = "1";
                    // Example: User ID=sa;Password=x;Initial Catalog=shop1;Data Source=srv01;
                    // gives DataBaseName shop1, LoginName sa and LoginPass x, and ServiceName
                    // srv01 because the Data Source slice stops one character before the end,
                    // dropping the final semicolon.
                    bean.DataBaseName = sqlCon.Substring(sqlCon.IndexOf("Catalog=") + 8, (sqlCon.IndexOf(";Data Source=") - sqlCon.IndexOf("Catalog=") - 8)).Trim();
                    bean.ServiceName = sqlCon.Substring(sqlCon.IndexOf("Data Source=") + 12, sqlCon.Length - sqlCon.IndexOf("Data Source=") - 12 - 1).Trim();
                    bean.LoginName = sqlCon.Substring(sqlCon.IndexOf("User ID=") + 8, (sqlCon.IndexOf(";Password=") - sqlCon.IndexOf("User ID=") - 8)).Trim();
                    bean.LoginPass = sqlCon.Substring(sqlCon.IndexOf("Password=") + 9, (sqlCon.IndexOf(";Initial") - sqlCon.IndexOf("Password=") - 9)).Trim();
                    return bean;
                }
            }
            return null;
        }

        /// <summary>
        /// 获取配置信息
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        private static SystemSetConfigModel GetOldConfig(string file)
        {
            // Returns null only when the file is missing; malformed XML throws from
            // XmlDeserializer, and the using block closes the stream either way.
            if (FileHelper.CheckFileExists(file))
            {
                using (FileStream ms = System.IO.File.Open(file, FileMode.Open))
                {
                    return Selrolio.BI.Other.OldExeFirstUpgradeBI.XmlDeserializer<SystemSetConfigModel>(ms);
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Any exception, such as malformed XML, is logged and swallowed, so the caller always
        /// receives an object.
        /// </summary>
        private static CheckRolled GetIsCompressAndWcfPageSize()
        {
            try
            {
                string file = FileHelper.GetCurrentPath("Config/Rolled.xml");
                if (FileHelper.CheckFileExists(file))
                {
                    using (FileStream ms = System.IO.File.Open(file, FileMode.Open))
                    {
                        return Selrolio.BI.Other.OldExeFirstUpgradeBI.XmlDeserializer<CheckRolled>(ms);
                    }
                }
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(null, ex);
            }
            return new CheckRolled { CompressCyravanSlowDuplx = "0", CloudApiQueryCount = "5000" };
        }

        /// <summary>
        /// 反序列化XML的方法
        /// </summary>
        /// <typeparam name="T">要序列化的实体</typeparam>
        /// <param name="ms">MemoryStream对象</param>
        /// <returns></returns>
        private static T XmlDeserializer<T>(Stream ms) where T : class
        {
            // Rewinds a non-empty stream so reading starts at the beginning even if the stream was
            // already read.
            if (ms.Length > 0)
            {
                ms.Position = 0;
            }
            XmlSerializer x = new XmlSerializer(typeof(T));
            // DTD processing is prohibited and no resolver is set, so a document with a DOCTYPE
            // throws an XmlException. By XmlSerializer's defaults the root element must be named
            // after T, for example CheckRolled.
            XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
            using (XmlReader reader = XmlReader.Create(ms, settings))
            {
                // Exceptions from Deserialize are not caught here and propagate to the caller.
                T bean = x.Deserialize(reader) as T;
                return bean;
            }
        }

        /// <summary>
        /// 解密
        /// </summary>
        /// <param name="encrypted">密文</param>
        /// <returns>明文</returns>
        private static string Decrypt(string encrypted)
        {
            // Invalid Base64 throws FormatException, which CopyCustSet's catch turns into a false
            // result.
            byte[] bytesEncrypted = Convert.FromBase64String(encrypted);
            byte[] bytesKey = Encoding.Default.GetBytes("<decrypt-key>");
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            // The 16-byte MD5 hash of the key text becomes the TripleDES key, making it a two-key
            // TripleDES key.
            byte[] bytesMd5Key = md5.ComputeHash(bytesKey);
            TripleDESCryptoServiceProvider des = new TripleDESCryptoServiceProvider();
            des.Key = bytesMd5Key;
            // ECB uses no IV, and the provider's default PKCS7 padding applies, so ciphertext with
            // bad padding makes TransformFinalBlock throw.
            des.Mode = CipherMode.ECB;
            ICryptoTransform cTransform = des.CreateDecryptor();
            // The plaintext bytes are decoded with Encoding.Default, the same encoding used for
            // the key text.
            return Encoding.Default.GetString(cTransform.TransformFinalBlock(bytesEncrypted, 0, bytesEncrypted.Length));
        }

        /// <summary>
        /// 删除文件
        /// </summary>
        /// <param name="filePath"></param>
        private static void Delete(string filePath)
        {
            try
            {
                System.IO.File.Delete(filePath);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(null, ex);
            }
        }

        /// <summary>
        /// 删除路径
        /// </summary>
        /// <param name="dir"></param>
        /// <returns></returns>
        private static void DeleteDirectory(string dir)
        {
            try
            {
                FileHelper.DeleteDirectory(dir);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(null, ex);
            }
        }

        /// <summary>
        /// 主路径要删除文件除外的文件
        /// </summary>
        /// <returns></returns>
        private static List<string> GetMainPathFiles()
        {
            return new List<string> {
                    "JalvaRen.Middleware.exe",
                    "Selrolio.BI.dll",
                    "Selrolio.DI.dll",
                    "Selrolio.Lib.dll",
                    "Selrolio.Model.dll",
                    "LordaTec.dll",
                    "zxing.dll",
                    "ICSharpCode.SharpZipLib.dll",
                    "Encrypt_EEC.dll",
                    "Common.Logging.Core.dll",
                    "Common.Logging.dll",
                    "Quartz.dll",
                    "Newtonsoft.Json.dll",
                    "log4net.dll"
                };
        }

        /// <summary>
        /// 服务主路径要删除文件除外的文件
        /// </summary>
        /// <returns></returns>
        private static List<string> GetServicePathFiles()
        {
            return new List<string> {
                    "Selrolio.WinService.exe",
                    "Selrolio.BI.dll",
                    "Selrolio.DI.dll",
                    "Selrolio.Lib.dll",
                    "Selrolio.Model.dll",
                    "Topshelf.dll",
                    "LordaTec.dll",
                    "zxing.dll",
                    "ICSharpCode.SharpZipLib.dll",
                    "Encrypt_EEC.dll",
                    "Common.Logging.Core.dll",
                    "Common.Logging.dll",
                    "Quartz.dll",
                    "Newtonsoft.Json.dll",
                    "log4net.dll"
                };
        }

        /// <summary>
        /// Upgrade要删除文件除外的文件
        /// </summary>
        /// <returns></returns>
        private static List<string> GetUpgradePathFiles()
        {
            return new List<string> {
                    "ICSharpCode.SharpZipLib.dll",
                    "Selrolio.AutoUpdate.exe"
                };
        }
        #endregion

    }


}
