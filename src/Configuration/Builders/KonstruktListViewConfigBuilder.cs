/*
 * Builds a collection's list view config. Field builders, chainable or standalone, are held until
 * Build, which builds each and writes the results to Fields; page size and layouts are instead
 * written to the config at once when set. The remaining methods are marked obsolete as errors, so
 * any call to them fails to compile, and their bodies return the builder unchanged without
 * touching the config.
 */
using System.Linq.Expressions;
using Konstrukt.Collections;
using Konstrukt.Configuration.Actions;
using Konstrukt.Configuration.Builders.DataViews;
using Konstrukt.Configuration.Cards;
using Konstrukt.Configuration.ListViewLayouts;

namespace Konstrukt.Configuration.Builders;

/// <summary>
/// Builds the list view of a collection: its fields, page size and layouts.
/// </summary>
public class KonstruktListViewConfigBuilder<TEntityType> : KonstruktBaseConfigBuilder<KonstruktListViewConfig>, IKonstruktListViewConfigBuilder<TEntityType>
{
	/// <summary>
	/// Holds both chainable and standalone field builders through their shared interface.
	/// </summary>
	private readonly KonstruktCollection<IKonstruktListViewFieldConfigBuilder<TEntityType>> _fieldBuilders;

	public static KonstruktListViewConfigBuilder<TEntityType> Create(KonstruktConfigBuilderContext context, Action<KonstruktListViewConfigBuilder<TEntityType>>? configure = null)
	{
		var builder = new KonstruktListViewConfigBuilder<TEntityType>(context, new KonstruktListViewConfig());
		configure?.Invoke(builder);
		return builder;
	}

	private KonstruktListViewConfigBuilder(KonstruktConfigBuilderContext context, KonstruktListViewConfig config) : base(context, config)
	{
		_fieldBuilders = new KonstruktCollection<IKonstruktListViewFieldConfigBuilder<TEntityType>>();
	}

	public KonstruktChainableListViewFieldConfigBuilder<TEntityType, TValueType> AddField<TValueType>(Expression<Func<TEntityType, TValueType>> fieldExpression)
	{
		// The chainable builder receives this list view builder and is added before being
		// returned, so settings made on it later are still picked up at Build.
		var builder = KonstruktChainableListViewFieldConfigBuilder<TEntityType, TValueType>.Create(_context, fieldExpression, this);
		_fieldBuilders.Add(builder);
		return builder;
	}

	public KonstruktListViewConfigBuilder<TEntityType> AddField<TValueType>(Expression<Func<TEntityType, TValueType>> fieldExpression, Action<KonstruktListViewFieldConfigBuilder<TEntityType, TValueType>> fieldConfig)
		=> AddField(KonstruktListViewFieldConfigBuilder<TEntityType, TValueType>.Create(_context, fieldExpression, fieldConfig));

	public KonstruktListViewConfigBuilder<TEntityType> AddField<TValueType>(KonstruktListViewFieldConfigBuilder<TEntityType, TValueType> fieldConfig)
	{
		_fieldBuilders.Add(fieldConfig);
		return this;
	}

	public KonstruktListViewConfigBuilder<TEntityType> SetPageSize(int pageSize)
	{
		// Stored as given; no range check happens here, so zero or negative values reach the
		// config unchanged.
		_config.PageSize = pageSize;
		return this;
	}

	[Obsolete("Konstrukt will only be supporting the table list view moving forward. You can set a custom list view, but this is not longer concidered a supported feature and may be removed in a future release.")]
	public KonstruktListViewConfigBuilder<TEntityType> AddLayout<TListViewLayoutType>() where TListViewLayoutType : KonstruktListViewLayout, new()
	{
		// Marked obsolete without the error flag, so calls compile with a warning. Adds a new
		// layout instance on every call, so the same layout type added twice stores two instances,
		// written straight into the config's layout list rather than at Build.
		_config._layouts.Add(new TListViewLayoutType());
		return this;
	}

