using System;

namespace Selrolio.Model
{
    /// <summary>
    /// 数据字段说明
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DataDescAttribute : Attribute
    {
        public DataDescAttribute(string name, string type, string desc)
        {
            Name = name;
            Type = type;
            Desc = desc;
        }

        public string Name { get; }
        public string Type { get; }
        public string Desc { get; }
    }
}
