// Stand-in for the ENoss host: the registry through which add-ins find the host's services.
using System;
using System.Collections;

namespace PELNOTEC.ENoss.Framework.Services
{
	/// <summary>
	/// 宿主服务的登记处。
	/// </summary>
	public class ServiceManager
	{
		private static readonly ServiceManager services = new ServiceManager();

		private readonly ArrayList items = new ArrayList();

		/// <summary>
		/// 全局服务登记处。
		/// </summary>
		public static ServiceManager Services
		{
			get { return services; }
		}

		/// <summary>
		/// 登记一个服务；已登记的同类服务被替换。
		/// </summary>
		public void AddService(object service)
		{
			for (int i = items.Count - 1; i >= 0; i--)
			{
				if (items[i].GetType() == service.GetType())
					items.RemoveAt(i);
			}
			items.Add(service);
		}

		/// <summary>
		/// 返回类型相符的已登记服务，没有则返回 null。
		/// </summary>
		public object GetService(Type serviceType)
		{
			foreach (object item in items)
			{
				if (serviceType.IsInstanceOfType(item))
					return item;
			}
			return null;
		}
	}
}