	/// <summary>
	/// Passing true to Obsolete turns each use of these overloads into a compile error whose
	/// message names the replacement on the parent collection; their bodies only return this.
	/// </summary>
	[Obsolete("Use AddDataView on parent collection instead", true)]
	public KonstruktListViewConfigBuilder<TEntityType> AddDataView(string name, Expression<Func<TEntityType, bool>> whereClause) => this;
	[Obsolete("Use AddDataView on parent collection instead", true)]
	public KonstruktListViewConfigBuilder<TEntityType> AddDataView(string groupName, string name, Expression<Func<TEntityType, bool>> whereClause) => this;
	[Obsolete("Use SetDataViewsBuilder on parent collection instead", true)]
	public KonstruktListViewConfigBuilder<TEntityType> SetDataViewsBuilder<TDataViewsBuilderType>() where TDataViewsBuilderType : KonstruktDataViewsBuilder<TEntityType> => this;
	[Obsolete("Use SetDataViewsBuilder on parent collection instead", true)]
	public KonstruktListViewConfigBuilder<TEntityType> SetDataViewsBuilder(Type dataViewsBuilderType) => this;
	[Obsolete("Use SetDataViewsBuilder on parent collection instead", true)]
	public KonstruktListViewConfigBuilder<TEntityType> SetDataViewsBuilder(KonstruktDataViewsBuilder<TEntityType> dataViewsBuilder) => this;
	/// <summary>
	/// Like the data view overloads, the bulk action overloads compile only as errors and return
	/// this without recording any action.
	/// </summary>
	[Obsolete("Use AddAction on the parent collection instead", true)]
	public KonstruktListViewConfigBuilder<TEntityType> AddBulkAction<TBulkActionType>() where TBulkActionType : IKonstruktAction => this;
	[Obsolete("Use AddAction on the parent collection instead", true)]
	public KonstruktListViewConfigBuilder<TEntityType> AddBulkAction(Type bulkActionType) => this;
	[Obsolete("Use AddAction on the parent collection instead", true)]
	public KonstruktListViewConfigBuilder<TEntityType> AddBulkAction(IKonstruktAction bulkAction) => this;
	/// <summary>
	/// The card overloads are also obsolete as errors and do nothing but return this; their
	/// messages point to the parent collection.
	/// </summary>
	[Obsolete("Use AddCard on parent collection instead", true)]
	public KonstruktListViewConfigBuilder<TEntityType> AddCard(string name, Expression<Func<TEntityType, bool>> whereClause) => this;
	[Obsolete("Use AddCard on parent collection instead", true)]
	public KonstruktListViewConfigBuilder<TEntityType> AddCard(string name, Expression<Func<TEntityType, bool>> whereClause, Action<KonstruktCardConfigBuilder<TEntityType>> cardConfig) => this;
	[Obsolete("Use AddCard on parent collection instead", true)]
	public KonstruktListViewConfigBuilder<TEntityType> AddCard(string name, string icon, Expression<Func<TEntityType, bool>> whereClause) => this;
	[Obsolete("Use AddCard on parent collection instead", true)]
	public KonstruktListViewConfigBuilder<TEntityType> AddCard(string name, string icon, Expression<Func<TEntityType, bool>> whereClause, Action<KonstruktCardConfigBuilder<TEntityType>> cardConfig) => this;
	[Obsolete("Use AddCard on parent collection instead", true)]
	public KonstruktListViewConfigBuilder<TEntityType> AddCard(KonstruktCardConfigBuilder<TEntityType> cardConfig) => this;
	[Obsolete("Use AddCard on parent collection instead", true)]
	public KonstruktListViewConfigBuilder<TEntityType> AddCard<TCardType>() where TCardType : KonstruktCard => this;
	[Obsolete("Use AddCard on parent collection instead", true)]
	public KonstruktListViewConfigBuilder<TEntityType> AddCard(Type cardType) => this;

	public override KonstruktListViewConfig Build()
	{
		// Only Fields is set here; each Build call rebuilds every held field builder and replaces
		// Fields with a new collection.
		_config.Fields = new KonstruktCollection<KonstruktListViewFieldConfig>(_fieldBuilders.Select(x => x.Build()));
		return _config;
	}
}
