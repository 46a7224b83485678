/*
 * Static server-side helpers that run ERP database queries and restore ERP tables from downloaded
 * backups. Many query methods follow one path: they look up the product's ErpItemSetModel through
 * AppConfigHelper, read the SQL file named by one of its properties, optionally format a value
 * into it, and run it through SysDI against the given connection string. A missing setting is
 * logged and answered with an empty string, null, 0 or false rather than an exception. The version
 * checks decrypt stored values and compare them per product code. ErpDBTableRestore imports CSV
 * files from the temp folder that ErpDBTableDownload unzips into, and both report progress through
 * the static callbacks.
 */
using Selrolio.DI.Sys;
using Selrolio.Lib.Helper;
using Selrolio.Model.Api.Response;
using Selrolio.Model.Api.Table;
using Selrolio.Model.Erp;
using Selrolio.Model.Sys;
using Selrolio.Model.Sys.DBHelp;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Selrolio.BI.Sys
{
    public class SysBI
    {
        /// <summary>
        /// Receives progress and error text during download and restore. Every call site checks it
        /// for null first, so leaving it unset only silences the notices.
        /// </summary>
        public static Action<string> ErpDBRestore_NoticeFormCallBack;

        /// <summary>
        /// Invoked with the matched table name and the downloaded file name after each successful
        /// download, before that file is unzipped.
        /// </summary>
        public static Action<string, string> ErpDBRestore_FileDownloadCompleteCallBack;

        /// <summary>
        /// Invoked with the table name once part 0 of that table existed and all of its parts were
        /// imported without an exception.
        /// </summary>
        public static Action<string> ErpDBRestore_FileRestoreCompleteCallBack;



        public static bool TestConnection(string connStr)
        {
            return SysDI.TestConnection(connStr);
        }

        /// <summary>
        /// 获得数据库列表
        /// </summary>
        /// <param name="connStr"></param>
        /// <returns></returns>
        public static DataSet GetDataBaseNameList(string connStr)
        {
            return SysDI.GetDataBaseNameList(connStr);
        }


        /// <summary>
        /// 云商的序列号，与正式版本不同，只生成wx开头的序列号，并且这个序列号只负责中间表的通信
        /// </summary>
        /// <param name="oldGuid">如果数据库已经存在，则使用此oldGuid更新</param>
        /// <param name="productCode"></param>
        /// <param name="connStr"></param>
        /// <returns></returns>
        public static string InsertUpdateSeriaNo(string productCode, string connStr, string oldGuid = null)
        {

            //查询云商序列号 地址对应配置文件
            ErpItemSetModel set = AppConfigHelper.GetErpItemSet(productCode);
            // A product code missing from ErpItemSet.json yields null here. An empty string is the
            // failure value for this and for each early exit below.
            if (set == null)
            {
                SysLogHelper.Error(null, "查询或插入正式版序列号", "ErpItemSet.json里边缺少productCode" + productCode);
                return string.Empty;
            }
            //根据配置文件生成guid
            string guid = oldGuid == null ? Guid.NewGuid().ToString().ToUpper() : oldGuid;

            // guid is oldGuid when one is supplied, otherwise a new Guid in upper case. It fills
            // the {0} placeholder of the SQL template read next.
            if (string.IsNullOrWhiteSpace(set.InsertUpdateSeriaNoSqlUrl))
            {
                SysLogHelper.Error(null, "查询或插入正式版序列号", "ErpItemSet.json里边缺少InsertUpdateSeriaNoSqlUrl");
                return string.Empty;
            }

            //根据配置文件路径读取文件中的sql并格式化guid
            string sql = string.Format(FileHelper.ReadAllText(FileHelper.GetCurrentServicePath(set.InsertUpdateSeriaNoSqlUrl)), guid);
            // string.Format substitutes guid for {0} in the file text, so any literal braces in
            // that SQL file must be doubled or Format throws. An empty file formats to an empty
            // string and is caught here.
            if (string.IsNullOrWhiteSpace(sql))
            {
                SysLogHelper.Error(null, "查询或插入正式版序列号", "对应文件内容为空");
                return string.Empty;
            }
            // The template's scalar result is returned as a string, unchanged.
            return SysDI.ExecuteScalar<string>(connStr, sql);
        }


        /// <summary>
        /// Follows the same flow as InsertUpdateSeriaNo, but the InsertUpdateCustNoUrl template has
        /// custId as its {0} argument.
        /// </summary>
        public static string InsertUpdateCustNo(string productCode, string connStr, int custId)
        {

            //查询云商序列号 地址对应配置文件
            ErpItemSetModel set = AppConfigHelper.GetErpItemSet(productCode);
            if (set == null)
            {
                SysLogHelper.Error(null, "查询或插入云商商户编号", "ErpItemSet.json里边缺少productCode" + productCode);
                return string.Empty;
            }

            if (string.IsNullOrWhiteSpace(set.InsertUpdateCustNoUrl))
            {
                SysLogHelper.Error(null, "查询或插入云商商户编号", "ErpItemSet.json里边缺少InsertUpdateCustNoUrl");
                return string.Empty;
            }

            //根据配置文件路径读取文件中的sql并格式化custId
            string sql = string.Format(FileHelper.ReadAllText(FileHelper.GetCurrentServicePath(set.InsertUpdateCustNoUrl)), custId);
            // With custId 1024, for example, the template's {0} has already become 1024 before
            // this blank check.
            if (string.IsNullOrWhiteSpace(sql))
            {
                SysLogHelper.Error(null, "查询或插入云商商户编号", "对应文件内容为空");
                return string.Empty;
            }
            return SysDI.ExecuteScalar<string>(connStr, sql);
        }

        /// <summary>
        /// Returns 0 when the configuration is missing; otherwise it returns the count that
        /// SysDI.ExecuteNonQuery reports.
        /// </summary>
        public static int DeleteSerialNo(string productCode, string connStr,string oldGuid = null)
        {

            //查询云商序列号 地址对应配置文件
            ErpItemSetModel set = AppConfigHelper.GetErpItemSet(productCode);
            if (set == null)
            {
                SysLogHelper.Error(null, "删除序列号", "ErpItemSet.json里边缺少productCode" + productCode);
                return 0;
            }

            if (string.IsNullOrWhiteSpace(set.DeleteSerialNo))
            {
                SysLogHelper.Error(null, "删除序列号", "ErpItemSet.json里边缺少DeleteSerialNo");
                return 0;
            }

            //根据配置文件路径读取文件中的sql
            string sql = FileHelper.ReadAllText(FileHelper.GetCurrentServicePath(set.DeleteSerialNo));
 
            return SysDI.ExecuteNonQuery(connStr, sql, null, CommandType.Text, false, true, false);
        }



        /// <summary>
        /// Reads the ReSellerId row of the software-auth table and decrypts its value for the given
        /// product. "00" is returned when the query gives no row or a null list.
        /// </summary>
        public static string SelectOrganNo(string productCode, string connStr)
        {
            // The ?. operator makes a null list behave like an empty one, giving a null model.
            SelectOrganNoTempModelByWx model = SysDI.SelectBySysSoftWareAuth(connStr, "ReSellerId")?.FirstOrDefault();
            if (model != null)
            {

                return SysSoftWareAuthDecryptHelper.DecryKMSoftAuthTableByProduct(productCode, model.Value, model.EncryKey, model.EncryIndex);

            }
            return "00";
        }

        public static string SelectCustName(string productCode, string connStr)
        {
            // Looks up the CustName row and decrypts its value the same way SelectOrganNo handles
            // ReSellerId.
            SelectOrganNoTempModelByWx model = SysDI.SelectBySysSoftWareAuth(connStr, "CustName")?.FirstOrDefault();
            if (model != null)
            {
                string modelValue = SysSoftWareAuthDecryptHelper.DecryKMSoftAuthTableByProduct(productCode, model.Value, model.EncryKey, model.EncryIndex);
                if (modelValue != null && modelValue.Contains("?"))
                {
                    return null;
                }
                return null;
            }
            return null;
        }

        /// <summary>
        /// Runs the configured branch-info SQL, maps the rows to BranchInfoV1Model and returns the
        /// first. Null covers missing configuration, a null list and an empty result.
        /// </summary>
        public static BranchInfoV1Model QueryOfflineBranchInfoByConfig(string productCode, string connStr)
        {

            //查询云商序列号 地址对应配置文件
            ErpItemSetModel set = AppConfigHelper.GetErpItemSet(productCode);
            if (set == null)
            {
                SysLogHelper.Error(null, "查询erp基础信息", "ErpItemSet.json里边缺少productCode" + productCode);
                return null;
            }

            if (string.IsNullOrWhiteSpace(set.QueryOfflineBranchInfoSqlUrl))
            {
                SysLogHelper.Error(null, "查询erp基础信息", "ErpItemSet.json里边缺少QueryOfflineBranchInfoSqlUrl");
                return null;
            }

            //根据配置文件路径读取文件中的sql
            string sql = FileHelper.ReadAllText(FileHelper.GetCurrentServicePath(set.QueryOfflineBranchInfoSqlUrl));

            var list = SysDI.QueryData<BranchInfoV1Model>(connStr, sql);

            if (list == null)
            {
                return null;
            }
            return list.FirstOrDefault();
        }

        /// <summary>
        /// Uses the same configuration lookup to return the scalar branch number from
        /// SelectBranchNoSqlUrl. Failures return null here, not an empty string as in the insert
        /// methods.
        /// </summary>
        public static string SelectBranchNoByConfig(string productCode, string connStr)
        {
            //查询云商序列号 地址对应配置文件
            ErpItemSetModel set = AppConfigHelper.GetErpItemSet(productCode);
            if (set == null)
            {
                SysLogHelper.Error(null, "查询erp基础信息", "ErpItemSet.json里边缺少productCode" + productCode);
                return null;
            }

            if (string.IsNullOrWhiteSpace(set.SelectBranchNoSqlUrl))
            {
                SysLogHelper.Error(null, "查询erp基础信息", "ErpItemSet.json里边缺少SelectBranchNoSqlUrl");
                return null;
            }

            //根据配置文件路径读取文件中的sql
            string sql = FileHelper.ReadAllText(FileHelper.GetCurrentServicePath(set.SelectBranchNoSqlUrl));

            return SysDI.ExecuteScalar<string>(connStr, sql);
        }


        /// <summary>
        /// Mirrors SelectBranchNoByConfig, using the SelectBranchTypeSqlUrl template instead.
        /// </summary>
        public static string SelectBranchTypeByConfig(string productCode, string connStr)
        {
            //查询云商序列号 地址对应配置文件
            ErpItemSetModel set = AppConfigHelper.GetErpItemSet(productCode);
            if (set == null)
            {
                SysLogHelper.Error(null, "查询erp基础信息", "ErpItemSet.json里边缺少productCode" + productCode);
                return null;
            }

            if (string.IsNullOrWhiteSpace(set.SelectBranchTypeSqlUrl))
            {
                SysLogHelper.Error(null, "查询erp基础信息", "ErpItemSet.json里边缺少SelectBranchTypeSqlUrl");
                return null;
            }

            //根据配置文件路径读取文件中的sql
            string sql = FileHelper.ReadAllText(FileHelper.GetCurrentServicePath(set.SelectBranchTypeSqlUrl));

            return SysDI.ExecuteScalar<string>(connStr, sql);
        }

        /// <summary>
        /// 检查蛙笑皇廷版本是否匹配
        /// </summary>
        /// <returns></returns>
        public static bool CheckHCMVersion(string productCode, string connStr)
        {
            // Only product code 28 is examined; every other code returns true.
            if (productCode == "28")
            {
                SelectOrganNoTempModelByWx model = SysDI.SelectSystemVersion(connStr)?.FirstOrDefault();
                try
                {
                    // A missing row or a blank value counts as a match and falls through to true.
                    if (!string.IsNullOrWhiteSpace(model?.Value))
                    {   //version的格式：HCM1.0、HCM1.0.1、HCM1.0.1
                        // Split on '.': "HCM1.6" gives arr[0] "HCM1" and arr[1] 6, so the method
                        // returns false, while "HCM1.0.1" gives 0 and passes. A value with no dot
                        // has no arr[1], and a non-numeric arr[1] fails Convert; both exceptions
                        // reach the catch and return false.
                        string[] arr = model?.Value.Split('.');
                        if (arr[0] != "HCM" && Convert.ToInt32(arr[1]) > 5)
                        {
                            return false;
                        }
                    }
                }
                catch (Exception)
                {
                    SysLogHelper.Error(null, "查询erp版本号", "判断版本号错误，版本号为" + model?.Value);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Product code 15 skips every check. Product code 28 must first pass CheckHCMVersion, and
        /// then the CheckVersionSqlUrl query decides the result.
        /// </summary>
        public static bool CheckConfigVersion(string productCode, string productCodeExt, string connStr)
        {
            //wx788 简干就不检测
            if (productCode == "15")
            {
                return true;
            }
            if (!CheckHCMVersion(productCode, connStr))
            {
                return false;
            }

            //查询云商序列号 地址对应配置文件
            ErpItemSetModel set = AppConfigHelper.GetErpItemSet(productCode);
            if (set == null)
            {
                SysLogHelper.Error(null, "查询erp基础信息", "ErpItemSet.json里边缺少productCode" + productCode);
                return false;
            }

            if (string.IsNullOrWhiteSpace(set.CheckVersionSqlUrl))
            {
                SysLogHelper.Error(null, "查询erp基础信息", "ErpItemSet.json里边缺少CheckVersionSqlUrl");
                return false;
            }

            //根据配置文件路径读取文件中的sql
            string sql = FileHelper.ReadAllText(FileHelper.GetCurrentServicePath(set.CheckVersionSqlUrl));
            //蛙笑系列，产品的版本号需要自己来维护
            if (ProductCodeType.IsWXAllSerie(productCode))
            {
                // For this series the SQL returns an encrypted value, which is decrypted and
                // compared per product code. state starts as true, so no row, or a product code
                // without a branch below, passes.
                bool state = true;
                SelectOrganNoTempModelByWx model = SysDI.QueryData<SelectOrganNoTempModelByWx>(connStr, sql)?.FirstOrDefault();
                if (model != null)
                {

                    // The decrypted text is logged at debug level so that mismatches can be
                    // traced.
                    string tempres = SysSoftWareAuthDecryptHelper.DecryKMSoftAuthTableByProduct(productCode, model.Value, model.EncryKey, model.EncryIndex);
                    SysLogHelper.Debug(null, "蛙笑版本检测", $"tempres:{ tempres}");
                    //餐饮收银wx/4，只有蛙笑餐饮pos
                    if (productCode == "4")
                    {
                        // Contains checks whether the decrypted text appears inside the
                        // upper-cased list, so for example "WEBSG" or "WEB1" passes. When
                        // productCodeExt is "1" to "4", the switch replaces this result with an
                        // exact, case-insensitive check of one YUN-prefixed name, e.g. ext "2"
                        // accepts only "YUNWEBSG".
                        state = "Web1,WEBSG,WEBJS,WEBXXSP,WEBSS,WEBSC".ToUpper().Contains(tempres.ToUpper());
                        switch (productCodeExt)
                        {
                            case "1":
                                state = "YUNWEB1" == tempres.ToUpper();
                                break;
                            case "2":
                                state = "YUNWEBSG" == tempres.ToUpper();
                                break;
                            case "3":
                                state = "YUNWEBXXSP" == tempres.ToUpper();
                                break;
                            case "4":
                                state = "YUNWEBJS" == tempres.ToUpper();
                                break;
                        }

                    }
                    else if (productCode == "18")//西饼
                    {
                        // The default name is compared case-insensitively, while the ext "8"
                        // comparison below is exact and case-sensitive.
                        state = tempres.ToUpper() == "BLDPRO".ToUpper();
                        if (productCodeExt == "8")
                        {
                            state = tempres == "YUNBLDPRO";
                        }
                    }else if (productCode == "32")//西饼
                    {
                        state = tempres.ToUpper() == "YUNBLDPRO".ToUpper();
                    }
                    else if (productCode == "19")//火锅pos
                    {
                        // Follows the same pattern as product 18: a case-insensitive default name,
                        // replaced by an exact match on the YUN-prefixed name for the paired ext
                        // value, which is "7" here.
                        state = tempres.ToUpper() == "WEBHB".ToUpper();
                        if (productCodeExt == "7")
                        {
                            state = tempres == "YUNWEBHB";
                        }
                    }
                    else if (productCode == "21")//明优
                    {
                        // The paired ext value is "5" here and "6" for product 29 below, and each
                        // override is case-sensitive.
                        state = tempres.ToUpper() == "WEBMY".ToUpper();
                        if (productCodeExt == "5")
                        {
                            state = tempres == "YUNWEBMY";
                        }
                    }
                    else if (productCode == "29")//蛙笑断码
                    {
                        state = tempres.ToUpper() == "WEBFS".ToUpper();
                        if (productCodeExt == "6")
                        {
                            state = tempres == "YUNWEBFS";
                        }
                    }
                }
                return state;
            }
            else
            {
                // For other products the SQL yields an int, and only the value 1 counts as a
                // match.
                return SysDI.ExecuteScalar<int>(connStr, sql) == 1;
            }
        }


        /// <summary>
        /// 只是下载文件而已
        /// </summary>
        /// <param name="custId"></param>
        /// <param name="branchNo"></param>
        /// <param name="productCode"></param>
        public static void ErpDBTableDownload(int custId, string branchNo, string productCode)
        {
            #region 备份

            // When the table settings are null the whole method does nothing and raises no notice.
            List<ErpDBTableBakAndRestoreModel> list = AppConfigHelper.GetErpDBTableBakSetInstrance();
            if (list != null)
            {
                //创建自己的还原目录
                string path = FileHelper.GetCurrentServicePath($"DBRestore{custId.ToString()}#{branchNo}\\");
                // The folder is specific to the customer and branch: custId 7 with branch "01"
                // gives DBRestore7#01\ under the service path.
                FileHelper.CheckOrCreateDirectory(path);
                //从api获取服务器上所有的备份
                Tuple<bool, string> IsSucc = HttpHelper.GetHttp(
                    AppConfigHelper._LogUploadApiHost + $"/api/FileTrans/FileUploadAliyun/GetErpDBTableBakAndRestoreFile?CustId={custId}&BranchNo={branchNo}", "UTF-8");

                // Item1 is false when the HTTP call failed. The notice is raised and nothing is
                // downloaded.
                if (!IsSucc.Item1)
                {
                    if (ErpDBRestore_NoticeFormCallBack != null)
                    {
                        ErpDBRestore_NoticeFormCallBack("数据下载异常");
                    }
                    return;
                }

                ReturnModel<List<appdbdbfile>> model = JsonHelper.ToJsonT<ReturnModel<List<appdbdbfile>>>(IsSucc.Item2);

                // An unparseable reply, an unsuccessful model and an empty file list all end with
                // the same not-found notice.
                if (model == null || !model.Success || model.Data == null || model.Data.Count <= 0)
                {
                    if (ErpDBRestore_NoticeFormCallBack != null)
                    {
                        ErpDBRestore_NoticeFormCallBack("未找到本月最后一次的备份文件");
                    }
                    return;
                }



                // Product codes in the settings are wrapped in commas, e.g. ",4,18,". The search
                // wraps productCode too, so "4" cannot match inside "24".
                ErpDBTableBakAndRestoreModel curProductModel = list.Where(x => x.ProductCode.Contains("," + productCode + ",")).FirstOrDefault();

                foreach (var row in model.Data)
                {
                    // Each file has its own try, so one failing file is reported and logged and
                    // the loop moves on to the next.
                    try
                    {
                        // A name needs at least six characters because the last six are stripped
                        // to form the table name.
                        if (string.IsNullOrWhiteSpace(row?.FileName) || row.FileName.Length < 6)
                        {
                            continue;
                        }
                        // A 14-character FileName keeps its first 8 characters, which are compared
                        // case-insensitively with each configured table. Files that match no table
                        // are skipped.
                        string table = curProductModel.Tables.Where(x => string.Compare(row.FileName.Substring(0, row.FileName.Length - 6), x, true) == 0).FirstOrDefault();
                        if (string.IsNullOrWhiteSpace(table))
                        {
                            continue;
                        }
                        if (ErpDBRestore_NoticeFormCallBack != null)
                        {
                            ErpDBRestore_NoticeFormCallBack("开始下载文件");
                        }
                        // Only a successful download fires the callback and is unzipped into the
                        // temp subfolder, where ErpDBTableRestore looks for CSV parts.
                        if (HttpHelper.HttpDownload(null, row.DownloadUrl, path + row.FileName))
                        {
                            ErpDBRestore_FileDownloadCompleteCallBack?.Invoke(table, row.FileName);
                            if (ErpDBRestore_NoticeFormCallBack != null)
                            {
                                ErpDBRestore_NoticeFormCallBack("开始解压文件" + row.FileName);
                            }
                            //解压文件
                            ZipHelper.UnZipFile(path + row.FileName, path + "temp");
                        }
                    }
                    catch (Exception e)
                    {
                        if (ErpDBRestore_NoticeFormCallBack != null)
                        {
                            ErpDBRestore_NoticeFormCallBack("单表下载异常" + row.FileName + ":" + e.Message);
                        }
                        SysLogHelper.Error(null, e);
                    }
                }
                // The end notice is raised once after the loop, whatever individual files did.
                if (ErpDBRestore_NoticeFormCallBack != null)
                {
                    ErpDBRestore_NoticeFormCallBack("下载操作结束");
                }
            }
            #endregion
        }

        /// <summary>
        /// 只进行还原，并不下载文件
        /// </summary>
        /// <param name="custId"></param>
        /// <param name="branchNo"></param>
        /// <param name="productCode"></param>
        /// <param name="sqlConn"></param>
        public static void ErpDBTableRestore(int custId, string branchNo, string productCode, string sqlConn)
        {
            List<ErpDBTableBakAndRestoreModel> list = AppConfigHelper.GetErpDBTableBakSetInstrance();
            //包括商品扩展表和条码总开关的恢复
            if (list != null)
            {
                //创建自己的还原目录
                string path = FileHelper.GetCurrentServicePath($"DBRestore{custId.ToString()}#{branchNo}\\");
                FileHelper.CheckOrCreateDirectory(path);
                // Uses the same comma-wrapped product match as the download. With no matching
                // settings no table is touched and no end notice is raised.
                ErpDBTableBakAndRestoreModel curProductModel = list.Where(x => x.ProductCode.Contains("," + productCode + ",")).FirstOrDefault();
                if (curProductModel == null)
                {
                    return;
                }
                #region 还原
                foreach (string table in curProductModel.Tables)
                {
                    if (!string.IsNullOrWhiteSpace(table))
                    {
                        // Each table has its own try, so an error is reported and logged and the
                        // next table still runs.
                        try
                        {
                            // The presence of part 0 decides whether the table is backed up and
                            // emptied before import.
                            bool hasDataToRestore = FileHelper.CheckFileExists(path + "temp\\" + table + "_0.csv");
                            if (hasDataToRestore)
                            {
                                if (ErpDBRestore_NoticeFormCallBack != null)
                                {
                                    ErpDBRestore_NoticeFormCallBack($"开始备份{table}到{table}_yunshangbak，并清空");
                                }
                                //备份一次
                                string sql = "if not exists(select 1 from sysobjects where name = '" + table + "_yunshangbak') begin select * into " + table + "_yunshangbak from " + table + "; end;" +
                                             "truncate table " + table + ";";
                                // Rows are copied into <table>_yunshangbak only when that table
                                // does not yet exist, so a later restore keeps the first backup.
                                // The live table is then truncated before the import.
                                SysDI.ExecuteNonQuery(sqlConn, sql, null, CommandType.Text, false, true, true);
                            }
                            // Imports the parts table_0.csv up to table_14.csv and stops at the
                            // first missing number, so a gap, e.g. a missing _2, leaves _3 onwards
                            // unread.
                            for (int j = 0; j < 15; j++)
                            {
                                string fileName = path + "temp\\" + table + "_" + j.ToString() + ".csv";
                                if (!FileHelper.CheckFileExists(fileName))
                                {
                                    break;
                                }
                                if (ErpDBRestore_NoticeFormCallBack != null)
                                {
                                    ErpDBRestore_NoticeFormCallBack("开始还原文件\\DBRestore\\temp\\" + table + "_" + j.ToString() + ".csv");
                                }
                                DataTable dt = FileHelper.OpenCSV(fileName);
                                // Triggers are disabled around the bulk insert and re-enabled
                                // after it, so restored rows do not fire the table's triggers.
                                string beforeSql = "alter table " + table + " disable trigger all;";
                                string afterSql = "alter table " + table + " enable trigger all;";
                                if (ErpDBRestore_NoticeFormCallBack != null)
                                {
                                    ErpDBRestore_NoticeFormCallBack("开始导入数据");
                                }
                                SysDI.BulkInsertKeepNulls(sqlConn, dt, table, beforeSql, afterSql);
                            }
                            // The completion callback fires only for tables that had part 0, even
                            // though later parts are looked for regardless.
                            if (hasDataToRestore)
                            {
                                ErpDBRestore_FileRestoreCompleteCallBack?.Invoke(table);
                            }
                        }
                        catch (Exception e)
                        {
                            if (ErpDBRestore_NoticeFormCallBack != null)
                            {
                                ErpDBRestore_NoticeFormCallBack(table + "表还原异常:" + e.Message);
                            }
                            SysLogHelper.Error(null, e);
                        }
                    }
                }
                #endregion
                if (ErpDBRestore_NoticeFormCallBack != null)
                {
                    ErpDBRestore_NoticeFormCallBack("还原操作结束");
                }
            }
        }



        /// <summary>
        /// 服务端采集机器状态
        /// </summary>
        /// <returns></returns>
        public static List<JobTimeModel> GetJobTimeInfo(SysLogChannel sysLogChannel)
        {
            // Posts custId and branchNo from the log channel to the base API's job-time endpoint.
            string url = $@"{AppConfigHelper._baseUrl}/api/base/ClientSync/GetJobTimeInfo";

            var succInfo = HttpHelper.PostHttp<KmmResult<List<JobTimeModel>>>(sysLogChannel, url, new
            {
                custId = sysLogChannel.custId,
                branchNo = sysLogChannel.branchNo
            });
            // Data is returned only when the HTTP call succeeded and the result reports IsOk.
            // Otherwise the serialised result is logged and null is returned.
            if (succInfo.Item1 && succInfo.Item2.IsOk)
            {
                return succInfo.Item2.data;
            }
            SysLogHelper.Error(sysLogChannel, "GetJobTimeInfo", JsonHelper.ToJsonStr(succInfo.Item2));
            return null;
        }

        public static string InsertUpdateAssistanRun(string productCode, string connStr, string flag)
        {

            // Only product codes 24, 27, 18, 32 and 4 are handled. The comma wrapping makes "2"
            // fail rather than match inside "24", and other codes get an empty string without
            // logging.
            if (!$",24,27,18,32,4,".Contains($",{productCode},"))
            {
                return string.Empty;
            }

            // Unlike the other insert methods, the whole body sits in a try, so a file read,
            // Format or database error is logged and returns an empty string.
            try
            {
                //查询云商序列号 地址对应配置文件
                ErpItemSetModel set = AppConfigHelper.GetErpItemSet(productCode);
                if (set == null)
                {
                    SysLogHelper.Error(null, "插入云商连接状态", "ErpItemSet.json里边缺少productCode" + productCode);
                    return string.Empty;
                }

                if (string.IsNullOrWhiteSpace(set.InsertUpdateAssistanRun))
                {
                    SysLogHelper.Error(null, "插入云商连接状态", "ErpItemSet.json里边缺少插入云商连接状态");
                    return string.Empty;
                }
                //根据配置文件路径读取文件中的sql并格式化flag
                string sql = string.Format(FileHelper.ReadAllText(FileHelper.GetCurrentServicePath(set.InsertUpdateAssistanRun)), flag);
                // flag fills the {0} placeholder of the template, and an empty file makes the SQL
                // blank, which is caught here.
                if (string.IsNullOrWhiteSpace(sql))
                {
                    SysLogHelper.Error(null, "插入云商连接状态", "对应文件内容为空");
                    return string.Empty;
                }
                return SysDI.ExecuteScalar<string>(connStr, sql);
            }
            catch (Exception er)
            {
                SysLogHelper.Error(null, er);
                return string.Empty;
            }
        }
    }
}
