// Stand-in for the Welririx framework (UI.Web.Controls): a view page. It finds its controls by the
// names the framework gives them, reads and writes their values, and runs the commands applets add.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using Welririx.Core;
using Welririx.UI.Web.Events;

namespace Welririx.UI.Web.Controls
{
	public class Page : System.Web.UI.Page
	{
		private readonly List<string> m_Messages = new List<string>();

		/// <summary>Message boxes and validation messages shown since the host last read them.</summary>
		public List<string> Messages
		{
			get { return m_Messages; }
		}

		public Result AddCommand(PageCommand p_Command)
		{
			return p_Command.Execute(this);
		}

		/// <summary>Every control of the view, in order.</summary>
		public IEnumerable<Control> AllControls
		{
			get { return Descendants(this); }
		}

		private static IEnumerable<Control> Descendants(Control p_Parent)
		{
			foreach (Control control in p_Parent.Controls)
			{
				yield return control;
				foreach (Control child in Descendants(control))
				{
					yield return child;
				}
			}
		}

		/// <summary>The names a control answers to: its ID, its client ID, and inside a search layout SearchEdit_ID.</summary>
		private static IEnumerable<string> Names(Control p_Control)
		{
			if (string.IsNullOrEmpty(p_Control.ID))
			{
				yield break;
			}
			yield return p_Control.ID;
			yield return p_Control.ClientID;
			for (Control parent = p_Control.Parent; parent != null; parent = parent.Parent)
			{
				if (parent is SearchGridLayout)
				{
					yield return "SearchEdit_" + p_Control.ID;
				}
			}
		}

		/// <summary>The control whose ID, client ID or search name is p_Name, else whose client ID ends with it.</summary>
		public Control FindByName(string p_Name)
		{
			if (string.IsNullOrEmpty(p_Name))
			{
				return null;
			}
			return AllControls.FirstOrDefault(c => Names(c).Contains(p_Name))
				?? AllControls.FirstOrDefault(c => Names(c).Any(n => n.EndsWith("_" + p_Name)));
		}

		/// <summary>The control one of whose names holds p_Part.</summary>
		public Control FindContaining(string p_Part)
		{
			return FindByName(p_Part) ?? AllControls.FirstOrDefault(c => Names(c).Any(n => n.Contains(p_Part)));
		}

		/// <summary>The name the framework addresses the control p_ID by: its client ID.</summary>
		public string DecoratedName(string p_ID)
		{
			Control control = FindByName(p_ID);
			return control != null ? control.ClientID : p_ID;
		}

		/// <summary>An edit box's typed value, a label's text, a list's selected value, a grid's GridState.</summary>
		public static object GetValue(Control p_Control)
		{
			EditBox editBox = p_Control as EditBox;
			if (editBox != null)
			{
				string text = editBox.Text.Trim();
				switch (editBox.Attributes["DataType"])
				{
					case "Date":
						DateTime date;
						return DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out date) ? (object)date : null;
					case "Integer":
						int number;
						return int.TryParse(text, out number) ? (object)number : null;
					case "Double":
						double value;
						return double.TryParse(text, NumberStyles.Any, CultureInfo.CurrentCulture, out value) ? (object)value : null;
				}
				return editBox.Text;
			}
			if (p_Control is Grid)
			{
				return ((Grid)p_Control).State;
			}
			if (p_Control is ListControl)
			{
				return ((ListControl)p_Control).SelectedValue;
			}
			if (p_Control is SearchRange)
			{
				return ((SearchRange)p_Control).From + ".." + ((SearchRange)p_Control).To;
			}
			ITextControl textControl = p_Control as ITextControl;
			return textControl != null ? textControl.Text : null;
		}

		public static Result SetValue(Control p_Control, object p_Value)
		{
			string text = p_Value is DateTime && (DateTime)p_Value == NullDefault.DateTimeDefault ? "" : Converter.CastToString(p_Value);
			if (p_Control is ListControl)
			{
				((ListControl)p_Control).SelectedValue = text;
			}
			else if (p_Control is SearchRange)
			{
				string[] parts = text.Split(new[] { ".." }, StringSplitOptions.None);
				((SearchRange)p_Control).From = parts[0];
				((SearchRange)p_Control).To = parts.Length > 1 ? parts[1] : "";
			}
			else if (p_Control is Grid)
			{
				((Grid)p_Control).Select(text.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse));
			}
			else if (p_Control is ITextControl)
			{
				((ITextControl)p_Control).Text = text;
			}
			else
			{
				return new Result(p_Control, 0, ResultSeverity.Error, "Control " + p_Control.ID + " takes no value.");
			}
			return Result.Success;
		}

		/// <summary>Sets "enabled", "visible" or another attribute of the control p_Name.</summary>
		public Result SetAttribute(string p_Name, string p_Attribute, object p_Value)
		{
			Control control = FindByName(p_Name);
			if (control == null)
			{
				return new Result(this, 0, ResultSeverity.Error, "Control " + p_Name + " not found.");
			}
			string value = Converter.CastToString(p_Value);
			switch (p_Attribute.ToLowerInvariant())
			{
				case "enabled":
					if (control is WebControl)
					{
						((WebControl)control).Enabled = bool.Parse(value);
					}
					break;
				case "visible":
					control.Visible = bool.Parse(value);
					break;
				default:
					if (control is WebControl)
					{
						((WebControl)control).Attributes[p_Attribute] = value;
					}
					break;
			}
			return Result.Success;
		}
	}
}
