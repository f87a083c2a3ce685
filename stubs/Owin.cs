// Stand-in for the Owin package, which is not served here: the interface Startup names, with no
// members, since Startup calls none. Nothing hosts Startup.
namespace Owin
{
    public interface IAppBuilder
    {
    }
}
