/*
 * Configures one action on a collection while letting the fluent chain carry on at collection
 * level. The builder holds its own KonstruktActionConfig, created in Create from a type or
 * instance, plus the collection builder it is tied to. Action settings inherited from the base act
 * on that config, while each collection member here forwards unchanged to the parent and returns
 * what the parent returns. Calls returning TCollectionBuilder move the chain back to the
 * collection, and the no-delegate AddAction and name-based AddCard overloads move it on to a fresh
 * chainable child builder.
 */
using Konstrukt.Configuration.Actions;
using Konstrukt.Configuration.Collections;
using Konstrukt.Models;
using Konstrukt.Persistence;
using System;
using System.Linq.Expressions;

namespace Konstrukt.Configuration.Builders;

/// <summary>
/// TCollectionBuilder is constrained to a collection builder of itself, so the forwarding members
/// return the caller's concrete collection builder type rather than the base class, and the chain
/// keeps its full API after leaving the action.
/// </summary>
public class KonstruktChainableActionConfigBuilder<TCollectionBuilder, TEntityType> : KonstruktActionConfigBuilder<KonstruktChainableActionConfigBuilder<TCollectionBuilder, TEntityType>, KonstruktActionConfig>, IKonstruktCollectionConfigBuilder<TCollectionBuilder, TEntityType>, IKonstruktActionConfigBuilder where TCollectionBuilder : KonstruktCollectionConfigBuilder<TCollectionBuilder, TEntityType>
{
	/// <summary>
	/// Wrapped parent builder instance.
	/// </summary>
	private readonly KonstruktCollectionConfigBuilder<TCollectionBuilder, TEntityType> _parentBuilder;

	/// <summary>
	/// Returning this makes base members that return Builder yield this chainable type, so action
	/// settings and collection calls can be mixed in one chain.
	/// </summary>
	protected override KonstruktChainableActionConfigBuilder<TCollectionBuilder, TEntityType> Builder => this;

	/// <summary>
	/// Resolved through ResolveType on each read rather than stored.
	/// </summary>
	public Type ActionType => _config.Action.ResolveType();

	/// <summary>
	/// Internal, so only code in this assembly can call it; it wraps the action in a new
	/// KonstruktActionConfig and ties the result to parentBuilder.
	/// </summary>
	internal static KonstruktChainableActionConfigBuilder<TCollectionBuilder, TEntityType> Create(KonstruktConfigBuilderContext context, TypeOrInstance<IKonstruktAction> action, KonstruktCollectionConfigBuilder<TCollectionBuilder, TEntityType> parentBuilder)
	{
		KonstruktActionConfig config = new(action);
		return new KonstruktChainableActionConfigBuilder<TCollectionBuilder, TEntityType>(context, config, parentBuilder);
	}

	/// <summary>
	/// Takes a ready config. parentBuilder is kept for all the forwarding members, so passing a
	/// builder other than the action's own collection would send later chained calls to that other
	/// collection.
	/// </summary>
	public KonstruktChainableActionConfigBuilder(KonstruktConfigBuilderContext context, KonstruktActionConfig config, KonstruktCollectionConfigBuilder<TCollectionBuilder, TEntityType> parentBuilder) : base(context, config)
	{
		_parentBuilder = parentBuilder;
	}

