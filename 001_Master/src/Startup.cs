/*
 * OWIN startup whose Configuration calls ConfigureAuth, which adds no middleware.
 */
using Owin;

namespace Master {
	public class Startup {
		public void ConfigureAuth(IAppBuilder app) {
		}

		public void Configuration(IAppBuilder app) {
			ConfigureAuth(app);
		}
	}
}
