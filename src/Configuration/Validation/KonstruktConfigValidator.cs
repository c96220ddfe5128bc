using System.ComponentModel.DataAnnotations;

namespace Konstrukt.Configuration.Validation
{
    /// <summary>
    /// Checks a built configuration before use.
    /// </summary>
    public class KonstruktConfigValidator
    {
        public void Validate(KonstruktConfig config)  
        {
            ValidateDataAnnotations(config);
            // Throws on the first WithSection alias that is also a configured section alias; later
            // conflicts are not reported.
            ValidateWithSections(config);
        }

        private void ValidateWithSections(KonstruktConfig config) 
        {
            foreach(var item in config.WithSections.Values) 
            {
                if (config.Sections.ContainsKey(item.Alias)) 
                {
                    throw new KonstruktConfigValidationException($"Can't call WithSection on a Konstrukt section: {item.Alias}");
                }
            }
        }

        private void ValidateDataAnnotations(KonstruktConfig config)  
        {
        }
    }
}
