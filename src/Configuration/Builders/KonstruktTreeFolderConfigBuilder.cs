/*
 * Builds a tree folder config whose alias is the lowercased safe alias of its name. It inherits
 * the collection and folder adding methods, so folders can nest. The configure callback runs after
 * the base constructor, when the config is already in place.
 */
using Umbraco.Extensions;

namespace Konstrukt.Configuration.Builders;

public class KonstruktTreeFolderConfigBuilder : KonstruktTreeContainerConfigBuilder<KonstruktTreeFolderConfigBuilder, KonstruktFolderConfig>
{
	public static KonstruktTreeFolderConfigBuilder Create(
		KonstruktConfigBuilderContext context,
		string name,
		string? icon = null,
		Action<KonstruktTreeFolderConfigBuilder>? configure = null)
	{
		var alias = name.ToSafeAlias( context.ShortStringHelper ).ToLower();

		var config = new KonstruktFolderConfig( alias, name, icon, null );

		return new KonstruktTreeFolderConfigBuilder( context, config, configure );
	}

	protected override KonstruktTreeFolderConfigBuilder Builder => this;

	private KonstruktTreeFolderConfigBuilder(
		KonstruktConfigBuilderContext context,
		KonstruktFolderConfig config,
		Action<KonstruktTreeFolderConfigBuilder>? configure = null)
		: base( context, config )
	{
		configure?.Invoke( this );
	}

	public KonstruktTreeFolderConfigBuilder SetIconColor(string color)
	{
		// Returns Builder, which is this same instance, so further calls can chain.
		this._config.IconColor = color;

		return this.Builder;
	}
}
