using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Umbraco.Cms.Core.Hosting;

namespace Konstrukt.Configuration
{
    /// <summary>
    /// Saves values into the site's appsettings.json in the content root, keeping the rest of the
    /// file.
    /// </summary>
    internal class JsonConfigManipulator : IConfigManipulator
    {
        private readonly IHostingEnvironment _hostingEnvironment;

        public JsonConfigManipulator(IHostingEnvironment hostingEnvironment)
        {
            _hostingEnvironment = hostingEnvironment;
        }

        /// <summary>
        /// The item path is colon separated, e.g. "Konstrukt:Id"; missing objects on the path are
        /// created.
        /// </summary>
        public void SaveConfigValue(string itemPath, object value)
        {
            var path = _hostingEnvironment.MapPathContentRoot("~/appsettings.json");
            var json = File.Exists(path) ? JObject.Parse(File.ReadAllText(path)) : new JObject();

            var keys = itemPath.Split(':');
            var node = json;
            foreach (var key in keys.Take(keys.Length - 1))
            {
                if (node[key] is not JObject child)
                {
                    node[key] = child = new JObject();
                }
                node = child;
            }
            node[keys.Last()] = JToken.FromObject(value);

            File.WriteAllText(path, json.ToString(Formatting.Indented));
        }
    }
}
