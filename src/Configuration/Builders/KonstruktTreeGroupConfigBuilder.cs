/*
 * Builds a tree group config from only a name and its lowercased safe alias, and inherits the
 * methods that add collections and folders to it. Any configure callback runs at the end of
 * construction, so it can add children straight away.
 */
using Umbraco.Extensions;

namespace Konstrukt.Configuration.Builders;

public class KonstruktTreeGroupConfigBuilder : KonstruktTreeContainerConfigBuilder<KonstruktTreeGroupConfigBuilder, KonstruktTreeGroupConfig>
{
	public static KonstruktTreeGroupConfigBuilder Create(
		KonstruktConfigBuilderContext context,
		string name,
		Action<KonstruktTreeGroupConfigBuilder>? configure = null)
	{
		var alias = name.ToSafeAlias( context.ShortStringHelper ).ToLower();

		var config = new KonstruktTreeGroupConfig( alias, name );

		return new KonstruktTreeGroupConfigBuilder( context, config, configure );
	}

	protected override KonstruktTreeGroupConfigBuilder Builder => this;

	private KonstruktTreeGroupConfigBuilder(
		KonstruktConfigBuilderContext context,
		KonstruktTreeGroupConfig config,
		Action<KonstruktTreeGroupConfigBuilder>? configure = null)
		: base( context, config )
	{
		configure?.Invoke( this );
	}
}
