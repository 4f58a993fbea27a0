// Stand-in for the Welririx framework (UI.Web): the context of the event an applet handles.
namespace Welririx.UI.Web
{
	public class ViewContext
	{
		/// <summary>The control that raised the event.</summary>
		public string SourceID { get; set; }
	}
}
