// Stand-in for the Welririx framework (Core.Business): an applet's components by ID.
using System.Collections.Generic;

namespace Welririx.Core.Business
{
	public class ComponentList : Dictionary<string, object>
	{
		public void Add(object p_Component, string p_ID)
		{
			this[p_ID] = p_Component;
		}

		public object GetByID(string p_ID)
		{
			object component;
			return TryGetValue(p_ID, out component) ? component : null;
		}
	}
}
