/*
 * Describes one status or alarm bit; the form groups codes by Type_CD and gives each a lamp with
 * value Bit_NR and caption Name_TX.
 */
namespace ELLATRO.CANopenTestTool.Model
{
    /// <summary>
    /// One status or alarm bit definition.
    /// </summary>
    public class StatusAndAlarmCodeInfo
    {
        public string Type_CD { get; set; }
        public int Bit_NR { get; set; }
        public string Name_TX { get; set; }
        public bool IsFault_YN { get; set; }
        public bool SupportCANopen_YN { get; set; }
        public bool IsAlarm_YN { get; set; }
        public bool IsStatus_YN { get; set; }
    }
}
