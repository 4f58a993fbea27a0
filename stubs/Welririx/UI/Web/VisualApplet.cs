// Stand-in for the Welririx framework (UI.Web): the base of every applet (one screen). It runs the
// life cycle (SetDefaultValues, InitView, view load, InitialLoad, events, CleanUpStateSettings on
// close), keeps state values and components, loads views, binds controls to component fields, and
// opens child applets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.Compilation;
using System.Web.Hosting;
using System.Web.UI;
using System.Web.UI.WebControls;
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Business;
using Welririx.Resources;
using Welririx.Security.Authentication;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Page = Welririx.UI.Web.Controls.Page;

namespace Welririx.UI.Web
{
	public abstract class VisualApplet
	{
		/// <summary>The server application's services, as applets reach them.</summary>
		protected static class ServerApplication
		{
			public static LocalStrings Strings
			{
				get { return LocalStrings.Product; }
			}

			public static DateTime GetDateNow()
			{
				return DateTime.Now;
			}

			public static T NewComponent<T>(User p_User)
			{
				return ComponentFactory.Create<T>(p_User);
			}
		}

		/// <summary>The open applets; the last one is the one the user works in.</summary>
		internal static readonly List<VisualApplet> Applets = new List<VisualApplet>();

		private readonly Dictionary<string, object> m_State = new Dictionary<string, object>();
		private readonly ComponentList m_CompList = new ComponentList();
		private readonly ViewContext m_VContext = new ViewContext();
		private readonly Dictionary<Control, object> m_Bound = new Dictionary<Control, object>();
		private string m_PendingView;
		private VisualApplet m_Opener;
		private EventDelegate m_OnClose;
		private string m_OpenerSource;

		protected abstract string PageUrl { get; }

		/// <summary>The site root the applet's views sit in.</summary>
		protected string PagePath
		{
			get { return "~"; }
		}

		public Page Page { get; private set; }
		internal string ViewUrl { get; private set; }
		internal string Title { get; set; }
		internal bool IsWindow { get; set; }

		protected User CurrentUser { get; private set; }

		protected ComponentList CompList
		{
			get { return m_CompList; }
		}

		protected ViewContext VContext
		{
			get { return m_VContext; }
		}

		#region Life cycle

		protected virtual Result SetDefaultValues()
		{
			return Result.Success;
		}

		public virtual Result InitView()
		{
			return SetViewPage(PageUrl);
		}

		protected virtual Result InitialLoad()
		{
			return Result.Success;
		}

		protected virtual void CleanUpStateSettings()
		{
		}

		public virtual Result DefaultClearRule()
		{
			return Result.Success;
		}

		/// <summary>Starts the applet: defaults, InitView with p_Args, then its view and InitialLoad.</summary>
		internal Result Start(object[] p_Args)
		{
			CurrentUser = SignIn.CurrentUser;
			Applets.Add(this);
			Result res = SetDefaultValues();
			if (res.IsSuccess)
			{
				res += RunEvent(null, () => Invoke(this, "InitView", p_Args));
			}
			if (Page == null)
			{
				Applets.Remove(this);
			}
			return res;
		}

		/// <summary>Raises an event: bound controls into the components, the handler, a view it set, and the components back into the controls.</summary>
		internal Result RunEvent(string p_SourceID, Func<Result> p_Handler)
		{
			m_VContext.SourceID = p_SourceID;
			BindToComponents();
			Result res = p_Handler();
			while (m_PendingView != null)
			{
				string url = m_PendingView;
				m_PendingView = null;
				res += LoadView(url);
				if (res.IsSuccess)
				{
					res += InitialLoad();
				}
			}
			BindToControls();
			return res;
		}

