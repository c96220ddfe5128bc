using System.Linq.Expressions;
using System.Reflection;
using Konstrukt.Configuration;
using Konstrukt.Configuration.Actions;
using Konstrukt.Configuration.Cards;
using Konstrukt.Configuration.Filters;
using Konstrukt.Extensions;
using Konstrukt.Helpers;
using Konstrukt.Models;
using Konstrukt.Persistence;
using Umbraco.Cms.Core.Events;
using Umbraco.Cms.Core.Models;
using Umbraco.Cms.Core.Services;
using Umbraco.Extensions;

namespace Konstrukt.Services;

/// <summary>
/// Turns collection settings into repository calls and builds the expression filters the
/// repositories take.
/// </summary>
public class KonstruktEntityService
{
    private readonly KonstruktGenericRepositoryFactory _repositoryFactory;
    private readonly KonstruktPropertyFilterHandlerFactory _propertyFilterHandlerFactory;
    private readonly IServiceProvider _services;

    public KonstruktEntityService(KonstruktGenericRepositoryFactory repositoryFactory, KonstruktPropertyFilterHandlerFactory propertyFilterHandlerFactory, IServiceProvider services)
    {
        _repositoryFactory = repositoryFactory;
        _propertyFilterHandlerFactory = propertyFilterHandlerFactory;
        _services = services;
    }

