/*
 * Member type code and name, each exposed under two property names.
 */
namespace Selrolio.Model.Erp.Other
{
    public class VipGetUiModel
    {
        public string type_no { get; set; }
        public string type_name { get; set; }
        /// <summary>
        /// TypeNo and TypeName only forward to type_no and type_name, so writing either name
        /// changes what both names return.
        /// </summary>
        public string TypeNo
        {
            get
            {
                return type_no;
            }
            set
            {
                type_no = value;
            }
        }
        public string TypeName
        {
            get
            {
                return type_name;
            }
            set
            {
                type_name = value;
            }
        }
    }
}
