/*
 * Validates a built Konstrukt config. DataAnnotations checks on every config object run first,
 * then with-sections are checked against sections, and either step throws
 * KonstruktConfigValidationException.
 */
using System.ComponentModel.DataAnnotations;

namespace Konstrukt.Configuration.Validation
{
    public class KonstruktConfigValidator
    {
        public void Validate(KonstruktConfig config)  
        {
            ValidateDataAnnotations(config);
            ValidateWithSections(config);
        }

        private void ValidateWithSections(KonstruktConfig config) 
        {
            foreach(var item in config.WithSections.Values) 
            {
                // The first with-section whose alias is also a section stops validation with a
                // message naming that alias.
                if (config.Sections.ContainsKey(item.Alias)) 
                {
                    throw new KonstruktConfigValidationException($"Can't call WithSection on a Konstrukt section: {item.Alias}");
                }
            }
        }

        /// <summary>
        /// Checks the DataAnnotations of every config object the built config holds, and throws
        /// one exception carrying every failure.
        /// </summary>
        private void ValidateDataAnnotations(KonstruktConfig config)  
        {
            // Validator.TryValidateObject does not descend into nested objects, so every parent,
            // its items and each collection's actions are gathered into one flat sequence.
            var parents = config.Sections.Values.Cast<KonstruktParentItemConfig>()
                .Concat(config.WithSections.Values)
                .Concat(config.Trees.Values)
                .Concat(config.ContextApps.Values)
                .Concat(config.Dashboards.Values)
                .Concat(config.VirtualSubTrees.Values)
                .Concat(config.Collections.Values)
                .ToList();
            // Distinct keeps an object reached through two routes from being validated, and
            // reported, twice.
            var items = parents.Cast<KonstruktItemConfig>()
                .Concat(parents.SelectMany(x => x.Items.Values))
                .Concat(config.Collections.Values.SelectMany(x => x.Actions.Values))
                .Distinct();

            var results = new List<ValidationResult>();
            foreach (var item in items)
            {
                // Passing true checks all property attributes, not only Required, and the failures
                // from every item collect in one list.
                Validator.TryValidateObject(item, new ValidationContext(item), results, true);
            }

            if (results.Count > 0)
            {
                throw new KonstruktConfigValidationException(
                    "The Konstrukt config is not valid: " + string.Join("; ", results.Select(x => x.ErrorMessage)),
                    results.Select(x => new KonstruktConfigValidationResult(x.ErrorMessage, x.MemberNames)));
            }
        }
    }
}
