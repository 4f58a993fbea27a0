using System.Data;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.Billing
{
	/// <summary>
	/// An account of the Account table, loaded by its number.
	/// </summary>
	public class Account : BusinessComponent, IAccount
	{
		private string m_strNumber = NullDefault.StringDefault;
		private string m_strName = NullDefault.StringDefault;

		public string Number
		{
			get { return m_strNumber; }
			set { m_strNumber = value; }
		}

		public string Name
		{
			get { return m_strName; }
			set { m_strName = value; }
		}

		/// <summary>
		/// Loads the account with the number Number; no such account gives Result.NoDataFound.
		/// </summary>
		public Result LoadByID()
		{
			Result objResult = Result.Success;

			DataTable l_dtAccount = ProductDatabase.Query("SELECT Name FROM Account WHERE Number = @p0", m_strNumber);
			if (l_dtAccount.Rows.Count > 0)
			{
				m_strName = Converter.CastToString(l_dtAccount.Rows[0]["Name"]);
			}
			else
			{
				objResult += Result.NoDataFound;
			}

			return objResult;
		}
	}
}
