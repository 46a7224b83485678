using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Selrolio.Lib.Helper
{
    /// <summary>
    /// 数据与实体之间的映射
    /// </summary>
    public static class ReflectionHelper
    {
        /// <summary>
        /// 按列名映射DataTable为实体列表
        /// </summary>
        public static List<T> DataTableToList<T>(DataTable dt)
        {
            var list = new List<T>();
            if (dt == null)
            {
                return list;
            }
            var props = MapColumns(typeof(T), dt.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            foreach (DataRow row in dt.Rows)
            {
                list.Add(ConvertToModel<T>(row.ItemArray, props));
            }
            return list;
        }

        /// <summary>
        /// 按列名映射DataRow为实体
        /// </summary>
        public static T ConvertToModel<T>(this DataRow row)
        {
            return ConvertToModel<T>(row.ItemArray, MapColumns(typeof(T), row.Table.Columns.Cast<DataColumn>().Select(c => c.ColumnName)));
        }

        /// <summary>
        /// 实体列表转DataTable，列为type（默认T）的属性
        /// </summary>
        public static DataTable ToDataTable<T>(this List<T> list, Type type = null)
        {
            type = type ?? typeof(T);
            var dt = new DataTable(type.Name);
            var columns = type.GetProperties(BindingFlags.Public | BindingFlags.Instance);
            foreach (var col in columns)
            {
                dt.Columns.Add(col.Name, Nullable.GetUnderlyingType(col.PropertyType) ?? col.PropertyType);
            }
            var props = new Dictionary<string, PropertyInfo>(StringComparer.OrdinalIgnoreCase);
            foreach (var pi in typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(x => x.CanRead && x.GetIndexParameters().Length == 0))
            {
                if (!props.ContainsKey(pi.Name))
                {
                    props.Add(pi.Name, pi);
                }
            }
            foreach (T item in list ?? new List<T>())
            {
                DataRow row = dt.NewRow();
                foreach (var col in columns)
                {
                    PropertyInfo prop;
                    if (props.TryGetValue(col.Name, out prop))
                    {
                        row[col.Name] = prop.GetValue(item, null) ?? DBNull.Value;
                    }
                }
                dt.Rows.Add(row);
            }
            return dt;
        }

        /// <summary>
        /// 按列名映射查询结果为实体列表
        /// </summary>
        public static List<T> ConvertToModel<T>(DbDataReader dr)
        {
            var list = new List<T>();
            var props = MapColumns(typeof(T), Enumerable.Range(0, dr.FieldCount).Select(dr.GetName));
            var values = new object[dr.FieldCount];
            while (dr.Read())
            {
                dr.GetValues(values);
                list.Add(ConvertToModel<T>(values, props));
            }
            return list;
        }

        /// <summary>
        /// 按列序号映射查询结果为实体列表（第i列对应第i个属性）
        /// </summary>
        public static List<T> ConvertToModelByIndex<T>(DbDataReader dr)
        {
            var list = new List<T>();
            var props = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanWrite).ToArray();
            while (dr.Read())
            {
                T model = Activator.CreateInstance<T>();
                for (int i = 0; i < dr.FieldCount && i < props.Length; i++)
                {
                    SetValue(model, props[i], dr.GetValue(i));
                }
                list.Add(model);
            }
            return list;
        }

        /// <summary>
        /// 可写属性，按名称（不区分大小写）索引
        /// </summary>
        private static Dictionary<string, PropertyInfo> GetProps(Type type)
        {
            var props = new Dictionary<string, PropertyInfo>(StringComparer.OrdinalIgnoreCase);
            foreach (var prop in type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanWrite))
            {
                if (!props.ContainsKey(prop.Name))
                {
                    props.Add(prop.Name, prop);
                }
            }
            return props;
        }

        /// <summary>
        /// 各列对应的属性：按列名找，找不到时忽略下划线再找（列sheet_no对应属性SheetNo）；无对应属性为null
        /// </summary>
        private static PropertyInfo[] MapColumns(Type type, IEnumerable<string> columnNames)
        {
            var props = GetProps(type);
            return columnNames.Select(columnName =>
            {
                PropertyInfo prop;
                if (props.TryGetValue(columnName, out prop))
                {
                    return prop;
                }
                string name = columnName.Replace("_", "");
                return props.Values.FirstOrDefault(p => string.Equals(p.Name.Replace("_", ""), name, StringComparison.OrdinalIgnoreCase));
            }).ToArray();
        }

        /// <summary>
        /// 一行的值按列对应的属性赋给新实体
        /// </summary>
        private static T ConvertToModel<T>(object[] values, PropertyInfo[] props)
        {
            T model = Activator.CreateInstance<T>();
            for (int i = 0; i < props.Length; i++)
            {
                if (props[i] != null)
                {
                    SetValue(model, props[i], values[i]);
                }
            }
            return model;
        }

        private static void SetValue(object model, PropertyInfo prop, object value)
        {
            if (value == null || value == DBNull.Value)
            {
                return;
            }
            Type type = Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType;
            try
            {
                if (type.IsInstanceOfType(value))
                {
                    prop.SetValue(model, value, null);
                }
                else if (type == typeof(string))
                {
                    prop.SetValue(model, value is byte[] ? Encoding.UTF8.GetString((byte[])value) : value.ToString(), null);
                }
                else if (value is string && string.IsNullOrWhiteSpace((string)value))
                {
                    return;
                }
                else if (type.IsEnum)
                {
                    prop.SetValue(model, Enum.Parse(type, value.ToString(), true), null);
                }
                else if (type == typeof(bool) && value is string)
                {
                    string s = ((string)value).Trim();
                    prop.SetValue(model, s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase), null);
                }
                else
                {
                    prop.SetValue(model, Convert.ChangeType(value, type), null);
                }
            }
            catch (Exception)
            {
                //类型不匹配的值不映射
            }
        }
    }
}
