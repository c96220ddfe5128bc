/*
 * Builds a dashboard config that holds tree-collection builders as children keyed by alias. Both
 * Create overloads end in the one that derives the alias from the name and passes the config, with
 * any relative position, to the private constructor, which runs the callback. Build runs the base
 * build first and then gathers the built collection items into the config's Collections map.
 */
using System.Linq.Expressions;
using Konstrukt.Extensions;
using Umbraco.Cms.Core.Dashboards;
using Umbraco.Extensions;

namespace Konstrukt.Configuration.Builders;

/// <summary>
/// A dashboard, placed in a section or on the root, that can show collections.
/// </summary>
public class KonstruktDashboardConfigBuilder : KonstruktParentItemConfigBuilder<KonstruktDashboardConfigBuilder, KonstruktDashboardConfig>
{
	/// <summary>
	/// Without a position argument the dashboard's RelativePosition is null.
	/// </summary>
	public static KonstruktDashboardConfigBuilder Create(
		KonstruktConfigBuilderContext context,
		string name,
		Action<KonstruktDashboardConfigBuilder>? configure = null)
		=> Create( context, name, null, configure );

	public static KonstruktDashboardConfigBuilder Create(
		KonstruktConfigBuilderContext context,
		string name,
		KonstruktRelativePosition? relativePosition,
		Action<KonstruktDashboardConfigBuilder>? configure = null)
	{
		var config = new KonstruktDashboardConfig( name.ToSafeAlias( context.ShortStringHelper ).ToLower(), name )
		{
			RelativePosition = relativePosition!
		};

		return new KonstruktDashboardConfigBuilder( context, config, configure );
	}

	protected override KonstruktDashboardConfigBuilder Builder => this;

	private KonstruktDashboardConfigBuilder(
		KonstruktConfigBuilderContext context,
		KonstruktDashboardConfig config,
		Action<KonstruktDashboardConfigBuilder>? configure)
		: base( context, config )
	{
		configure?.Invoke( this );
	}

	/// <summary>
	/// Sets the sections the dashboard shows in and the access rules of the user groups that see
	/// it.
	/// </summary>
	public KonstruktDashboardConfigBuilder SetVisibility(IEnumerable<string> sections, IEnumerable<IAccessRule>? accessRules = null)
	{
		// Each call replaces the whole visibility config; null access rules become an empty
		// sequence, and sections are stored as given without being enumerated here.
		this._config.Visibility = new KonstruktDashboardVisibilityConfig
		{
			Sections = sections,
			AccessRules = accessRules ?? Enumerable.Empty<IAccessRule>()
		};

		return this;
	}

	public virtual KonstruktTreeCollectionConfigBuilder<TEntityType> AddCollection<TEntityType>(
		Expression<Func<TEntityType, object>> idPropertyExpression,
		string nameSingular,
		string namePlural,
		string description,
		string? iconSingular = null,
		string? iconPlural = null)
	{
		var collectionConfig = KonstruktTreeCollectionConfigBuilder<TEntityType>.Create(
			this._context, idPropertyExpression, nameSingular, namePlural, description, iconSingular, iconPlural );

		// Returns the collection builder rather than the dashboard, so the caller configures the
		// collection next.
		this.AddCollection( collectionConfig );

		return collectionConfig;
	}

	public virtual KonstruktDashboardConfigBuilder AddCollection<TEntityType>(
		Expression<Func<TEntityType, object>> idPropertyExpression,
		string nameSingular,
		string namePlural,
		string description,
		Action<KonstruktTreeCollectionConfigBuilder<TEntityType>> collectionConfig)
	{
		return this.AddCollection( KonstruktTreeCollectionConfigBuilder<TEntityType>.Create(
			this._context, idPropertyExpression, nameSingular, namePlural, description, configure: collectionConfig ) );
	}

	public virtual KonstruktDashboardConfigBuilder AddCollection<TEntityType>(
		KonstruktTreeCollectionConfigBuilder<TEntityType> collectionConfig)
	{
		// Ordinals count from 1 in order of adding, taken from the child count before this Add:
		// the first collection gets 1, the third gets 3.
		this._childrenBuilders.Add(
			collectionConfig.Alias,
			collectionConfig
				.SetParent( this._config )
				.SetOrdinal( this._childrenBuilders.Count + 1 ) );

		return this.Builder;
	}

	public override KonstruktDashboardConfig Build()
	{
		base.Build();

		// Only items that are KonstruktCollectionConfig are copied, keyed by alias, and only after
		// base.Build has run.
		this._config.Items.Values.OfType<KonstruktCollectionConfig>().ForEach( itm => this._config.Collections.Add( itm.Alias, itm ) );

		return this._config;
	}
}
