// Stand-in for the System.Web.Optimization package, which is not served here: the bundle
// registry that BundleConfig fills, and Styles.Render / Scripts.Render, which write one tag for
// each file under the web root that a bundle's patterns match, without bundling or minifying.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.Hosting;

namespace System.Web.Optimization
{
    public class Bundle
    {
        public Bundle(string virtualPath)
        {
            Path = virtualPath;
        }

        public string Path { get; }

        private List<string> Patterns { get; } = new List<string>();

        public Bundle Include(params string[] virtualPaths)
        {
            Patterns.AddRange(virtualPaths);
            return this;
        }

        /// <summary>
        /// The files each pattern matches, in pattern order; {version} stands for a version
        /// number and * for any text.
        /// </summary>
        private IEnumerable<string> Files()
        {
            foreach (var pattern in Patterns)
            {
                var folder = VirtualPathUtility.GetDirectory(pattern);
                var physicalFolder = HostingEnvironment.MapPath(folder);
                if (physicalFolder == null || !Directory.Exists(physicalFolder))
                    continue;
                var name = new Regex("^" + Regex.Escape(VirtualPathUtility.GetFileName(pattern))
                    .Replace(@"\{version}", @"[0-9]+(\.[0-9]+)*").Replace(@"\*", ".*") + "$", RegexOptions.IgnoreCase);
                foreach (var file in Directory.GetFiles(physicalFolder).Select(System.IO.Path.GetFileName).Where(x => name.IsMatch(x)).OrderBy(x => x))
                    yield return folder + file;
            }
        }

        internal static IHtmlString Render(string tag, string[] paths)
        {
            var html = new StringBuilder();
            // A path that names no registered bundle is dropped here and writes nothing; the
            // library's Scripts.Render and Styles.Render instead write a tag for such a path as it
            // stands.
            foreach (var file in paths.Select(BundleTable.Bundles.GetBundleFor).Where(x => x != null).SelectMany(x => x.Files()))
                html.AppendLine(string.Format(tag, HttpUtility.HtmlAttributeEncode(VirtualPathUtility.ToAbsolute(file))));
            return new HtmlString(html.ToString());
        }
    }

    public static class Scripts
    {
        public static IHtmlString Render(params string[] paths)
        {
            return Bundle.Render("<script src=\"{0}\"></script>", paths);
        }
    }

    public static class Styles
    {
        public static IHtmlString Render(params string[] paths)
        {
            return Bundle.Render("<link href=\"{0}\" rel=\"stylesheet\" />", paths);
        }
    }

    public class ScriptBundle : Bundle
    {
        public ScriptBundle(string virtualPath) : base(virtualPath)
        {
        }
    }

    public class StyleBundle : Bundle
    {
        public StyleBundle(string virtualPath) : base(virtualPath)
        {
        }
    }

    public class BundleCollection
    {
        private readonly Dictionary<string, Bundle> _bundles = new Dictionary<string, Bundle>();

        public void Add(Bundle bundle)
        {
            _bundles[bundle.Path] = bundle;
        }

        public Bundle GetBundleFor(string virtualPath)
        {
            Bundle bundle;
            return _bundles.TryGetValue(virtualPath, out bundle) ? bundle : null;
        }
    }

    public static class BundleTable
    {
        public static BundleCollection Bundles { get; } = new BundleCollection();
    }
}
