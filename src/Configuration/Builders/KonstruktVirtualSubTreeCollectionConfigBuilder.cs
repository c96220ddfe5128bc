/*
 * Configures a collection inside a virtual sub-tree; unlike a plain tree collection, it carries a
 * foreign-key expression as well as an id expression. Create builds the config with a lowercase
 * alias taken from the singular name, and the constructor runs the optional configure callback.
 * Each child, whether added directly or through a group, gets this config as its parent and a
 * 1-based ordinal from the shared child count, and is stored under its alias in the inherited
 * child map. Overloads without a callback return the child builder, and overloads with one return
 * this builder.
 */
using Konstrukt.Configuration.Collections;
using System.Linq.Expressions;
using Umbraco.Extensions;

namespace Konstrukt.Configuration.Builders;

public class KonstruktVirtualSubTreeCollectionConfigBuilder<TEntityType> :
	KonstruktCollectionConfigBuilder<KonstruktVirtualSubTreeCollectionConfigBuilder<TEntityType>, TEntityType>,
	IKonstruktChildCollectionGroupContainerConfigBuilder<KonstruktVirtualSubTreeCollectionConfigBuilder<TEntityType>>,
	IKonstruktChildCollectionContainerConfigBuilder<KonstruktVirtualSubTreeCollectionConfigBuilder<TEntityType>>
{
	public static KonstruktVirtualSubTreeCollectionConfigBuilder<TEntityType> Create(
		KonstruktConfigBuilderContext context,
		LambdaExpression idPropertyExpression,
		LambdaExpression fkPropertyExpression,
		string nameSingular,
		string namePlural,
		string description,
		string? iconSingular = null,
		string? iconPlural = null,
		Action<KonstruktVirtualSubTreeCollectionConfigBuilder<TEntityType>>? configure = null)
	{
		// Lowercasing means singular names that differ only in case give the same alias.
		var alias = nameSingular.ToSafeAlias( context.ShortStringHelper ).ToLower();

		// The foreign-key expression fills the slot that the tree collection builder leaves null.
		var config = new KonstruktCollectionConfig(
			typeof( TEntityType ),
			idPropertyExpression,
			fkPropertyExpression,
			alias,
			nameSingular,
			namePlural,
			description,
			iconSingular,
			iconPlural );

		return new KonstruktVirtualSubTreeCollectionConfigBuilder<TEntityType>( context, config, configure );
	}

	/// <summary>
	/// Returns this as the concrete type, so inherited fluent methods keep returning this builder.
	/// </summary>
	protected override KonstruktVirtualSubTreeCollectionConfigBuilder<TEntityType> Builder => this;

	private KonstruktVirtualSubTreeCollectionConfigBuilder(
		KonstruktConfigBuilderContext context,
		KonstruktCollectionConfig config,
		Action<KonstruktVirtualSubTreeCollectionConfigBuilder<TEntityType>>? configure = null)
		: base( context, config )
	{
		// Runs last, after the base constructor, so the callback can add children at once.
		configure?.Invoke( this );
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

		// The child is registered before it is returned, so the caller's later changes on the
		// returned builder reach the registered child.
		this.AddChildCollection( collectionConfig );

		return collectionConfig;
	}

	public virtual KonstruktVirtualSubTreeCollectionConfigBuilder<TEntityType> AddChildCollection<TChildEntityType>(
		Expression<Func<TChildEntityType, object>> idPropertyExpression,
		Expression<Func<TChildEntityType, object>> fkPropertyExpression,
		string nameSingular,
		string namePlural,
		string description,
		Action<KonstruktChildCollectionConfigBuilder<TChildEntityType>> collectionConfig)
	{
		// Builds the child with the callback applied, then passes it to the registering overload,
		// which returns this builder.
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

		// Follows the same pattern with explicit icons: register the child, then return it for
		// chaining.
		this.AddChildCollection( collectionConfig );

		return collectionConfig;
	}

	public virtual KonstruktVirtualSubTreeCollectionConfigBuilder<TEntityType> AddChildCollection<TChildEntityType>(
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

	public virtual KonstruktVirtualSubTreeCollectionConfigBuilder<TEntityType> AddChildCollection<TChildEntityType>(
		KonstruktChildCollectionConfigBuilder<TChildEntityType> collectionConfig)
	{
		// Count is read before Add, so children are numbered 1, 2, 3 in the order they were added.
		// Collections and groups draw on the same count.
		this._childrenBuilders.Add(
			collectionConfig.Alias,
			collectionConfig
				.SetParent( this._config )
				.SetOrdinal( this._childrenBuilders.Count + 1 ) );

		return this;
	}

	public KonstruktChildCollectionGroupConfigBuilder AddChildCollectionGroup(string name)
	{
		// Defaults the group icon to "icon-list".
		return this.AddChildCollectionGroup( name, "icon-list" );
	}

	public KonstruktChildCollectionGroupConfigBuilder AddChildCollectionGroup(string name, string icon)
	{
		// Creates the group builder, registers it, then returns it so the caller can continue on
		// the group.
		var groupConfigBuilder =
			KonstruktChildCollectionGroupConfigBuilder.Create( this._context, name, icon );

		this.AddChildCollectionGroup( groupConfigBuilder );

		return groupConfigBuilder;
	}

	public virtual KonstruktVirtualSubTreeCollectionConfigBuilder<TEntityType> AddChildCollectionGroup(
		string name,
		Action<KonstruktChildCollectionGroupConfigBuilder> groupConfig)
	{
		// Uses the same "icon-list" default as the name-only overload.
		return this.AddChildCollectionGroup( name, "icon-list", groupConfig );
	}

	public virtual KonstruktVirtualSubTreeCollectionConfigBuilder<TEntityType> AddChildCollectionGroup(
		string name,
		string icon,
		Action<KonstruktChildCollectionGroupConfigBuilder> groupConfig)
	{
		return this.AddChildCollectionGroup(
			KonstruktChildCollectionGroupConfigBuilder.Create( this._context, name, icon, groupConfig ) );
	}

	public virtual KonstruktVirtualSubTreeCollectionConfigBuilder<TEntityType> AddChildCollectionGroup(
		KonstruktChildCollectionGroupConfigBuilder groupConfig)
	{
		// A group added after two child collections receives ordinal 3.
		this._childrenBuilders.Add(
			groupConfig.Alias,
			groupConfig
				.SetParent( this._config )
				.SetOrdinal( this._childrenBuilders.Count + 1 ) );

		return this;
	}
}
