/*
 * One operator record: id, password, name, status and job role, all stored as strings.
 */
namespace Selrolio.Model.Erp.Other
{
    public class Operator
    {
        public string OperId { get; set; }
        public string OperPw { get; set; }
        public string OperName { get; set; }
        public string OperStatus { get; set; }
        public string JobRole { get; set; }
    }
}
