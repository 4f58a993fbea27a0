// Stand-in for the Welririx framework (Core.Business): creates business components by moniker (the
// class's full name) or by interface (IName is served by the class Name beside it).
using System;
using System.Linq;
using Welririx.Core.AccessControl;

namespace Welririx.Core.Business
{
	public static class ComponentFactory
	{
		public static object Create(string p_Moniker, User p_User)
		{
			Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(p_Moniker)).FirstOrDefault(t => t != null);
			if (type == null)
			{
				return null;
			}
			object component = Activator.CreateInstance(type);
			BusinessComponent business = component as BusinessComponent;
			if (business != null)
			{
				business.User = p_User;
			}
			return component;
		}

		public static T Create<T>(User p_User)
		{
			Type type = typeof(T);
			return (T)Create(type.Namespace + "." + type.Name.Substring(1), p_User);
		}
	}
}