		/// <summary>Closes the applet; its opener's close handler gets p_Choice, if any.</summary>
		internal Result Close(GridState p_Choice)
		{
			CleanUpStateSettings();
			Applets.Remove(this);
			if (m_Opener == null || m_OnClose == null)
			{
				return Result.Success;
			}
			object[] args = p_Choice != null && p_Choice.SelectedRows.Count > 0 ? new object[] { p_Choice } : new object[0];
			return m_Opener.RunEvent(m_OpenerSource, () => m_OnClose(args));
		}

		/// <summary>Calls the public method p_Name whose parameters fit p_Args (text is converted to their types).</summary>
		internal static Result Invoke(object p_Target, string p_Name, object[] p_Args)
		{
			object[] args;
			MethodInfo method = FindMethod(p_Target, p_Name, p_Args, out args);
			if (method == null)
			{
				return new Result(p_Target, 0, ResultSeverity.Error, "No " + p_Name + " takes " + p_Args.Length + " arguments.");
			}
			return method.Invoke(p_Target, args) as Result ?? Result.Success;
		}

		internal static MethodInfo FindMethod(object p_Target, string p_Name, object[] p_Args, out object[] p_Converted)
		{
			foreach (MethodInfo method in p_Target.GetType().GetMethods().Where(m => m.Name == p_Name))
			{
				ParameterInfo[] parameters = method.GetParameters();
				bool isParams = parameters.Length > 0 && parameters.Last().IsDefined(typeof(ParamArrayAttribute), false);
				int inputs = parameters.Count(p => !p.IsOut);
				if (inputs == p_Args.Length || (isParams && p_Args.Length >= inputs - 1))
				{
					try
					{
						p_Converted = new object[parameters.Length];
						for (int i = 0, arg = 0; i < parameters.Length; i++)
						{
							if (isParams && i == parameters.Length - 1)
							{
								p_Converted[i] = p_Args.Skip(arg).ToArray();
							}
							else if (!parameters[i].IsOut)
							{
								p_Converted[i] = ConvertArgument(p_Args[arg++], parameters[i].ParameterType);
							}
						}
						return method;
					}
					catch (FormatException)
					{
					}
				}
			}
			p_Converted = null;
			return null;
		}

		internal static object ConvertArgument(object p_Value, Type p_Type)
		{
			if (p_Value == null || p_Type.IsInstanceOfType(p_Value) && !(p_Value is string && p_Type == typeof(object)))
			{
				return p_Value;
			}
			string text = Convert.ToString(p_Value);
			if (p_Type == typeof(object))
			{
				int number;
				return int.TryParse(text, out number) ? (object)number : text;
			}
			return p_Type == typeof(string) ? text : Convert.ChangeType(text, p_Type, System.Globalization.CultureInfo.CurrentCulture);
		}

		#endregion

		#region Views

		/// <summary>Shows the page (or view) p_Url once the current call returns; loading it runs InitialLoad.</summary>
		protected Result SetViewPage(string p_Url)
		{
			m_PendingView = p_Url;
			return Result.Success;
		}

		private Result LoadView(string p_Url)
		{
			HttpContext outer = HttpContext.Current;
			try
			{
				Page page;
				if (p_Url.EndsWith(".aspx", StringComparison.OrdinalIgnoreCase))
				{
					page = (Page)BuildManager.CreateInstanceFromVirtualPath(p_Url, typeof(System.Web.UI.Page));
					page.ProcessRequest(new HttpContext(new SimpleWorkerRequest(p_Url.TrimStart('~', '/'), "", new StringWriter())));
				}
				else
				{
					page = new Page();
					page.ProcessRequest(new HttpContext(new SimpleWorkerRequest("view.aspx", "", new StringWriter())));
					page.Controls.Add(LoadUserControl(page, p_Url));
				}
				Page = page;
				ViewUrl = p_Url;
				return Result.Success;
			}
			finally
			{
				HttpContext.Current = outer;
			}
		}

