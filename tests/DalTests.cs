/*
 * Reads drive models and status codes from the sample database and checks the row counts, the null
 * sub-model and the error path of a bad filter.
 */
using System.Collections.Generic;
using ELLATRO.CANopenTestTool.DAL;
using ELLATRO.CANopenTestTool.Model;
using Xunit;

namespace ELLATRO.CANopenTestTool.Tests
{
	public class DalTests
	{
		[Fact]
		public void DriveModelsAreReadWithEmptySubModelsAsNull()
		{
			List<DriveModelsInfo> models = new DriveModels().GetDriveModelsList();
			Assert.Equal(5, models.Count);
			Assert.Null(models[0].SubModelNo_ID);
			Assert.Equal(1, models[1].SubModelNo_ID);
			Assert.True(models[1].InputBit0IsIndex_YN);
			Assert.Equal("1,2,3,4", models[0].InputIndexArray_CD);
		}

		[Fact]
		public void StatusAndAlarmCodesAreReadAllOrFilteredAndABadFilterGivesNull()
		{
			StatusAndAlarmCode codes = new StatusAndAlarmCode();
			Assert.Equal(68, codes.GetStatusAndAlarmCodeList().Count);
			// The filter is a condition on the code table: 64 of the 68 codes support CANopen.
			Assert.Equal(64, codes.GetStatusAndAlarmCodeList("SupportCANopen_YN = True").Count);
			// An unknown column makes the query fail, so the list is null and ErrorMessage names
			// the column.
			Assert.Null(codes.GetStatusAndAlarmCodeList("NoSuchColumn = 1"));
			Assert.Contains("NoSuchColumn", codes.ErrorMessage);
		}
	}
}
