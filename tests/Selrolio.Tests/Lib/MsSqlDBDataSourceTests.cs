using System;
using System.Data;
using Selrolio.Lib.Helper;
using Selrolio.Model.Erp.Other;
using Selrolio.Model.Sys.DBHelp;
using Xunit;

namespace Selrolio.Tests.Lib
{
    /// <summary>
    /// The program's MsSqlDBDataSource, through DBDataSourceHelper, against the SQL Server stand-in.
    /// </summary>
    public class MsSqlDBDataSourceTests
    {
        private static DBDataSourceHelper Helper
        {
            get { return DBDataSourceHelper.GetInstrance(TestConfig.Channel); }
        }

        [Fact]
        public void QueryData_ReadsAParameterisedTextQueryIntoModels()
        {
            Helper.ExecuteNonQuery(TestConfig.SqlConStr, "create table t_sup_test(sup_no varchar(10), sup_name nvarchar(50), oper_name nvarchar(20))");
            Helper.ExecuteNonQuery(TestConfig.SqlConStr, "insert into t_sup_test values('S01', '鲜果供应', '张三'); insert into t_sup_test values('S02', '粮油供应', '李四')");

            var list = Helper.QueryData<SupInfo>(TestConfig.SqlConStr, "select sup_no, sup_name, oper_name as OperName from t_sup_test where sup_no = @sup_no",
                new[] { new DbPars { ParameterName = "@sup_no", SqlDbType = SqlDbType.VarChar, Size = 10, Value = "S02" } });

            var sup = Assert.Single(list);
            Assert.Equal("S02", sup.SupNo);
            Assert.Equal("粮油供应", sup.SupName);
            Assert.Equal("李四", sup.OperName);
        }

        [Fact]
        public void ExecuteNonQuery_ReturnsTheProcedureOutputParameters()
        {
            Helper.ExecuteNonQuery(TestConfig.SqlConStr, "insert into stub_procedures(name, query) values('pr_test_next_sheet', 'select @branch_no || ''-0001'' as sheet_no, 1 as ret')");

            object[] outs;
            Helper.ExecuteNonQuery(TestConfig.SqlConStr, "pr_test_next_sheet", out outs, new[]
            {
                new DbPars { ParameterName = "@branch_no", SqlDbType = SqlDbType.VarChar, Size = 10, Value = "001" },
                new DbPars { ParameterName = "@sheet_no", SqlDbType = SqlDbType.VarChar, Size = 30, Direction = ParameterDirection.Output },
                new DbPars { ParameterName = "@ret", SqlDbType = SqlDbType.Int, Direction = ParameterDirection.Output }
            }, CommandType.StoredProcedure);

            Assert.Equal(new object[] { "001-0001", 1 }, outs);
        }

        [Fact]
        public void ExecuteTranscationTask_RollsBackWhenTheTaskFails()
        {
            Helper.ExecuteNonQuery(TestConfig.SqlConStr, "create table t_tran_test(sheet_no varchar(20))");

            Assert.Throws<InvalidOperationException>(() => Helper.ExecuteTranscationTask<int>(TestConfig.SqlConStr, tran =>
            {
                object[] outs;
                Helper.ExecuteNonQuery(TestConfig.SqlConStr, "insert into t_tran_test values('T001')", out outs, null, CommandType.Text, tran);
                throw new InvalidOperationException("明细保存失败");
            }));

            Assert.Equal(0, Helper.ExecuteScalar<int>(TestConfig.SqlConStr, "select count(1) from t_tran_test"));
        }
    }
}
