/*
 * Runs the popup search for reconcile runs. InitView initializes the search view on the popup
 * control and may store a preset run key in state. InitialLoad copies that key into the key edit
 * box before the base load, and PerformSearch turns the box's text into filters for the base
 * search. The preset key lives in state under one name and is cleared along with the other state
 * settings.
 */
using System;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Search;
using Welririx.UI.Web.Controls;



namespace Welririx.Billing
{
	/// <summary>
	/// ReconcileRun SearchApplet
	/// </summary>
	public class ReconcileAccountRunSearchPopupApplet : SearchApplet
	{
		//Resource Code
		public struct ResultCodesApplet
		{
			/// <summary>
			/// Code attached to the error result when the key box can be found neither by value nor
			/// as an EditBox.
			/// </summary>
			public const long FAILEDOperation = 0;
		}
		
		private const string m_RECONCILERUNLOOKUPKEYSEARCHPage = "ReconcileAccountRunSearchPopup.ascx"; 

		private const string m_PRODUCTFAMILY			= "Billing";

		private const string SVRECONCILERUNKEY			= "ReconcileRunKey";

		private const string m_RECONCILERUNKEYEditBox	= "SearchEdit_ebReconcileRunKey";
		
		protected override string PageUrl
		{
			get
			{
				return this.PagePath + "/" + m_RECONCILERUNLOOKUPKEYSEARCHPage;
			}
		}

		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			// Removes the preset key so the next popup does not open with an old value.
			ClearStateValue(SVRECONCILERUNKEY);
		}
	
		public Result InitView(int p_iReconcileRunKey)
		{
			Result res = Result.Success;

			res += base.InitView(true, true, PageUrl);
	
			if ((res.IsSuccess))
			{
				// A key equal to NullDefault.IntDefault means none was given, so nothing is stored
				// and SetControlValues leaves the box alone.
				if (p_iReconcileRunKey != NullDefault.IntDefault)
				{
					SaveStateValue(SVRECONCILERUNKEY, p_iReconcileRunKey);
				}
			}
			return res;
		}

		protected override Result InitialLoad()
		{
			Result res = Result.Success;

			res += SetControlValues();

			if ((res.IsSuccess))
			{                            
				res += base.InitialLoad();
			}
	
			return res;
		}

		public override Result PerformSearch()
		{
			Result res = Result.Success;
	
			DBOperativeCollection dbOperativeCollection = new DBOperativeCollection();

			int iReconcileRunKey = NullDefault.IntDefault;

			string sReconcileRunKey = NullDefault.StringDefault;
	
			res += GetFormControlValue(m_RECONCILERUNKEYEditBox, ref sReconcileRunKey);

			if ((res.IsSuccess))
			{			
				if (sReconcileRunKey != NullDefault.StringDefault)
				{
					// For example, the text "42" becomes 42 and adds the filter
					// ReconcileRun.ReconcileRunKey = 42 below.
					iReconcileRunKey = Converter.CastToInt(sReconcileRunKey);
				}
	
				if (iReconcileRunKey != NullDefault.IntDefault)
				{
					dbOperativeCollection.Add(new IDOperativeByCommonID(m_PRODUCTFAMILY,
						"ReconcileRun.ReconcileRunKey",ComparisonOperator.Equal, iReconcileRunKey));
				}
							
				// Added on every search, whether or not a key was typed, so the query always
				// carries ReconcileRunKey > 1; 1 is the key that SetReconcileRunTaskCondition
				// gives new task conditions in the task manager applet.
				dbOperativeCollection.Add(new IDOperativeByCommonID(m_PRODUCTFAMILY,
					"ReconcileRun.ReconcileRunKey",ComparisonOperator.GreaterThan, 1));
								
				res += base.PerformSearch(dbOperativeCollection, false);
			}
	
			return res;
		}

		private Result SetControlValues()
		{
			Result res = Result.Success;

			// ReconcileRunKey 
			
			object objReconcileRunKey = GetStateValue(SVRECONCILERUNKEY);
	
			if (objReconcileRunKey != null)
			{
				res += SetControlValue(m_RECONCILERUNKEYEditBox, Converter.CastToInt(objReconcileRunKey));
			}

			return res;

		}

		/// <summary>
		/// Looks the value up first with GetControlValueContaining. Only when that returns null
		/// does it fall back to finding the EditBox by its decorated name and reading Text. A
		/// non-null value with zero length leaves p_ControlValue as the caller set it, and
		/// PerformSearch treats that as no key.
		/// </summary>
		private Result GetFormControlValue(string p_ControlName, ref string p_ControlValue)
		{
			Result res = Result.Success;

			object objControlValue = GetControlValueContaining(p_ControlName);

			if (objControlValue != null)
			{	
				if (Converter.CastToString(objControlValue).Length > 0)
				{
					p_ControlValue = Converter.CastToString(objControlValue);
				}
			}
			else
			{
				EditBox ebControl = FindControl(GetDecoratedName(p_ControlName)) as EditBox;

				if (ebControl != null)
				{				
					p_ControlValue = ebControl.Text;
				}
				else
				{
					res += new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error,
						"GetFormControlValue:- Unable to get " + p_ControlName + 
						" control value. in GetFormControlValue().");

				}
			}

			
			return res;
		}
	}
}
