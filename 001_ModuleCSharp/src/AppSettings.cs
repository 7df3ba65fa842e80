using System;
using System.Configuration;

namespace ELLATRO.CANopenTestTool.Common
{
	/// <summary>
	/// Settings that the commands read: one from App.config, one from the chosen drive model.
	/// </summary>
	public static class AppSettings
	{
		public static bool ARMVersionIs300AOrLater = Convert.ToBoolean(ConfigurationManager.AppSettings["ARMVersionIs300AOrLater"]);
		public static bool InputBit0IsIndex_YN;
	}
}
