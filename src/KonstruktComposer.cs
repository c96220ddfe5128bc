using Konstrukt.Extensions;
using Umbraco.Cms.Core.Composing;
using Umbraco.Cms.Core.DependencyInjection;

namespace Konstrukt;

/// <summary>
/// Found by Umbraco's composer scan at start; registers everything Konstrukt needs.
/// </summary>
public class KonstruktComposer : IComposer
{
    public void Compose(IUmbracoBuilder builder) => builder.AddKonstruktCore();
}
