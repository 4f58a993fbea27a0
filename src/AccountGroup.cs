using System.Data;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.Billing
{
	/// <summary>
	/// An account (cycle) group of the AccountGroup table, loaded by its code.
	/// </summary>
	public class AccountGroup : BusinessComponent, IAccountGroup
	{
		private string m_strCode = NullDefault.StringDefault;
		private string m_strDescription = NullDefault.StringDefault;

		public string Code
		{
			get { return m_strCode; }
			set { m_strCode = value; }
		}

		public string Description
		{
			get { return m_strDescription; }
			set { m_strDescription = value; }
		}

		/// <summary>
		/// Loads the group with the code Code; no such group gives Result.NoDataFound.
		/// </summary>
		public Result LoadByKey()
		{
			Result objResult = Result.Success;

			DataTable l_dtGroup = ProductDatabase.Query("SELECT Description FROM AccountGroup WHERE Code = @p0", m_strCode);
			if (l_dtGroup.Rows.Count > 0)
			{
				m_strDescription = Converter.CastToString(l_dtGroup.Rows[0]["Description"]);
			}
			else
			{
				objResult += Result.NoDataFound;
			}

			return objResult;
		}
	}
}
