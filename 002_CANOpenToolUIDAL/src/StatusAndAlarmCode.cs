/*
 * Reads rows of the V_StatusAndAlarmCode view into StatusAndAlarmCodeInfo objects, optionally
 * narrowed by a condition from the caller. It follows the same pattern as the drive model loader:
 * the constructor builds an AccessHelper from the "Database" app setting. On failure the query
 * method returns null and records the reason in ErrorMessage.
 */
using System;
using System.Collections.Generic;
using ELLATRO.CANopenTestTool.Model;
using System.Data.OleDb;
using ELLATRO.DatabaseLib;
using System.Data;
using System.Configuration;
using System.Resources;

namespace ELLATRO.CANopenTestTool.DAL
{
    public class StatusAndAlarmCode
    {
        AccessHelper m_AccessLib;
        /// <summary>
        /// Keeps the last failure's message, and a successful call does not reset it.
        /// </summary>
        string m_ErrorMessage = string.Empty;

        public StatusAndAlarmCode()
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
        /// strFilter is inserted verbatim after Where, so it must be a complete condition. For
        /// example, "Bit_NR = 3" produces "Select * From [V_StatusAndAlarmCode] Where Bit_NR = 3".
        /// A null or empty filter selects all rows.
        /// </summary>
        public List<StatusAndAlarmCodeInfo> GetStatusAndAlarmCodeList(string strFilter="")
        {
            string strSql = string.Empty;
            if (string.IsNullOrEmpty(strFilter))
            {
                strSql = string.Format("Select * From [V_StatusAndAlarmCode]");
            }
            else
            {
                strSql = string.Format("Select * From [V_StatusAndAlarmCode] Where {0}", strFilter);
            }
            try
            {
                string strError = string.Empty;
                DataSet dsStatus = m_AccessLib.GetDataSet(strSql, ref strError);

                // A missing DataSet or table is reported through ErrorMessage with the helper's
                // text and gives null.
                if (dsStatus == null || dsStatus.Tables.Count == 0)
                {
                    m_ErrorMessage = strError;
                    return null;
                }
                else
                {
                    List<StatusAndAlarmCodeInfo> listStatus = new List<StatusAndAlarmCodeInfo>();

                    for (int i = 0; i < dsStatus.Tables[0].Rows.Count; i++)
                    {
                        StatusAndAlarmCodeInfo infoStatus = new StatusAndAlarmCodeInfo();

                        infoStatus.Type_CD = Convert.ToString(dsStatus.Tables[0].Rows[i]["Type_CD"]);
                        // Bit_NR and the four flag columns throw on DBNull through Convert. The
                        // catch below turns that into a null result for the whole list.
                        infoStatus.Bit_NR = Convert.ToInt32(dsStatus.Tables[0].Rows[i]["Bit_NR"]);
                        infoStatus.Name_TX = Convert.ToString(dsStatus.Tables[0].Rows[i]["Name_TX"]);
                        infoStatus.IsFault_YN = Convert.ToBoolean(dsStatus.Tables[0].Rows[i]["IsFault_YN"]);
                        infoStatus.SupportCANopen_YN = Convert.ToBoolean(dsStatus.Tables[0].Rows[i]["SupportCANopen_YN"]);
                        infoStatus.IsAlarm_YN = Convert.ToBoolean(dsStatus.Tables[0].Rows[i]["IsAlarm_YN"]);
                        infoStatus.IsStatus_YN = Convert.ToBoolean(dsStatus.Tables[0].Rows[i]["IsStatus_YN"]);

                        listStatus.Add(infoStatus);
                    }

                    return listStatus;
                }
            }
            catch (Exception ex)
            {
                // A malformed filter or a conversion error ends here and discards any partial
                // list.
                m_ErrorMessage = ex.Message;
                return null;
            }
        }
    }
}
