/*
 * Holds one drive model row as plain settable properties; when a model is chosen, the main form
 * reads its part number, counts, index lists and code types.
 */
namespace ELLATRO.CANopenTestTool.Model
{
    /// <summary>
    /// One row of the CANopen drive model table.
    /// </summary>
    public class DriveModelsInfo
    {
        public string CompanyFlag_CD { get; set; }
        public int ModelNo_ID { get; set; }
        /// <summary>
        /// Null when the row has no sub-model.
        /// </summary>
        public int? SubModelNo_ID { get; set; }
        public double Current_NR { get; set; }
        public int InputCount_NR { get; set; }
        /// <summary>
        /// A comma-separated list of numbers, such as "1,2,3,4", turned into a list by
        /// ParseIndexes.
        /// </summary>
        public string InputIndexArray_CD { get; set; }
        public string EDSFileName_TX { get; set; }
        public string EDSFileNameNew_TX { get; set; }
        public int OutputCount_NR { get; set; }
        public bool IsQDrive_YN { get; set; }
        public int QSegmentCount_NR { get; set; }
        public string OutputIndexArray_CD { get; set; }
        public string PartNumber_TX { get; set; }
        public bool InputBit0IsIndex_YN { get; set; }
        public string Series_TX { get; set; }
        /// <summary>
        /// Matched against StatusAndAlarmCodeInfo.Type_CD to pick the status lamps;
        /// AlarmCodeType_CD picks the alarm lamps the same way.
        /// </summary>
        public string StatusCodeType_CD { get; set; }
        public string AlarmCodeType_CD { get; set; }
        public bool SupportHardStop_YN { get; set; }
        public bool StepDrive_YN { get; set; }
    }
}
