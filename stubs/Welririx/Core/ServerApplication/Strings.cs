// Stand-in for the Welririx framework (Core.ServerApplication): the product's local strings.
namespace Welririx.Core.ServerApplication
{
	public static class Strings
	{
		/// <summary>The text for p_Id from the product's strings resource, formatted with p_Args.</summary>
		public static Result LoadLocalString(ref string p_Text, object p_Source, string p_Id, params object[] p_Args)
		{
			return Welririx.Resources.LocalStrings.Product.LoadLocalString(ref p_Text, p_Source, p_Id, p_Args);
		}
	}
}
