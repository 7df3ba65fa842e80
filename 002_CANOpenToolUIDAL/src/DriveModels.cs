/*
 * Loads every row of the DriveModels_CANopen table into a list of DriveModelsInfo objects, one per
 * row. The constructor builds an AccessHelper from the "Database" app setting. GetDriveModelsList
 * runs a fixed select through that helper and copies each column into the matching property with
 * Convert calls. Failures are not thrown to the caller: the method returns null and leaves the
 * reason in ErrorMessage, so callers should test for null before reading that property.
 */
using System;
using System.Collections.Generic;
using ELLATRO.CANopenTestTool.Model;
using ELLATRO.DatabaseLib;
using System.Data;
using System.Data.OleDb;
using System.Configuration;

namespace ELLATRO.CANopenTestTool.DAL
{
    public class DriveModels
    {
        /// <summary>
        /// Created once in the constructor and reused by every query this instance runs.
        /// </summary>
        AccessHelper m_AccessLib;
        /// <summary>
        /// Holds the reason for the most recent failed load. A successful load does not clear it,
        /// so it only describes the current state right after a null return.
        /// </summary>
        string m_ErrorMessage = string.Empty;

        public DriveModels()
        {
            m_AccessLib = new AccessHelper(ConfigurationManager.AppSettings["Database"]);
        }

        public string ErrorMessage
        {
            get
            {
                return m_ErrorMessage;
            }
            set
            {
                m_ErrorMessage = value;
            }
        }


        /// <summary>
        /// Returns an empty list when the table has no rows, and null when the query or any row
        /// conversion fails.
        /// </summary>
        public List<DriveModelsInfo> GetDriveModelsList()
        {
            string strSql = string.Format("Select * From [DriveModels_CANopen]");

            try
            {
                string strError = string.Empty;
                DataSet dsDriveModels = m_AccessLib.GetDataSet(strSql, ref strError);

                // A null DataSet or one without tables counts as failure, and the helper's error
                // text is passed on through ErrorMessage.
                if (dsDriveModels == null || dsDriveModels.Tables.Count == 0)
                {
                    m_ErrorMessage = strError;
                    return null;
                }
                else
                {
                    List<DriveModelsInfo> listDriveModels = new List<DriveModelsInfo>();

                    // Only the first table of the DataSet is read.
                    for (int i = 0; i < dsDriveModels.Tables[0].Rows.Count; i++)
                    {
                        DriveModelsInfo infoDriveModel = new DriveModelsInfo();

                        infoDriveModel.CompanyFlag_CD = Convert.ToString(dsDriveModels.Tables[0].Rows[i]["CompanyFlag_CD"]);
                        infoDriveModel.ModelNo_ID = Convert.ToInt32(dsDriveModels.Tables[0].Rows[i]["ModelNo_ID"]);
                        // SubModelNo_ID is the only column checked for DBNull, so a row with no
                        // sub model gets null rather than 0. The other numeric and boolean columns
                        // go straight to Convert, which throws InvalidCastException on DBNull.
                        // That exception is caught below, so one such row makes the whole call
                        // return null. Text columns read through Convert.ToString become an empty
                        // string instead.
                        if (dsDriveModels.Tables[0].Rows[i]["SubModelNo_ID"] == DBNull.Value)
                        {
                            infoDriveModel.SubModelNo_ID = null;
                        }
                        else
                        {
                            infoDriveModel.SubModelNo_ID = Convert.ToInt32(dsDriveModels.Tables[0].Rows[i]["SubModelNo_ID"]);
                        }
                        infoDriveModel.Current_NR = Convert.ToDouble(dsDriveModels.Tables[0].Rows[i]["Current_NR"]);
                        infoDriveModel.InputCount_NR = Convert.ToInt32(dsDriveModels.Tables[0].Rows[i]["InputCount_NR"]);
                        infoDriveModel.InputIndexArray_CD = Convert.ToString(dsDriveModels.Tables[0].Rows[i]["InputIndexArray_CD"]);

                        infoDriveModel.EDSFileName_TX = Convert.ToString(dsDriveModels.Tables[0].Rows[i]["EDSFileName_TX"]);
                        infoDriveModel.EDSFileNameNew_TX = Convert.ToString(dsDriveModels.Tables[0].Rows[i]["EDSFileNameNew_TX"]);
                        infoDriveModel.OutputCount_NR = Convert.ToInt32(dsDriveModels.Tables[0].Rows[i]["OutputCount_NR"]);
                        infoDriveModel.IsQDrive_YN = Convert.ToBoolean(dsDriveModels.Tables[0].Rows[i]["IsQDrive_YN"]);
                        infoDriveModel.QSegmentCount_NR = Convert.ToInt32(dsDriveModels.Tables[0].Rows[i]["QSegmentCount_NR"]);
                        infoDriveModel.OutputIndexArray_CD = Convert.ToString(dsDriveModels.Tables[0].Rows[i]["OutputIndexArray_CD"]);
                        infoDriveModel.PartNumber_TX = Convert.ToString(dsDriveModels.Tables[0].Rows[i]["PartNumber_TX"]);
                        infoDriveModel.InputBit0IsIndex_YN = Convert.ToBoolean(dsDriveModels.Tables[0].Rows[i]["InputBit0IsIndex_YN"]);

                        infoDriveModel.Series_TX = Convert.ToString(dsDriveModels.Tables[0].Rows[i]["Series_TX"]);
                        infoDriveModel.StatusCodeType_CD = Convert.ToString(dsDriveModels.Tables[0].Rows[i]["StatusCodeType_CD"]);
                        infoDriveModel.AlarmCodeType_CD = Convert.ToString(dsDriveModels.Tables[0].Rows[i]["AlarmCodeType_CD"]);
                        infoDriveModel.SupportHardStop_YN = Convert.ToBoolean(dsDriveModels.Tables[0].Rows[i]["SupportHardStop_YN"]);
                        infoDriveModel.StepDrive_YN = Convert.ToBoolean(dsDriveModels.Tables[0].Rows[i]["StepDrive_YN"]);

                        listDriveModels.Add(infoDriveModel);
                    }

                    return listDriveModels;
                }
            }
            catch (Exception ex)
            {
                // Conversion errors and helper exceptions both land here, and the rows already
                // built are discarded.
                m_ErrorMessage = ex.Message;
                return null;
            }
        }
    }
}
