// Stand-in for the Welririx framework's web server (UI.Web.Hosting): runs a host script's lines
// against the applets, as a user's clicks and typing would, and prints after each line its Result,
// the messages shown and the screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Search;
using Welririx.Security.Authentication;
using Welririx.UI.Web.Controls;
using Label = Welririx.UI.Web.Controls.Label;

namespace Welririx.UI.Web.Hosting
{
	public class ScriptRunner
	{
		private readonly StringBuilder m_Out = new StringBuilder();

		private static VisualApplet Active
		{
			get { return VisualApplet.Applets.LastOrDefault(); }
		}

		public string Run(string p_Script)
		{
			VisualApplet.Applets.Clear();
			foreach (string line in p_Script.Split('\n'))
			{
				List<string> words = Split(line);
				if (words.Count == 0)
				{
					continue;
				}
				m_Out.AppendLine("> " + line.Trim());
				try
				{
					Print(RunLine(words[0], words.Skip(1).ToList()));
				}
				catch (Exception ex)
				{
					Exception inner = ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex;
					m_Out.AppendLine("exception: " + inner.GetType().Name + ": " + inner.Message);
				}
				PrintScreen();
			}
			return m_Out.ToString();
		}

		/// <summary>The words of a line: "..." and '...' quote, # starts a comment.</summary>
		private static List<string> Split(string p_Line)
		{
			List<string> words = new List<string>();
			StringBuilder word = null;
			char quote = '\0';
			foreach (char c in p_Line.Trim())
			{
				if (quote != '\0')
				{
					if (c == quote)
					{
						quote = '\0';
					}
					else
					{
						word.Append(c);
					}
				}
				else if (c == '"' || c == '\'')
				{
					quote = c;
					word = word ?? new StringBuilder();
				}
				else if (c == '#')
				{
					break;
				}
				else if (char.IsWhiteSpace(c))
				{
					if (word != null)
					{
						words.Add(word.ToString());
					}
					word = null;
				}
				else
				{
					word = (word ?? new StringBuilder()).Append(c);
				}
			}
			if (word != null)
			{
				words.Add(word.ToString());
			}
			return words;
		}

		private Result RunLine(string p_Command, List<string> p_Args)
		{
			VisualApplet active = Active;
			switch (p_Command)
			{
				case "open":
					VisualApplet.Applets.Clear();
					VisualApplet applet = ComponentFactory.Create(p_Args[0], SignIn.CurrentUser) as VisualApplet;
					return applet == null ? new Result(this, 0, ResultSeverity.Error, "No applet " + p_Args[0] + ".") : applet.Start(p_Args.Skip(1).ToArray<object>());
				case "sql":
					using (IDbConnection connection = ProductDatabase.Open())
					using (IDbCommand command = ProductDatabase.CreateCommand(connection, p_Args[0]))
					using (IDataReader reader = command.ExecuteReader())
					{
						while (reader.Read())
						{
							m_Out.AppendLine("| " + string.Join(" | ", Enumerable.Range(0, reader.FieldCount).Select(i => Converter.CastToString(reader.GetValue(i)))) + " |");
						}
						m_Out.AppendLine("rows: " + (reader.FieldCount > 0 ? "read" : reader.RecordsAffected.ToString()));
					}
					return Result.Success;
				case "show":
					return Result.Success;
			}
			if (active == null)
			{
				return new Result(this, 0, ResultSeverity.Error, "No applet is open.");
			}
			switch (p_Command)
			{
				case "set":
					Control control = active.FindControl(p_Args[0]);
					return control == null ? new Result(this, 0, ResultSeverity.Error, "No control " + p_Args[0] + ".") : Controls.Page.SetValue(control, string.Join(" ", p_Args.Skip(1)));
				case "search":
					return active.RunEvent(null, () => ((SearchApplet)active).PerformSearch());
				case "pick":
					return ((SearchApplet)active).Select(int.Parse(p_Args[0]) - 1);
				case "close":
					return active.Close(null);
				case "sort":
					return active.RunEvent(p_Args[0], () => ((Grid)active.FindControl(p_Args[0])).Sort(p_Args[1], p_Args[2].ToLowerInvariant() == "desc" ? OrderByDirection.DESC : OrderByDirection.ASC));
				case "page":
					return active.RunEvent(p_Args[0], () => ((Grid)active.FindControl(p_Args[0])).ChangePage(int.Parse(p_Args[1]) - 1));
				case "next":
					return active.RunEvent(null, () => ((InfoViewerApplet)active).InfoNextButtonClicked(p_Args[0], false));
				case "previous":
					return active.RunEvent(null, () => ((InfoViewerApplet)active).InfoPreviousButtonClicked(p_Args[0], false));
			}
			string source = p_Args.Count > 0 && p_Args[0].StartsWith("@") ? p_Args[0].Substring(1) : null;
			object[] args = p_Args.Skip(source != null ? 1 : 0).ToArray<object>();
			return active.RunEvent(source, () => Raise(active, p_Command, args));
		}

