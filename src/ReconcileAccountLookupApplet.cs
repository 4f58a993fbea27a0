using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Search;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using System;
using System.Web.UI;

namespace Welririx.Billing
{
  /// <summary>
  /// Search applet that loads ReconcileAccountLookup.ascx, filters runs, and opens popups to pick
  /// an account number or a run.
  /// </summary>
  public class ReconcileAccountLookupApplet : SearchApplet
  {
    private const string m_RECONCILERUNLOOKUPPAGE = "ReconcileAccountLookup.ascx";
    private const string m_ACCOUNTNUMBERPOPUPMoniker = "Welririx.Billing.AccountNumberPopupApplet";
    private const string m_RECONCILERUNPOPUPApplet = "Welririx.Billing.ReconcileAccountRunSearchPopupApplet";
    private const string m_PRODUCTFAMILY = "Billing";
    private const string m_RECONCILERUNKEYEditBox = "ebReconcileRunKey";
    private const string m_SEARCHDEFAULTNavBar = "SearchDefaultNavBar";
    private const string m_SEARCHSELECTButton = "SearchSelectButton";

    protected override string PageUrl
    {
      get
      {
        // The file name is repeated here instead of using m_RECONCILERUNLOOKUPPAGE, so both must
        // change together.
        return this.PagePath + "/ReconcileAccountLookup.ascx";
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
      Result result1 = Result.Success;
      Result result2 = result1 + base.InitialLoad();
      if (result2.IsSuccess)
      {
        // Each step runs only if every earlier one succeeded, so a failed base load skips the
        // title and button setup.
        result2 += this.SetViewTabTitle("Lookup Reconcile Run");
      }
      if (result2.IsSuccess)
      {
        result2 += this.SetNavigationBarButtons();
      }
      return result2;
    }

    public override Result PerformSearch()
    {
      Result result1 = Result.Success;
      DBOperativeCollection p_selectOperatives = new DBOperativeCollection();
      // A key of at least 1 matches every stored run, so the search always has a base filter
      // before the user's criteria are applied.
      p_selectOperatives.Add(new IDOperativeByCommonID(m_PRODUCTFAMILY, "ReconcileRun.ReconcileRunKey", ComparisonOperator.GreaterThanOrEqual, 1));
      Result result2 = result1 + base.PerformSearch(p_selectOperatives, false);
      return result2;
    }

    public Result OnClickAccountNumberCustomPopup()
    {
      Result result1 = Result.Success;
      // The current value of whichever control raised the popup is passed on, so the popup can
      // open with that account number.
      string str = Converter.CastToString(this.GetControlValue(this.GetDecoratedName(this.VContext.SourceID)));
      Result result2 = result1;
      string p_moniker = m_ACCOUNTNUMBERPOPUPMoniker;
      object[] p_args = new object[1]{ str };
      result1 = result2 + this.CallChildApplet(p_moniker, new EventDelegate(this.OnAccountNumberPopupClosed), p_args);
      return result1;
    }

    public Result OnAccountNumberPopupClosed(params object[] p_SelectedAccountInfo)
    {
      Result result = Result.Success;
      // An empty argument list means the popup closed without a selection, and the field is left
      // unchanged.
      if (p_SelectedAccountInfo.Length > 0)
      {
        GridState gridState = p_SelectedAccountInfo[0] as GridState;
        if (gridState != null)
        {
          // Only the first selected row is used; a grid state with no selected rows would throw
          // here.
          GridState.GridRow selectedRow = gridState.SelectedRows[0];
          string p_value = Converter.CastToString(selectedRow.Cells["Account.Number"].Value);
          result += this.SetControlValue(this.GetDecoratedName(this.VContext.SourceID), p_value);
        }
      }
      return result;
    }

    public Result OnClickReconcileRunCustomPopup()
    {
      Result result1 = Result.Success;
      // If no control whose name contains ebReconcileRunKey is found, no popup opens and success
      // is returned.
      object controlValueContaining = this.GetControlValueContaining(m_RECONCILERUNKEYEditBox);
      if (controlValueContaining != null)
      {
        int p_iReconcileRunKey = Converter.CastToInt(controlValueContaining);
        Result result2 = result1;
        string p_moniker = m_RECONCILERUNPOPUPApplet;
        object[] p_args = new object[1] { p_iReconcileRunKey };
        result1 = result2 + this.CallChildApplet(p_moniker, new EventDelegate(this.OnReconcileRunPopupClosed), p_args);
      }
      return result1;
    }

    public Welririx.Core.Result OnReconcileRunPopupClosed(params object[] p_objReconcileRun)
    {
      Welririx.Core.Result success = Welririx.Core.Result.Success;
      // A null or empty argument list leaves the field unchanged.
      if (p_objReconcileRun != null && p_objReconcileRun.Length > 0)
      {
        GridState objgridStateSelected = p_objReconcileRun[0] as GridState;
        if (objgridStateSelected != null)
        {
          GridState.GridRow selectedRow = objgridStateSelected.SelectedRows[0];
          int reconcileRunKey = Converter.CastToInt(selectedRow.Cells["ReconcileRun.ReconcileRunKey"].Value);
          success = this.SetControlValue(this.GetDecoratedName(this.VContext.SourceID), reconcileRunKey);
        }
      }
      return success;
    }

    private Result SetNavigationBarButtons()
    {
      Result result = Result.Success;
      NavigationBar control = this.FindControl(m_SEARCHDEFAULTNavBar) as NavigationBar;
      if (control != null)
      {
        // Every child of the navigation bar is cast to Button, so any other control type placed in
        // it would throw.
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

    public struct ResultCodesApplet
    {
      public const long NOTFOUNDControl = 0;
    }
  }
}
