/*
 * Renders the Index view with no model, which is the default route's landing page.
 */
using System.Web.Mvc;

namespace Master.Controllers
{
	public class HomeController : Controller
	{
		public ActionResult Index()
		{
			return View();
		}

	}
}
