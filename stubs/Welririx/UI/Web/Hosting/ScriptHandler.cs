// Stand-in for the Welririx framework's web server (UI.Web.Hosting): the request handler
// (script.ashx in Web.config) that runs the pending host script.
using System.Threading;
using System.Web;

namespace Welririx.UI.Web.Hosting
{
	public class ScriptHandler : IHttpHandler
	{
		internal static string Script;
		internal static string Output;
		internal static ManualResetEvent Done;

		public bool IsReusable
		{
			get { return false; }
		}

		public void ProcessRequest(HttpContext p_Context)
		{
			try
			{
				Output = new ScriptRunner().Run(Script);
			}
			finally
			{
				Done.Set();
			}
		}
	}
}
