// Stand-in for the Welririx framework (Resources): reads the product's strings resource (a .resx
// file named by the "Strings" setting of Web.config).
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Xml.Linq;
using Welririx.Core;

namespace Welririx.Resources
{
	public class LocalStrings
	{
		private static LocalStrings s_Product;
		private readonly Dictionary<string, string> m_Texts = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		public LocalStrings(string p_Path)
		{
			foreach (XElement data in XDocument.Load(p_Path).Root.Elements("data"))
			{
				m_Texts[(string)data.Attribute("name")] = (string)data.Element("value") ?? "";
			}
		}

		/// <summary>The strings of the product this site serves.</summary>
		public static LocalStrings Product
		{
			get
			{
				if (s_Product == null)
				{
					s_Product = new LocalStrings(Welririx.Core.Data.ProductDatabase.SitePath(ConfigurationManager.AppSettings["Strings"]));
				}
				return s_Product;
			}
		}

		/// <summary>Sets p_Text to the text of p_Id formatted with p_Args; an unknown id leaves p_Text and fails.</summary>
		public Result LoadLocalString(ref string p_Text, object p_Source, string p_Id, params object[] p_Args)
		{
			string text;
			if (p_Id == null || !m_Texts.TryGetValue(p_Id, out text))
			{
				return new Result(p_Source, 0, ResultSeverity.Error, "String " + p_Id + " not found in the strings resource.");
			}
			p_Text = p_Args != null && p_Args.Length > 0 ? string.Format(CultureInfo.CurrentCulture, text, p_Args) : text;
			return Result.Success;
		}
	}
}