    /// <summary>
    /// The filter is built in steps, joined with AND: data view, then foreign key, then search
    /// text, then property filters.
    /// </summary>
    public PagedResult<object> FindEntities(KonstruktCollectionConfig collection, object? parentId = null, int pageNumber = 1, int pageSize = 10, string? query = null, IDictionary<string, object[]>? filters = null, string? dataViewAlias = null, string? orderBy = null, string? orderDirection = null)
    {
        LambdaExpression? filter = null;

        // Set a filter based on the data view
        if (!dataViewAlias.IsNullOrWhiteSpace())
        {
            var dataViewFilter = collection?.DataViewsBuilder?.Resolve(_services)?.GetDataViewWhereClause(dataViewAlias);
            if (dataViewFilter != null)
            {
                filter = dataViewFilter;
            }
        }

        // Set a filter based on the foreign key property, something like this:
        //   `where x.ForeignKey = parentId` where x is the entity type and parentId is the provided value
        //   Example: `where x.Id = 1234`
        if (collection.ForeignKeyProperty is not null)
        {
            // Reuses the parameter of any filter already built, so every part refers to the same
            // entity variable.
            var fkFilter = filter.GetTypeParam(collection.EntityType);
            // A null parentId still makes a filter, so a child collection with no parent only
            // matches entities whose key equals the converted null.
            var fkConstant = Expression.Constant(parentId.AsPropertyType(collection.ForeignKeyProperty), collection.ForeignKeyProperty.Type);
            LambdaExpression fkEquals = Expression.Lambda(Expression.Equal(Expression.Property(fkFilter, collection.ForeignKeyProperty), fkConstant), fkFilter);
            if (fkEquals != null)
            {
                filter = filter == null ? fkEquals : fkFilter.CombineAndAlso(filter, fkEquals);
            }
        }

        // Set a filter based on the query and the property matching i.e. if the search query was "te", the filter would be something like this (for the "Name" property):
        //   `where x.Name != null && x.Name.ToUpper().StartsWith("TE")` where x is the entity type
        //   Example: `where x.VariantDisplayName.ToUpper().StartsWith("TER")`
        if (!query.IsNullOrWhiteSpace() && collection.SearchableProperties.Any())
        {
            ParameterExpression? qryFilter = filter.GetTypeParam(collection.EntityType);
            LambdaExpression? qryExpr = null;
            // The query is upper-cased once, and each property is upper-cased too, so the match
            // ignores case.
            ConstantExpression expQueryText = Expression.Constant(query.ToUpper(), typeof(string));
            foreach (KonstruktPropertyConfig prop in collection.SearchableProperties)
            {
                // Make an expression for each property to see if query text matches, so npe checks, e.g. `where x.Name != null && x.Name.ToUpper().StartsWith("TE")`
                var qryMember = Expression.Property(qryFilter, prop.PropertyInfo);
                // The null check comes first so AndAlso skips ToUpper on null values.
                var npeCheck = Expression.NotEqual(qryMember, Expression.Constant(null));
                var startsWith = Expression.Call(Expression.Call(qryMember, "ToUpper", null), "StartsWith", null, expQueryText);
                var qryPropExpr = Expression.Lambda(Expression.AndAlso(npeCheck, startsWith), qryFilter);

                // Combine multiple properties, like:
                //  `where x => x.Name != null && x.Name.ToUpper().StartsWith("TE") || x.Email != null && x.Email.ToUpper().StartsWith("TE")`
                qryExpr = qryExpr == null ? qryPropExpr : qryFilter.CombineOrElse(qryExpr, qryPropExpr);
            }

            if (qryExpr != null)
            {
                filter = filter == null ? qryExpr : qryFilter.CombineAndAlso(filter, qryExpr);
            }
        }

        // Set filters based on the provided filters
        if (filters != null && filters.Count > 0)
        {
            ParameterExpression? filterExpr = filter.GetTypeParam(collection.EntityType);
            LambdaExpression? dynFilterExpr = null;
            foreach (var filterConfig in collection.PropertyFilters)
            {
                // Only filters set up on the collection are used, so keys the caller sends that
                // don't match a property filter are ignored.
                if (filters.ContainsKey(filterConfig.Property.Name))
                {
                    var filterHandler = _propertyFilterHandlerFactory.GetHandler(filterConfig);
                    if (filterHandler != null)
                    {
                        var dynExpr = filterHandler.GenerateFilterExpression(filterExpr, filters[filterConfig.Property.Name]);
                        if (dynExpr != null)
                        {
                            // Combine multiple expressions, like:
                            //  `where x => x.Name != null && x.Name.ToUpper().StartsWith("TE") || x.Email != null && x.Email.ToUpper().StartsWith("TE") && x.IsLocked = true`
                            dynFilterExpr = dynFilterExpr == null ? dynExpr : filterExpr.CombineAndAlso(dynFilterExpr, dynExpr);
                        }
                    }
                }
            }
            if (dynFilterExpr != null)
            {
                // Combine multiple expressions, like:
                //  `where (x => x.Name != null && x.Name.ToUpper().StartsWith("TE") || x.Email != null && x.Email.ToUpper().StartsWith("TE")) && (x.IsLocked = true)`
                filter = filter == null ? dynFilterExpr : filterExpr.CombineAndAlso(filter, dynFilterExpr);
            }
        }

        // Order by
        LambdaExpression? orderBySelector = null;
        if (!orderBy.IsNullOrWhiteSpace())
        {
            // Update the order by property if the collection provides a name property and if the order by string equals the collection provided name property, then use the name property
            PropertyInfo? orderByProp = orderBy.InvariantEquals("name") && collection.NameProperty != null
                ? collection.NameProperty
                : collection.EntityType.GetProperty(orderBy);
            
            if (orderByProp != null)
            {
                ParameterExpression? x = Expression.Parameter(collection.EntityType);
                orderBySelector = Expression.Lambda(
                    Expression.Convert(Expression.Property(x, orderByProp), typeof(object)),
                    x);
            }
        }

        // Any direction other than "asc" counts as descending; if none is given, the collection
        // default is used.
        SortDirection sortDirection = (!orderDirection.IsNullOrWhiteSpace()
            ? orderDirection.InvariantEquals("asc") ? SortDirection.Ascending : SortDirection.Descending
            : collection.SortDirection);

        PagedResult<object>? items = null;
        using (IKonstruktRepository? repo = _repositoryFactory.GetRepository(collection))
        {
            OperationResult<PagedResult<object>?>? results = repo?.GetPaged(pageNumber, pageSize, filter, orderBySelector, sortDirection);

            // A failure with no error message is swallowed and yields an empty page.
            if (!results!.Success)
            {
                EventMessage? error = results.EventMessages.GetAll().FirstOrDefault(x => x.MessageType == EventMessageType.Error);
                if (error is not null)
                {
                    throw new ApplicationException(error.Message);
                }
            }
            else
            {
                items = results.Model;
            }
        }

        // Keeps the page number and size the caller asked for even when there are no results.
        return items ?? new PagedResult<object>(0, pageNumber, pageSize);
    }

