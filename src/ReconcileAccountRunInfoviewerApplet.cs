/*
 * Shows one reconcile run in a tabbed pop-up window with four tabs: status, reconciled accounts,
 * system exceptions and batch log. SetDefaultValues creates the run component and stores it in
 * CompList under m_RECONCILERUN, and every other method fetches it from there by that ID. InitView
 * sets the run key on that component and opens the window, and InitialLoad and OnClickRefresh then
 * load the run with LoadByKey. Each tab renderer first saves its tab name under m_SVCURRENTTAB and
 * then fills the tab. The next and previous handlers read that name back to redraw the same tab.
 * Grids are bound through BindGrid, and pager event handlers apply sorting and rebind pages.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Welririx.Core;
using Welririx.Core.BatchProcessing;
using Welririx.Core.Data;
using Welririx.Core.Data.Paging;
using Welririx.Core.Business;
using Welririx.Resources;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Core.Security;
using Welririx.Billing.BillingCommon;



namespace Welririx.Billing
{
    /// <summary>
    /// Class of ReconcileAccountRunInfoviewerApplet.
    /// </summary>	
    
    public class ReconcileAccountRunInfoviewerApplet : InfoViewerApplet
    {
        /// <summary>
        /// Numeric codes attached to the Result objects this applet builds for its own error cases.
        /// NULLComponent is zero, and codes 1 and 5 are static fields rather than constants.
        /// </summary>
        public struct AppletResultCodes
        {
            // Result codes
            public static long INVALIDRECONCILERUNKey = 1;
            public const long NULLComponent = 0;
            public const long NODATAFound = 2;
            public const long EXCEPTIONReconcileRun = 3;
            public const long FAILEDOperation = 4;
            public static long NOTFOUNDControl = 5;
        }

        /// <summary>
        /// ORDER BY templates assigned to the system-exception pager. The {0} placeholder receives
        /// the ID of the grid column that matches the pager's current sort field.
        /// </summary>
        const string _SortAsc = " ORDER BY {0} ASC";
        const string _SortDesc = " ORDER BY {0} DESC ";

        // applet's constant variable definition here
        const string m_RECONCILERUN = "ReconcileRun";
        /// <summary>
        /// Moniker that SetDefaultValues passes to NewComponent to create the reconcile run
        /// component.
        /// </summary>
        const string m_RECONCILERUNMoniker = "Welririx.Billing.ReconcileRun";
        /// <summary>
        /// File names of the viewer page and its user controls. Each is prefixed with PagePath and
        /// "/" to form the URL for the window or for a tab.
        /// </summary>
        const string m_RECONCILERUNINFOVIEWERPage = "ReconcileAccountRunInfoviewerPage.aspx";
        const string m_RECONCILERUNINFOVIEWERSTATUSPage = "ReconcileAccountRunInfoviewerStatus.ascx";
        const string m_RECONCILERUNPROCESSUC = "ReconcileAccountRunProgress.ascx";
        const string m_RECONCILERUNINFOVIEWEREXCEPTIONPage = "ReconcileAccountRunInfoviewerException.ascx";
        const string m_RECONCILERUNINFOVIEWERACCOUNTPage = "ReconcileAccountRunInfoviewerAccount.ascx";
        const string m_RECONCILERUNINFOVIEWERLOGPage = "ReconcileAccountRunInfoviewerBatchLogTab.ascx";
        /// <summary>
        /// Size passed to OpenWindow when InitView opens the viewer page.
        /// </summary>
        const int m_iHEIGHT = 600;
        const int m_iWIDTH = 900;

        /// <summary>
        /// IDs of the tab container and its tabs. A renderer uses these when it is called without a
        /// caller-supplied key.
        /// </summary>
        const string m_RECONCILERUNTabPage = "tpReconcileRun";
        const string m_STATUSTABPage = "tabStatus";
        const string m_ACCOUNTSTABPage = "tabAccounts";
        const string m_EXCEPTIONTABPage = "tabExceptions";
        const string m_LOGTABPage = "tabLogs";
        /// <summary>
        /// Label IDs that OnClickRefresh passes through GetDecoratedName before writing progress
        /// values into them.
        /// </summary>
        const string m_RECONCILEDACCOUNTLabel = "lblReconciledAccount";
        const string m_TOTALACCOUNTTORECONCILELabel = "lblTotalAccountToReconcile";
        const string m_PERCENTPROGRESSLabel = "lblPercentProgress";
        const string m_ELAPSEDTIMELabel = "lblElapsedTime";
        const string m_COMPLETEDTIMELabel = "lblCompletedTime";
        /// <summary>
        /// Group area on the status tab that RenderStatusTab empties and then rebuilds on every
        /// render.
        /// </summary>
        const string m_RECONCILERUNSTATUSGroupArea = "gaReconcileRunStatus";
        /// <summary>
        /// Control that RenderDetailsSection swaps to the progress user control while a run started
        /// today is still running.
        /// </summary>
        const string m_RECONCILERUNPROGRESSUCC = "uccReconcileRunProgress";
        const string m_EXCEPTIONSGRID_ControlID = "grdException";

        /// <summary>
        /// Grid IDs that BindGrid looks up with FindControl.
        /// </summary>
        const string m_SYSTEMEXCEPTIONGRID = "grdSystemExceptions";
        const string m_RECONCILEDACCOUNTSGRID = "grdReconciledAccounts";
        const string m_BATCHLOGSGRID = "grdBatchLog";

        const string m_COMPLETE = "COMPLETE";
        const string m_HALTING = "HALTING";
        const string m_ACTIVE = "ACTIVE";
        const string m_RUNNING = "RUNNING";
        const string m_ERROR = "ERROR";

        /// <summary>
        /// State key holding the name of the last rendered tab. Each renderer stores one of the
        /// four names below under it, and DisplaySelectedReconcileRunInformation switches on that
        /// value.
        /// </summary>
        const string m_SVCURRENTTAB = "CurrentTab";
        const string _STATUS = "Status";
        const string _ACCOUNTS = "Accounts";
        const string _EXCEPTION = "Exception";
        const string _LOGTAB = "BatchLog";

        #region Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        public ReconcileAccountRunInfoviewerApplet()
        {

        }
        #endregion


        #region Protected Methods

        /// <summary>
        /// URL of the viewer page, which InitView passes to OpenWindow.
        /// </summary>
        protected override string PageUrl { get { return PagePath + "/" + m_RECONCILERUNINFOVIEWERPage; } }

        /// <summary>
        /// Method of add a component into CompList.
        /// </summary>
        /// <returns>Return result</returns>		
        protected override Result SetDefaultValues()
        {
            // Base defaults are applied first, and the run component is created only if they
            // succeed.
            Result objResult = Result.Success;

            objResult += base.SetDefaultValues();
            if (objResult.IsSuccess)
            {
                // The created component is cast with as. If it isn't an IReconcileRun, nothing is
                // added to CompList and the method still returns the base result.
                IReconcileRun objReconcileRun = NewComponent(m_RECONCILERUNMoniker, CurrentUser) as IReconcileRun;
                if (objReconcileRun != null)
                {
                    CompList.Add(objReconcileRun, m_RECONCILERUN);
                }
            }


            return objResult;
        }

        /// <summary>
        /// Removes the remembered tab name along with the base class's state.
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();

            ClearStateValue(m_SVCURRENTTAB);
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Method of Initialize the view.
        /// </summary>
        /// <param name="p_iReconcileRunKey">promote reconcile run key</param>
        /// <returns>Return result</returns>		
        public Result InitView(int p_iReconcileRunKey)
        {
            // Delegates to the two-argument overload with the info viewer enabled.
            return this.InitView(p_iReconcileRunKey, true);
        }

        /// <summary>
        /// Method of Initialize the view.
        /// </summary>
        /// <param name="p_iReconcileRunKey">promote reconcile run key</param>
        /// <returns>Return result</returns>		
        public Result InitView(int p_iReconcileRunKey, bool enableInfoViewer)
        {
            Result objResult = Result.Success;
            // When enableInfoViewer is false, InitInfoViewer is skipped, and only the key is set
            // and the window opened.
            if (enableInfoViewer)
                objResult += InitInfoViewer(p_iReconcileRunKey, m_RECONCILERUN);
            if (objResult.IsSuccess)
            {
                IReconcileRun objReconcileRun = CompList.GetByID(m_RECONCILERUN) as IReconcileRun;
                if (objReconcileRun != null)
                {
                    // Only keys greater than 1 are accepted. A key of 0, 1 or a negative number
                    // produces INVALIDRECONCILERUNKey, and no window opens.
                    if (p_iReconcileRunKey > 1)
                    {
                        if (objResult.IsSuccess)
                        {
                            // The key is stored on the shared CompList entry before the window
                            // opens. InitialLoad and OnClickRefresh later call LoadByKey with no
                            // argument on this same entry.
                            objReconcileRun.ReconcileRunKey = p_iReconcileRunKey;
                            objResult += OpenWindow(PageUrl, m_iWIDTH, m_iHEIGHT);
                        }
                    }
                    else
                    {
                        // error for not a valid reconcile run key
                        objResult += new Result(this, AppletResultCodes.INVALIDRECONCILERUNKey, ResultSeverity.Error, "Invalid ReconcileRunKey in InitView().");
                    }
                }
                else
                {
                    objResult += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Error, "Null object ReconcileRun in CompList in InitView().");
                }
            }

            return objResult;
        }

        /// <summary>
        /// Runs the base initial load first, then loads the run component from the key that
        /// InitView stored on it.
        /// </summary>
        protected override Result InitialLoad()
        {
            Result objResult = Result.Success;

            objResult += base.InitialLoad();
            if (objResult.IsSuccess){   
                IReconcileRun objReconcileRun = CompList.GetByID(m_RECONCILERUN) as IReconcileRun;
                if (objReconcileRun != null)
                {
                    // A load failure is merged into the result, not thrown.
                    objResult += objReconcileRun.LoadByKey();

                }
                else
                {
                    objResult += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Error, "Null object ReconcileRun in CompList in InitialLoad().");
                }
            }

            return objResult;
        }

        /// <summary>
        /// Method of process InfoNextButtonClicked.
        /// </summary>
        /// <param name="p_objReconcileRunKey">promote reconcile run key</param>
        /// <param name="p_bWindowClosed">promote window status</param>
        /// <returns>Return Result - Success, if operation goes smoothly; Failure, if any unexpected result occurs.</returns>
        public override Result InfoNextButtonClicked(object p_objReconcileRunKey, bool p_bWindowClosed)
        {
            Result objResult = Result.Success;

            // A null key is rejected before any base navigation happens.
            if (p_objReconcileRunKey != null)
            {
                // The base handler runs first. Only if it succeeds is the remembered tab
                // re-rendered and PerformToWindow set.
                objResult += base.InfoNextButtonClicked(p_objReconcileRunKey, p_bWindowClosed);

                if (objResult.IsSuccess)
                {
                    // Load more data
                    if (objResult.IsSuccess)
                    {
                        // Redraws whichever tab name is stored under m_SVCURRENTTAB, so the user
                        // stays on the same tab across records.
                        objResult += DisplaySelectedReconcileRunInformation();
                    }
                    //Ensure controls are good.
                    this.PerformToWindow = true;
                }
            }
            else
            {
                // error for not a valid reconcile run key
                objResult += new Result(this, AppletResultCodes.INVALIDRECONCILERUNKey, ResultSeverity.Error, "Not a valid ReconcileRunKey in InfoNextButtonClicked().");
            }

            return objResult;
        }

        /// <summary>
        /// Method of process InfoPreviousButtonClicked.
        /// </summary>
        /// <param name="p_objReconcileRunKey">promote reconcile run key</param>
        /// <param name="p_bWindowClosed">promote window status</param>
        /// <returns>Return Result - Success, if operation goes smoothly; Failure, if any unexpected result occurs.</returns>
        public override Result InfoPreviousButtonClicked(object p_objReconcileRunKey, bool p_bWindowClosed)
        {
            Result objResult = Result.Success;

            if (p_objReconcileRunKey != null)
            {
                // Mirrors InfoNextButtonClicked. The base call runs first, and the remembered tab
                // is redrawn only on success.
                objResult += base.InfoPreviousButtonClicked(p_objReconcileRunKey, p_bWindowClosed);

                if (objResult.IsSuccess)
                {
                    // Load more data
                    if (objResult.IsSuccess)
                    {
                        objResult += DisplaySelectedReconcileRunInformation();
                    }
                    //Ensure controls are good.
                    this.PerformToWindow = true;
                }
            }
            else
            {
                // error for not a valid reconcile run key
                objResult += new Result(this, AppletResultCodes.INVALIDRECONCILERUNKey, ResultSeverity.Error, "Not a valid ReconcileRunKey in InfoPreviousButtonClicked().");
            }

            return objResult;
        }

        /// <summary>
        /// Method of process OnClickStatusTab.
        /// </summary>
        /// <param name="p_objKeys">tab keys</param>
        /// <returns>Return Result - Success, if operation goes smoothly; Failure, if any unexpected result occurs.</returns>
        public Result OnClickStatusTab(params Object[] p_objKeys)
        {
            Result objResult = Result.Success;
            
            // The keys are forwarded unchanged. When at least one key is present, the first one
            // names the tab to fill inside VContext.SourceID.
            objResult += RenderStatusTab(p_objKeys);
            return objResult;
        }

        /// <summary>
        /// Method of process OnClickExceptionTab.
        /// </summary>
        /// <param name="p_objKeys">tab keys</param>
        /// <returns>Return Result - Success, if operation goes smoothly; Failure, if any unexpected result occurs.</returns>
        public Result OnClickExceptionTab(params Object[] p_objKeys)
        {
            Result objResult = Result.Success;

            // Same forwarding as the status tab, but renders the exception user control and binds
            // the system-exception grid.
            objResult += RenderExceptionTab(p_objKeys);
            return objResult;
        }


        /// <summary>
        /// Method of process OnClickAccountsTab.
        /// </summary>
        /// <param name="p_objKeys">tab keys</param>
        /// <returns>Return Result - Success, if operation goes smoothly; Failure, if any unexpected result occurs.</returns>
        public Result OnClickAccountsTab(params Object[] p_objKeys)
        {
            Result objResult = Result.Success;
            
            // Same forwarding, but renders the accounts user control and binds the
            // reconciled-accounts grid.
            objResult += RenderAccountsTab(p_objKeys);
            return objResult;
        }

        /// <summary>
        /// Method of process OnClickBatchLogTab.
        /// </summary>
        /// <param name="keys">tab keys</param>
        /// <returns>Return Result - Success, if operation goes smoothly; Failure, if any unexpected result occurs.</returns>
        public Result OnClickBatchLogTab(params Object[] keys)
        {
            Result objResult = Result.Success;

            // A null key array skips rendering entirely and returns success.
            if (keys != null)
            {
                objResult += RenderBatchLogTab(keys);
            }

            return objResult;
        }


        /// <summary>
        /// Returns success without filling any tab or touching state.
        /// </summary>
        public Result DummyTabFill(params Object[] p_objKeys)
        {
            Result objResult = Result.Success;

            return objResult;
        }

        /// <summary>
        /// Method of process OnClickRefresh.
        /// </summary>
        /// <returns>Return Result - Success, if operation goes smoothly; Failure, if any unexpected result occurs.</returns>
        public Result OnClickRefresh()
        {
            Result objResult = Result.Success;

            // Reloads the run so that Schedule.LastInvocationStatus and the account counts reflect
            // the latest stored values.
            IReconcileRun objReconcileRun = CompList.GetByID(m_RECONCILERUN) as IReconcileRun;
            if (objReconcileRun != null)
            {
                objResult += objReconcileRun.LoadByKey();
                if (objResult.IsSuccess)
                {
                    double dPercent = NullDefault.DoubleDefault;
                    // Finished statuses (cancelled, logical error, completed with exceptions,
                    // stopped, successful) redraw the whole status tab. ERROR and TERMINATED add
                    // an EXCEPTIONReconcileRun error. Any other status updates the progress labels
                    // in place.
                    if (objReconcileRun.Schedule.LastInvocationStatus == BatchTaskLastInvocationStatus.CANCELLED
                         || objReconcileRun.Schedule.LastInvocationStatus == BatchTaskLastInvocationStatus.LOGICALERROR
                         || objReconcileRun.Schedule.LastInvocationStatus == BatchTaskLastInvocationStatus.COMPLETEDWITHEXCEPTIONS
                         || objReconcileRun.Schedule.LastInvocationStatus == BatchTaskLastInvocationStatus.STOPPED
                         || objReconcileRun.Schedule.LastInvocationStatus == BatchTaskLastInvocationStatus.SUCCESSFUL)
                    {
                        // An empty key array makes RenderStatusTab fill the default
                        // m_RECONCILERUNTabPage and m_STATUSTABPage instead of a caller-named tab.
                        objResult += RenderStatusTab(new Object[0]);

                    }
                    else if (objReconcileRun.Schedule.LastInvocationStatus == BatchTaskLastInvocationStatus.ERROR
                         || objReconcileRun.Schedule.LastInvocationStatus == BatchTaskLastInvocationStatus.TERMINATED)
                    {
                        objResult += new Result(this, AppletResultCodes.EXCEPTIONReconcileRun, ResultSeverity.Error, "Error occurred in Reconcile Run process. Close and restart Reconcile Run in OnClickRefresh.");
                    }
                    else
                    {
                        // The labels change only once at least one account is reconciled. At zero,
                        // they keep whatever text they already had.
                        if (objReconcileRun.AccountsReconciled > 0)
                        {
                            objResult += SetControlValueContaining(GetDecoratedName(m_RECONCILEDACCOUNTLabel), objReconcileRun.AccountsReconciled);
                            objResult += SetControlValueContaining(GetDecoratedName(m_TOTALACCOUNTTORECONCILELabel), objReconcileRun.TotalNumberOfAccounts);
                            if (objReconcileRun.AccountsReconciled > 0)
                            {
                                // Both counts are converted to double before dividing, so the
                                // division is not integer division. For example, 37 of 120
                                // accounts gives 30.83, which Math.Ceiling turns into "31 %".
                                dPercent = Converter.CastToDouble(objReconcileRun.AccountsReconciled) / Converter.CastToDouble(objReconcileRun.TotalNumberOfAccounts) * 100;
                            }
                            objResult += SetControlValueContaining(GetDecoratedName(m_PERCENTPROGRESSLabel), Math.Ceiling(dPercent) + " %");

                        }
                    }

                }
            }
            else
            {
                objResult += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Error, "Reconcile Run component is null in OnClickRefresh().");
            }

            return objResult;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Method of to render status.
        /// </summary>
        /// <param name="keys">tab keys</param>
        /// <returns>Return Result</returns>	
        Result RenderStatusTab(params Object[] keys)
        {
            Result objResult = Result.Success;
            
            SaveStateValue(m_SVCURRENTTAB, _STATUS);

            IReconcileRun objReconcileRun = CompList.GetByID(m_RECONCILERUN) as IReconcileRun;
            if (objReconcileRun != null)
            {
                // With a key, the first key names the tab inside VContext.SourceID. Without one,
                // the default tab container and status tab IDs are used.
                if (keys.Length > 0)
                {
                    objResult += this.FillTab(VContext.SourceID, Converter.CastToString(keys[0]), PagePath + "/" + m_RECONCILERUNINFOVIEWERSTATUSPage);
                }
                else
                {
                    objResult += this.FillTab(m_RECONCILERUNTabPage, m_STATUSTABPage, PagePath + "/" + m_RECONCILERUNINFOVIEWERSTATUSPage);
                }
                
                if (objResult.IsSuccess)
                {
                    // If the group area isn't found or isn't a GroupArea, nothing is drawn and no
                    // error is added to the result.
                    GroupArea oGroupAreas = FindControl(m_RECONCILERUNSTATUSGroupArea) as GroupArea;
                    if (oGroupAreas != null)
                    {
                        // Each render starts from an empty group area instead of appending to the
                        // sections left by the previous render.
                        oGroupAreas.Controls.Clear();
                        // One DynamicGUI is passed by ref through the section builders. Each
                        // builder resets the parent, adds its own group area, and points the
                        // parent into that area's templates.
                        DynamicGUI objDynamicGUI = new DynamicGUI(oGroupAreas);

                        // Details are added only if the status section succeeded.
                        objResult += RenderStatusSection(objReconcileRun, ref objDynamicGUI);

                        if (objResult.IsSuccess)
                        {
                            objResult += RenderDetailsSection(objReconcileRun, ref objDynamicGUI);
                        }
                        // LoadSystemExceptions is called even after a failed section. The
                        // exceptions section is added only when the count is positive and every
                        // earlier step succeeded.
                        int numberOfSystemExceptions = objReconcileRun.LoadSystemExceptions().GetTotalCount();
                        if (numberOfSystemExceptions > 0 && objResult.IsSuccess)
                        {
                            objResult += RenderExceptionsSection(objReconcileRun, ref objDynamicGUI, numberOfSystemExceptions);
                        }
                        // update the state of the controls, must include the last statement,
                        // so that the page would change accordingly.
                        this.PerformToWindow = true;

                    }
                }
                else
                {
                    // Reached when FillTab fails, so none of the sections are built.
                    objResult += new Result(this, AppletResultCodes.FAILEDOperation, ResultSeverity.Error, "Unable to Swap ReconcileAccountRunInfoviewerStatus in CompList in RenderStatus().");
                }
            }
            else
            {
                objResult += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Error, "ReconcileRun component is null in RenderStatus().");
            }
            return objResult;
        }

        /// <summary>
        /// Uses the same pattern as RenderStatusTab: it remembers the tab, fills it with the
        /// exception user control, and binds the system-exception grid only if filling succeeded.
        /// </summary>
        private Result RenderExceptionTab(params Object[] keys)
        {
            Result objResult = Result.Success;
            
            SaveStateValue(m_SVCURRENTTAB, _EXCEPTION);

            IReconcileRun objReconcileRun = CompList.GetByID(m_RECONCILERUN) as IReconcileRun;
            if (objReconcileRun != null)
            {

                if (keys.Length > 0)
                {
                    objResult += this.FillTab(VContext.SourceID, Converter.CastToString(keys[0]), PagePath + "/" + m_RECONCILERUNINFOVIEWEREXCEPTIONPage);
                }
                else
                {
                    objResult += this.FillTab(m_RECONCILERUNTabPage, m_EXCEPTIONTABPage, PagePath + "/" + m_RECONCILERUNINFOVIEWEREXCEPTIONPage);
                }
  
                if (objResult.IsSuccess)
                {
                    // Binds the grid with a pager that loads this run's reconcile-type system
                    // exceptions.
                    objResult += LoadReconcileRunExceptions();

                }
                else
                {
                    objResult += new Result(this, AppletResultCodes.FAILEDOperation, ResultSeverity.Error, "Unable to Swap ReconcileAccountRunInfoviewerException in CompList in RenderException().");
                }
            }
            else
            {
                objResult += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Error, "ReconcileRun component is null in RenderException().");
            }
            return objResult;
        }

        /// <summary>
        /// Unlike the other tab renderers, this one doesn't look up the run component and adds no
        /// FAILEDOperation result when FillTab fails. LoadBatchLogs performs the component check
        /// instead.
        /// </summary>
        private Result RenderBatchLogTab(params Object[] keys)
        {
            Result objResult = Result.Success;
            
            SaveStateValue(m_SVCURRENTTAB, _LOGTAB);

            if (keys.Length > 0)
            {
                objResult += this.FillTab(VContext.SourceID, Converter.CastToString(keys[0]), PagePath + "/" + m_RECONCILERUNINFOVIEWERLOGPage);
            }
            else
            {
                objResult += this.FillTab(m_RECONCILERUNTabPage, m_LOGTABPage, PagePath + "/" + m_RECONCILERUNINFOVIEWERLOGPage);
            }

            if (objResult.IsSuccess)
            {
                objResult += LoadBatchLogs();
            }


            return objResult;
        }

        /// <summary>
        /// Remembers the Accounts tab, fills it with the account user control, and binds the
        /// reconciled-accounts grid only if filling succeeded.
        /// </summary>
        private Result RenderAccountsTab(params Object[] keys)
        {
            Result objResult = Result.Success;
            
            SaveStateValue(m_SVCURRENTTAB, _ACCOUNTS);

            if (keys.Length > 0)
            {
                objResult += this.FillTab(VContext.SourceID, Converter.CastToString(keys[0]), PagePath + "/" + m_RECONCILERUNINFOVIEWERACCOUNTPage);
            }
            else
            {
                objResult += this.FillTab(m_RECONCILERUNTabPage, m_ACCOUNTSTABPage, PagePath + "/" + m_RECONCILERUNINFOVIEWERACCOUNTPage);
            }

            if (objResult.IsSuccess)
            {
                objResult += LoadReconcileRunAccounts();

            }
            else
            {
                objResult += new Result(this, AppletResultCodes.FAILEDOperation, ResultSeverity.Error, "Unable to Swap ReconcileAccountRunInfoviewerException in CompList in RenderException().");
            }
            return objResult;
        }

        /// <summary>
        /// Builds the exceptions group area below the other sections and puts in it a single label
        /// with the localized exception count.
        /// </summary>
        private Result RenderExceptionsSection(IReconcileRun p_objReconcileRun, ref DynamicGUI p_objDynamicGUI, int numberOfSystemExceptions)
        {
            Result objResult = Result.Success;

            string strExceptionMsgLabel = NullDefault.StringDefault;

            // The count picks the string key: exactly 1 uses "OneSystemException", and any other
            // count uses "SystemExceptions". The count is passed as the format argument in both
            // cases.
            if (numberOfSystemExceptions == 1)
                objResult += ServerApplication.Strings.LoadLocalString(ref strExceptionMsgLabel, this, "OneSystemException", Converter.CastToString(numberOfSystemExceptions));
            else
                objResult += ServerApplication.Strings.LoadLocalString(ref strExceptionMsgLabel, this, "SystemExceptions", Converter.CastToString(numberOfSystemExceptions));


            // The parent is reset first because the previous section left it pointing at one of
            // its own text templates.
            p_objDynamicGUI.SetToDefaultParent();
            GroupArea objGroupArea = new GroupArea();
            string strGroupTitle = NullDefault.StringDefault;
            objResult += ServerApplication.Strings.LoadLocalString(ref strGroupTitle, this, "ExceptionsTitle");
            objGroupArea.Title = strGroupTitle;
            objGroupArea.IconUrl = "Billing\\BillRun Lookup Infoviewer\\32x32_Exceptions.gif";
            objGroupArea.ID = "gaReconcileExceptions";
            objGroupArea.LayoutStyle = GroupArea.AutoLayoutStyle.Table;
            objGroupArea.IndentAutoLayout = true;
            objGroupArea.FollowsBottomEdge = false;
            objGroupArea.Style.Add("Top", "500px");
            objGroupArea.Style.Add("Position", "relative");
            objResult += p_objDynamicGUI.AddGroupArea(objGroupArea);

            // The parent moves from the group area to the new "{0}" template, so the label is
            // placed inside that template.
            p_objDynamicGUI.SetParent("gaReconcileExceptions");
            objResult += p_objDynamicGUI.AddTextTemplate("ttReconcileExceptions", "{0}", 450, true);

            if (objResult.IsSuccess)
            {
                p_objDynamicGUI.SetParent("ttReconcileExceptions");

                //Now close out line...
                objResult += p_objDynamicGUI.AddLabel("lblReconcileExceptions", strExceptionMsgLabel, NullDefault.StringDefault,
                                    false, DynamicGUI.ControlAlignment.Left, false,
                                    NullDefault.IntDefault, strExceptionMsgLabel, true);
            }
            return objResult;
        }

        /// <summary>
        /// Shows either the live progress control or the reconciled and evaluated account counts,
        /// depending on whether the run is active today.
        /// </summary>
        private Result RenderDetailsSection(IReconcileRun p_objReconcileRun, ref DynamicGUI p_objDynamicGUI)
        {
            Result objResult = Result.Success;

            if (objResult.IsSuccess)
            {
                string strAccountReconciledLabel = NullDefault.StringDefault;
                string strAccountEvaluatedLabel = NullDefault.StringDefault;
                // The dates are compared as ToShortDateString text, so the time of day is ignored.
                // A run started on an earlier day that is still RUNNING falls to the else branch
                // and shows static counts.
                if (p_objReconcileRun.InitiatedDateTime.ToShortDateString().Equals(DateTime.Now.ToShortDateString())
                    && p_objReconcileRun.Schedule.TaskStatus == BatchTaskStatus.RUNNING)
                {
                    // While running, the progress user control replaces the detail labels, and no
                    // group area is added.
                    objResult += SwapView(GetDecoratedName(m_RECONCILERUNPROGRESSUCC), PagePath + "/" + m_RECONCILERUNPROCESSUC);
                }
                else
                {
                    // The reconciled count chooses among three keys: 0 uses
                    // "ZeroAccountReconciled", 1 uses "OneAccountReconciled", and any other count
                    // uses "AccountReconciled".
                    if (p_objReconcileRun.AccountsReconciled == 0)
                        objResult += ServerApplication.Strings.LoadLocalString(ref strAccountReconciledLabel, this, "ZeroAccountReconciled", Converter.CastToString(p_objReconcileRun.AccountsReconciled));
                    else if (p_objReconcileRun.AccountsReconciled == 1)
                        objResult += ServerApplication.Strings.LoadLocalString(ref strAccountReconciledLabel, this, "OneAccountReconciled", Converter.CastToString(p_objReconcileRun.AccountsReconciled));
                    else
                        objResult += ServerApplication.Strings.LoadLocalString(ref strAccountReconciledLabel, this, "AccountReconciled", Converter.CastToString(p_objReconcileRun.AccountsReconciled));

                    // The evaluated count has only two wordings: 1 gets the singular key, and
                    // every other value, including 0, gets "AccountsEvaluated".
                    if (p_objReconcileRun.TotalNumberOfAccounts == 1)
                        objResult += ServerApplication.Strings.LoadLocalString(ref strAccountEvaluatedLabel, this, "OneAccountEvaluated", Converter.CastToString(p_objReconcileRun.TotalNumberOfAccounts));
                    else
                        objResult += ServerApplication.Strings.LoadLocalString(ref strAccountEvaluatedLabel, this, "AccountsEvaluated", Converter.CastToString(p_objReconcileRun.TotalNumberOfAccounts));

                    // Resets to the default parent so this group area is added alongside the
                    // status area rather than inside its templates.
                    p_objDynamicGUI.SetToDefaultParent();
                    GroupArea objGroupArea = new GroupArea();
                    string strGroupTitle = NullDefault.StringDefault;
                    objResult += ServerApplication.Strings.LoadLocalString(ref strGroupTitle, this, "DetailTitle");
                    objGroupArea.Title = strGroupTitle;
                    objGroupArea.IconUrl = "Billing\\DirectDebit\\32x32_DDRunDetails.gif";
                    objGroupArea.ID = "gaReconcileRunDetail";
                    objGroupArea.LayoutStyle = GroupArea.AutoLayoutStyle.Table;
                    objGroupArea.IndentAutoLayout = true;
                    objGroupArea.FollowsBottomEdge = false;
                    objGroupArea.Style.Add("Top", "500px");
                    objGroupArea.Style.Add("Position", "relative");
                    objResult += p_objDynamicGUI.AddGroupArea(objGroupArea);

                    p_objDynamicGUI.SetParent("gaReconcileRunDetail");
                    objResult += p_objDynamicGUI.AddTextTemplate("ttAccountReconciled", "{0}", 450, true);

                    if (objResult.IsSuccess)
                    {
                        p_objDynamicGUI.SetParent("ttAccountReconciled");

                        //Now close out line...
                        objResult += p_objDynamicGUI.AddLabel("lblAccountReconciled", strAccountReconciledLabel, NullDefault.StringDefault,
                                            false, DynamicGUI.ControlAlignment.Left, false,
                                            NullDefault.IntDefault, "", true);
                    }

                    // The evaluated line is added only when the total is positive, so the plural
                    // wording loaded for a total of 0 is never displayed.
                    if (objResult.IsSuccess && p_objReconcileRun.TotalNumberOfAccounts > 0)
                    {
                        p_objDynamicGUI.SetParent("gaReconcileRunDetail");
                        objResult += p_objDynamicGUI.AddTextTemplate("ttAccountEvaluated", "{0}", 450, true);

                        if (objResult.IsSuccess)
                        {
                            p_objDynamicGUI.SetParent("ttAccountEvaluated");

                            //Now close out line...
                            objResult += p_objDynamicGUI.AddLabel("lblAccountEvaluated", strAccountEvaluatedLabel, NullDefault.StringDefault,
                                                false, DynamicGUI.ControlAlignment.Left, false,
                                                NullDefault.IntDefault, "", true);
                        }
                    }
                }
            }
            

            return objResult;
        }

        /// <summary>
        /// Builds the top status group area, with a start or schedule line and, when available, a
        /// completion line.
        /// </summary>
        private Result RenderStatusSection(IReconcileRun p_objReconcileRun, ref DynamicGUI p_objDynamicGUI)
        {
            Result objResult = Result.Success;
            string strScheduleLabel = NullDefault.StringDefault;
            string strElapsedTimeLabel = NullDefault.StringDefault;
            string strCompletionTimeLabel = NullDefault.StringDefault;
            // These placeholders stay when InitiatedDateTime equals NullDefault.DateTimeDefault.
            string strInitiatedDateLabel = "unknown date";
            string strInitiatedTimeLabel = "unknown time";

            if (p_objReconcileRun.InitiatedDateTime != NullDefault.DateTimeDefault)
            {
                strInitiatedDateLabel = p_objReconcileRun.InitiatedDateTime.ToShortDateString();
                strInitiatedTimeLabel = p_objReconcileRun.InitiatedDateTime.ToShortTimeString();
            }

            String strInitiator = "";

            // The initiator's name is added only when it is non-empty, so an unnamed initiator
            // produces an empty argument to the localized string.
            if(p_objReconcileRun.InitiatedBy.Name.Length > 0)
                strInitiator += p_objReconcileRun.InitiatedBy.Name;

            // Fills both labels from the completed and initiated times. A label that isn't
            // produced stays at NullDefault.StringDefault, which the checks below test against.
            objResult += CalculateElapsedTime(p_objReconcileRun, out strElapsedTimeLabel, out strCompletionTimeLabel);

            if (strElapsedTimeLabel != NullDefault.StringDefault)
            {
                // Eight HTML non-breaking-space entities are prepended, so the elapsed time
                // renders indented after the start text.
                strElapsedTimeLabel = "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;" + strElapsedTimeLabel;

            }

            // The "IsScheduled" wording is used when the schedule key isn't 1 and the schedule's
            // starting date is later than the server's current date. Otherwise "Start" is used,
            // with the elapsed time as an extra argument.
            if (p_objReconcileRun.Schedule.ScheduleKey != 1 && DateTime.Compare(p_objReconcileRun.Schedule.TimeSchedule.StartingDate, ServerApplication.GetDateNow()) > 0)
            {
                objResult += ServerApplication.Strings.LoadLocalString(ref strScheduleLabel, this, "IsScheduled", strInitiatedDateLabel, strInitiatedTimeLabel, strInitiator);
            }
            else
            {
                objResult += ServerApplication.Strings.LoadLocalString(ref strScheduleLabel, this, "Start", strInitiatedDateLabel, strInitiatedTimeLabel, strInitiator, strElapsedTimeLabel);
            }



            p_objDynamicGUI.SetToDefaultParent();
            GroupArea objGroupArea = new GroupArea();
            string strGroupTitle = NullDefault.StringDefault;
            objResult += ServerApplication.Strings.LoadLocalString(ref strGroupTitle, this, "StatusTitle");
            objGroupArea.Title = strGroupTitle;
            objGroupArea.ID = "gaReconcileRunAct";
            objGroupArea.LayoutStyle = GroupArea.AutoLayoutStyle.Table;
            objGroupArea.IndentAutoLayout = true;
            objGroupArea.FollowsBottomEdge = false;
            // This area sits at the top (0px), while the details and exceptions areas are styled
            // at 500px.
            objGroupArea.Style.Add("Top", "0px");
            objGroupArea.Style.Add("Position", "relative");
            objResult += p_objDynamicGUI.AddGroupArea(objGroupArea);

            p_objDynamicGUI.SetParent("gaReconcileRunAct");
            // The schedule line's template is wider (700) than the 450 used for the other lines.
            objResult += p_objDynamicGUI.AddTextTemplate("ttScheduled", "{0}", 700, true);

            if (objResult.IsSuccess)
            {
                p_objDynamicGUI.SetParent("ttScheduled");

                //Now close out line...
                objResult += p_objDynamicGUI.AddLabel("lblScheduled", strScheduleLabel, NullDefault.StringDefault,
                                    true, DynamicGUI.ControlAlignment.Left, false,
                                    NullDefault.IntDefault, "", true);

            }
            // The completion line is added only when CalculateElapsedTime produced a completion
            // string, which requires a CompletedDateTime.
            if (objResult.IsSuccess && strCompletionTimeLabel != NullDefault.StringDefault)
            {
                p_objDynamicGUI.SetParent("gaReconcileRunAct");
                objResult += p_objDynamicGUI.AddTextTemplate("ttCompletionTime", "{0}", 450, true);
                if (objResult.IsSuccess)
                {
                    p_objDynamicGUI.SetParent("ttCompletionTime");

                    //Now close out line...
                    objResult += p_objDynamicGUI.AddLabel("lblCompletionTime", strCompletionTimeLabel, NullDefault.StringDefault,
                                        false, DynamicGUI.ControlAlignment.Left, false,
                                        NullDefault.IntDefault, "", true);
                }

            }
            return objResult;
        }

        /// <summary>
        /// Both outputs start at NullDefault.StringDefault. The completion text needs only
        /// CompletedDateTime, while the elapsed text needs both the completed and the initiated
        /// times.
        /// </summary>
        private Result CalculateElapsedTime(IReconcileRun p_objReconcileRun, out string p_sTimeElapsed, out string p_sCompletionTime)
        {
            Result objResult = Result.Success;
            p_sTimeElapsed = NullDefault.StringDefault;
            p_sCompletionTime = NullDefault.StringDefault;
            if (p_objReconcileRun.CompletedDateTime != NullDefault.DateTimeDefault)
            {
                string strCompleteLabel = NullDefault.StringDefault;
                objResult += ServerApplication.Strings.LoadLocalString(ref strCompleteLabel, this, "CompletionTime", p_objReconcileRun.CompletedDateTime.ToShortDateString(), p_objReconcileRun.CompletedDateTime.ToShortTimeString());
                
                p_sCompletionTime = strCompleteLabel;

                if (p_objReconcileRun.InitiatedDateTime != NullDefault.DateTimeDefault)
                {
                    // The span is the raw tick difference, so a completion earlier than the
                    // initiation gives a negative span.
                    TimeSpan elapsedSpan = new TimeSpan(p_objReconcileRun.CompletedDateTime.Ticks - p_objReconcileRun.InitiatedDateTime.Ticks);
                    string strElapsedTimeLabel = NullDefault.StringDefault;
                    int hours = Converter.CastToInt(elapsedSpan.TotalHours);
                    // Minutes and seconds are the remainders within the hour and the minute. For
                    // example, a span of 3,725 seconds gives TotalMinutes 62.08, so minutes come
                    // from 2.08 and seconds from 3725 % 60 = 5 before CastToInt converts them.
                    int minutes = Converter.CastToInt(elapsedSpan.TotalMinutes % 60);
                    int seconds = Converter.CastToInt(elapsedSpan.TotalSeconds % 60);
                    objResult += ServerApplication.Strings.LoadLocalString(ref strElapsedTimeLabel, this, "ElapsedTime", Converter.CastToString(hours), Converter.CastToString(minutes), Converter.CastToString(seconds));
                    p_sTimeElapsed = strElapsedTimeLabel;
                }
            }
            return objResult;
        }

        /// <summary>
        /// Redraws the tab named in state by calling its renderer with no keys, so the default tab
        /// IDs are used.
        /// </summary>
        private Result DisplaySelectedReconcileRunInformation()
        {
            Result objResult = Result.Success;

            string stateValue = NullDefault.StringDefault;
            GetStringStateValue(m_SVCURRENTTAB, ref stateValue);
            // The switch has no default branch. Any stored value other than the four tab names
            // renders nothing and returns success.
            switch (stateValue)
            {
                case _STATUS:
                    objResult += RenderStatusTab();
                    break;
                case _EXCEPTION:
                    objResult += RenderExceptionTab();
                    break;
                case _ACCOUNTS:
                    objResult += RenderAccountsTab();
                    break;
                case _LOGTAB:
                    objResult += RenderBatchLogTab();
                    break;
            }

            return objResult;
        }

        /// <summary>
        /// Leaves p_strStateValue unchanged when no state value is stored, so the caller's initial
        /// value stands.
        /// </summary>
        private void GetStringStateValue(string p_strStateObject, ref string p_strStateValue)
        {
            object objStateValue = GetStateValue(p_strStateObject);

            if (objStateValue != null)
            {
                p_strStateValue = Converter.CastToString(objStateValue);
            }
        }

        private Result LoadReconcileRunExceptions()
        {
            Result objResult = Result.Success;

            IReconcileRun objReconcileRun = CompList.GetByID(m_RECONCILERUN) as IReconcileRun;
            if (objReconcileRun != null)
            {
                // The BeforePage handler is attached before BindGrid, so it is in place for any
                // page the grid requests through this pager.
                FreeFormPager objPager = ProcessLog.GetSystemExceptions(objReconcileRun.ReconcileRunKey, UserExceptionProcessType.RECONCILE);
                objPager.BeforePage += new EventHandler<PagerEventArgs>(OnBeforeSystemExceptionGridPage);
                objResult += BindGrid(m_SYSTEMEXCEPTIONGRID, objPager);
            }
            else
            {
                objResult += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Error, "Null object ReconcileRun in CompList in LoadExceptions().");
            }

            return objResult;
        }

        /// <summary>
        /// Turns the pager's first sort entry into an ORDER BY clause, but only when that field
        /// equals the ID of a column in the grid's state. An unmatched field leaves OrderBy
        /// unchanged.
        /// </summary>
        public void OnBeforeSystemExceptionGridPage(object sender, PagerEventArgs e)
        {
            Result objResult = Result.Success;

            try
            {
                GridState grdState = GetControlValContaining<GridState>(m_SYSTEMEXCEPTIONGRID);
                FreeFormPager pgrSystemExceptions = sender as FreeFormPager;

                if (pgrSystemExceptions != null)
                {
                    if (pgrSystemExceptions.CurrentSort != null && pgrSystemExceptions.CurrentSort.Length > 0)
                    {
                        string sortField = pgrSystemExceptions.CurrentSort[0].Field;
                        foreach (GridColumn col in grdState.Columns)
                        {
                            if (sortField == col.ID)
                            {
                                // ASC selects _SortAsc, and any other direction selects _SortDesc.
                                if (pgrSystemExceptions.CurrentSort[0].Direction == OrderByDirection.ASC)
                                    pgrSystemExceptions.OrderBy = String.Format(_SortAsc, col.ID);
                                else
                                    pgrSystemExceptions.OrderBy = String.Format(_SortDesc, col.ID);
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is wrapped in a Result with code -1 and rethrown below as a
                // ResultException, because an event handler can't return a Result.
                objResult = new Result(-1, ResultSeverity.Error, ex);
            }

            if (!objResult.IsSuccess)
                throw (new ResultException(objResult));
        }

        /// <summary>
        /// Checks for the grid and binds it with the custom paging control.
        /// </summary>
        /// <returns>Result.</returns>
        private Result BindGrid(string gridName, Object data)
        {
            Result objResult = Result.Success;

            Grid grdData = FindControl(gridName) as Grid;

            if (grdData != null)
            {
                // Data is typed as Object, so both pagers and the batch-log collection pass
                // through this same call.
                objResult += grdData.AddData(data);
            }
            else
            {
                objResult += new Result(this, AppletResultCodes.NOTFOUNDControl, ResultSeverity.Error, "Grid control not found in BindGrid().");
            }
            return objResult;
        }

        /// <summary>
        /// Method to retrieve the Reconciled Accounts assoctiated with a particular Reconcile Run.
        /// </summary>
        /// <returns>Result.</returns>	
        private Result LoadReconcileRunAccounts()
        {
            Result objResult = Result.Success;
            IReconcileRun objReconcileRun = CompList.GetByID(m_RECONCILERUN) as IReconcileRun;
            // The account collection is created before the null check. If either it or the run
            // component is null, the method adds NULLComponent.
            IAccountCollection objAccountCollection = ServerApplication.NewComponent<IAccountCollection>(this.CurrentUser);
            
            if (objReconcileRun != null && objAccountCollection != null)
            {
                FreeFormPager objReconciledAccountsPager = new FreeFormPager();
                // The pager is filled by LoadReconciledAccounts through ref, so the instance
                // created above may be replaced.
                objResult += objAccountCollection.LoadReconciledAccounts(objReconcileRun.ReconcileRunKey, ref objReconciledAccountsPager);
                objReconciledAccountsPager.AfterPage += new EventHandler<PagerEventArgs>(AfterDataSourcePage);
                // Auto paging is off only around the initial bind and is switched back on
                // afterwards. Later page changes then reach AfterDataSourcePage, which rebinds the
                // grid.
                objReconciledAccountsPager.DisableAutoPage();
                objResult += BindGrid(m_RECONCILEDACCOUNTSGRID, objReconciledAccountsPager);
                objReconciledAccountsPager.EnableAutoPage();
            }
            else
            {
                objResult += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Error, "Null object  in CompList in LoadReconcileRunAccounts().");
            }

            return objResult;
        }

        /// <summary>
        /// Rebinds the accounts grid with the pager from the event arguments. A failed bind is
        /// thrown as a ResultException because the handler returns void.
        /// </summary>
        private void AfterDataSourcePage(object sender, PagerEventArgs e)
        {
            Result objResult = Result.Success;

            objResult = BindGrid(m_RECONCILEDACCOUNTSGRID, e.Pager);

            if (objResult.HasFailed)
                throw new ResultException(objResult);
        }

        /// <summary>
        /// Loads the collection of event logs related to the selected Reconcile Run.
        /// </summary>
        /// <returns>Result</returns>
        private Result LoadBatchLogs()
        {
            Result objResult = Result.Success;

            IReconcileRun objReconcileRun = CompList.GetByID(m_RECONCILERUN) as IReconcileRun;
            if (objReconcileRun != null)
            {
                // The batch manager log for the run is bound directly, without a pager handler.
                objResult += BindGrid(m_BATCHLOGSGRID, objReconcileRun.LoadBatchManagerLog());
            }
            else
            {
                objResult += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Error, "Null object Reconcile Run in CompList in LoadBatchLogs().");
            }

            return objResult;

        }


        #endregion
    }
}