		/// <summary>The view (.ascx) p_Url, its ID its file name.</summary>
		internal static Control LoadUserControl(Page p_Page, string p_Url)
		{
			Control view = p_Page.LoadControl(p_Url);
			view.ID = Path.GetFileNameWithoutExtension(p_Url);
			return view;
		}

		/// <summary>Loads the view p_Url into the UserControlContainer p_ContainerName.</summary>
		protected Result SwapView(string p_ContainerName, string p_Url)
		{
			UserControlContainer container = FindControl(p_ContainerName) as UserControlContainer;
			if (container == null)
			{
				return new Result(this, 0, ResultSeverity.Error, "No view container " + p_ContainerName + ".");
			}
			container.Controls.Clear();
			container.Controls.Add(LoadUserControl(Page, p_Url));
			return Result.Success;
		}

		#endregion

		#region Controls

		public Control FindControl(string p_Name)
		{
			return Page != null ? Page.FindByName(p_Name) : null;
		}

		protected string GetDecoratedName(string p_ID)
		{
			return Page != null ? Page.DecoratedName(p_ID) : p_ID;
		}

		protected object GetControlValue(string p_Name)
		{
			Control control = FindControl(p_Name);
			return control != null ? Page.GetValue(control) : null;
		}

		protected object GetControlValueContaining(string p_Part)
		{
			Control control = Page != null ? Page.FindContaining(p_Part) : null;
			return control != null ? Page.GetValue(control) : null;
		}

		protected T GetControlValContaining<T>(string p_Part)
		{
			return (T)GetControlValueContaining(p_Part);
		}

		protected Result SetControlValue(string p_Name, object p_Value)
		{
			Control control = FindControl(p_Name);
			return control != null ? Page.SetValue(control, p_Value) : new Result(this, 0, ResultSeverity.Error, "Control " + p_Name + " not found.");
		}

		protected Result SetControlValueContaining(string p_Part, object p_Value)
		{
			Control control = Page != null ? Page.FindContaining(p_Part) : null;
			return control != null ? Page.SetValue(control, p_Value) : new Result(this, 0, ResultSeverity.Error, "Control " + p_Part + " not found.");
		}

		/// <summary>Sets p_Property (for the browser: p_ClientAttribute) of the control p_Name.</summary>
		protected Result SetControlAttribute(string p_Name, string p_Property, string p_ClientAttribute, string p_Value)
		{
			return Page.SetAttribute(p_Name, p_Property, p_Value);
		}

		/// <summary>Checks the enabled, visible edit boxes (Required, DataType) and marks the bad ones.</summary>
		protected bool ValidatePageControls()
		{
			bool valid = true;
			foreach (EditBox box in Page.AllControls.OfType<EditBox>().Where(b => b.Enabled && b.Visible))
			{
				string message = null;
				if (box.Attributes["Required"] == "true" && box.Text.Trim().Length == 0)
				{
					message = "A value is required.";
				}
				else if (box.Attributes["DataType"] != null && box.Text.Trim().Length > 0 && Page.GetValue(box) == null)
				{
					message = "Not a valid " + box.Attributes["DataType"].ToLowerInvariant() + ".";
				}
				if (message != null)
				{
					Page.AddCommand(new CmdSetValidationMsg(box.ID, message));
					valid = false;
				}
			}
			return valid;
		}

		/// <summary>Copies the enabled bound boxes and lists into their component fields, and notes the fields' values.</summary>
		private void BindToComponents()
		{
			m_Bound.Clear();
			foreach (WebControl control in BoundControls().Where(c => (c is EditBox || c is ListControl) && c.Enabled))
			{
				SetField(control.Attributes["Field"], Page.GetValue(control));
			}
			foreach (WebControl control in BoundControls())
			{
				m_Bound[control] = FieldValue(control);
			}
		}

		/// <summary>Copies the component fields an event changed into the controls bound to them, and every field into new controls.</summary>
		private void BindToControls()
		{
			foreach (WebControl control in BoundControls())
			{
				object before;
				object value = FieldValue(control);
				if (value != null && (!m_Bound.TryGetValue(control, out before) || !value.Equals(before)))
				{
					Page.SetValue(control, value);
				}
			}
		}