    /// <summary>
    /// Returns entities in the order of the ids given; ids not found are left out.
    /// </summary>
    public IEnumerable<object> GetEntitiesByIds(KonstruktCollectionConfig collection, object[] ids)
    {
        // Make a filter for multiple items, something like this:
        //     `where (x.Id = 1234 or x.Id = 3456 or x.Id = 7890)` where Id is the key property
        LambdaExpression? filter = null;
        ParameterExpression? filterExpr = Expression.Parameter(collection.EntityType);
        PropertyInfo idProp = collection.IdProperty.PropertyInfo;
        // Ids are converted to the key type first, so both the constants and the lookup when
        // sorting compare typed values.
        var typedIds = ids.Select(x => x.AsPropertyType(collection.IdProperty)).ToList();
        foreach (var id in typedIds)
        {

            var prop = Expression.Property(filterExpr, idProp);
            var fconst = Expression.Constant(id, idProp.PropertyType);
            LambdaExpression? expr = Expression.Lambda(Expression.Equal(prop, fconst), filterExpr);
            // An empty ids array leaves filter null, and the page size becomes zero.
            filter = filter == null ? expr : Expression.Lambda(Expression.OrElse(filter.Body, expr.Body), filterExpr);
        }

        PagedResult<object>? items = null;
        using (IKonstruktRepository? repo = _repositoryFactory.GetRepository(collection))
        {
            // The page size equals the number of ids, so every match fits on a single page.
            var results = repo?.GetPaged(1, ids.Length, filter);

            if (!results!.Success)
            {
                EventMessage? error = results.EventMessages.GetAll().FirstOrDefault(x => x.MessageType == EventMessageType.Error);
                if (error is not null)
                {
                    throw new ApplicationException(error.Message);
                }
            }
            else
            {
                items = results.Model;
            }
        }

        if (items == null || items.TotalItems == 0)
        {
            return Enumerable.Empty<object>();
        }

        // Since we execute the search with an "id = 1 or id = 2 or ...", the items are in the wrong order, so we need to sort them in the order given with the ids array
        return items.Items.OrderBy(x => typedIds.IndexOf(x.GetPropertyValue(collection.IdProperty))).ToList();
    }

    /// <summary>
    /// Tries a constructor that takes the parent id, then falls back to the default constructor
    /// plus setting the property.
    /// </summary>
    public object NewEntity(KonstruktCollectionConfig collection, object? parentId = null)
    {
        if (parentId != null)
        {
            // Look for a public constructor that takes the parent id
            ConstructorInfo[] constructors = collection.EntityType.GetConstructors(BindingFlags.Public | BindingFlags.Instance);
            if (constructors.Length > 0)
            {
                // If there's a constructor that has a single arg of the same type as the parent id, named like the foreign key property, use it
                //
                // Example:
                //     `new Customer(1234);` where 1234 (int) is the parentId (most likely an int)
                ConstructorInfo? ctor = constructors.FirstOrDefault(x =>
                {
                    var args = x.GetParameters();
                    // Exact match: the parameter has the runtime type of parentId and is named
                    // like the foreign key, ignoring case.
                    return args.Length == 1 && args[0].ParameterType == parentId.GetType() && args[0].Name is not null && args[0].Name!.Equals(collection.ForeignKeyProperty.Name, StringComparison.InvariantCultureIgnoreCase);
                });

                if (ctor != null)
                {
                    return ctor.Invoke(new object[] { parentId });
                }

                // If there's a constructor that has a single arg that maches the foreign key, use it
                //
                // Example:
                //     `new Customer(1234);` where 1234 (int) is the parentId and it matches the constructors param type `int` - also the name of the param must match the property name!
                ctor = constructors.FirstOrDefault(x =>
                {
                    var args = x.GetParameters();
                    // Second try: the parameter has the key property's type, and parentId is
                    // converted before the call.
                    return args.Length == 1 && args[0].ParameterType == collection.ForeignKeyProperty.Type && (args[0].Name?.Equals(collection.ForeignKeyProperty.Name, StringComparison.InvariantCultureIgnoreCase) ?? false);
                });

                if (ctor != null)
                {
                    return ctor.Invoke(new object[] { parentId.AsPropertyType(collection.ForeignKeyProperty) });
                }
            }
        }

        // Needs a public constructor with no parameters when neither constructor above matches.
        object instance = Activator.CreateInstance(collection.EntityType)!; // Just use the default constructor
        if (parentId != null && collection.ForeignKeyProperty != null)
        {
            instance.SetPropertyValue(collection.ForeignKeyProperty, parentId.AsPropertyType(collection.ForeignKeyProperty));
        }

        return instance;
    }

    public object? GetEntity(KonstruktCollectionConfig collection, object id)
    {
        using (IKonstruktRepository? repo = _repositoryFactory.GetRepository(collection))
        {
            var result = repo?.Get(id);

            // A failed result with no error message returns null, just like not found.
            if (!result!.Success)
            {
                EventMessage? error = result.EventMessages.GetAll().FirstOrDefault(x => x.MessageType == EventMessageType.Error);
                if (error is not null)
                {
                    throw new ApplicationException(error.Message);
                }
            }
            else
            {
                return result.Model;
            }
        }
        return null;
    }

    public IEnumerable<object> GetAllEntities(KonstruktCollectionConfig collection)
    {
        using (IKonstruktRepository? repo = _repositoryFactory.GetRepository(collection))
        {
            var results = repo?.GetAll();


            if (!results!.Success)
            {
                EventMessage? error = results.EventMessages.GetAll().FirstOrDefault(x => x.MessageType == EventMessageType.Error);
                if (error is not null)
                {
                    throw new ApplicationException(error.Message);
                }
            }
            else
            {
                return results.Model!;
            }
        }

        return Enumerable.Empty<object>();
    }

