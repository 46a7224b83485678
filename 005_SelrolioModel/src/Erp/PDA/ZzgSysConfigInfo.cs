/*
 * One configuration entry, held as id, name and value strings.
 */
namespace Selrolio.Model.Erp.PDA
{
    public class ZzgSysConfigInfo
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string Value { get; set; }
    }
}
