/*
 * Gives virtual sub-tree containers shared methods for adding collections and folders beneath
 * them. Unlike the tree container methods, every collection here needs both an id expression and a
 * foreign-key expression, and folders come from KonstruktVirtualSubTreeFolderConfigBuilder. All
 * add paths end in two registering overloads. These set this container's config as the parent,
 * assign the next 1-based ordinal and store the child under its alias in the inherited map.
 * Chained calls return TBuilder, reached through Builder.
 */
using System.Linq.Expressions;
using Umbraco.Extensions;

namespace Konstrukt.Configuration.Builders;

public abstract class KonstruktVirtualSubTreeContainerConfigBuilder<TBuilder, TConfig> :
	KonstruktParentItemConfigBuilder<TBuilder, TConfig>
	where TBuilder : KonstruktVirtualSubTreeContainerConfigBuilder<TBuilder, TConfig>
	where TConfig : KonstruktParentItemConfig
{
	public virtual KonstruktVirtualSubTreeCollectionConfigBuilder<TEntityType> AddCollection<TEntityType>(
		Expression<Func<TEntityType, object>> idPropertyExpression,
		Expression<Func<TEntityType, object>> fkPropertyExpression,
		string nameSingular,
		string namePlural,
		string description)
	{
		// Returns the collection builder after registering it, so the caller can go on configuring
		// the collection. The callback overloads return the container instead.
		var collectionConfig = KonstruktVirtualSubTreeCollectionConfigBuilder<TEntityType>.Create(
			this._context,
			idPropertyExpression,
			fkPropertyExpression,
			nameSingular,
			namePlural,
			description );

		this.AddCollection( collectionConfig );

		return collectionConfig;
	}

	public virtual TBuilder AddCollection<TEntityType>(
		Expression<Func<TEntityType, object>> idPropertyExpression,
		Expression<Func<TEntityType, object>> fkPropertyExpression,
		string nameSingular,
		string namePlural,
		string description,
		Action<KonstruktVirtualSubTreeCollectionConfigBuilder<TEntityType>> collectionConfig)
	{
		// The configure argument is named because the icon parameters before it are skipped and
		// left at their null defaults.
		return this.AddCollection( KonstruktVirtualSubTreeCollectionConfigBuilder<TEntityType>.Create(
			this._context,
			idPropertyExpression,
			fkPropertyExpression,
			nameSingular,
			namePlural,
			description,
			configure: collectionConfig ) );
	}

	public virtual KonstruktVirtualSubTreeCollectionConfigBuilder<TEntityType> AddCollection<TEntityType>(
		Expression<Func<TEntityType, object>> idPropertyExpression,
		Expression<Func<TEntityType, object>> fkPropertyExpression,
		string nameSingular,
		string namePlural,
		string description,
		string iconSingular,
		string iconPlural)
	{
		var collectionConfig = KonstruktVirtualSubTreeCollectionConfigBuilder<TEntityType>.Create(
			this._context,
			idPropertyExpression,
			fkPropertyExpression,
			nameSingular,
			namePlural,
			description,
			iconSingular,
			iconPlural );

		this.AddCollection( collectionConfig );

		return collectionConfig;
	}

	public virtual TBuilder AddCollection<TEntityType>(
		Expression<Func<TEntityType, object>> idPropertyExpression,
		Expression<Func<TEntityType, object>> fkPropertyExpression,
		string nameSingular,
		string namePlural,
		string description,
		string iconSingular,
		string iconPlural,
		Action<KonstruktVirtualSubTreeCollectionConfigBuilder<TEntityType>> collectionConfig)
	{
		return this.AddCollection( KonstruktVirtualSubTreeCollectionConfigBuilder<TEntityType>.Create(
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

	public virtual TBuilder AddCollection<TEntityType>(
		KonstruktVirtualSubTreeCollectionConfigBuilder<TEntityType> collectionConfig)
	{
		// Count is taken before Add, so a container that already holds a folder and a collection
		// gives this collection ordinal 3.
		this._childrenBuilders.Add(
			collectionConfig.Alias,
			collectionConfig
				.SetParent( this._config )
				.SetOrdinal( this._childrenBuilders.Count + 1 ) );

		return this.Builder;
	}

	public virtual KonstruktVirtualSubTreeFolderConfigBuilder AddFolder(string name)
	{
		// Registers the folder first, then returns it so the caller can continue on the folder.
		var folderConfigBuilder = KonstruktVirtualSubTreeFolderConfigBuilder.Create( this._context, name );

		this.AddFolder( folderConfigBuilder );

		return folderConfigBuilder;
	}

	public virtual TBuilder AddFolder(
		string name,
		Action<KonstruktVirtualSubTreeFolderConfigBuilder> folderConfig)
	{
		// The configure argument is named because the parameters of Create between name and
		// configure are left at their defaults.
		return this.AddFolder( KonstruktVirtualSubTreeFolderConfigBuilder.Create( this._context, name, configure: folderConfig ) );
	}

	public virtual KonstruktVirtualSubTreeFolderConfigBuilder AddFolder(string name, string icon)
	{
		var folderConfigBuilder =
			KonstruktVirtualSubTreeFolderConfigBuilder.Create( this._context, name, icon );

		this.AddFolder( folderConfigBuilder );

		return folderConfigBuilder;
	}

	public virtual TBuilder AddFolder(
		string name,
		string icon,
		Action<KonstruktVirtualSubTreeFolderConfigBuilder> folderConfig)
	{
		return this.AddFolder(
			KonstruktVirtualSubTreeFolderConfigBuilder.Create( this._context, name, icon, folderConfig ) );
	}

	public virtual TBuilder AddFolder(KonstruktVirtualSubTreeFolderConfigBuilder folderConfig)
	{
		// Folders share the ordinal count and the alias-keyed map with collections, so numbering
		// follows the order of every add call.
		this._childrenBuilders.Add(
			folderConfig.Alias,
			folderConfig
				.SetParent( this._config )
				.SetOrdinal( this._childrenBuilders.Count + 1 ) );

		return this.Builder;
	}

	/// <summary>
	/// Protected, so only concrete builders that fix TBuilder and TConfig can construct it.
	/// </summary>
	protected KonstruktVirtualSubTreeContainerConfigBuilder(KonstruktConfigBuilderContext context, TConfig config)
		: base( context, config )
	{
	}
}
