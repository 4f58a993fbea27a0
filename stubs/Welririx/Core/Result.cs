// Stand-in for the Welririx framework (Core): the outcome of a call, its messages and worst severity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Welririx.Core
{
	[Serializable]
	public class Result
	{
		/// <summary>One message of a Result: its source, code, severity and text.</summary>
		[Serializable]
		public class Message
		{
			public string Source;
			public long Code;
			public ResultSeverity Severity;
			public string Text;

			public override string ToString()
			{
				return Severity + " " + Code + (Source != null ? " (" + Source + ")" : "") + ": " + Text;
			}
		}

		private readonly List<Message> m_Messages = new List<Message>();

		public Result()
		{
		}

		public Result(object p_Source, long p_Code, ResultSeverity p_Severity, string p_Text)
		{
			m_Messages.Add(new Message { Source = p_Source == null ? null : p_Source.GetType().Name, Code = p_Code, Severity = p_Severity, Text = p_Text });
		}

		public Result(long p_Code, ResultSeverity p_Severity, string p_Text) : this(null, p_Code, p_Severity, p_Text)
		{
		}

		public Result(long p_Code, ResultSeverity p_Severity, Exception p_Exception) : this(null, p_Code, p_Severity, p_Exception.Message)
		{
		}

		/// <summary>A new successful Result with no messages.</summary>
		public static Result Success
		{
			get { return new Result(); }
		}

		/// <summary>A successful Result of a load that found nothing.</summary>
		public static Result NoDataFound
		{
			get { return new Result { IsNoDataFound = true }; }
		}

		public bool IsNoDataFound { get; private set; }

		public IList<Message> Messages
		{
			get { return m_Messages; }
		}

		public ResultSeverity Severity
		{
			get { return m_Messages.Count == 0 ? ResultSeverity.Success : m_Messages.Max(m => m.Severity); }
		}

		public bool IsSuccess
		{
			get { return Severity < ResultSeverity.Error; }
		}

		public bool HasFailed
		{
			get { return !IsSuccess; }
		}

		/// <summary>Keeps every message of both sides; the worst severity wins.</summary>
		public static Result operator +(Result p_Left, Result p_Right)
		{
			Result res = new Result();
			foreach (Result part in new[] { p_Left, p_Right })
			{
				if (part != null)
				{
					res.m_Messages.AddRange(part.m_Messages);
					res.IsNoDataFound |= part.IsNoDataFound;
				}
			}
			return res;
		}

		public override string ToString()
		{
			if (m_Messages.Count == 0)
			{
				return IsNoDataFound ? "Success (no data found)" : "Success";
			}
			return string.Join(Environment.NewLine, m_Messages.Select(m => m.ToString()));
		}
	}
}
