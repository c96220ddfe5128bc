/*
 * Configures a collection of entities shown in a tree, and lets it own child collections and child
 * collection groups. Create derives a lowercase alias from the singular name and builds the
 * collection config, and the constructor then runs the optional configure callback. Every child,
 * whether added directly or through a group, is stamped with this collection's config as its
 * parent and a 1-based ordinal, then stored in the inherited child builder map under its alias.
 * Overloads without a callback return the new child builder for chaining, while those with a
 * callback return this builder.
 */
using System.Linq.Expressions;
using Konstrukt.Configuration.Collections;
using Umbraco.Extensions;

namespace Konstrukt.Configuration.Builders;

public class KonstruktTreeCollectionConfigBuilder<TEntityType> :
	KonstruktCollectionConfigBuilder<KonstruktTreeCollectionConfigBuilder<TEntityType>, TEntityType>,
	IKonstruktChildCollectionGroupContainerConfigBuilder<KonstruktTreeCollectionConfigBuilder<TEntityType>>,
	IKonstruktChildCollectionContainerConfigBuilder<KonstruktTreeCollectionConfigBuilder<TEntityType>>
{
	public static KonstruktTreeCollectionConfigBuilder<TEntityType> Create(
		KonstruktConfigBuilderContext context,
		LambdaExpression idPropertyExpression,
		string nameSingular,
		string namePlural,
		string description,
		string? iconSingular = null,
		string? iconPlural = null,
		Action<KonstruktTreeCollectionConfigBuilder<TEntityType>>? configure = null)
	{
		// ToLower means names that differ only in case give the same alias, and the parent
		// container stores this builder under that alias.
		var alias = nameSingular.ToSafeAlias( context.ShortStringHelper ).ToLower();

		// The third argument is left null here, while the virtual sub-tree collection builder
		// fills the same slot with its foreign-key expression.
		var config = new KonstruktCollectionConfig(
			typeof( TEntityType ),
			idPropertyExpression,
			null,
			alias,
			nameSingular,
			namePlural,
			description,
			iconSingular,
			iconPlural );

		return new KonstruktTreeCollectionConfigBuilder<TEntityType>( context, config, configure );
	}

	/// <summary>
	/// Returns this typed as the concrete builder, so fluent methods inherited from the base also
	/// return this type.
	/// </summary>
	protected override KonstruktTreeCollectionConfigBuilder<TEntityType> Builder => this;

	private KonstruktTreeCollectionConfigBuilder(
		KonstruktConfigBuilderContext context,
		KonstruktCollectionConfig config,
		Action<KonstruktTreeCollectionConfigBuilder<TEntityType>>? configure = null)
		: base( context, config )
	{
		configure?.Invoke( this );
	}

	public KonstruktTreeCollectionConfigBuilder<TEntityType> ShowOnSummaryDashboard()
	{
		this._config.IsVisibleOnSummaryDashboard = true;

		return this;
	}

	[Obsolete( "Use ShowOnSummaryDashboard instead" )]
	public KonstruktTreeCollectionConfigBuilder<TEntityType> ShowOnDashboard()
	{
		// Sets the same flag as ShowOnSummaryDashboard.
		this._config.IsVisibleOnSummaryDashboard = true;

		return this;
	}

	public KonstruktTreeCollectionConfigBuilder<TEntityType> HideFromTree()
	{
		// Replaces any predicate set earlier through SetVisibility with one that is false for
		// every context. A later SetVisibility call overrides this in turn, because both write the
		// same single property.
		this.SetVisibility( _ => false );

		return this;
	}

	public KonstruktTreeCollectionConfigBuilder<TEntityType> SetVisibility(
		Predicate<KonstruktCollectionVisibilityContext> visibilityExpression)
	{
		this._config.VisibilityExpression = visibilityExpression;

		return this;
	}

	public virtual KonstruktChildCollectionConfigBuilder<TChildEntityType> AddChildCollection<TChildEntityType>(
		Expression<Func<TChildEntityType, object>> idPropertyExpression,
		Expression<Func<TChildEntityType, object>> fkPropertyExpression,
		string nameSingular,
		string namePlural,
		string description)
	{
		var collectionConfig = KonstruktChildCollectionConfigBuilder<TChildEntityType>.Create(
			this._context,
			idPropertyExpression,
			fkPropertyExpression,
			nameSingular,
			namePlural,
			description );

		// The child is registered before it is returned, so settings applied to the returned
		// builder afterwards still reach the registered instance.
		this.AddChildCollection( collectionConfig );

		return collectionConfig;
	}

	public virtual KonstruktTreeCollectionConfigBuilder<TEntityType> AddChildCollection<TChildEntityType>(
		Expression<Func<TChildEntityType, object>> idPropertyExpression,
		Expression<Func<TChildEntityType, object>> fkPropertyExpression,
		string nameSingular,
		string namePlural,
		string description,
		Action<KonstruktChildCollectionConfigBuilder<TChildEntityType>> collectionConfig)
	{
		// Builds the child with the callback already applied, then returns this collection builder
		// through the registering overload.
		return this.AddChildCollection( KonstruktChildCollectionConfigBuilder<TChildEntityType>.Create(
			this._context,
			idPropertyExpression,
			fkPropertyExpression,
			nameSingular,
			namePlural,
			description,
			configure: collectionConfig ) );
	}

	public virtual KonstruktChildCollectionConfigBuilder<TChildEntityType> AddChildCollection<TChildEntityType>(
		Expression<Func<TChildEntityType, object>> idPropertyExpression,
		Expression<Func<TChildEntityType, object>> fkPropertyExpression,
		string nameSingular,
		string namePlural,
		string description,
		string iconSingular,
		string iconPlural)
	{
		var collectionConfig = KonstruktChildCollectionConfigBuilder<TChildEntityType>.Create(
			this._context,
			idPropertyExpression,
			fkPropertyExpression,
			nameSingular,
			namePlural,
			description,
			iconSingular,
			iconPlural );

		this.AddChildCollection( collectionConfig );

		return collectionConfig;
	}

	public virtual KonstruktTreeCollectionConfigBuilder<TEntityType> AddChildCollection<TChildEntityType>(
		Expression<Func<TChildEntityType, object>> idPropertyExpression,
		Expression<Func<TChildEntityType, object>> fkPropertyExpression,
		string nameSingular,
		string namePlural,
		string description,
		string iconSingular,
		string iconPlural,
		Action<KonstruktChildCollectionConfigBuilder<TChildEntityType>> collectionConfig)
	{
		return this.AddChildCollection( KonstruktChildCollectionConfigBuilder<TChildEntityType>.Create(
			this._context,
			idPropertyExpression,
			fkPropertyExpression,
			nameSingular,
			namePlural,
			description,
			iconSingular,
			iconPlural,
			collectionConfig ) );
	}

	public virtual KonstruktTreeCollectionConfigBuilder<TEntityType> AddChildCollection<TChildEntityType>(
		KonstruktChildCollectionConfigBuilder<TChildEntityType> collectionConfig)
	{
		// Count is read before Add runs, so the first child gets ordinal 1, the second gets 2, and
		// so on in the order they were added. Child collections and groups share this count.
		this._childrenBuilders.Add(
			collectionConfig.Alias,
			collectionConfig
				.SetParent( this._config )
				.SetOrdinal( this._childrenBuilders.Count + 1 ) );

		return this;
	}

	public KonstruktChildCollectionGroupConfigBuilder AddChildCollectionGroup(string name)
	{
		// Groups added without an explicit icon use "icon-list".
		return this.AddChildCollectionGroup( name, "icon-list" );
	}

	public KonstruktChildCollectionGroupConfigBuilder AddChildCollectionGroup(string name, string icon)
	{
		var groupConfigBuilder =
			KonstruktChildCollectionGroupConfigBuilder.Create( this._context, name, icon );

		this.AddChildCollectionGroup( groupConfigBuilder );

		return groupConfigBuilder;
	}

	public virtual KonstruktTreeCollectionConfigBuilder<TEntityType> AddChildCollectionGroup(
		string name,
		Action<KonstruktChildCollectionGroupConfigBuilder> groupConfig)
	{
		return this.AddChildCollectionGroup( name, "icon-list", groupConfig );
	}

	public virtual KonstruktTreeCollectionConfigBuilder<TEntityType> AddChildCollectionGroup(
		string name,
		string icon,
		Action<KonstruktChildCollectionGroupConfigBuilder> groupConfig)
	{
		return this.AddChildCollectionGroup(
			KonstruktChildCollectionGroupConfigBuilder.Create( this._context, name, icon, groupConfig ) );
	}

	public virtual KonstruktTreeCollectionConfigBuilder<TEntityType> AddChildCollectionGroup(
		KonstruktChildCollectionGroupConfigBuilder groupConfig)
	{
		// Groups are numbered from the same counter as child collections. Adding a collection,
		// then a group, then another collection gives ordinals 1, 2 and 3.
		this._childrenBuilders.Add(
			groupConfig.Alias,
			groupConfig
				.SetParent( this._config )
				.SetOrdinal( this._childrenBuilders.Count + 1 ) );

		return this;
	}
}
