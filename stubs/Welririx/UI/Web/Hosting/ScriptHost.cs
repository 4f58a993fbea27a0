// Stand-in for the Welririx framework's web server (UI.Web.Hosting): lives in the site's AppDomain
// (made by ApplicationHost.CreateApplicationHost) and runs a host script there as one request.
using System;
using System.IO;
using System.Threading;
using System.Web;
using System.Web.Hosting;
using Welririx.Core.Data;

namespace Welririx.UI.Web.Hosting
{
	public class ScriptHost : MarshalByRefObject
	{
		/// <summary>Runs p_Script against the applets, on the database file p_Database (null: Web.config's); gives what it printed.</summary>
		public string Run(string p_Script, string p_Database)
		{
			ProductDatabase.PathOverride = p_Database;
			ScriptHandler.Script = p_Script;
			ScriptHandler.Done = new ManualResetEvent(false);
			HttpRuntime.ProcessRequest(new SimpleWorkerRequest("script.ashx", "", new StringWriter()));
			if (!ScriptHandler.Done.WaitOne(TimeSpan.FromMinutes(10)))
			{
				return "The script did not finish.";
			}
			return ScriptHandler.Output;
		}

		public override object InitializeLifetimeService()
		{
			return null;
		}
	}
}
