/*
 * Gives tree containers, such as folders and groups, shared methods for adding tree collections
 * and folders beneath them. TBuilder is the concrete builder type, so methods that continue the
 * chain return it through the Builder property. Every add path ends in one of two registering
 * overloads. These set this container's config as the child's parent, give the child the next
 * 1-based ordinal and store it in the inherited child builder map under its alias.
 */
using System.Linq.Expressions;
using Umbraco.Extensions;

namespace Konstrukt.Configuration.Builders;

public abstract class KonstruktTreeContainerConfigBuilder<TBuilder, TConfig> :
	KonstruktParentItemConfigBuilder<TBuilder, TConfig>
	where TBuilder : KonstruktTreeContainerConfigBuilder<TBuilder, TConfig>
	where TConfig : KonstruktParentItemConfig
{
	public virtual KonstruktTreeCollectionConfigBuilder<TEntityType> AddCollection<TEntityType>(
		Expression<Func<TEntityType, object>> idPropertyExpression,
		string nameSingular,	
		string namePlural,
		string description)
	{
		// Returns the new collection builder after registering it, so the caller keeps configuring
		// the collection. The callback overloads return the container instead.
		var collectionConfig = KonstruktTreeCollectionConfigBuilder<TEntityType>.Create(
			this._context,
			idPropertyExpression,
			nameSingular,
			namePlural,
			description );

		this.AddCollection( collectionConfig );

		return collectionConfig;
	}

	public virtual TBuilder AddCollection<TEntityType>(
		Expression<Func<TEntityType, object>> idPropertyExpression,
		string nameSingular,
		string namePlural,
		string description,
		Action<KonstruktTreeCollectionConfigBuilder<TEntityType>> collectionConfig)
	{
		return this.AddCollection( KonstruktTreeCollectionConfigBuilder<TEntityType>.Create(
			this._context,
			idPropertyExpression,
			nameSingular,
			namePlural,
			description,
			configure: collectionConfig ) );
	}

	public virtual KonstruktTreeCollectionConfigBuilder<TEntityType> AddCollection<TEntityType>(
		Expression<Func<TEntityType, object>> idPropertyExpression,
		string nameSingular,
		string namePlural,
		string description,
		string iconSingular,
		string iconPlural)
	{
		var collectionConfig = KonstruktTreeCollectionConfigBuilder<TEntityType>.Create(
			this._context,
			idPropertyExpression,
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
		string nameSingular,
		string namePlural,
		string description,
	string iconSingular,
		string iconPlural,
		Action<KonstruktTreeCollectionConfigBuilder<TEntityType>> collectionConfig)
	{
		return this.AddCollection( KonstruktTreeCollectionConfigBuilder<TEntityType>.Create(
			this._context,
			idPropertyExpression,
			nameSingular,
			namePlural,
			description,
			iconSingular,
			iconPlural,
			collectionConfig ) );
	}

	public virtual TBuilder AddCollection<TEntityType>(
		KonstruktTreeCollectionConfigBuilder<TEntityType> collectionConfig)
	{
		// Count is evaluated before Add, so with two children already present the new collection
		// receives ordinal 3. Collections and folders share this numbering.
		this._childrenBuilders.Add(
			collectionConfig.Alias,
			collectionConfig
				.SetParent( this._config )
				.SetOrdinal( this._childrenBuilders.Count + 1 ) );

		return this.Builder;
	}

	public virtual KonstruktTreeFolderConfigBuilder AddFolder(string name)
	{
		// A folder is itself a tree container, so the returned builder can hold further
		// collections and folders.
		var folderConfigBuilder = KonstruktTreeFolderConfigBuilder.Create( this._context, name );

		this.AddFolder( folderConfigBuilder );

		return folderConfigBuilder;
	}

	public virtual TBuilder AddFolder(
		string name,
		Action<KonstruktTreeFolderConfigBuilder> folderConfig)
	{
		return this.AddFolder( KonstruktTreeFolderConfigBuilder.Create( this._context, name, configure: folderConfig ) );
	}

	public virtual KonstruktTreeFolderConfigBuilder AddFolder(string name, string icon)
	{
		var folderConfigBuilder = KonstruktTreeFolderConfigBuilder.Create( this._context, name, icon );

		this.AddFolder( folderConfigBuilder );

		return folderConfigBuilder;
	}

	public virtual TBuilder AddFolder(
		string name,
		string icon,
		Action<KonstruktTreeFolderConfigBuilder> folderConfig)
	{
		return this.AddFolder(
			KonstruktTreeFolderConfigBuilder.Create( this._context, name, icon, folderConfig ) );
	}

	public virtual TBuilder AddFolder(KonstruktTreeFolderConfigBuilder folderConfig)
	{
		// Folders are keyed by an alias made from their name, in the same map as collections.
		this._childrenBuilders.Add(
			folderConfig.Alias,
			folderConfig
				.SetParent( this._config )
				.SetOrdinal( this._childrenBuilders.Count + 1 ) );

		return this.Builder;
	}

	/// <summary>
	/// Protected, so only concrete container builders, which supply their own TConfig, create
	/// instances.
	/// </summary>
	protected KonstruktTreeContainerConfigBuilder(KonstruktConfigBuilderContext context, TConfig config) : base(
		context,
		config )
	{
	}
}