    public OperationResult<object>? InsertEntity(KonstruktCollectionConfig collection, object entity)
    {
        using (IKonstruktRepository? repo = _repositoryFactory.GetRepository(collection))
        {
            return repo?.Insert(entity);
        }
    }

    public OperationResult<object>? UpdateEntity(KonstruktCollectionConfig collection, object entity)
    {
        using (IKonstruktRepository? repo = _repositoryFactory.GetRepository(collection))
        {
            return repo?.Update(entity);
        }
    }

    public OperationResult<object>? SaveEntity(KonstruktCollectionConfig collection, object entity)
    {
        using (IKonstruktRepository? repo = _repositoryFactory.GetRepository(collection))
        {
            return repo?.Save(entity);
        }
    }

    public int DeleteEntity(KonstruktCollectionConfig collection, object id)
    {
        var numDeleted = 0;

        using (IKonstruktRepository? repo = _repositoryFactory.GetRepository(collection))
        {
            var res = repo?.Delete(id);
            // Counts 1 only for a successful result; a null result or a failure gives 0.
            if (res?.Success == true)
            {
                numDeleted++;
            }
        }

        return numDeleted;
    }

    public int DeleteEntities(KonstruktCollectionConfig collection, object[] ids)
    {
        var numDeleted = 0;

        using (IKonstruktRepository? repo = _repositoryFactory.GetRepository(collection))
        {
            // Each id is deleted on its own; a failure is not counted and does not stop the rest.
            foreach (object id in ids)
            {
                var res = repo?.Delete(id);
                if (res?.Success == true)
                {
                    numDeleted++;
                }
            }
        }

        return numDeleted;
    }

    public long GetEntityCount(KonstruktCollectionConfig collection)
    {
        using (IKonstruktRepository? repo = _repositoryFactory.GetRepository(collection))
        {
            var count = repo?.GetCount();
            // A failed count is shown as 0, not thrown.
            return count!.Success ? count.Model : 0;
        }
    }

    public object? GetCardValue(KonstruktCollectionConfig collection, string cardAlias, object? parentId = null)
    {
        // The first card whose alias matches after resolving wins; an unknown alias leaves cfg
        // null.
        KonstruktCard? cfg = collection.Cards.Select(x => x.Resolve(_services)).WhereNotNull().FirstOrDefault(x => x.Alias == cardAlias);
        if (cfg is KonstruktDefaultCard defCard)
        {
            using (IKonstruktRepository? repo = _repositoryFactory.GetRepository(collection))
            {
                // Set a filter based on the foreign key property, something like this:
                //   `where x.ForeignKey = parentId` where x is the entity type and parentId is the provided value
                //   Example: `where x.Id = 1234`
                var whereClauseExpression = defCard.WhereClauseExpression;
                if (collection.ForeignKeyProperty != null)
                {
                    // The card's own parameter is reused so the foreign key test and the card's
                    // where clause share one variable.
                    var fkFilter = whereClauseExpression?.Parameters.First() ?? Expression.Parameter(collection.EntityType);
                    var fkConstant = Expression.Constant(parentId.AsPropertyType(collection.ForeignKeyProperty), collection.ForeignKeyProperty.Type);
                    LambdaExpression fkEquals = Expression.Lambda(Expression.Equal(Expression.Property(fkFilter, collection.ForeignKeyProperty), fkConstant), fkFilter);
                    if (fkEquals != null)
                    {
                        whereClauseExpression = whereClauseExpression == null ? fkEquals : Expression.Lambda(Expression.AndAlso(whereClauseExpression.Body, fkEquals.Body), fkFilter);
                    }
                }

                OperationResult<long> count = repo!.GetCount(whereClauseExpression);
                var c = count.Success ? count.Model : 0;
                // The count is returned as a raw number unless the card has a formatter.
                return defCard.Format != null ? defCard.Format(c) : c;
            }
        }

        // Cards that aren't default cards work out their own value, returned as a string.
        return cfg!.GetValue(parentId!).ToString();
    }

    public KonstruktSettingsConfig? GetActionSettings(KonstruktCollectionConfig collection, string actionAlias)
    {
        // The indexer is used directly, so an unknown alias is not checked here.
        return collection.Actions[actionAlias].Settings;
    }

    public KonstruktActionResult? PerformAction(KonstruktCollectionConfig collection, string actionAlias, object[] ids, object? settings)
    {
        // The action is resolved from services on each call and gets the collection alias, the ids
        // and the settings.
        return collection.Actions[actionAlias].Action.Resolve(_services).Execute(collection.Alias, ids, settings);
    }
}
