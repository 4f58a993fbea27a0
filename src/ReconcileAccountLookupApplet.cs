/*
 * Hosts the reconcile run lookup page as a search applet. InitView loads the control at PageUrl,
 * then InitialLoad titles the tab and hides the Select button, and PerformSearch lists reconcile
 * runs. Two click handlers open child popup applets, one for an account number and one for a run
 * key. Their close callbacks write the chosen grid value back into the control named by
 * VContext.SourceID. Results are accumulated with +=.
 */
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Search;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using System;
using System.Web.UI;

namespace Welririx.Billing
{
  public class ReconcileAccountLookupApplet : SearchApplet
  {
    private const string m_RECONCILERUNLOOKUPPAGE = "ReconcileAccountLookup.ascx";
    private const string m_ACCOUNTNUMBERPOPUPMoniker = "Welririx.Billing.AccountNumberPopupApplet";
    private const string m_RECONCILERUNPOPUPApplet = "Welririx.Billing.ReconcileAccountRunSearchPopupApplet";
    private const string m_PRODUCTFAMILY = "Billing";
    private const string m_RECONCILERUNKEYEditBox = "ebReconcileRunKey";
    private const string m_SEARCHDEFAULTNavBar = "SearchDefaultNavBar";
    private const string m_SEARCHSELECTButton = "SearchSelectButton";

    /// <summary>
    /// Joins PagePath and the control file name, so a PagePath of "/Billing" gives
    /// "/Billing/ReconcileAccountLookup.ascx".
    /// </summary>
    protected override string PageUrl
    {
      get
      {
        return this.PagePath + "/" + m_RECONCILERUNLOOKUPPAGE;
      }
    }

    protected override void CleanUpStateSettings()
    {
      base.CleanUpStateSettings();
    }

    public override Result InitView()
    {
      Result result = Result.Success;
      return result + base.InitView(false, this.PageUrl);
    }

    protected override Result InitialLoad()
    {
      Result result = Result.Success;
      result += base.InitialLoad();
      // Each later step runs only if everything before it succeeded, so a failed base load skips
      // both the tab title and the navigation bar change.
      if (result.IsSuccess)
      {
        result += this.SetViewTabTitle("Lookup Reconcile Run");
      }
      if (result.IsSuccess)
      {
        result += this.SetNavigationBarButtons();
      }
      return result;
    }

    public override Result PerformSearch()
    {
      Result result = Result.Success;
      DBOperativeCollection selectOperatives = new DBOperativeCollection();
      // A key greater than or equal to 1 is the only criterion added here, so any run with a
      // positive key qualifies.
      selectOperatives.Add(new IDOperativeByCommonID(m_PRODUCTFAMILY, "ReconcileRun.ReconcileRunKey", ComparisonOperator.GreaterThanOrEqual, 1));
      result += base.PerformSearch(selectOperatives, false);
      return result;
    }

    public Result OnClickAccountNumberCustomPopup()
    {
      Result result = Result.Success;
      // The clicked control's current value is found by decorating its source ID and is handed to
      // the popup as its starting account number.
      string accountNumber = Converter.CastToString(this.GetControlValue(this.GetDecoratedName(this.VContext.SourceID)));
      result += this.CallChildApplet(m_ACCOUNTNUMBERPOPUPMoniker, new EventDelegate(this.OnAccountNumberPopupClosed), accountNumber);
      return result;
    }

    public Result OnAccountNumberPopupClosed(params object[] p_SelectedAccountInfo)
    {
      Result result = Result.Success;
      // Only the first argument and its first selected row are read, so an empty argument list
      // leaves the control unchanged.
      if (p_SelectedAccountInfo.Length > 0)
      {
        GridState gridState = p_SelectedAccountInfo[0] as GridState;
        if (gridState != null)
        {
          GridState.GridRow selectedRow = gridState.SelectedRows[0];
          string accountNumber = Converter.CastToString(selectedRow.Cells["Account.Number"].Value);
          result += this.SetControlValue(this.GetDecoratedName(this.VContext.SourceID), accountNumber);
        }
      }
      return result;
    }

    public Result OnClickReconcileRunCustomPopup()
    {
      Result result = Result.Success;
      // The run key box is found by a partial ID match. When it yields null, no popup opens and
      // success is returned.
      object reconcileRunKeyValue = this.GetControlValueContaining(m_RECONCILERUNKEYEditBox);
      if (reconcileRunKeyValue != null)
      {
        int reconcileRunKey = Converter.CastToInt(reconcileRunKeyValue);
        result += this.CallChildApplet(m_RECONCILERUNPOPUPApplet, new EventDelegate(this.OnReconcileRunPopupClosed), reconcileRunKey);
      }
      return result;
    }

    public Result OnReconcileRunPopupClosed(params object[] p_objReconcileRun)
    {
      Result result = Result.Success;
      if (p_objReconcileRun != null && p_objReconcileRun.Length > 0)
      {
        GridState objgridStateSelected = p_objReconcileRun[0] as GridState;
        if (objgridStateSelected != null)
        {
          GridState.GridRow selectedRow = objgridStateSelected.SelectedRows[0];
          // The chosen row's key is converted to an int before it is written to the control that
          // raised the click.
          int reconcileRunKey = Converter.CastToInt(selectedRow.Cells["ReconcileRun.ReconcileRunKey"].Value);
          result = this.SetControlValue(this.GetDecoratedName(this.VContext.SourceID), reconcileRunKey);
        }
      }
      return result;
    }

    private Result SetNavigationBarButtons()
    {
      Result result = Result.Success;
      // The loop casts every child of the navigation bar to Button and hides only the one whose ID
      // is the Select button's.
      NavigationBar control = this.FindControl(m_SEARCHDEFAULTNavBar) as NavigationBar;
      if (control != null)
      {
        foreach (Welririx.UI.Web.Controls.Button button in control.Controls)
        {
          if (button.ID.Equals(m_SEARCHSELECTButton))
            button.Visible = false;
        }
      }
      else
        result += new Result(this, ResultCodesApplet.NOTFOUNDControl, ResultSeverity.Error, "Navigation Bar control [SearchDefaultNavBar] could not be referenced in SetNavigationBarButtons().");
      return result;
    }

    /// <summary>
    /// Result codes for this applet. NOTFOUNDControl marks the error returned when the navigation
    /// bar cannot be found, and InitialLoad passes that error on.
    /// </summary>
    public struct ResultCodesApplet
    {
      public const long NOTFOUNDControl = 0;
    }
  }
}
