/*
 * Builds a context app config whose children are collection builders, each created from an id and
 * an fk property expression. Every Create overload funnels into the five-argument one, which
 * derives the alias from the name and hands the config to the private constructor. Collections
 * stay as builders keyed by alias until Build, which runs the base build and then copies the built
 * collection items into the config's Collections map. Fluent methods return this builder, except
 * the AddCollection overload without a callback, which returns the new collection builder.
 */
using System.Linq.Expressions;
using Konstrukt.Configuration.ContextApps;
using Konstrukt.Extensions;
using Umbraco.Extensions;

namespace Konstrukt.Configuration.Builders;

/// <summary>
/// A context app shown beside the items of an Umbraco tree, holding collections linked to the item
/// it is shown for.
/// </summary>
public class KonstruktContextAppConfigBuilder : KonstruktParentItemConfigBuilder<KonstruktContextAppConfigBuilder, KonstruktContextAppConfig>
{
	/// <summary>
	/// The shorter overloads pass null for the icon, the relative position or the callback they do
	/// not take.
	/// </summary>
	public static KonstruktContextAppConfigBuilder Create(KonstruktConfigBuilderContext context, string name, string? icon)
		=> Create( context, name, icon, null, null );

	public static KonstruktContextAppConfigBuilder Create(KonstruktConfigBuilderContext context, string name, string? icon, Action<KonstruktContextAppConfigBuilder>? configure)
		=> Create( context, name, icon, null, configure );

	public static KonstruktContextAppConfigBuilder Create(KonstruktConfigBuilderContext context, string name, KonstruktRelativePosition relativePosition)
		=> Create( context, name, null, relativePosition, null );

	public static KonstruktContextAppConfigBuilder Create(KonstruktConfigBuilderContext context, string name, KonstruktRelativePosition relativePosition, Action<KonstruktContextAppConfigBuilder>? configure)
		=> Create( context, name, null, relativePosition, configure );

	public static KonstruktContextAppConfigBuilder Create(KonstruktConfigBuilderContext context, string name, string? icon, KonstruktRelativePosition? relativePosition)
		=> Create( context, name, icon, relativePosition, null );

	public static KonstruktContextAppConfigBuilder Create(
		KonstruktConfigBuilderContext context,
		string name,
		string? icon,
		KonstruktRelativePosition? relativePosition,
		Action<KonstruktContextAppConfigBuilder>? configure)
	{
		// The alias is the name run through ToSafeAlias with the context's short string helper and
		// then lowercased; a missing relative position is stored as null despite the non-null
		// annotation.
		var config = new KonstruktContextAppConfig( name.ToSafeAlias( context.ShortStringHelper ).ToLower(), name, icon )
		{
			RelativePosition = relativePosition!
		};

		return new KonstruktContextAppConfigBuilder( context, config, configure );
	}

	protected override KonstruktContextAppConfigBuilder Builder => this;

	private KonstruktContextAppConfigBuilder(
		KonstruktConfigBuilderContext context,
		KonstruktContextAppConfig config,
		Action<KonstruktContextAppConfigBuilder>? configure)
		: base( context, config )
	{
		// The callback runs after the base constructor has stored context and config, so it can
		// call any setter or AddCollection on a ready builder.
		configure?.Invoke( this );
	}

	public KonstruktContextAppConfigBuilder SetIconColor(string color)
	{
		this._config.IconColor = color;

		return this;
	}

	public KonstruktContextAppConfigBuilder SetVisibility(Predicate<KonstruktCollectionVisibilityContext> visibilityExpression)
	{
		this._config.VisibilityExpression = visibilityExpression;

		return this;
	}

	public virtual KonstruktContextAppCollectionConfigBuilder<TEntityType> AddCollection<TEntityType>(
		Expression<Func<TEntityType, object>> idPropertyExpression,
		Expression<Func<TEntityType, object>> fkPropertyExpression,
		string nameSingular,
		string namePlural,
		string description,
		string? iconSingular = null,
		string? iconPlural = null)
	{
		// Null icons pass through with the null-forgiving operator, so the collection builder
		// receives null when no icon is given.
		var collectionConfig = KonstruktContextAppCollectionConfigBuilder<TEntityType>.Create(
			this._context, idPropertyExpression, fkPropertyExpression, nameSingular, namePlural, description, iconSingular!, iconPlural! );

		this.AddCollection( collectionConfig );

		return collectionConfig;
	}

	public virtual KonstruktContextAppConfigBuilder AddCollection<TEntityType>(
		Expression<Func<TEntityType, object>> idPropertyExpression,
		Expression<Func<TEntityType, object>> fkPropertyExpression,
		string nameSingular,
		string namePlural,
		string description,
		Action<KonstruktContextAppCollectionConfigBuilder<TEntityType>> collectionConfig)
	{
		return this.AddCollection( KonstruktContextAppCollectionConfigBuilder<TEntityType>.Create(
			this._context, idPropertyExpression, fkPropertyExpression, nameSingular, namePlural, description, configure: collectionConfig ) );
	}

	public virtual KonstruktContextAppConfigBuilder AddCollection<TEntityType>(
		KonstruktContextAppCollectionConfigBuilder<TEntityType> collectionConfig)
	{
		// SetParent and SetOrdinal run before Add, so the ordinal is the count before adding plus
		// one: with two collections already held, the new one gets ordinal 3. The collection's
		// alias is the key.
		this._childrenBuilders.Add(
			collectionConfig.Alias,
			collectionConfig
				.SetParent( this._config )
				.SetOrdinal( this._childrenBuilders.Count + 1 ) );

		return this.Builder;
	}

	public override KonstruktContextAppConfig Build()
	{
		base.Build();

		// Reads Items only after base.Build has run, and adds each item that is a
		// KonstruktCollectionConfig to Collections under its alias; other item types are left out.
		this._config.Items.Values.OfType<KonstruktCollectionConfig>().ForEach( itm => this._config.Collections.Add( itm.Alias, itm ) );

		return this._config;
	}
}
