/*
 * Builds definition objects by reflection from a type id and a JSON hash, choosing constructor
 * arguments by parameter type. It also exposes the build type and CDN address read from the
 * IConfig service.
 */
using System;
using System.Linq;
using System.Reflection;

public class DefGenerator : ServiceBase, IDefGenerator, IServiceBase
{
	public DefGenerator()
	{ }
	
	public Garsatia.Core.Config.BuildType BuildTypeId {
		get {
			return this.Use<IConfig>().BuildTypeId;
		}
	}
	
	public string CdnURL {
		get {
			return this.Use<IConfig>().CdnURL;
		}
	}

	public T GenerateDefinition<T>(string typeId, AJSValue hash) where T : BaseDefinition
	{
		try
		{
			Type T1 = typeof(T);
			// Найдём конструктор, у которого четвёртый параметр - IServiceContainer
			ConstructorInfo ci = T1.GetConstructors()
				.Select(ctor => new { ctor, ctorArgs = ctor.GetParameters() })
					.Where(a => a.ctorArgs.Length > 3)
						.Where(a => typeof(IServiceContainer).IsAssignableFrom(a.ctorArgs[3].ParameterType)).Select(a => a.ctor).FirstOrDefault();
			object[] pars = null;
			// Arguments are matched by exact parameter type, so any parameter of another type is
			// passed as null. Without a matching constructor, typeId, hash and this generator are
			// passed in that order.
			if (ci != null)
			{
				ParameterInfo[] cpi = ci.GetParameters();
				pars = new object[cpi.Length];
				for (int i = 0; i < cpi.Length; ++i)
				{
					if (cpi[i].ParameterType == typeof(string))
						pars[i] = typeId;
					else if (cpi[i].ParameterType == typeof(AJSValue))
						pars[i] = hash;
					else if (cpi[i].ParameterType == typeof(IDefGenerator))
						pars[i] = this;
					else if(cpi[i].ParameterType == typeof(IServiceContainer))
						pars[i] = Container;
				}
			}
			else
			{
				pars = new object[] { typeId, hash, this };
			}

			return Activator.CreateInstance(typeof(T), pars) as T;
		}
		catch (Exception e)
		{
			// The exception is logged with the type and id, then rethrown so the caller still
			// receives it.
			DebugLogs.D.LogError("Services", string.Format("Can't create definition of type {0}: typeId:{1}! \r\n {2}", typeof(T), typeId, e));

			throw;
		}

	}
}
