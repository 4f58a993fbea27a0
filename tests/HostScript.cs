using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web.Hosting;
using Welririx.UI.Web.Hosting;

namespace Welririx.Billing.Tests
{
	/// <summary>
	/// Runs a host script against the site (src/) in one ASP.NET host shared by all tests, each
	/// script on a new database.
	/// </summary>
	public static class HostScript
	{
		private static readonly Lazy<ScriptHost> s_Host = new Lazy<ScriptHost>(() =>
		{
			DirectoryInfo folder = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
			while (!File.Exists(Path.Combine(folder.FullName, "src", "Web.config")))
			{
				folder = folder.Parent;
			}
			return (ScriptHost)ApplicationHost.CreateApplicationHost(typeof(ScriptHost), "/", Path.Combine(folder.FullName, "src") + "/");
		});

		/// <summary>What the host printed for each line of p_Script, in order.</summary>
		public static string[] Steps(string p_Script)
		{
			return Regex.Split(Run(p_Script).Replace("\r", ""), "^> ", RegexOptions.Multiline).Skip(1).ToArray();
		}

		public static string Run(string p_Script)
		{
			string database = Path.Combine(Path.GetTempPath(), "reconcile-test-" + Guid.NewGuid().ToString("N") + ".db");
			try
			{
				lock (s_Host)
				{
					return s_Host.Value.Run(p_Script, database);
				}
			}
			finally
			{
				File.Delete(database);
			}
		}
	}
}
