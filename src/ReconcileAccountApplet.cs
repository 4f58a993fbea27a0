/*
 * Drives a web page that starts and monitors a batch run which reconciles accounts. One
 * IReconcileRun component is created in SetDefaultValues and stored in CompList under the key
 * "ReconcileRun". Most handlers fetch that same component again by this key and add a
 * NULLComponent error when it is missing. Generate validates the page, collects batch-manager task
 * settings and creates the run, either enabling and queuing its schedule or stamping a start time;
 * when the run starts today, the progress control is swapped in. Refresh reloads the run and, by
 * its last invocation status, moves to the summary page, raises an error or updates the progress
 * labels. A session value named CurrentPage records which view is showing, and InitialLoad reads
 * it to choose between loading the schedule control and filling in the summary's times.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.BatchProcessing;
using Welririx.Core.Business;
using Welririx.Core.ServerApplication;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.Billing
{
    /// <summary>
    /// Reconcile Account Run.
    /// </summary>
    public class ReconcileAccountApplet : VisualApplet
    {
        /// <summary>
        /// Const struct of Result Codes of applet.
        /// </summary>
        public struct ResultCodesApplet
        {
            /// <summary>
            /// Codes attached to the error Results this applet builds, so a caller can tell which
            /// failure happened, such as NULLComponent when the shared run component is missing or
            /// NOCONTROLFound when a control lookup fails.
            /// </summary>
            public const long FAILOperation = 0;
            public const long NOCONTROLFound = 1;
            public const long UNABLEToReadResource = 2;
            public const long NULLComponent = 3;
            public const long UNABLEToReadResourceFile = 4;
            public const long NODATAFound = 5;
            public const long EXCEPTIONReconcileRun = 6;
        }

        /// <summary>
        /// CompList key for the single shared run component. SetDefaultValues adds it under this
        /// key and every other method looks it up with the same key, so the two must match.
        /// </summary>
        private const string m_RECONCILERUN = "ReconcileRun";
        /// <summary>
        /// Monikers passed to NewComponent. The account, group and subgroup components are created
        /// fresh each time one of the validators runs.
        /// </summary>
        private const string m_RECONCILERUNMoniker = "Welririx.Billing.ReconcileRun";
        private const string m_ACCOUNTMoniker = "Welririx.Billing.Account";
        private const string m_ACCOUNTGROUPMoniker = "Welririx.Billing.AccountGroup";
        private const string m_SUBGROUPMoniker = "Welririx.Billing.SubGroup";

        ///Page Urls
        private const string m_RECONCILEACCOUNTPAGEURL		        = "/ReconcileAccount.aspx";

        /// Usercontrols
        private const string m_RECONCILERUNSCHEDULEUC               = "/ReconcileAccountRunSchedule.ascx";
        /// <summary>
        /// Relative paths. Each gets base.PagePath or PagePath put in front before being handed to
        /// SwapView or SetViewPage.
        /// </summary>
        private const string m_RECONCILERUNPROCESSUC                = "/ReconcileAccountRunProgress.ascx";
        /// <summary>
        /// The summary page also serves, without the PagePath prefix, as the CurrentPage session
        /// value that InitialLoad compares against.
        /// </summary>
        private const string m_SUMMARYPage                           = "/ReconcileAccountRunSummary.aspx";

        ///Application Controls
        private const string m_UCCSCHEDULE                           = "uccReconcileSchedule";
        /// <summary>
        /// ID of the user control container that GenerateRun swaps the progress control into.
        /// </summary>
        private const string m_UCCSPROGRESS                          = "uccReconcileRunProgress";
        /// <summary>
        /// Edit boxes that GenerateRun disables once a run started today is in progress, so its
        /// inputs can't be changed on screen.
        /// </summary>
        private const string m_FROMACCOUNTNUMBEREditBox              = "ebFromAccountNumber";
        private const string m_TOACCOUNTNUMBEREditBox                = "ebToAccountNumber";
        private const string m_GROUPEditBox                          = "ebGroup";
        private const string m_SUBGROUPEditBox                       = "ebSubgroup";
        private const string m_STARTDATETIMEEditBox                  = "ebReconcileRunStartDateTime";
        private const string m_NAVBAR                                = "NavBar";
        private const string m_NAVGENERATEButton                     = "btnGenerate"; 
        /// <summary>
        /// Labels filled by ProcessScheduleStatus and CalculateRunningValues with counts and a
        /// percentage or status text, and on the summary page with the elapsed and completion
        /// times.
        /// </summary>
        private const string m_RECONCILEDACCOUNTLabel	             = "lblReconciledAccount";
        private const string m_TOTALACCOUNTTORECONCILELabel	         = "lblTotalAccountToReconcile";
        private const string m_PERCENTPROGRESSLabel	                 = "lblPercentProgress";
        private const string m_ELAPSEDTIMELabel	                     = "lblElapsedTime";
        private const string m_COMPLETEDTIMELabel	                 = "lblCompletedTime";

        /// <summary>
        /// Holds the same control ID as m_STARTDATETIMEEditBox. This copy is used with
        /// GetDecoratedName when the processing method is read or changed.
        /// </summary>
        const string _STARTDATETIME_ControlId                        = "ebReconcileRunStartDateTime"; 
        const string _PROCESSMETHOD_ControlID                        = "rbProcessingMethod";

        /// <summary>
        /// Child applets: the account-number popup returns a grid selection through a delegate, and
        /// the info viewer receives the run key.
        /// </summary>
        private const string m_ACCOUNTNUMBERPOPUPMoniker             = "Welririx.Billing.AccountNumberPopupApplet";
        private const string m_INFOVIEWERAPPLETMoniker               = "Welririx.Billing.ReconcileAccountRunInfoviewerApplet";

        //Session Variables
        private const string m_SVCURRENTPAGE                         = "CurrentPage";

        /// <summary>
        /// Task Name 
        /// </summary>
        private const string m_TASKNAME_XMLNode                      = "ReconcileRunInputs";

        #region reconciledstatuses
        private const string m_COMPLETE = "COMPLETE";
        private const string m_HALTING = "HALTING";
        private const string m_ACTIVE = "ACTIVE";
        private const string m_RUNNING = "RUNNING";
        private const string m_ERROR = "ERROR";
        #endregion

        /// <summary>
        /// Current Page URL.
        /// </summary>
        override protected string PageUrl
        {
            get
            {
                // Full path of the main view. The CurrentPage session value stores only the
                // relative m_RECONCILEACCOUNTPAGEURL, without this prefix.
                return base.PagePath + m_RECONCILEACCOUNTPAGEURL;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ReconcileAccountApplet()
        {}
        #region Applet Services

        /// <summary>
        /// UC Intialization.
        /// </summary>
        /// <returns>Result.</returns>
        override protected Result SetDefaultValues()
        {
            // The base defaults run first, and a new run component is registered only if they
            // succeed.
            Result l_Result = Result.Success;

            //Base Class Implementation
            l_Result += base.SetDefaultValues();

            //add new Reconcile Run to view on page reload
            if (l_Result.IsSuccess)
            {

                // The as cast yields null if the moniker produces no component or one that isn't
                // an IReconcileRun. In that case nothing is added, and later lookups report
                // NULLComponent.
                IReconcileRun l_objReconcileRun = NewComponent(m_RECONCILERUNMoniker,
                    this.CurrentUser) as IReconcileRun;

                if (l_objReconcileRun != null)
                {
                    this.CompList.Add(l_objReconcileRun, m_RECONCILERUN);
                }

            }

            return l_Result;
        }
        /// <summary>
        /// Clean up.
        /// </summary>
        override protected void CleanUpStateSettings()
        {
            //Clean Up State Settings from base class.
            base.CleanUpStateSettings();

            //Clean Up State Created In This App.
            ClearStateValue(m_SVCURRENTPAGE);
        }

        /// <summary>
        /// Initialize the View.
        /// </summary>
        /// <returns>Result.</returns>
        public override Result InitView()
        {
            // Shows the main page and, only if that worked, records it as the current page so that
            // InitialLoad takes the schedule branch.
            Result l_Result = Result.Success;

            l_Result += base.SetViewPage(PageUrl);

            if (l_Result.IsSuccess)
            {
                // The relative URL is stored, which is the form InitialLoad's Equals checks
                // expect.
                SaveStateValue(m_SVCURRENTPAGE, m_RECONCILEACCOUNTPAGEURL);

            }
            return l_Result;
        }

        /// <summary>
        /// InitialLoad to set various control values
        /// </summary>
        /// <returns>Result</returns>
        protected override Result InitialLoad()
        {
            // Runs after the base load. The stored CurrentPage value picks the work to do: on the
            // main page the schedule control is loaded into its container, and on the summary page
            // the elapsed and completion labels are filled. Any other value does nothing more.
            Result l_Result = Result.Success;

            l_Result += base.InitialLoad();

            if (l_Result.IsSuccess)
            {
                String l_StrCurrPage =
                Converter.CastToString(GetStateValue(m_SVCURRENTPAGE));

                // Plain string equality, so the stored value must match the constant exactly, with
                // no PagePath prefix.
                if (l_StrCurrPage.Equals(m_RECONCILEACCOUNTPAGEURL))
                {
                    l_Result += SwapSchedule();

                }
                else if (l_StrCurrPage.Equals(m_SUMMARYPage))
                {
                    // Reached after CalculateCompletedValues has saved the summary page into
                    // CurrentPage and switched the view.
                    l_Result += SetReconcileRunCompletionTime();
                }
            }
            return l_Result;

        }

        /// <summary>
        /// DefaultClear Rule.
        /// </summary>
        /// <returns>Result.</returns>
        public override Result DefaultClearRule()
        {
            // Resets the shared run component's data. A missing component gives a NULLComponent
            // error instead.
            Result l_Result = Result.Success;

            IReconcileRun l_objReconcileRun = CompList.GetByID(m_RECONCILERUN) as IReconcileRun;

            if (l_objReconcileRun != null)
            {
                l_objReconcileRun.Clear();
            }
            else
            {
                l_Result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
                                       "Reconcile Run component is null in DefaultClearRule().");
            }                     

            return l_Result;
        }

        #endregion

        #region Command Services

        #region Account Custom Popup Dialog
        /// <summary>
        /// On Click of AccountNumber Custom popup.
        /// </summary>
        /// <returns></returns>

        public Result OnClickAccountNumberCustomPopup()
        {
            // Reads the current value of the control that raised the click (VContext.SourceID,
            // decorated) and passes it to the account popup as its starting value.
            Result l_Result = Result.Success;           

            string l_strContextSourceValue =
                   Converter.CastToString(GetControlValue(GetDecoratedName(VContext.SourceID)));

           // OnAccountNumberPopupClosed is registered as the callback that receives whatever the
           // popup returns when it closes.
           l_Result += CallChildApplet(m_ACCOUNTNUMBERPOPUPMoniker, new EventDelegate(OnAccountNumberPopupClosed),
                                       l_strContextSourceValue);
                                         
                       
            return l_Result;
        }

        /// <summary>
        /// Event Delegate for Account Popup Closed.
        /// </summary>
        /// <param name="p_SelectedAccountInfo"> dynamically passed in as array</param>
        /// <returns>Result.</returns>
        public Result OnAccountNumberPopupClosed(params object[] p_SelectedAccountInfo)
        {
            // An empty argument array, or a first argument that isn't a GridState, leaves every
            // control unchanged and returns Success.
            Result l_Result = Result.Success;
            if (p_SelectedAccountInfo.Length > 0)
            {
                GridState l_GridState = p_SelectedAccountInfo[0] as GridState;
                if (l_GridState != null)
                {
                    // Takes the first selected row and reads its "Account.Number" cell as a
                    // string.
                    GridState.GridRow l_Row = l_GridState.SelectedRows[0];
                    string l_strAccountNumber = Converter.CastToString(l_Row.Cells["Account.Number"].Value);
                    // Writes the chosen number back into the control identified by
                    // VContext.SourceID, the same decorated ID the popup was opened from.
                    l_Result += SetControlValue(GetDecoratedName(VContext.SourceID), l_strAccountNumber);
                }
            }
            return l_Result;
        }
        #endregion

        /// <summary>
        /// On Click of "Generate" Command.
        /// </summary>		
        /// <returns>Result.</returns>
        public Result OnClickGenerate()
        {
            // The run is generated only when ValidatePageControls returns true. Otherwise Success
            // is returned and nothing is created.
            Result l_Result = Result.Success;

            if (ValidatePageControls())
            {
                l_Result += GenerateRun();
            }

            return l_Result;
        }

        /// <summary>
        /// On Click of Refresh Command.
        /// </summary>		
        /// <returns>Result.</returns>
        public Result OnClickRefresh()
        {
            Result l_Result = Result.Success;

            l_Result += RefreshReconcileRun();

            return l_Result;
        }

        /// <summary>
        /// On Change of the Account Field.
        /// </summary>		
        /// <returns>Result.</returns>
        public Result OnChangeAccountNumber()
        {
            // Reads the changed field with the plain source ID via GetControlValueContaining, then
            // checks that an account with that number exists. An unknown number attaches
            // INVALIDAccountNumber to that field.
            Result l_Result = Result.Success;

            string l_strAccountNumber = Converter.CastToString(GetControlValueContaining(VContext.SourceID));

            l_Result += ValidateAccountNumber(VContext.SourceID, l_strAccountNumber);                        

            return l_Result;

        }

        /// <summary>
        /// On Change of the Group Field.
        /// </summary>		
        /// <returns>Result.</returns>
        public Result OnChangeGroup()
        {
            Result l_Result = Result.Success;

            // The code checked is the one currently held on the run component's AccountGroup, not
            // a value read from the control in this method. A failed lookup marks the source
            // control with INVALIDGroup.
            IReconcileRun l_objReconcileRun = CompList.GetByID(m_RECONCILERUN) as IReconcileRun;
            if (l_objReconcileRun != null)
            {
                l_Result += ValidateGroup(l_objReconcileRun.AccountGroup.Code, VContext.SourceID);                
            }
            else
            {
                l_Result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
                                       "Reconcile Run component is null in OnChangeGroup().");
            }

            return l_Result;
        }

        /// <summary>
        /// On Change of the SubGroup Field.
        /// </summary>				
        /// <returns>Result.</returns>
        public Result OnChangeSubGroup()
        {
            Result l_Result = Result.Success;

            IReconcileRun l_objReconcileRun = CompList.GetByID(m_RECONCILERUN) as IReconcileRun;
            if (l_objReconcileRun != null)
            {

                // Same pattern as OnChangeGroup, using the component's AccountSubGroup code and
                // ValidateSubGroup.
                l_Result += ValidateSubGroup(l_objReconcileRun.AccountSubGroup.Code, VContext.SourceID);
            }
            else
            {
                l_Result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
                                       "Reconcile Run component is null in OnChangeSubGroup().");
            }

            return l_Result;
        }

        /// <summary>
        /// Launch the Reconcile Run Infoviewer.
        /// </summary>
        /// <returns>Result.</returns>
        public Result OnClickReconcileRunInfoviewer()
        {
            Result l_Result = Result.Success;

            IReconcileRun l_objReconcileRun = CompList.GetByID(m_RECONCILERUN) as IReconcileRun;
            if (l_objReconcileRun != null)
            {
                // Opens the info viewer with the run's key. A null delegate means no callback runs
                // when the viewer closes.
                l_Result += CallChildApplet(m_INFOVIEWERAPPLETMoniker, null,
                                             l_objReconcileRun.ReconcileRunKey);
            }
            else
            {
                l_Result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
                                                                      "Reconcile Run component is null in OnClickReconcileRunInfoviewer().");
            }
            return l_Result;

        }

        /// <summary>
        /// Add Another Reconcile Run Clicked
        /// </summary>
        /// <returns>Result</returns>
        public Result OnClickAddAnotherReconcileRun()
        {
            Result l_Result = Result.Success;

            // Clears the run and returns to the create view so that another run can be entered.
            l_Result += RenderCreateReconcileRun();

            return l_Result;
        }
        /// <summary>
        /// Method selected event : hook to show appropriate enabling of 
        /// UI elements.
        /// </summary>
        /// <returns></returns>
        public Result OnProcessingMethodChange()
        {
            Result l_Result = Result.Success;

            // Processing method value 0 disables the start date-time box and any other number
            // enables it. A value that isn't an integer string makes int.Parse throw. GenerateRun
            // reads the same control with the same 0 test.
            if (int.Parse(GetControlValue(GetDecoratedName(_PROCESSMETHOD_ControlID)).ToString()) == 0)
            {
                //Start Date Time
                l_Result += SetControlAttribute(GetDecoratedName(_STARTDATETIME_ControlId), 
                                                "Enabled", "enabled", "False");
            }
            else
            {
                l_Result += SetControlAttribute(GetDecoratedName(_STARTDATETIME_ControlId), 
                                                "Enabled", "enabled", "True");
            }

            return l_Result;
        }        
       
        #endregion

        #region Private Methods

        /// <summary>
        /// Calls the routine to Generate the Reconcile Run.
        /// </summary>
        /// <returns>Result</returns>
        private Result GenerateRun()
        {
            // Creates the run from the page inputs. Results pile up in l_Result, and later steps
            // check l_Result.IsSuccess, so an earlier failure skips them. l_Success and l_RunId
            // are outputs of CreateReconcileRun, and l_RunId carries either a message ID or a
            // status word.
            Result l_Result = Result.Success;

            bool l_Success = false;
            string l_RunId = NullDefault.StringDefault;
            bool l_IsScheduled = false;

            IReconcileRun l_RR = CompList.GetByID(m_RECONCILERUN) as IReconcileRun;

            if (l_RR != null)
            {
                Hashtable l_htReconcileScheduledTaskInfo = new Hashtable();

                //Get the Reconcile Run Task Server Info;				
                l_Result += GetReconcileRunTaskServerDetail(ref l_htReconcileScheduledTaskInfo);

                // GetReconcileRunTaskServerDetail always replaces the table when the component
                // exists. The null check guards the ref value it hands back.
                if (l_Result.IsSuccess && l_htReconcileScheduledTaskInfo!=null)
                {
                    //Check how to process? Form
                    l_IsScheduled = (int.Parse(GetControlValue(GetDecoratedName(_PROCESSMETHOD_ControlID)).ToString()) 
                        == 0);
                    // Method 0 (start box disabled) marks the schedule enabled. Any other method
                    // copies the start date-time control's value into InitiatedDateTime, and that
                    // value must be a DateTime or the cast throws.
                    if (l_IsScheduled)
                    {
                        l_RR.Schedule.ScheduleStatus = BatchScheduleStatus.c_SCHEDULE_ENABLED;  
                    }
                    else
                    {
                        l_RR.InitiatedDateTime = (DateTime)GetControlValue(GetDecoratedName(_STARTDATETIME_ControlId));
                    }

                    //Create the Reconcile Run and the child record
                    l_Result += l_RR.CreateReconcileRun(l_htReconcileScheduledTaskInfo, ref l_RunId, ref l_Success);


                    // All three must hold: scheduled mode, no failed Result and CreateReconcileRun
                    // reporting success.
                    if (l_IsScheduled && l_Result.IsSuccess && l_Success)
                    {
                        // The schedule is handed to the batch manager only for scheduled runs that
                        // were created.
                        BatchManagerProxy.EnqueueWelririxBatchTask(l_RR.Schedule);
                    }

                    if (l_Result.IsSuccess)
                    {
                        // When creation didn't succeed, a non-empty l_RunId is treated as a
                        // resource message ID. It is shown with count 3, so DisplayMessage puts "3
                        // " in front of the localized text.
                        if (!l_Success && l_RunId.Trim() != NullDefault.StringDefault)
                        {
                            l_Result += DisplayMessage(l_RunId, NullDefault.StringDefault, 3);
                        }
                        // The comparison uses upper case, so any casing of "successfullyscheduled"
                        // matches. The localized text is shown with the schedule's starting date
                        // added to its end.
                        if (l_Success && l_RunId.ToUpper().Equals("SUCCESSFULLYSCHEDULED"))
                        {
                            string l_strScheduledSuccessMsg = "SUCCESSFULLYScheduled";
                            l_Result += LoadLocalString(ref l_strScheduledSuccessMsg, l_strScheduledSuccessMsg);

                            l_Result += OpenMessageBox(l_strScheduledSuccessMsg + l_RR.Schedule.TimeSchedule.StartingDate,
                                                       CmdShowMessageBox.MessageBoxType.c_Warning);
                        }
                    }
                                      
                }

                // Applies only when no step failed and the run was created.
                if (l_Result.IsSuccess)
                {
                    if (l_Success)
                    {
                        DateTime l_Initiateddate = l_RR.InitiatedDateTime;
                        // Compares only the short date strings of InitiatedDateTime and the
                        // current time. A run started today switches to the progress control and a
                        // run set for a later day stays on the current view. For example, 10:00
                        // today matches and tomorrow 10:00 does not.
                        if (l_Initiateddate.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
                        {
                            l_Result += SwapView(m_UCCSPROGRESS, PagePath + m_RECONCILERUNPROCESSUC);

                              if (l_Result.IsSuccess)
                              {
                                  // The input boxes are disabled only when the progress control
                                  // swap worked. SetControlEnabled with false queues
                                  // enabled=false.
                                  l_Result += SetControlEnabled(m_FROMACCOUNTNUMBEREditBox, false);
                                  l_Result += SetControlEnabled(m_TOACCOUNTNUMBEREditBox, false);
                                  l_Result += SetControlEnabled(m_GROUPEditBox, false);
                                  l_Result += SetControlEnabled(m_SUBGROUPEditBox, false);
                                  l_Result += SetControlEnabled(m_STARTDATETIMEEditBox, false);                  
                              }    
                        }                    
                        // The Generate button is disabled for every created run, whatever its
                        // date, and RefreshReconcileRun turns it back on while the run is still
                        // pending.
                        l_Result += DisableNavigationButton(m_NAVBAR, m_NAVGENERATEButton, true);
                    }
                }

            }
            else
            {
                l_Result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
                                       "Reconcile Run component is null in GenerateRun().");
            }

            return l_Result;
        }
       
        /// <summary>
        /// Calls the routine to Refresh the Reconcile Run.
        /// </summary>
        /// <returns>Result</returns> 
        private Result RefreshReconcileRun()
        {
            // Reloads the run and branches on the schedule's LastInvocationStatus. The branch
            // reads that status even when LoadByKey adds a failure to the Result.
            Result l_Result = Result.Success;

            IReconcileRun l_objReconcileRun = CompList.GetByID(m_RECONCILERUN) as IReconcileRun;

            if (l_objReconcileRun != null)
            {
                l_Result += l_objReconcileRun.LoadByKey();

                // These five statuses count as finished, including canceled and failed-with-retry
                // cases, so the view moves to the summary page.
                if (l_objReconcileRun.Schedule.LastInvocationStatus == BatchTaskLastInvocationStatus.c_LASTINVOCATION_SUCCESS ||
                    l_objReconcileRun.Schedule.LastInvocationStatus == BatchTaskLastInvocationStatus.c_LASTINVOCATION_COMPLETED_WITH_WARNINGS ||
                    l_objReconcileRun.Schedule.LastInvocationStatus == BatchTaskLastInvocationStatus.c_LASTINVOCATION_REINVOKE_FAILED ||
                    l_objReconcileRun.Schedule.LastInvocationStatus == BatchTaskLastInvocationStatus.c_LASTINVOCATION_FAILED_NEXT_INVOCATION_PENDING 
                    || l_objReconcileRun.Schedule.LastInvocationStatus == BatchTaskLastInvocationStatus.c_LASTINVOCATION_CANCELED)
                {
                    l_Result += CalculateCompletedValues();
                }
                else if (l_objReconcileRun.Schedule.LastInvocationStatus == BatchTaskLastInvocationStatus.c_LASTINVOCATION_INVOCATION_FAILED 
                    || l_objReconcileRun.Schedule.LastInvocationStatus ==BatchTaskLastInvocationStatus.c_LASTINVOCATION_ERROR)
                {
                    // An invocation failure or error adds an EXCEPTIONReconcileRun error telling
                    // the user to close and restart.
                    l_Result += ProcessError();
                }
                else
                {
                    // For any other status the Generate button is turned back on (disable = false)
                    // and, only if that command was queued, the task status drives the progress
                    // labels.
                    l_Result += DisableNavigationButton(m_NAVBAR, m_NAVGENERATEButton, false);
                    if (l_Result.IsSuccess)
                    {
                        l_Result += ProcessScheduleStatus();
                    }
                }
                               
            }
            else
            {
                l_Result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
                                       "Reconcile Run component is null in RefreshReconcileRun().");
            }

            return l_Result;
        }

        /// <summary>
        /// Calculate completed Reconcile Run values and swap to Summary
        /// </summary>
        /// <returns>Result</returns>
        private Result CalculateCompletedValues()
        {
            // CurrentPage is set to the summary page before the view switches, so that the next
            // InitialLoad fills in the elapsed and completion times.
            Result l_Result = Result.Success;

            //Swap to Summary Page.
                      
            SaveStateValue(m_SVCURRENTPAGE, m_SUMMARYPage);
            l_Result += SetViewPage(PagePath + m_SUMMARYPage);
                
            return l_Result;
        }

        /// <summary>
        /// Error processing- Throw Exception
        /// </summary>
        /// <returns></returns>
        private Result ProcessError()
        {
            // Adds no steps of its own. It only returns an EXCEPTIONReconcileRun error Result for
            // the caller to pass along.
            Result l_Result = Result.Success;
            l_Result += new Result(this, ResultCodesApplet.EXCEPTIONReconcileRun, ResultSeverity.Error,
                       "Error occurred in Reconcile Run process. Close and restart Reconcile Run.");
            return l_Result;
        }

        /// <summary>
        /// Process Schedule Status
        /// </summary>
        /// <returns></returns>
        private Result ProcessScheduleStatus()
        {
            Result l_Result = Result.Success;

            IReconcileRun l_objReconcileRun = CompList.GetByID(m_RECONCILERUN) as IReconcileRun;
            if (l_objReconcileRun != null)
            {
                // A running task shows live counts. Every other status resets both count labels to
                // NullDefault.IntDefault and puts a status phrase in the percent label.
                if (l_objReconcileRun.Schedule.TaskStatus == BatchTaskStatus.c_TASKSTATUS_RUNNING)
                {
                    l_Result += CalculateRunningValues();
                }
                else
                {
                    string l_strTaskStatus = NullDefault.StringDefault;
                    // Pending and suspended tasks show " ...Scheduled.", a ready task
                    // "Intializing...". Halted and halting show "Halting...". Any other status
                    // leaves the text empty.
                    if (l_objReconcileRun.Schedule.TaskStatus == BatchTaskStatus.c_PENDING 
                        ||    l_objReconcileRun.Schedule.TaskStatus == BatchTaskStatus.c_TASKSTATUS_SUSPENDED)
                    {
                        l_strTaskStatus = " ...Scheduled.";                       
                    }
                    else if (l_objReconcileRun.Schedule.TaskStatus == BatchTaskStatus.c_TASKSTATUS_READY)
                    {
                        l_strTaskStatus = "Intializing...";                   
                    }
                    else if (l_objReconcileRun.Schedule.TaskStatus == BatchTaskStatus.c_TASKSTATUS_HALTED 
                        || l_objReconcileRun.Schedule.TaskStatus == BatchTaskStatus.c_TASKSTATUS_HALTING)
                    {
                        l_strTaskStatus = "Halting...";                    
                    }

                    //Display the Initializing Message

                    l_Result += SetControlValueContaining(GetDecoratedName(m_RECONCILEDACCOUNTLabel), NullDefault.IntDefault);
                    // These run after the status text is chosen, so a status that matches no
                    // branch still resets the counts and blanks the percent text.
                    l_Result += SetControlValueContaining(GetDecoratedName(m_TOTALACCOUNTTORECONCILELabel), NullDefault.IntDefault);
                    l_Result += SetControlValueContaining(GetDecoratedName(m_PERCENTPROGRESSLabel), l_strTaskStatus);                                       
                }
            }
            else
            {
                l_Result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
                                           "BillRun component is null in ProcessScheduleStatus");
            }

            return l_Result;
        }


        /// <summary>
        /// Calculate  Reconcile Run values - refresh
        /// </summary>
        /// <returns>Result</returns>
        private Result CalculateRunningValues()
        {
            Result l_Result = Result.Success;

            // Keeps NullDefault.DoubleDefault unless the division below runs.
            double l_TotalPercentCompleted = NullDefault.DoubleDefault;

            IReconcileRun l_objReconcileRun = CompList.GetByID(m_RECONCILERUN) as IReconcileRun;
            if (l_objReconcileRun != null)
            {
                // Shown in the percent label when the reload finds no accounts reconciled yet.
                string l_strRunningMessage = "Running...";

                //This is second time loading the as progress is continious - shudnot remove this
                l_Result += l_objReconcileRun.LoadByKey();

                // Labels are touched only when the reload succeeded, so a failed reload leaves
                // whatever the labels showed before.
                if (l_Result.IsSuccess)
                {
                    // Once at least one account is done, both counts are shown along with a
                    // percentage.
                    if (l_objReconcileRun.AccountsReconciled > 0)
                    {
                        l_Result += SetControlValueContaining(GetDecoratedName(m_RECONCILEDACCOUNTLabel),
                                                              l_objReconcileRun.AccountsReconciled);

                        l_Result += SetControlValueContaining(GetDecoratedName(m_TOTALACCOUNTTORECONCILELabel),
                                                              l_objReconcileRun.TotalNumberOfAccounts);

                        //Calculate the progress

                        if (l_objReconcileRun.AccountsReconciled > 0)
                        {
                            // Percentage of done over total, e.g. 37 of 120 gives 30.83, which
                            // Math.Ceiling shows as "31 %".
                            l_TotalPercentCompleted = Converter.CastToDouble(l_objReconcileRun.AccountsReconciled)/
                                Converter.CastToDouble(l_objReconcileRun.TotalNumberOfAccounts) * 100;
                        }

                        l_Result += SetControlValueContaining(GetDecoratedName(m_PERCENTPROGRESSLabel),
                                                              Math.Ceiling(l_TotalPercentCompleted) + " %");
                    }
                    else
                    {
                        l_Result += SetControlValueContaining(GetDecoratedName(m_PERCENTPROGRESSLabel), l_strRunningMessage);
                    }
                }

            }
            else
            {
                l_Result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
                                       "ReconcileRun component is null in CalculateRunningValues");
            }

            return l_Result;
        }


        /// <summary>
        /// For calculating the Time the Run has elapsed for.
        /// </summary>
        /// <param name="p_objReconcileRun"></param>
        /// <param name="p_sTimeElapsed"></param>
        /// <param name="p_sCompletionTime"></param>
        /// <returns></returns>
        private Result CalculateElapsedTime(ref IReconcileRun p_objReconcileRun, out string p_sTimeElapsed, out string p_sCompletionTime)
        {
            // Turns the run's total elapsed time into display text. GetTotalTimeElapsed fills the
            // end time and a duration. The duration is split into hours and minutes by dividing by
            // 60, so it is treated as minutes.
            Result l_Result = Result.Success;

            double l_Hours = NullDefault.DoubleDefault;
            double l_Mins = NullDefault.DoubleDefault;

            p_sTimeElapsed = NullDefault.StringDefault;
            p_sCompletionTime = NullDefault.StringDefault;
            double l_DblDuration = NullDefault.DoubleDefault;
            DateTime l_dtEndTime = NullDefault.DateTimeDefault;

            // Its Result is added in, but the strings below are built even when it fails, from
            // whatever values l_dtEndTime and l_DblDuration hold at that point.
            l_Result += p_objReconcileRun.GetTotalTimeElapsed(ref l_dtEndTime, ref l_DblDuration);

            //Hours
            l_Hours = Math.Floor(l_DblDuration / 60);

            //Minutes
            l_Mins = Math.Ceiling(l_DblDuration % 60);

            // Hours are rounded down and leftover minutes rounded up, e.g. 125.4 gives 2 hours and
            // ceil(5.4) = 6, so "2 Hours and 6 Minutes".
            p_sTimeElapsed = l_Hours + " Hours and " + l_Mins + " Minutes";
            // "hh:mm tt" is a 12-hour clock with the AM/PM designator, e.g. 14:05 becomes "02:05
            // PM".
            p_sCompletionTime = l_dtEndTime.ToString("hh:mm tt");
            return l_Result;
        }

        /// <summary>
        /// To Get the Reconcile Run Task Attributes
        /// </summary>
        /// <param name="p_htReconcileScheduledTaskInfo"></param>
        /// <returns></returns>
        private Result GetReconcileRunTaskServerDetail(ref Hashtable p_htReconcileScheduledTaskInfo)
        {
            // Builds the key/value table CreateReconcileRun needs from two sources: the
            // batch-manager config for the "ReconcileRunInputs" node, minus its server entries,
            // plus the schedule task's own info.
            Result l_Result = Result.Success;

            IReconcileRun l_objReconcileRun = CompList.GetByID(m_RECONCILERUN) as IReconcileRun;
            if (l_objReconcileRun != null)
            {
                Hashtable l_htReconcileScheduledTaskInfo = new Hashtable();
                // A fresh table is filled and only assigned to the caller's reference at the end,
                // so whatever the caller passed in is discarded.
                l_Result += l_objReconcileRun.GetBillingBatchManagerConfigInfo(m_TASKNAME_XMLNode,
                                                                               ref l_htReconcileScheduledTaskInfo);

                // The four server connection entries are removed before the table goes on to
                // CreateReconcileRun. Hashtable.Remove does nothing for a key that isn't present.
                l_htReconcileScheduledTaskInfo.Remove("ServerName");
                l_htReconcileScheduledTaskInfo.Remove("ServerPath");
                l_htReconcileScheduledTaskInfo.Remove("ServerPort");
                l_htReconcileScheduledTaskInfo.Remove("ServerKey");

                if (l_Result.IsSuccess)
                {
                    // The task's scheduled info is merged into the same table only when the config
                    // read worked.
                    l_Result += l_objReconcileRun.Schedule.Task.GetScheduledTaskInfo(ref l_htReconcileScheduledTaskInfo);
                }
                // Assigned even after a failed step, so the caller gets a non-null table and must
                // check the Result.
                p_htReconcileScheduledTaskInfo = l_htReconcileScheduledTaskInfo;
            }
            else
            {
                l_Result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
                                       "Reconcile Run component is null in GetReconcileRunTaskServerDetail().");
            }
            return l_Result;
        }
            

        /// <summary>
        /// To Get the Form control value
        /// </summary>
        /// <param name="p_strControlName"></param>
        /// <param name="p_strControlValue"></param>
        /// <returns></returns>
        private Result GetFormControlValue(string p_strControlName, ref string p_strControlValue)
        {
            // Gets a control's text in two ways. A non-null value from GetControlValueContaining
            // is used if it has any text, and an empty one leaves p_strControlValue as the caller
            // set it.
            Result l_Result = Result.Success;
            object l_Value = GetControlValueContaining(p_strControlName);

            if (l_Value != null)
            {
                if (Converter.CastToString(l_Value).Length > 0)
                {
                    p_strControlValue = Converter.CastToString(l_Value);
                }
            }
            else
            {
                // If no value came back, the decorated control is looked up as an EditBox and its
                // Text is used. When it can't be found, a NOCONTROLFound error is added instead.
                EditBox l_Control = FindControl(GetDecoratedName(p_strControlName)) as EditBox;

                if (l_Control != null)
                {
                    p_strControlValue = l_Control.Text;
                }
                else
                {
                    l_Result += new Result(this, ResultCodesApplet.NOCONTROLFound, ResultSeverity.Error,
                                           "GetFormControlValue:- Unable to get " + p_strControlName +
                                           " control value in GetFormControlValue().");
                }
            }
            return l_Result;
        }

        /// <summary>
        /// To Display Messages
        /// </summary>
        /// <param name="p_strMsgID"></param>
        /// <param name="p_strControlID"></param>
        /// <param name="p_iCount"></param>
        /// <returns></returns>
        private Result DisplayMessage(string p_strMsgID, string p_strControlID, int p_iCount)
        {
            // Loads the localized text for p_strMsgID, then shows it either as a warning box
            // (control ID equal to NullDefault.StringDefault) or as a validation message on the
            // given control.
            Result l_Result = Result.Success;
            string l_strLocalisedMsg = NullDefault.StringDefault;

            l_Result += Core.ServerApplication.Strings.LoadLocalString(ref l_strLocalisedMsg, this, p_strMsgID);

            if (l_Result.IsSuccess)
            {
                // Equals is called on p_strControlID, so it must not be null, and the empty
                // default selects the message box.
                if (p_strControlID.Equals(NullDefault.StringDefault))
                {
                    // A positive count goes in front of the text, e.g. count 3 with "runs pending"
                    // gives "3 runs pending". A count of 0, as the validators pass, shows the text
                    // alone.
                    if (p_iCount > 0)
                    {
                        l_Result += OpenMessageBox(p_iCount + " " + l_strLocalisedMsg, CmdShowMessageBox.MessageBoxType.c_Warning);
                    }
                    else
                    {
                        l_Result += OpenMessageBox(l_strLocalisedMsg, CmdShowMessageBox.MessageBoxType.c_Warning);
                    }
                }
                else
                {
                    // Queues a command that shows the text as a validation message on that control
                    // rather than in a box.
                    l_Result += Page.AddCommand(new CmdSetValidationMsg(p_strControlID, l_strLocalisedMsg));
                }

                // If showing the message failed, a FAILOperation error is added on top of the
                // failure already in the Result.
                if (!l_Result.IsSuccess)
                {
                    l_Result += new Result(this, ResultCodesApplet.FAILOperation, ResultSeverity.Error,
                                           "DisplayMessage() failed.");
                }
            }
            else
            {
                l_Result += new Result(this, ResultCodesApplet.UNABLEToReadResource, ResultSeverity.Error,
                                       "Unable to read resource file in DisplayMessage().");
            }

            return l_Result;
        }

        /// <summary>
        /// Display Message overrided
        /// </summary>
        /// <param name="p_sMsgID"></param>
        /// <param name="p_sControlID"></param>
        /// <returns></returns>
        private Result DisplayMessage(string p_sMsgID, string p_sControlID)
        {
            // Overload that also requires the loaded text to be non-null and longer than
            // NullDefault.IntDefault. It titles the warning box "Reconcile Run" and reports
            // UNABLEToReadResourceFile when the text can't be used.
            Result l_Result = Result.Success;

            // The message ID is the starting value of the ref string that LoadLocalString may
            // replace.
            string l_sLocalisedMsg = p_sMsgID;
            l_Result += Core.ServerApplication.Strings.LoadLocalString(ref l_sLocalisedMsg, this, p_sMsgID);

            if (l_Result.IsSuccess && l_sLocalisedMsg != null && l_sLocalisedMsg.Length > NullDefault.IntDefault)
            {
                if (p_sControlID.Equals(NullDefault.StringDefault))
                {
                    l_Result += OpenMessageBox(l_sLocalisedMsg, CmdShowMessageBox.MessageBoxType.c_Warning, "Reconcile Run",
                        NullDefault.StringDefault, null, null);
                }
                else
                {
                    l_Result += Page.AddCommand(new CmdSetValidationMsg(p_sControlID, l_sLocalisedMsg));
                }
            }
            else
            {
                l_Result += new Result(this, ResultCodesApplet.UNABLEToReadResourceFile, ResultSeverity.Error,
                                       "Unable to read resource file in DisplayMessage().");
            }

            return l_Result;
        }


        /// <summary>
        /// Enable or disable a control
        /// </summary>
        /// <param name="p_sControlID"></param>
        /// <param name="p_Enabled"></param>
        /// <returns></returns>
        private Result SetControlEnabled(string p_sControlID, bool p_Enabled)
        {
            // The attribute change is queued as a page command using the decorated ID, so callers
            // pass the plain control ID.
            Result l_Result = Result.Success;

            // p_Enabled is written straight into "enabled". Passing false disables the control and
            // passing true enables it.
            l_Result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName(p_sControlID), "enabled", p_Enabled));

            return l_Result;
        }

        /// <summary>
        /// Disable Navigation button
        /// </summary>
        /// <param name="p_Navbar"></param>
        /// <param name="p_BtnName"></param>
        /// <param name="p_Disable"></param>
        /// <returns></returns>
        private Result DisableNavigationButton(string p_Navbar, string p_BtnName, bool p_Disable)
        {
            Result l_Result = Result.Success;

            // The button is found by p_BtnName alone. True disables it, and RefreshReconcileRun
            // passes false to turn it back on.
            l_Result += Page.AddCommand(new CmdSetInternalButtonDisabled(p_BtnName, p_Disable));

            return l_Result;
        }

        /// <summary>
        /// To Validate Account Number
        /// </summary>
        /// <param name="p_strControlID"></param>
        /// <param name="p_strAccountNumber"></param>
        /// <returns></returns>
        private Result ValidateAccountNumber(string p_strControlID, string p_strAccountNumber)
        {
            // Creates an account component, loads it by number and flags the field when no such
            // account exists.
            Result l_Result = Result.Success;
            //check valid AccountNumber
            IAccount l_objAccount = (IAccount)NewComponent(m_ACCOUNTMoniker,
                                                  CurrentUser);

            if (l_objAccount != null)
            {
                // The direct cast throws for a component of another type, so the null branch below
                // is reached only when NewComponent returns null.
                l_objAccount.Number = p_strAccountNumber;
                l_Result += l_objAccount.LoadByID();

                // INVALIDAccountNumber is shown only when the load didn't fail and reported no
                // data found. Other load failures are returned in the Result without a field
                // message.
                if (l_Result.IsSuccess && l_Result.IsNoDataFound)
                {
                    l_Result += DisplayMessage("INVALIDAccountNumber", p_strControlID, 0);
                }
            }
            else
            {
                l_Result += new Result(this, ResultCodesApplet.FAILOperation, ResultSeverity.Error,
                                       "Failed to allocate Memory to Account's object in ValidateAccountNumber().");
            }
            return l_Result;
        }

        /// <summary>
        /// To Swap to Schedule UC
        /// </summary>
        /// <returns></returns>
        private Result SwapSchedule()
        {
            // Swaps the schedule control into its container only when a UserControlContainer with
            // that ID exists. Otherwise a NOCONTROLFound error is returned.
            Result l_Result = Result.Success;

            UserControlContainer l_Control = FindControl(m_UCCSCHEDULE) as UserControlContainer;

            if (l_Control != null)
            {            
                l_Result += SwapView(m_UCCSCHEDULE, base.PagePath + m_RECONCILERUNSCHEDULEUC);
            }
            else
            {
                l_Result += new Result(this, ResultCodesApplet.NOCONTROLFound, ResultSeverity.Error,
                                       "ucc Reconcile Run Schedule not found in SwapSchedule().");
            }
            return l_Result;

        }

        /// <summary>
        /// To Validate Group
        /// </summary>
        /// <param name="p_sGroupCode"></param>
        /// <param name="p_sControlID"></param>
        /// <returns></returns>
        private Result ValidateGroup(string p_sGroupCode, string p_sControlID)
        {
            // Looks up the group by code and, when no data is found, attaches INVALIDGroup to
            // p_sControlID with count 0 so that no number appears before the text.
            Result l_Result = Result.Success;

            IAccountGroup l_objGroup = NewComponent(m_ACCOUNTGROUPMoniker,
                this.CurrentUser) as IAccountGroup;

            if (l_objGroup != null)
            {
                l_objGroup.Code = p_sGroupCode;
                l_Result += l_objGroup.LoadByKey();

                // Unlike ValidateAccountNumber, this tests IsNoDataFound without also requiring
                // IsSuccess.
                if (l_Result.IsNoDataFound)
                {
                    l_Result += DisplayMessage("INVALIDGroup", p_sControlID, 0);
                }
            }
            else
            {
                l_Result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
                                       "Null component AccountGroup in ValidateCycleGroup().");
            }

            return l_Result;
        }

        /// <summary>
        /// To Validate Subgroup.
        /// </summary>
        /// <param name="p_sSubGroupCode"></param>
        /// <param name="p_sControlID"></param>
        /// <returns></returns>
        private Result ValidateSubGroup(string p_sSubGroupCode, string p_sControlID)
        {
            // Same flow as ValidateGroup, with a subgroup component and the INVALIDSubGroup
            // message.
            Result l_Result = Result.Success;

            ISubGroup l_objGroup = NewComponent(m_SUBGROUPMoniker,
                this.CurrentUser) as ISubGroup;

            if (l_objGroup != null)
            {
                l_objGroup.Code = p_sSubGroupCode;
                l_Result += l_objGroup.LoadByKey();

                if (l_Result.IsNoDataFound)
                {
                    l_Result += DisplayMessage("INVALIDSubGroup", p_sControlID, 0);
                }
            }
            else
            {
                l_Result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
                                       "Null component SubGroup in ValidateSubGroup().");
            }

            return l_Result;
        }

        /// <summary>
        /// Set the Completion Time, the Elapsed Time on the Summary Page.
        /// </summary>
        /// <returns></returns>
        private Result SetReconcileRunCompletionTime()
        {
            // Fills the summary page's elapsed-time and completion-time labels from
            // CalculateElapsedTime.
            Result l_Result = Result.Success;

            String l_sElapsedTime = NullDefault.StringDefault;
            String l_sCompletedTime = NullDefault.StringDefault;

            IReconcileRun l_objReconcileRun = CompList.GetByID(m_RECONCILERUN) as IReconcileRun;
            if (l_objReconcileRun != null)
            {

                // The component is passed by ref and its elapsed time is read into the two out
                // strings.
                l_Result += CalculateElapsedTime(ref l_objReconcileRun, out l_sElapsedTime, out l_sCompletedTime);
                if (l_Result.IsSuccess)
                {

                    // Display Elapsed Time
                    Label l_label = FindControl(m_ELAPSEDTIMELabel) as Label;
                    // A label that can't be found is skipped with no error, so the summary still
                    // loads without it.
                    if (l_label != null)
                    {
                        l_label.Text = l_sElapsedTime;
                    }

                    //Display  Completed Time
                    if (l_Result.IsSuccess)
                    {
                        Label l_lblCompletedTime = FindControl(m_COMPLETEDTIMELabel) as Label;
                        if (l_lblCompletedTime != null)
                        {
                            l_lblCompletedTime.Text = l_sCompletedTime;
                        }
                    }
                }


            }
            else
            {
                l_Result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
                                       "Reconcile Run component is null in SetReconcileRunCompletionTime()");
            }
            return l_Result;
        }
      

        /// <summary>
        /// To re-Render the Create Reconcile Run/ Load of Ac Reconcile Run Initial
        /// </summary>
        /// <returns></returns>
        private Result RenderCreateReconcileRun()
        {
            // Resets the shared run component so a new run can be entered, then shows the main
            // page again.
            Result l_Result = Result.Success;

            IReconcileRun l_objReconcileRun = CompList.GetByID(m_RECONCILERUN) as IReconcileRun;

            if (l_objReconcileRun != null)
            {
                // The view changes only if the component existed and Clear succeeded. A missing
                // component gives a NULLComponent error and the page stays where it is.
                l_Result += l_objReconcileRun.Clear();
            }
            else
            {
                l_Result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
                                       "Reconcile Run component is null in RenderCreateReconcileRun");
            }

            if (l_Result.IsSuccess)
            {
                l_Result += SetViewPage(PageUrl);
            }

            if (l_Result.IsSuccess)
            {
                // Puts CurrentPage back to the main page so that the next InitialLoad loads the
                // schedule control again instead of the summary times.
                SaveStateValue(m_SVCURRENTPAGE, m_RECONCILEACCOUNTPAGEURL);
            }
            return l_Result;
        }
        #endregion

    }
}
