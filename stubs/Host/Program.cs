// Stand-in for the Welririx framework's web server: the console host. It starts ASP.NET in-process
// over the site (src/) and runs one host script there:
//   mono Welririx.Host.exe SCRIPT [--db DATABASE] [--site SITE]
using System;
using System.IO;
using System.Web.Hosting;
using Welririx.UI.Web.Hosting;

namespace Welririx.Host
{
	public static class Program
	{
		public static int Main(string[] p_Args)
		{
			if (p_Args.Length == 0)
			{
				Console.Error.WriteLine("usage: Welririx.Host.exe SCRIPT [--db DATABASE] [--site SITE]");
				return 2;
			}
			string database = Option(p_Args, "--db");
			string site = Option(p_Args, "--site") ?? FindSite(AppDomain.CurrentDomain.BaseDirectory);
			ScriptHost host = (ScriptHost)ApplicationHost.CreateApplicationHost(typeof(ScriptHost), "/", Path.GetFullPath(site).TrimEnd('/') + "/");
			Console.Write(host.Run(File.ReadAllText(p_Args[0]), database == null ? null : Path.GetFullPath(database)));
			return 0;
		}

		private static string Option(string[] p_Args, string p_Name)
		{
			int index = Array.IndexOf(p_Args, p_Name);
			return index >= 0 && index + 1 < p_Args.Length ? p_Args[index + 1] : null;
		}

		/// <summary>The src/ folder above p_Folder: the site root.</summary>
		private static string FindSite(string p_Folder)
		{
			for (DirectoryInfo folder = new DirectoryInfo(p_Folder); folder != null; folder = folder.Parent)
			{
				if (File.Exists(Path.Combine(folder.FullName, "src", "Web.config")))
				{
					return Path.Combine(folder.FullName, "src");
				}
			}
			throw new DirectoryNotFoundException("No src/Web.config above " + p_Folder);
		}
	}
}