		private object FieldValue(WebControl p_Control)
		{
			object owner;
			PropertyInfo property = FieldProperty(p_Control.Attributes["Field"], out owner);
			return property != null ? property.GetValue(owner, null) : null;
		}

		private IEnumerable<WebControl> BoundControls()
		{
			return Page == null ? Enumerable.Empty<WebControl>() : Page.AllControls.OfType<WebControl>().Where(c => c.Attributes["Field"] != null).ToList();
		}

		/// <summary>The property a field (component ID, then property path) names, and the object holding it.</summary>
		private PropertyInfo FieldProperty(string p_Field, out object p_Owner)
		{
			string[] path = p_Field.Split('.');
			p_Owner = CompList.GetByID(path[0]);
			PropertyInfo property = null;
			for (int i = 1; i < path.Length && p_Owner != null; i++)
			{
				if (property != null)
				{
					p_Owner = property.GetValue(p_Owner, null);
				}
				property = p_Owner == null ? null : p_Owner.GetType().GetProperty(path[i]);
				if (property == null)
				{
					p_Owner = null;
				}
			}
			return p_Owner == null ? null : property;
		}

		private void SetField(string p_Field, object p_Value)
		{
			object owner;
			PropertyInfo property = FieldProperty(p_Field, out owner);
			if (property == null || !property.CanWrite)
			{
				return;
			}
			Type type = property.PropertyType;
			object value = type == typeof(int) ? Converter.CastToInt(p_Value)
				: type == typeof(double) ? Converter.CastToDouble(p_Value)
				: type == typeof(DateTime) ? Converter.CastToDateTime(p_Value)
				: (object)Converter.CastToString(p_Value);
			property.SetValue(owner, value, null);
		}

		#endregion

		#region Services

		protected object NewComponent(string p_Moniker, User p_User)
		{
			return ComponentFactory.Create(p_Moniker, p_User);
		}

		protected void SaveStateValue(string p_Name, object p_Value)
		{
			m_State[p_Name] = p_Value;
		}

		protected object GetStateValue(string p_Name)
		{
			object value;
			return m_State.TryGetValue(p_Name, out value) ? value : null;
		}

		protected void ClearStateValue(string p_Name)
		{
			m_State.Remove(p_Name);
		}

		protected Result LoadLocalString(ref string p_Text, string p_ID)
		{
			return ServerApplication.Strings.LoadLocalString(ref p_Text, this, p_ID);
		}

		protected Result OpenMessageBox(string p_Text, CmdShowMessageBox.MessageBoxType p_Type)
		{
			return Page.AddCommand(new CmdShowMessageBox(p_Text, p_Type, NullDefault.StringDefault));
		}

		protected Result OpenMessageBox(string p_Text, CmdShowMessageBox.MessageBoxType p_Type, string p_Title, string p_HelpUrl, EventDelegate p_OnYes, EventDelegate p_OnNo)
		{
			return Page.AddCommand(new CmdShowMessageBox(p_Text, p_Type, p_Title));
		}

		/// <summary>Opens the applet p_Moniker with InitView(p_Args); when it closes, p_OnClose gets its choice with this VContext.SourceID.</summary>
		protected Result CallChildApplet(string p_Moniker, EventDelegate p_OnClose, params object[] p_Args)
		{
			VisualApplet child = ComponentFactory.Create(p_Moniker, CurrentUser) as VisualApplet;
			if (child == null)
			{
				return new Result(this, 0, ResultSeverity.Error, "No applet " + p_Moniker + ".");
			}
			child.m_Opener = this;
			child.m_OnClose = p_OnClose;
			child.m_OpenerSource = VContext.SourceID;
			return child.Start(p_Args);
		}

		#endregion
	}
}