		/// <summary>Calls the applet's public method (or reads or writes its property) p_Name and prints what it gives back.</summary>
		private Result Raise(VisualApplet p_Applet, string p_Name, object[] p_Args)
		{
			PropertyInfo property = p_Applet.GetType().GetProperty(p_Name);
			if (property != null)
			{
				if (p_Args.Length > 0)
				{
					property.SetValue(p_Applet, VisualApplet.ConvertArgument(p_Args[0], property.PropertyType), null);
				}
				else
				{
					m_Out.AppendLine("returns: " + Describe(property.GetValue(p_Applet, null)));
				}
				return Result.Success;
			}
			object[] args;
			MethodInfo method = VisualApplet.FindMethod(p_Applet, p_Name, p_Args, out args);
			if (method == null)
			{
				return new Result(this, 0, ResultSeverity.Error, "No public " + p_Name + " takes " + p_Args.Length + " arguments.");
			}
			object returned = method.Invoke(p_Applet, args);
			ParameterInfo[] parameters = method.GetParameters();
			for (int i = 0; i < parameters.Length; i++)
			{
				if (parameters[i].IsOut)
				{
					m_Out.AppendLine("out " + parameters[i].Name + ": " + Describe(args[i]));
				}
			}
			if (returned is Result)
			{
				return (Result)returned;
			}
			if (method.ReturnType != typeof(void))
			{
				m_Out.AppendLine("returns: " + Describe(returned));
			}
			return Result.Success;
		}

		/// <summary>A value as text: plain values as they are, objects as their public fields and properties.</summary>
		private static string Describe(object p_Value)
		{
			if (p_Value == null || p_Value is string || p_Value.GetType().IsPrimitive || p_Value is DateTime)
			{
				return p_Value == null ? "null" : p_Value.ToString();
			}
			IEnumerable<string> members = p_Value.GetType().GetFields().Select(f => f.Name + "=" + f.GetValue(p_Value))
				.Concat(p_Value.GetType().GetProperties().Select(p => p.Name + "=" + p.GetValue(p_Value, null)));
			return p_Value.GetType().Name + " { " + string.Join(", ", members) + " }";
		}

		private void Print(Result p_Result)
		{
			if (p_Result.Messages.Count == 0)
			{
				m_Out.AppendLine("result: " + p_Result);
			}
			foreach (Result.Message message in p_Result.Messages)
			{
				m_Out.AppendLine("result: " + message);
			}
		}

		/// <summary>The active applet's messages, then its view: every control by ID with its value and state.</summary>
		private void PrintScreen()
		{
			VisualApplet applet = Active;
			if (applet == null || applet.Page == null)
			{
				m_Out.AppendLine("screen: none");
				return;
			}
			foreach (string message in applet.Page.Messages)
			{
				m_Out.AppendLine(message);
			}
			applet.Page.Messages.Clear();
			m_Out.AppendLine("screen: " + applet.GetType().Name + (applet.IsWindow ? " window " : " view ") + applet.ViewUrl
				+ (applet.Title != null ? " \"" + applet.Title + "\"" : ""));
			PrintControls(applet.Page, "  ");
			m_Out.AppendLine();
		}

		private void PrintControls(Control p_Parent, string p_Indent)
		{
			foreach (Control control in p_Parent.Controls)
			{
				bool shown = !string.IsNullOrEmpty(control.ID) && (control is WebControl || control is UserControl);
				if (shown)
				{
					m_Out.AppendLine(p_Indent + Describe(control));
				}
				if (control is Grid)
				{
					PrintGrid((Grid)control, p_Indent + "  ");
				}
				else
				{
					PrintControls(control, shown ? p_Indent + "  " : p_Indent);
				}
			}
		}

		private static string Describe(Control p_Control)
		{
			string text = p_Control.ID;
			if (p_Control is EditBox)
			{
				text += " = \"" + ((EditBox)p_Control).Text + "\"";
			}
			else if (p_Control is Label || p_Control is ListControl || p_Control is SearchRange)
			{
				text += " = \"" + Controls.Page.GetValue(p_Control) + "\"";
			}
			else if (p_Control is System.Web.UI.WebControls.Button)
			{
				text += " [" + ((System.Web.UI.WebControls.Button)p_Control).Text + "]";
			}
			else if (p_Control is GroupArea && ((GroupArea)p_Control).Title != null)
			{
				text += " \"" + ((GroupArea)p_Control).Title + "\"";
			}
			else if (p_Control is TabPane)
			{
				text += " tab " + ((TabPane)p_Control).SelectedTab;
			}
			if (p_Control is WebControl && !((WebControl)p_Control).Enabled)
			{
				text += " (disabled)";
			}
			if (!p_Control.Visible)
			{
				text += " (hidden)";
			}
			return text;
		}

		private void PrintGrid(Grid p_Grid, string p_Indent)
		{
			GridState state = p_Grid.State;
			if (p_Grid.Pager != null)
			{
				m_Out.AppendLine(p_Indent + "page " + (p_Grid.Pager.CurrentPage + 1) + " of " + p_Grid.Pager.PageCount + ", " + p_Grid.Pager.GetTotalCount() + " rows");
			}
			m_Out.AppendLine(p_Indent + "| " + string.Join(" | ", state.Columns.Select(c => c.ID)) + " |");
			foreach (GridState.GridRow row in state.Rows)
			{
				m_Out.AppendLine(p_Indent + "| " + string.Join(" | ", state.Columns.Select(c => Converter.CastToString(row.Cells[c.Key].Value))) + " |"
					+ (state.SelectedRows.Contains(row) ? " (chosen)" : ""));
			}
		}
	}
}
