// Stand-in for Umbraco's web hosting environment (Umbraco.Cms.Core holds only the interface):
// a site whose content root is a folder on disk.
using Umbraco.Cms.Core.Hosting;

namespace UmbracoHost;

public class HostingEnvironment : IHostingEnvironment
{
    public HostingEnvironment(string contentRoot)
    {
        ApplicationPhysicalPath = Path.GetFullPath(contentRoot);
    }

    public string SiteName => "Konstrukt";

    public string ApplicationId => "konstrukt";

    public string ApplicationPhysicalPath { get; }

    public string LocalTempPath => MapPathContentRoot("~/umbraco/Data/TEMP");

    public string ApplicationVirtualPath => "/";

    public bool IsDebugMode => false;

    public bool IsHosted => false;

    public Uri? ApplicationMainUrl { get; private set; }

    public string MapPathWebRoot(string path) => Path.Combine(ApplicationPhysicalPath, "wwwroot", Relative(path));

    public string MapPathContentRoot(string path) => Path.Combine(ApplicationPhysicalPath, Relative(path));

    public string ToAbsolute(string virtualPath) => "/" + Relative(virtualPath);

    public void EnsureApplicationMainUrl(Uri? currentApplicationUrl) => ApplicationMainUrl ??= currentApplicationUrl;

    private static string Relative(string path) => path.TrimStart('~').TrimStart('/', '\\');
}
