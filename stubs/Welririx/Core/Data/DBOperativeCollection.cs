// Stand-in for the Welririx framework (Core.Data): the conditions of a search.
using System.Collections.Generic;

namespace Welririx.Core.Data
{
	public class DBOperativeCollection : List<IDOperativeByCommonID>
	{
	}
}