	/// <summary>
	/// From here on each collection member is a one-line pass-through to _parentBuilder. After a
	/// call such as SetIconColor, the chain is on the collection builder and this action's settings
	/// are no longer reachable.
	/// </summary>
	public TCollectionBuilder SetIconColor(string color) => _parentBuilder.SetIconColor(color);
	public TCollectionBuilder SetNameProperty(Expression<Func<TEntityType, string>> namePropertyExpression) => _parentBuilder.SetNameProperty(namePropertyExpression);
	public TCollectionBuilder SetNameFormat(Func<TEntityType, string> format) => _parentBuilder.SetNameFormat(format);
	public TCollectionBuilder SetConnectionString(string connectionStringName) => _parentBuilder.SetConnectionString(connectionStringName);
	public TCollectionBuilder SetRepositoryType<TRepositoryType>() where TRepositoryType : IKonstruktRepository => _parentBuilder.SetRepositoryType<TRepositoryType>();
	public TCollectionBuilder SetRepositoryType(Type repositoryType) => _parentBuilder.SetRepositoryType(repositoryType);
	public TCollectionBuilder SetDeletedProperty(Expression<Func<TEntityType, bool>> deletedPropertyExpression) => _parentBuilder.SetDeletedProperty(deletedPropertyExpression);
	public TCollectionBuilder SetDeletedProperty(Expression<Func<TEntityType, int>> deletedPropertyExpression) => _parentBuilder.SetDeletedProperty(deletedPropertyExpression);
	public TCollectionBuilder SetSortProperty(Expression<Func<TEntityType, object>> sortPropertyExpression) => _parentBuilder.SetSortProperty(sortPropertyExpression);
	public TCollectionBuilder SetSortProperty(Expression<Func<TEntityType, object>> sortPropertyExpression, SortDirection sortDirection) => _parentBuilder.SetSortProperty(sortPropertyExpression, sortDirection);
	public TCollectionBuilder AddSearchableProperty(Expression<Func<TEntityType, string>> searchablePropertyExpression) => _parentBuilder.AddSearchableProperty(searchablePropertyExpression);
	public TCollectionBuilder AddEncryptedProperty(Expression<Func<TEntityType, string>> encryptedPropertyExpression) => _parentBuilder.AddEncryptedProperty(encryptedPropertyExpression);
	public TCollectionBuilder SetDateCreatedProperty(Expression<Func<TEntityType, object>> dateCreatedPropertyExpression) => _parentBuilder.SetDateCreatedProperty(dateCreatedPropertyExpression);
	public TCollectionBuilder SetDateModifiedProperty(Expression<Func<TEntityType, object>> dateModifiedPropertyExpression) => _parentBuilder.SetDateModifiedProperty(dateModifiedPropertyExpression);
	/// <summary>
	/// Without a delegate the parent hands back a chainable filter builder, so the chain steps into
	/// the new filter; the overload below with fieldConfig returns the collection builder instead.
	/// </summary>
	public KonstruktChainablePropertyFilterConfigBuilder<TCollectionBuilder, TEntityType, TValueType> AddFilterableProperty<TValueType>(Expression<Func<TEntityType, TValueType>> filterPropertyExpression) => _parentBuilder.AddFilterableProperty<TValueType>(filterPropertyExpression);
	public TCollectionBuilder AddFilterableProperty<TValueType>(Expression<Func<TEntityType, TValueType>> filterPropertyExpression, Action<KonstruktPropertyFilterConfigBuilder<TEntityType, TValueType>> fieldConfig) => _parentBuilder.AddFilterableProperty<TValueType>(filterPropertyExpression, fieldConfig);
	public TCollectionBuilder SetFilter(Expression<Func<TEntityType, bool>> whereClause) => _parentBuilder.SetFilter(whereClause);
	/// <summary>
	/// MakeReadOnly and the Disable members come in pairs: the parameterless form forwards as is,
	/// and the other passes a predicate over KonstruktCollectionPermissionContext on to the parent.
	/// </summary>
	public TCollectionBuilder MakeReadOnly() => _parentBuilder.MakeReadOnly();
	public TCollectionBuilder MakeReadOnly(Predicate<KonstruktCollectionPermissionContext> readOnlyExp) => _parentBuilder.MakeReadOnly(readOnlyExp);
	public TCollectionBuilder DisableCreate() => _parentBuilder.DisableCreate();
	public TCollectionBuilder DisableCreate(Predicate<KonstruktCollectionPermissionContext> disableExp) => _parentBuilder.DisableCreate(disableExp);
	public TCollectionBuilder DisableUpdate() => _parentBuilder.DisableUpdate();
	public TCollectionBuilder DisableUpdate(Predicate<KonstruktCollectionPermissionContext> disableExp) => _parentBuilder.DisableUpdate(disableExp);
	public TCollectionBuilder DisableDelete() => _parentBuilder.DisableDelete();
	public TCollectionBuilder DisableDelete(Predicate<KonstruktCollectionPermissionContext> disableExp) => _parentBuilder.DisableDelete(disableExp);
	public TCollectionBuilder AddDataView(string name, Expression<Func<TEntityType, bool>> whereClause) => _parentBuilder.AddDataView(name, whereClause);
	public TCollectionBuilder AddDataView(string groupName, string name, Expression<Func<TEntityType, bool>> whereClause) => _parentBuilder.AddDataView(groupName, name, whereClause);
	/// <summary>
	/// A data views builder can be given as a type argument, a Type or an instance; each forwards
	/// to the matching parent overload.
	/// </summary>
	public TCollectionBuilder SetDataViewsBuilder<TDataViewsBuilderType>() where TDataViewsBuilderType : Builders.DataViews.KonstruktDataViewsBuilder<TEntityType> => _parentBuilder.SetDataViewsBuilder<TDataViewsBuilderType>();
	public TCollectionBuilder SetDataViewsBuilder(Type dataViewsBuilderType) => _parentBuilder.SetDataViewsBuilder(dataViewsBuilderType);
	public TCollectionBuilder SetDataViewsBuilder(Builders.DataViews.KonstruktDataViewsBuilder<TEntityType> dataViewsBuilder) => _parentBuilder.SetDataViewsBuilder(dataViewsBuilder);
	/// <summary>
	/// Adding another action without a delegate returns a new chainable action builder from the
	/// parent, so the chain leaves this action for the next one while this config stays as set.
	/// </summary>
	public KonstruktChainableActionConfigBuilder<TCollectionBuilder, TEntityType> AddAction<TAction>() where TAction : IKonstruktAction => _parentBuilder.AddAction<TAction>();
	public KonstruktChainableActionConfigBuilder<TCollectionBuilder, TEntityType> AddAction(Type actionType) => _parentBuilder.AddAction(actionType);
	public KonstruktChainableActionConfigBuilder<TCollectionBuilder, TEntityType> AddAction(IKonstruktAction action) => _parentBuilder.AddAction(action);
	/// <summary>
	/// With an actionConfig delegate, the new action is set up inside the callback, which receives
	/// a plain KonstruktActionConfigBuilder, and the chain returns to the collection.
	/// </summary>
	public TCollectionBuilder AddAction<TAction>(Action<KonstruktActionConfigBuilder> actionConfig) where TAction : IKonstruktAction => _parentBuilder.AddAction<TAction>(actionConfig);
	public TCollectionBuilder AddAction(Type actionType, Action<KonstruktActionConfigBuilder> actionConfig) => _parentBuilder.AddAction(actionType, actionConfig);
	public TCollectionBuilder AddAction(IKonstruktAction action, Action<KonstruktActionConfigBuilder> actionConfig) => _parentBuilder.AddAction(action, actionConfig);
	/// <summary>
	/// AddCard by name and where clause returns a chainable card builder, so card settings can
	/// follow straight after.
	/// </summary>
	public KonstruktChainableCardConfigBuilder<TCollectionBuilder, TEntityType> AddCard(string name, Expression<Func<TEntityType, bool>> whereClause) => _parentBuilder.AddCard(name, whereClause);
	public TCollectionBuilder AddCard(string name, Expression<Func<TEntityType, bool>> whereClause, Action<KonstruktCardConfigBuilder<TEntityType>> cardConfig) => _parentBuilder.AddCard(name, whereClause, cardConfig);
	public KonstruktChainableCardConfigBuilder<TCollectionBuilder, TEntityType> AddCard(string name, string icon, Expression<Func<TEntityType, bool>> whereClause) => _parentBuilder.AddCard(name, icon, whereClause);
	public TCollectionBuilder AddCard(string name, string icon, Expression<Func<TEntityType, bool>> whereClause, Action<KonstruktCardConfigBuilder<TEntityType>> cardConfig) => _parentBuilder.AddCard(name, icon, whereClause, cardConfig);
	/// <summary>
	/// AddCard taking a builder, a card type argument or a Type returns the collection builder,
	/// ending the action chain at collection level.
	/// </summary>
	public TCollectionBuilder AddCard(KonstruktCardConfigBuilder<TEntityType> cardConfig) => _parentBuilder.AddCard(cardConfig);
	public TCollectionBuilder AddCard<TCardType>() where TCardType : Cards.KonstruktCard => _parentBuilder.AddCard<TCardType>();
	public TCollectionBuilder AddCard(Type cardType) => _parentBuilder.AddCard(cardType);
	/// <summary>
	/// Marked obsolete with error set to true, so any call to these four menu item members fails to
	/// compile.
	/// </summary>
	[Obsolete("Use AddAction instead", true)]
	public TCollectionBuilder AddContainerMenuItem<TMenuItem>() where TMenuItem : MenuItems.KonstruktMenuItem, new() => _parentBuilder.AddContainerMenuItem<TMenuItem>();
	[Obsolete("Use AddAction instead", true)]
	public TCollectionBuilder AddContainerMenuItem(MenuItems.KonstruktMenuItem menuItem) => _parentBuilder.AddContainerMenuItem(menuItem);
	[Obsolete("Use AddAction instead", true)]
	public TCollectionBuilder AddEntityMenuItem<TMenuItem>() where TMenuItem : MenuItems.KonstruktMenuItem, new() => _parentBuilder.AddEntityMenuItem<TMenuItem>();
	[Obsolete("Use AddAction instead", true)]
	public TCollectionBuilder AddEntityMenuItem(MenuItems.KonstruktMenuItem menuItem) => _parentBuilder.AddEntityMenuItem(menuItem);
	/// <summary>
	/// ListView and Editor without an argument return the sub-builder itself, which leaves both
	/// this action and the collection chain; with a delegate or builder, they return the collection
	/// builder.
	/// </summary>
	public KonstruktListViewConfigBuilder<TEntityType> ListView() => _parentBuilder.ListView();
	public TCollectionBuilder ListView(Action<KonstruktListViewConfigBuilder<TEntityType>> listViewConfig) => _parentBuilder.ListView(listViewConfig);
	public TCollectionBuilder ListView(KonstruktListViewConfigBuilder<TEntityType> listViewConfig) => _parentBuilder.ListView(listViewConfig);
	public KonstruktEditorConfigBuilder<TEntityType> Editor() => _parentBuilder.Editor();
	public TCollectionBuilder Editor(Action<KonstruktEditorConfigBuilder<TEntityType>> editorConfig) => _parentBuilder.Editor(editorConfig);
	public TCollectionBuilder Editor(KonstruktEditorConfigBuilder<TEntityType> editorConfig) => _parentBuilder.Editor(editorConfig);
}
