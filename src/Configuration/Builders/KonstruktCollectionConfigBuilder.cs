/*
 * Collects the configuration for one entity collection into a single KonstruktCollectionConfig
 * through a fluent API. Each setter returns Builder, typed as the concrete TBuilder, so chained
 * calls keep subclass methods. Plain settings are written straight into _config. Actions, cards,
 * property filters, the list view and the editor are held as child builders and only turned into
 * config when Build runs. The constructor installs a default list view and editor, so Build always
 * has builders to call. Build is meant to run after all configuration calls: it resolves the
 * children, may add a default delete action, and returns the same _config instance it has been
 * mutating.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Umbraco.Extensions;
using Konstrukt.Collections;
using Konstrukt.Configuration.Actions;
using Konstrukt.Configuration.Builders.DataViews;
using Konstrukt.Configuration.Cards;
using Konstrukt.Configuration.Collections;
using Konstrukt.Configuration.MenuItems;
using Konstrukt.Models;
using Konstrukt.Persistence;

namespace Konstrukt.Configuration.Builders
{
	/// <summary>
	/// TBuilder is constrained to the deriving builder itself, so the inherited Builder property
	/// can be returned from every setter without casts.
	/// </summary>
	public abstract class KonstruktCollectionConfigBuilder<TBuilder, TEntityType> : KonstruktParentItemConfigBuilder<TBuilder, KonstruktCollectionConfig>, IKonstruktCollectionConfigBuilder<TBuilder, TEntityType>
		where TBuilder : KonstruktCollectionConfigBuilder<TBuilder, TEntityType>
	{
		/// <summary>
		/// Action builders are kept in the order they were added. Each one is given an ordinal
		/// equal to the count before it was added plus one, so the first is 1, the second 2, and so
		/// on.
		/// </summary>
		private readonly KonstruktCollection<IKonstruktActionConfigBuilder> _actionBuilders;
		private readonly KonstruktCollection<IKonstruktCardConfigBuilder<TEntityType>> _cardBuilders;
		private readonly KonstruktCollection<IKonstruktPropertyFilterConfigBuilder<TEntityType>> _propertyFilterBuilders;
		
		/// <summary>
		/// Both of these are replaced wholesale by the ListView and Editor overloads, so the last
		/// builder assigned is the one Build uses.
		/// </summary>
		protected KonstruktListViewConfigBuilder<TEntityType> _listViewBuilder;
		protected KonstruktEditorConfigBuilder<TEntityType> _editorBuilder;

		protected KonstruktCollectionConfigBuilder(KonstruktConfigBuilderContext context, KonstruktCollectionConfig config)
			: base(context, config)
		{
			_actionBuilders = new KonstruktCollection<IKonstruktActionConfigBuilder>();
			_cardBuilders = new KonstruktCollection<IKonstruktCardConfigBuilder<TEntityType>>();
			_propertyFilterBuilders = new KonstruktCollection<IKonstruktPropertyFilterConfigBuilder<TEntityType>>();
			
			// Defaults are assigned here so Build never dereferences a null list view or editor
			// builder when the caller skips those calls.
			ListView(KonstruktListViewConfigBuilder<TEntityType>.Create(_context));
			Editor(KonstruktEditorConfigBuilder<TEntityType>.Create(_context));
		}

		public TBuilder SetIconColor(string color)
		{
			_config.IconColor = color;
			return Builder;
		}

		public TBuilder SetNameProperty(Expression<Func<TEntityType, string>> namePropertyExpression)
		{
			// The name property is also registered as searchable, so searches cover it without a
			// separate AddSearchableProperty call.
			_config.NameProperty = (KonstruktPropertyConfig)namePropertyExpression;
			_config.SearchableProperties.Add(_config.NameProperty);

			// The name becomes the sort key only if no sort property exists yet. An earlier
			// SetSortProperty call is kept, and a later one overrides this default.
			if (_config.SortProperty == null)
			{
				// The name lambda is rebuilt as Func<TEntityType, object> over the same parameter,
				// with the body boxed through Convert, to match SortProperty's shape. The cast to
				// MemberExpression throws InvalidCastException for a body that is not a member
				// access, such as x => x.First + x.Last.
				var parameter = namePropertyExpression.Parameters[0];
				var sortPropertyExpression = Expression.Lambda<Func<TEntityType, object>>(
					Expression.Convert((MemberExpression)namePropertyExpression.Body, typeof(object)),
					parameter);
				_config.SortProperty = (KonstruktPropertyConfig)sortPropertyExpression;
			}

			return Builder;
		}

		public TBuilder SetNameFormat(Func<TEntityType, string> format)
		{
			// The typed formatter is wrapped so the config can call it with object. Passing an
			// entity that is not a TEntityType throws InvalidCastException at the cast.
			_config.NameFormat = entity => format((TEntityType)entity);
			return Builder;
		}

		/// <summary>
		/// Sets the name of the connection string used to load/save entities for this collection.
		/// </summary>
		public TBuilder SetConnectionString(string connectionStringName)
		{
			_config.ConnectionString = connectionStringName;
			return Builder;
		}

		public TBuilder SetRepositoryType<TRepositoryType>()
			where TRepositoryType : IKonstruktRepository
		{
			return SetRepositoryType(typeof(TRepositoryType));
		}

		public TBuilder SetRepositoryType(Type repositoryType)
		{
			// The check runs before the assignment, so a rejected type leaves RepositoryType
			// unchanged.
			if (!repositoryType.Implements<IKonstruktRepository>())
			{
				throw new ArgumentException($"{repositoryType.Name} does not implement {nameof(IKonstruktRepository)}",
					nameof(repositoryType));
			}

			_config.RepositoryType = repositoryType;
			return Builder;
		}

		public TBuilder SetDeletedProperty(Expression<Func<TEntityType, bool>> deletedPropertyExpression)
		{
			_config.DeletedProperty = (KonstruktPropertyConfig)deletedPropertyExpression;
			return Builder;
		}

		public TBuilder SetDeletedProperty(Expression<Func<TEntityType, int>> deletedPropertyExpression)
		{
			_config.DeletedProperty = (KonstruktPropertyConfig)deletedPropertyExpression;
			return Builder;
		}

		public TBuilder SetSortProperty(Expression<Func<TEntityType, object>> sortPropertyExpression)
		{
			// This overload defaults to ascending order.
			return SetSortProperty(sortPropertyExpression, SortDirection.Ascending);
		}

		public TBuilder SetSortProperty(Expression<Func<TEntityType, object>> sortPropertyExpression, SortDirection sortDirection)
		{
			_config.SortProperty = (KonstruktPropertyConfig)sortPropertyExpression;
			_config.SortDirection = sortDirection;
			return Builder;
		}

		public TBuilder AddSearchableProperty(Expression<Func<TEntityType, string>> searchablePropertyExpression)
		{
			_config.SearchableProperties.Add((KonstruktPropertyConfig)searchablePropertyExpression);
			return Builder;
		}

		public TBuilder AddEncryptedProperty(Expression<Func<TEntityType, string>> encryptedPropertyExpression)
		{
			_config.EncryptedProperties.Add((KonstruktPropertyConfig)encryptedPropertyExpression);
			return Builder;
		}

		public TBuilder SetDateCreatedProperty(Expression<Func<TEntityType, object>> dateCreatedPropertyExpression)
		{
			_config.DateCreatedProperty = (KonstruktPropertyConfig)dateCreatedPropertyExpression;
			return Builder;
		}

		public TBuilder SetDateModifiedProperty(Expression<Func<TEntityType, object>> dateModifiedPropertyExpression)
		{
			_config.DateModifiedProperty = (KonstruktPropertyConfig)dateModifiedPropertyExpression;
			return Builder;
		}

		/// <summary>
		/// The returned builder carries Builder, so the caller can configure the filter and then
		/// return to the collection chain. It is queued at once and only built in Build.
		/// </summary>
		public KonstruktChainablePropertyFilterConfigBuilder<TBuilder, TEntityType, TValueType> AddFilterableProperty<TValueType>(
			Expression<Func<TEntityType, TValueType>> filterPropertyExpression)
		{
			var builder = KonstruktChainablePropertyFilterConfigBuilder<TBuilder, TEntityType, TValueType>.Create(_context, filterPropertyExpression, Builder);
			_propertyFilterBuilders.Add(builder);
			return builder;
		}

		public TBuilder AddFilterableProperty<TValueType>(Expression<Func<TEntityType, TValueType>> filterPropertyExpression,
			Action<KonstruktPropertyFilterConfigBuilder<TEntityType, TValueType>> fieldConfig)
		{
			_propertyFilterBuilders.Add(KonstruktPropertyFilterConfigBuilder<TEntityType, TValueType>.Create(_context,
				filterPropertyExpression,
				fieldConfig));
			return Builder;
		}

		/// <summary>
		/// Each call replaces any earlier filter rather than combining with it.
		/// </summary>
		public TBuilder SetFilter(Expression<Func<TEntityType, bool>> whereClause)
		{
			_config.FilterExpression = whereClause;
			return Builder;
		}

		public TBuilder MakeReadOnly()
		{
			// An always-true predicate turns off create, update and delete in every context.
			return MakeReadOnly(x => true);
		}

		/// <summary>
		/// Each Disable call overwrites its own Can expression, so a later DisableUpdate or similar
		/// call replaces what this call set.
		/// </summary>
		public TBuilder MakeReadOnly(Predicate<KonstruktCollectionPermissionContext> readOnlyExpression)
		{
			DisableCreate(readOnlyExpression);
			DisableUpdate(readOnlyExpression);
			DisableDelete(readOnlyExpression);
			return Builder;
		}

		public TBuilder DisableCreate()
		{
			return DisableCreate(x => true);
		}

		public TBuilder DisableCreate(Predicate<KonstruktCollectionPermissionContext> disableExpression)
		{
			// The predicate is stored inverted. For example, a predicate that returns true for a
			// context makes CanCreate return false for it.
			_config.CanCreateExpression = c => !disableExpression(c);
			return Builder;
		}

		public TBuilder DisableUpdate()
		{
			return DisableUpdate(x => true);
		}

		public TBuilder DisableUpdate(Predicate<KonstruktCollectionPermissionContext> disableExpression)
		{
			_config.CanUpdateExpression = c => !disableExpression(c);
			return Builder;
		}

		public TBuilder DisableDelete()
		{
			return DisableDelete(x => true);
		}

		public TBuilder DisableDelete(Predicate<KonstruktCollectionPermissionContext> disableExpression)
		{
			// Setting CanDeleteExpression also makes Build add a default delete action if none was
			// registered.
			_config.CanDeleteExpression = c => !disableExpression(c);
			return Builder;
		}

		public TBuilder AddDataView(string name, Expression<Func<TEntityType, bool>> whereClause)
		{
			// The alias is made from the display name with the short string helper and then
			// lowercased. The group overload below prefixes the group name and an underscore
			// before doing the same.
			var alias = name.ToSafeAlias(_context.ShortStringHelper).ToLower();
			_config.DataViews.Add(new KonstruktDataViewConfig(alias, name, null, whereClause));
			return Builder;
		}

		public TBuilder AddDataView(string groupName, string name, Expression<Func<TEntityType, bool>> whereClause)
		{
			var alias = (groupName + "_" + name).ToSafeAlias(_context.ShortStringHelper).ToLower();
			_config.DataViews.Add(new KonstruktDataViewConfig(alias, name, groupName, whereClause));
			return Builder;
		}

		public TBuilder SetDataViewsBuilder<TDataViewsBuilderType>() where TDataViewsBuilderType : KonstruktDataViewsBuilder<TEntityType>
		{
			// Only the type is recorded here; creating an instance from it happens outside this
			// builder.
			_config.DataViewsBuilder = new TypeOrInstance<IKonstruktDataViewsBuilder>(typeof(TDataViewsBuilderType));
			return Builder;
		}

		public TBuilder SetDataViewsBuilder(Type dataViewsBuilderType)
		{
			_config.DataViewsBuilder = new TypeOrInstance<IKonstruktDataViewsBuilder>(dataViewsBuilderType);
			return Builder;
		}

		public TBuilder SetDataViewsBuilder(KonstruktDataViewsBuilder<TEntityType> dataViewsBuilder)
		{
			_config.DataViewsBuilder = new TypeOrInstance<IKonstruktDataViewsBuilder>(dataViewsBuilder);
			return Builder;
		}

		/// <summary>
		/// Obsolete with error set to true means any call fails to compile. The body does nothing
		/// but return Builder.
		/// </summary>
		[Obsolete("Use AddAction instead", true)]
		public TBuilder AddContainerMenuItem<TMenuItem>() where TMenuItem : KonstruktMenuItem, new()
		{
			return Builder;
		}

		[Obsolete("Use AddAction instead", true)]
		public TBuilder AddContainerMenuItem(KonstruktMenuItem menuItem)
		{
			return Builder;
		}

		[Obsolete("Use AddAction instead", true)]
		public TBuilder AddEntityMenuItem<TMenuItem>() where TMenuItem : KonstruktMenuItem, new()
		{
			return Builder;
		}

		[Obsolete("Use AddAction instead", true)]
		public TBuilder AddEntityMenuItem(KonstruktMenuItem menuItem)
		{
			return Builder;
		}

		/// <summary>
		/// The three public overloads wrap a type or an instance in TypeOrInstance and share the
		/// private overload below.
		/// </summary>
		public KonstruktChainableActionConfigBuilder<TBuilder, TEntityType> AddAction<TAction>() where TAction : IKonstruktAction
		{
			return AddAction(new TypeOrInstance<IKonstruktAction>(typeof(TAction)));
		}

		public KonstruktChainableActionConfigBuilder<TBuilder, TEntityType> AddAction(Type actionType)
		{
			return AddAction(new TypeOrInstance<IKonstruktAction>(actionType));
		}

		public KonstruktChainableActionConfigBuilder<TBuilder, TEntityType> AddAction(IKonstruktAction action)
		{
			return AddAction(new TypeOrInstance<IKonstruktAction>(action));
		}

		private KonstruktChainableActionConfigBuilder<TBuilder, TEntityType> AddAction(TypeOrInstance<IKonstruktAction> action)
		{
			var builder = KonstruktChainableActionConfigBuilder<TBuilder, TEntityType>.Create(_context, action, this);
			// The ordinal is taken before the builder is added, so the order of AddAction calls
			// fixes the order of the actions.
			_actionBuilders.Add(builder.SetOrdinal(_actionBuilders.Count + 1));
			return builder;
		}

		public TBuilder AddAction<TAction>(Action<KonstruktActionConfigBuilder> actionConfig) where TAction : IKonstruktAction
		{
			return AddAction(new TypeOrInstance<IKonstruktAction>(typeof(TAction)), actionConfig);
		}

		public TBuilder AddAction(Type actionType, Action<KonstruktActionConfigBuilder> actionConfig)
		{
			return AddAction(new TypeOrInstance<IKonstruktAction>(actionType), actionConfig);
		}

		public TBuilder AddAction(IKonstruktAction action, Action<KonstruktActionConfigBuilder> actionConfig)
		{
			return AddAction(new TypeOrInstance<IKonstruktAction>(action), actionConfig);
		}

		private TBuilder AddAction(TypeOrInstance<IKonstruktAction> action, Action<KonstruktActionConfigBuilder> actionConfig)
		{
			// The callback variant gets its ordinal the same way but returns the collection
			// builder instead of a chainable one.
			_actionBuilders.Add(KonstruktActionConfigBuilder.Create(_context, action, actionConfig).SetOrdinal(_actionBuilders.Count + 1));
			return Builder;
		}

		#region Cards

		/// <inheritdoc />
		public KonstruktChainableCardConfigBuilder<TBuilder, TEntityType> AddCard(string name, Expression<Func<TEntityType, bool>> whereClause)
		{
			// Cards added without an icon pass null for it.
			return AddCard(name, null, whereClause);
		}

		public TBuilder AddCard(string name, Expression<Func<TEntityType, bool>> whereClause,
			Action<KonstruktCardConfigBuilder<TEntityType>> cardConfig)
		{
			return AddCard(name, null, whereClause, cardConfig);
		}

		public KonstruktChainableCardConfigBuilder<TBuilder, TEntityType> AddCard(string name, string icon,
			Expression<Func<TEntityType, bool>> whereClause)
		{
			var cardBuilder = KonstruktChainableCardConfigBuilder<TBuilder, TEntityType>.Create(_context, name, icon, whereClause, Builder);
			_cardBuilders.Add(cardBuilder);
			return cardBuilder;
		}

		public TBuilder AddCard(string name, string icon, Expression<Func<TEntityType, bool>> whereClause,
			Action<KonstruktCardConfigBuilder<TEntityType>> cardConfig)
		{
			return AddCard(KonstruktCardConfigBuilder<TEntityType>.Create(_context, name, icon, whereClause, cardConfig));
		}

		public TBuilder AddCard(KonstruktCardConfigBuilder<TEntityType> cardConfig)
		{
			_cardBuilders.Add(cardConfig);
			return Builder;
		}

		public TBuilder AddCard<TCardType>() where TCardType : KonstruktCard
		{
			// Type-based cards go straight into _config.Cards, bypassing _cardBuilders. They
			// therefore appear before the builder-based cards that Build appends.
			_config.Cards.Add(new TypeOrInstance<KonstruktCard>(typeof(TCardType)));
			return Builder;
		}

		public TBuilder AddCard(Type cardType)
		{
			_config.Cards.Add(new TypeOrInstance<KonstruktCard>(cardType));
			return Builder;
		}

		#endregion

		#region Views

		/// <summary>
		/// A new builder replaces the current one and is returned so the caller can configure it.
		/// Any earlier list view configuration is discarded.
		/// </summary>
		public KonstruktListViewConfigBuilder<TEntityType> ListView()
		{
			var listViewBuilder = KonstruktListViewConfigBuilder<TEntityType>.Create(_context);
			ListView(listViewBuilder);
			return listViewBuilder;
		}
		
		public TBuilder ListView(Action<KonstruktListViewConfigBuilder<TEntityType>> listViewConfig)
		{
			return ListView(KonstruktListViewConfigBuilder<TEntityType>.Create(_context, listViewConfig));
		}
		
		public TBuilder ListView(KonstruktListViewConfigBuilder<TEntityType> listViewConfig)
		{
			_listViewBuilder = listViewConfig;
			return Builder;
		}
		
		/// <summary>
		/// Like ListView(), this replaces the current editor builder, including the default set by
		/// the constructor.
		/// </summary>
		public KonstruktEditorConfigBuilder<TEntityType> Editor()
		{
			var editorBuilder = KonstruktEditorConfigBuilder<TEntityType>.Create(_context);
			Editor(editorBuilder);
			return editorBuilder;
		}

		public TBuilder Editor(Action<KonstruktEditorConfigBuilder<TEntityType>> editorConfig)
		{
			return Editor(KonstruktEditorConfigBuilder<TEntityType>.Create(_context, editorConfig));
		}

		public TBuilder Editor(KonstruktEditorConfigBuilder<TEntityType> editorConfig)
		{
			_editorBuilder = editorConfig;
			return Builder;
		}

		#endregion

		public override KonstruktCollectionConfig Build()
		{
			// The base builder runs first, then the child builders fill in their parts of the same
			// _config.
			base.Build();

			_config.ListView = _listViewBuilder.Build();
			_config.Editor = _editorBuilder.Build();
			
			// A delete action is added only when CanDeleteExpression was set and no delete action
			// exists yet. It is hidden for the Save action type. Its visibility checks
			// CanDeleteExpression with a fresh permission context copying UserGroups and
			// ServiceProvider. Because it is added before the loop, it is built too and gets the
			// next ordinal, for example 3 after two user actions.
			if (_config.CanDeleteExpression != null && !_actionBuilders.Any(x => x.ActionType == typeof(KonstruktDeleteEntityAction)))
				AddAction<KonstruktDeleteEntityAction>(actionConfig => {
					actionConfig.SetVisibility(v => v.ActionType != KonstruktActionType.Save
						&& _config.CanDeleteExpression(new KonstruktCollectionPermissionContext()
							{
								UserGroups = v.UserGroups, ServiceProvider = v.ServiceProvider,
							}));
				});

			foreach (var action in _actionBuilders.Select(x => x.Build()))
			{
				// Actions are stored under their built alias.
				_config.Actions.Add(action.Alias, action);
			}

			_config.PropertyFilters.AddRange(_propertyFilterBuilders.Select(x => x.Build()));

			// Each built card config is wrapped in a KonstruktDefaultCard instance before it is
			// appended.
			_config.Cards.AddRange(_cardBuilders
				.Select(x => x.Build())
				.Select(x => new TypeOrInstance<KonstruktCard>(new KonstruktDefaultCard(x))));
			
			// The returned object is the same instance that the setters mutated throughout.
			return _config;
		}
	}
}
