/*
 * Edits the condition of a calendar-based reconcile task. The condition object lives in applet
 * state under one key. The TaskConfig setter loads it from XML or builds a default one, and
 * InitialLoad copies it into the edit boxes. OnValidate or GetCondition read the boxes back, check
 * each value against the account, group or subgroup components, and save the object again. The
 * TaskConfig getter serializes the saved object back to XML, and an account-number popup can fill
 * whichever edit box raised it.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Business;
using Welririx.Core.BatchProcessing;
using Welririx.Resources;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.Billing
{
	public partial class ReconcileAccountRunTaskManagerApplet : ContainedVisualApplet, ICalendarBasedTaskApplet
	{
		/// <summary>
		/// File name of the rendered control; PageUrl and TaskConfigPageName both return it.
		/// </summary>
		private const string m_RECONCILEACCOUNTTASKCONDITIONAscx	 = "ReconcileAccountRunTaskManager.ascx";
	
		private const string m_ACCOUNTMoniker					= "Welririx.Billing.Account";
	
		private const string m_ACCOUNTGROUPMoniker				= "Welririx.Billing.AccountGroup";
	
		private const string m_SUBGROUPMoniker					= "Welririx.Billing.SubGroup";

		private const string m_ACCOUNTNUMBERPOPUPMoniker			= "Welririx.Billing.AccountNumberPopupApplet";

		/// <summary>
		/// Node name passed to GetBillingBatchManagerConfigInfo when defaults are read for a new
		/// condition.
		/// </summary>
		private const string m_ReconcileRunTASKXMLNode			= "ReconcileRunInputs";

		/// <summary>
		/// State key for the one ReconcileRunTaskCondition that the methods share; those that read
		/// or edit it first re-fetch it from state into m_ReconcileRunConfig.
		/// </summary>
		private const string m_SVRECONCILERUNTASKCONDITION		= "ReconcileRunTaskCondition";

		private const string m_RECONCILERUNMoniker				= "Welririx.Billing.ReconcileRun";

		private const string m_FROMACCOUNTNUMBEREditBox			= "ebFromAccountNumber";

		private const string m_TOACCOUNTNUMBEREditBox			= "ebToAccountNumber";

		private const string m_GROUPCYCLEEditBox				= "ebGroupCycle";
	
		private const string m_SUBGROUPEditBox					= "ebSubgroup";

		private const string m_COMMITINTERVALEditBox			= "ebCommitInterval";
		
		/// <summary>
		/// Result code passed to ShowErrorMessage for every invalid-field notice.
		/// </summary>
		private const int m_LocalErrorCode						= 100;

		/// <summary>
		/// Working copy of the condition, refilled from state by GetReconcileRunStateValue in
		/// several methods, so edits last only once SaveStateValue stores it.
		/// </summary>
		private ReconcileRunTaskCondition m_ReconcileRunConfig	= null;

		/// <summary>
		/// Resource Code
		/// </summary>		
		private struct AppletResultCodes
		{
			public const long NULLComponent				= 0;
			public const long NOTFOUNDControl			= 1;
			public static long UNABLEToReadResourceFile = 2;
			public static long FAILOperation			= 3;
		}

		protected override string PageUrl
		{
			get
			{
				return this.PagePath + "/" + m_RECONCILEACCOUNTTASKCONDITIONAscx;
			}
		}

		public string TaskConfig
		{
			get 
			{
				XmlSerializer serializer = new XmlSerializer(typeof(ReconcileRunTaskCondition));
				StringBuilder sb = new StringBuilder();
				StringWriter sw = new StringWriter(sb);
				Result res = Result.Success;

				// If no condition is in state, nothing is serialized and the getter returns an
				// empty string, the same form the setter treats as a new task.
				res = GetReconcileRunStateValue(m_SVRECONCILERUNTASKCONDITION, out m_ReconcileRunConfig);

				if (res.IsSuccess)
				{
					if (m_ReconcileRunConfig != null)
					{
						serializer.Serialize(sw, m_ReconcileRunConfig);
					}
				}


				return sb.ToString();
			}
			set 
			{ 
				XmlSerializer serializer = new XmlSerializer(typeof(ReconcileRunTaskCondition));
				StringReader sr = null;

				// An empty config is a new task: it gets a new condition with the defaults, which
				// is written back to state.
				if (value.Length > 0)
				{
					// value must not be null, because its Length is read first. Non-empty text is
					// parsed with DTDs prohibited and no XmlResolver, so no external entities are
					// resolved.
					sr = new StringReader(value);
					XmlReaderSettings settings = new XmlReaderSettings();
					settings.DtdProcessing = DtdProcessing.Prohibit;
					settings.XmlResolver = null;
					m_ReconcileRunConfig = (ReconcileRunTaskCondition)serializer.Deserialize(XmlReader.Create(sr, settings));			
				}
				else
				{
					m_ReconcileRunConfig = new ReconcileRunTaskCondition();
					// The Result is discarded here, so the condition is saved below even when the
					// default lookup reported an error.
					SetReconcileRunTaskCondition();
				}

				// Saving in both branches means InitialLoad, GetControlValues and the getter find
				// a condition in state after any assignment.
				SaveStateValue (m_SVRECONCILERUNTASKCONDITION, m_ReconcileRunConfig);			
			}		 
		}

		public string TaskConfigPageName
		{
			get { return m_RECONCILEACCOUNTTASKCONDITIONAscx; }
		}

		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			// Drops the saved condition so the next task does not start with the previous one.
			ClearStateValue(m_SVRECONCILERUNTASKCONDITION);
		}

		public Result InitViewEx(object p_Key, string p_Id, string p_sConfig)
		{
			// Calling InitViewEx with TaskKey = 1.
			return InitViewEx(p_Key, p_Id, p_sConfig, 1);
		}

		public Result InitViewEx(object p_Key, string p_Id, string p_sConfig, int taskKey)
		{
			// Forwards to the five-argument InitViewEx with null as the fifth argument.
			return InitViewEx(p_Key, p_Id, p_sConfig, taskKey, null);
		}

		protected override Result InitialLoad()
		{
			Result res = Result.Success;
			
			// The field stays null until TaskConfig or a state read sets it, and while it is null
			// the boxes are not filled.
			if (m_ReconcileRunConfig != null)
			{
				res += SetControlValues();
			}
			
			return res;
		}
		public override Result OnValidate()
		{
			Result res = Result.Success;

			// Reading the boxes also validates them and saves the condition; the Result carries
			// any lookup error or invalid-field notice.
			res += GetControlValues();

			return res;
		}

		public Result GetCondition(int scheduleKey, out object condition)
		{
			Result res = Result.Success;
			condition = null;
			// The condition is re-read from state so the caller gets the object just saved; on any
			// failure, condition stays null.
			res = GetControlValues();
			res += GetReconcileRunStateValue(m_SVRECONCILERUNTASKCONDITION, out m_ReconcileRunConfig);
			if (res.IsSuccess)
			{
				condition = m_ReconcileRunConfig;
			}
		
			return res;
		}		
		public Result OnClickAccountNumberCustomPopup()
		{
			Result res = Result.Success;
			// VContext.SourceID names the box that raised the click, so the popup serves whichever
			// account box was used, and the box's current text goes to the child applet.
			string sAccountNumber = Converter.CastToString(GetControlValue(GetDecoratedName(VContext.SourceID)));

			res += CallChildApplet(m_ACCOUNTNUMBERPOPUPMoniker, 
				new EventDelegate(OnAccountNumberPopupClosed), sAccountNumber);

			return res;
		}
		
		public Result OnAccountNumberPopupClosed(params object[] p_SelectedAccountInfo)
		{
			Result res = Result.Success;

			// A close with no arguments, or with something other than a GridState, leaves the box
			// unchanged.
			if (p_SelectedAccountInfo.Length > 0)
			{
				GridState gsSelectedValues = p_SelectedAccountInfo[0] as GridState;

				if (gsSelectedValues != null)
				{        
					// Only the first selected row is used; its Account.Number cell is written into
					// the box named by VContext.SourceID.
					GridState.GridRow gvRow = gsSelectedValues.SelectedRows[0];

					string sAccountNumber = Converter.CastToString(gvRow.Cells["Account.Number"].Value);

                    res += SetControlValue(GetDecoratedName(VContext.SourceID), sAccountNumber);
				}
			}
	
			return res;
		}

		private Result AssignValueToControl(string p_sControlID, string p_sValue)
		{
			Result res = Result.Success;

			res += SetControlValue(GetDecoratedName(p_sControlID), p_sValue);

			// A failed set is reported again with NOTFOUNDControl and the control ID.
			if (!res.IsSuccess)
			{
				res += new Result(this, AppletResultCodes.NOTFOUNDControl, ResultSeverity.Error,
					"Control not found " + p_sControlID + " in AssignValueToControl().");
			}

			return res;
		}

		private Result AssignValueToControl(string p_sControlID, int p_iValue)
		{
			Result res = Result.Success;

			res += SetControlValue(GetDecoratedName(p_sControlID), p_iValue);

			if (!res.IsSuccess)
			{
				res += new Result(this, AppletResultCodes.NOTFOUNDControl, ResultSeverity.Error,
					"Control not found " + p_sControlID + " in AssignValueToControl().");
			}

			return res;
		}


		/// <summary>
		/// Reads the boxes into the saved condition in a fixed order: from account, to account,
		/// group cycle, subgroup, RunBy from the current user, then commit interval. Each step runs
		/// only while the Result is a success, so the first failure skips the rest, but the
		/// condition is still saved to state.
		/// </summary>
		private Result GetControlValues()
		{
			Result res = Result.Success;

			res = GetReconcileRunStateValue(m_SVRECONCILERUNTASKCONDITION, out m_ReconcileRunConfig);

			// One buffer serves every box; GetFormControlValue overwrites it each time, so no
			// value carries over from one box to the next.
			string		sControlValue	= NullDefault.StringDefault;
			bool		bValidate		= NullDefault.BoolDefault;

			if (res.IsSuccess)
			{
				if (m_ReconcileRunConfig != null)
				{
					res += GetFormControlValue(m_FROMACCOUNTNUMBEREditBox, ref sControlValue);
					if (res.IsSuccess)
					{
						// A box holding NullDefault.StringDefault skips the lookup and counts as
						// valid, so an unset field is stored as that default.
						bValidate = true;
						if (sControlValue != NullDefault.StringDefault)
						{
							res += ValidateAccountNumber(sControlValue, out bValidate);
						}
						if((res.IsSuccess) && (bValidate != false))
						{
							m_ReconcileRunConfig.AccountFrom = sControlValue;
						}
						else
						{
							res += ShowErrorMessage(m_LocalErrorCode, "INVALIDFromAccountNumber");
						}
					}

					if (res.IsSuccess)
					{
						res += GetFormControlValue(m_TOACCOUNTNUMBEREditBox, ref sControlValue);
						if (res.IsSuccess)
						{
							bValidate = true;
							if (sControlValue != NullDefault.StringDefault)
							{
								res += ValidateAccountNumber(sControlValue, out bValidate);
							}
							if ((res.IsSuccess) && (bValidate != false))
							{
								m_ReconcileRunConfig.AccountTo = sControlValue;
							}
							else
							{
								res += ShowErrorMessage(m_LocalErrorCode, "INVALIDToAccountNumber");
							}
						}
					}

					if (res.IsSuccess)
					{
						res += GetFormControlValue(m_GROUPCYCLEEditBox, ref sControlValue);
						
						if (res.IsSuccess)
						{
							bValidate = true;
							if (sControlValue != NullDefault.StringDefault)
							{
								res += ValidateCycleGroup(sControlValue, out bValidate);
							}
							if ((res.IsSuccess) && (bValidate != false))
							{
								m_ReconcileRunConfig.Group = sControlValue;
							}
							else
							{
								res += ShowErrorMessage(m_LocalErrorCode, "INVALIDGroupCycle");
							}
						}
					}

					if (res.IsSuccess)
					{
						res += GetFormControlValue(m_SUBGROUPEditBox, ref sControlValue);
						
						if (res.IsSuccess)
						{
							bValidate = true;
							if (sControlValue != NullDefault.StringDefault)
							{
								res += ValidateSubGroup(sControlValue, out bValidate);
							}
							if ((res.IsSuccess) && (bValidate != false))
							{
								m_ReconcileRunConfig.SubGroup = sControlValue;
							}
							else
							{
								res += ShowErrorMessage(m_LocalErrorCode, "INVALIDSubGroup");
							}
						}
					}

					if (res.IsSuccess)
					{
						// An employee ID that trims to NullDefault.StringDefault is replaced by a
						// fixed literal; otherwise the untrimmed ID is stored.
						m_ReconcileRunConfig.RunBy = CurrentUser.Employee.EmployeeID.Trim() == NullDefault.StringDefault ? "****" : CurrentUser.Employee.EmployeeID;
					}

					if (res.IsSuccess)
					{
						res += GetFormControlValue(m_COMMITINTERVALEditBox, ref sControlValue);
						if (res.IsSuccess)
						{
							// The default string gives 0, and text such as "500" gives 500 through
							// Converter.CastToInt.
							m_ReconcileRunConfig.CommitInterval = sControlValue == NullDefault.StringDefault ? 0 : Converter.CastToInt(sControlValue);
						}
					}

					SaveStateValue(m_SVRECONCILERUNTASKCONDITION, m_ReconcileRunConfig);
				}
			}
			
			return res;
		}

		private Result GetFormControlValue(string p_sControlID, ref string p_sControlValue)
		{
			Result res = Result.Success;

			string sControlValue = NullDefault.StringDefault;

			// Reads only by decorated name, with no EditBox fallback; a null control value is an
			// error and yields NullDefault.StringDefault.
			object objControlValue = GetControlValue(GetDecoratedName(p_sControlID));
						
			if (objControlValue != null)
			{                            
				sControlValue = Converter.CastToString(objControlValue);

			}
			else
			{
				res +=new Result(this, AppletResultCodes.NOTFOUNDControl, ResultSeverity.Error,
					"Control " + p_sControlID	+ " NOT FOUND in GetFormControlValue.");
			}

			p_sControlValue = sControlValue;

			return res;
		}


		/// <summary>
		/// Missing state is an error with code 0 and a null out value; an object of another type in
		/// that slot would throw on the cast.
		/// </summary>
		private Result GetReconcileRunStateValue(string p_sValueType, out ReconcileRunTaskCondition p_objStateValue)
		{
			Result res = Result.Success;

			ReconcileRunTaskCondition tmp = null;
			object objValue = GetStateValue(p_sValueType);

			if (objValue != null)
			{
				tmp = (ReconcileRunTaskCondition) objValue;
			}
			else
			{
				res +=new Result(this, 0, ResultSeverity.Error,
					"StateValue NOT FOUND in GetReconcileRunStateValue.");
			}

			p_objStateValue = tmp;

			return res;
		}
		
		private Result SetReconcileRunTaskCondition()
		{
			Result res = Result.Success;

			if (m_ReconcileRunConfig != null)
			{				
				m_ReconcileRunConfig.CommitInterval	= NullDefault.IntDefault;
				// New conditions start with run key 1, and every range and group field starts at
				// its default.
				m_ReconcileRunConfig.ReconcileRunKey	= 1;
				m_ReconcileRunConfig.Group			= NullDefault.StringDefault;
				m_ReconcileRunConfig.AccountFrom		= NullDefault.StringDefault;
				m_ReconcileRunConfig.SubGroup		= NullDefault.StringDefault;
				m_ReconcileRunConfig.AccountTo		= NullDefault.StringDefault;
				res = SetReconcileRunTaskServerDetail();
				SaveStateValue (m_SVRECONCILERUNTASKCONDITION, m_ReconcileRunConfig);
			}
			else
			{
				res +=new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Error,
					"ReconcileRunConfig is NULL in SetReconcileRunTaskCondition().");
			}

			return res;
		}

		private Result SetReconcileRunTaskServerDetail()
		{
			Result res = Result.Success;

			IReconcileRun objReconcileRun = NewComponent(m_RECONCILERUNMoniker, CurrentUser) as IReconcileRun;
			if (objReconcileRun != null)
			{
				System.Collections.Hashtable htConfigInfo = new System.Collections.Hashtable();
				res += objReconcileRun.GetBillingBatchManagerConfigInfo(m_ReconcileRunTASKXMLNode, ref htConfigInfo);

				if (res.IsSuccess)
				{
					// An empty table is not an error and CommitInterval keeps its default; a table
					// without CommitNumber is an error.
					if (htConfigInfo.Count > 0)
					{
						object val = htConfigInfo["CommitNumber"];
						if (val != null)
						{
							m_ReconcileRunConfig.CommitInterval = Converter.CastToInt(val);
						}
						else
						{
							res +=new Result(this, 0, ResultSeverity.Error,
								"ReconcileRun Interval is NULL in SetReconcileRunTaskServerDetail().");							
						}
					}
				}
				else
				{
					res += new Result(this, AppletResultCodes.UNABLEToReadResourceFile, ResultSeverity.Error,
						"Not found Resouce for ReconcileRunInputs in SetReconcileRunTaskServerDetail().");
				}
			}
			else
			{
				res +=new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Error,
					"ReconcileRun is NULL in SetReconcileRunTaskServerDetail().");
			}

			return res;
		}
		
		private Result SetControlValues()
		{
			Result res = Result.Success;

			// Re-reads the condition from state, then fills the boxes in the same order
			// GetControlValues reads them, stopping at the first control that cannot be set.
			res = GetReconcileRunStateValue(m_SVRECONCILERUNTASKCONDITION, out m_ReconcileRunConfig);

			if (res.IsSuccess)
			{				
				if (m_ReconcileRunConfig != null)
				{
					res += AssignValueToControl(m_FROMACCOUNTNUMBEREditBox, m_ReconcileRunConfig.AccountFrom);
					if (res.IsSuccess)
					{
						res += AssignValueToControl(m_TOACCOUNTNUMBEREditBox, m_ReconcileRunConfig.AccountTo);
					}

					if (res.IsSuccess)
					{
						res += AssignValueToControl(m_GROUPCYCLEEditBox, m_ReconcileRunConfig.Group);
					}

					if (res.IsSuccess)
					{
						res += AssignValueToControl(m_SUBGROUPEditBox, m_ReconcileRunConfig.SubGroup);
					}

					if (res.IsSuccess)
					{
						res += AssignValueToControl(m_COMMITINTERVALEditBox, m_ReconcileRunConfig.CommitInterval);
					}
				}
			
			}

			return res;
		}
		
		private Result ShowErrorMessage(int p_iErrorCode, string p_sMessageId)
		{
			Result res = Result.Success;
			// When no string table is loaded, the message ID itself becomes the notice text.
			if (ServerApplication.Strings != null)
			{
				res += ServerApplication.Strings.LoadLocalString(ref p_sMessageId, this, p_sMessageId);
			}
			
			if (res.IsSuccess)
			{
				// The notice carries Notification severity and the caller's code, for example 100
				// with the INVALIDSubGroup text.
				res += new Result(p_iErrorCode, ResultSeverity.Notification, p_sMessageId);
			}

			return res;
		}

		private Result ValidateAccountNumber(string p_sAccountNumber, out bool p_bIsValid)
		{
			Result res		= Result.Success;

			p_bIsValid	= NullDefault.BoolDefault;

			IAccount objAccount = NewComponent(m_ACCOUNTMoniker, CurrentUser) as IAccount;

			if (objAccount != null)
			{
				objAccount.Number = p_sAccountNumber;
				res += objAccount.LoadByID();
				// An account counts as valid only when loading by number both succeeds and finds
				// data; any load error stays in the Result.
				if ((res.IsSuccess) && (!res.IsNoDataFound))
				{
					p_bIsValid = true;
				}
			}
			else
			{
				res +=new Result(this, AppletResultCodes.FAILOperation, ResultSeverity.Error,
					"Failed to allocate Memory to Account's object in ValidateAccountNumber().");
			}

			return res;
		}

		
		private Result ValidateCycleGroup(string p_sCycleGroupCode , out bool p_bIsValid)
		{
			Result res		= Result.Success;
			p_bIsValid	= NullDefault.BoolDefault;
            
			IAccountGroup objAccountGroup	= NewComponent(m_ACCOUNTGROUPMoniker, CurrentUser) as IAccountGroup;

			if (objAccountGroup != null)
			{
				objAccountGroup.Code = p_sCycleGroupCode;
				res += objAccountGroup.LoadByKey();
				// Here only the found-data test decides validity; a load error still reaches
				// GetControlValues through the Result, which it checks.
				if (!res.IsNoDataFound)
				{
					p_bIsValid = true;
				}
			}
			else
			{
				res +=new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Error,
					"Null component AccountGroup in ValidateCycleGroup().");
			}


			return res;
		}

		private Result ValidateSubGroup(string p_sSubGroupCode, out bool p_bIsValid)
		{
			Result res		= Result.Success;
			p_bIsValid	= NullDefault.BoolDefault;

			ISubGroup objSubGroup = NewComponent(m_SUBGROUPMoniker, CurrentUser) as ISubGroup;

			if (objSubGroup != null)
			{
				objSubGroup.Code = p_sSubGroupCode;
				res += objSubGroup.LoadByKey();
				// Same rule as the group cycle check: the subgroup is loaded by code and is valid
				// unless no data was found.
				if (!res.IsNoDataFound)
				{
					p_bIsValid = true;
				}
			}
			else
			{
				res +=new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Error,
					"Null component SubGroup in ValidateSubGroup().");
			}

			return res;
		}
	}
}
