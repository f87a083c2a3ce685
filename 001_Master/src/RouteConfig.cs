/*
 * Maps URLs as controller/action/id with Home/Index as the default, so the site root reaches
 * HomeController.Index; .axd handler requests bypass routing.
 */
using System.Web.Mvc;
using System.Web.Routing;

namespace Master
{
    public class RouteConfig
    {
        public static void RegisterRoutes(RouteCollection routes)
        {
            routes.IgnoreRoute("{resource}.axd/{*pathInfo}");

            routes.MapRoute(
                name: "Default",
                url: "{controller}/{action}/{id}",
                defaults: new { controller = "Home", action = "Index", id = UrlParameter.Optional }
            );
        }
    }
}
