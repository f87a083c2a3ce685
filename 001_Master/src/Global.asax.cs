using System.Web.Mvc;
using System.Web.Routing;
using Domain.Implementation;

namespace Master
{
	public class MvcApplication : System.Web.HttpApplication
	{
		/// <summary>
		/// Filters, routes and bundles are registered once at startup, before any request is
		/// served.
		/// </summary>
		protected void Application_Start()
		{
			// INIT STUFF
			AreaRegistration.RegisterAllAreas();
			FilterConfig.RegisterGlobalFilters(GlobalFilters.Filters);
			RouteConfig.RegisterRoutes(RouteTable.Routes);
			BundleConfig.RegisterBundles(System.Web.Optimization.BundleTable.Bundles);
		}
	}
}
