using System.Data.Common;
using System.Linq.Expressions;
using Konstrukt.Extensions;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using NPoco;
using Umbraco.Cms.Core.Models;

namespace Konstrukt.Persistence;

/// <summary>
/// The default repository of a collection: NPoco maps the entities, through their [TableName] and
/// [PrimaryKey] attributes, to the database of the collection's connection string, or of the site's
/// own umbracoDbDSN when it has none. The string and its provider name are read from configuration
/// as Umbraco sites keep them: ConnectionStrings:name and ConnectionStrings:name_ProviderName.
/// </summary>
internal class KonstruktDatabaseRepository<TEntity, TId> : KonstruktRepository<TEntity, TId>
{
    private const string DefaultConnectionStringName = "umbracoDbDSN";

    private readonly Database _database;

    public KonstruktDatabaseRepository(KonstruktRepositoryContext context)
        : base(context)
    {
        var configuration = context.Services.GetRequiredService<IConfiguration>();
        var name = context.Collection.ConnectionString ?? DefaultConnectionStringName;
        var connectionString = configuration.GetConnectionString(name)
            ?? throw new InvalidOperationException($"No connection string named `{name}` is configured");
        var providerName = configuration.GetConnectionString(name + "_ProviderName")
            ?? throw new InvalidOperationException($"No provider is configured for the connection string `{name}`");

        _database = new Database(connectionString, DatabaseType.Resolve(providerName, providerName), DbProviderFactories.GetFactory(providerName));
    }

    protected override TId GetIdImpl(TEntity entity) => (TId)entity!.GetPropertyValue(_context.Collection.IdProperty);

    protected override TEntity GetImpl(TId id) => _database.SingleOrDefaultById<TEntity>(id);

    protected override TEntity SaveImpl(TEntity entity)
    {
        _database.Save(entity);
        return entity;
    }

    protected override TEntity InsertImpl(TEntity entity)
    {
        _database.Insert(entity);
        return entity;
    }

    protected override TEntity UpdateImpl(TEntity entity)
    {
        _database.Update(entity);
        return entity;
    }

    protected override void DeleteImpl(TId id) => _database.Delete<TEntity>(id);

    protected override IEnumerable<TEntity> GetAllImpl(Expression<Func<TEntity, bool>> whereClause, Expression<Func<TEntity, object>> orderBy, SortDirection orderByDirection)
        => Query(whereClause, orderBy, orderByDirection, query => query.ToList(), rows => rows.ToList());

    protected override PagedResult<TEntity> GetPagedImpl(int pageNumber, int pageSize, Expression<Func<TEntity, bool>> whereClause, Expression<Func<TEntity, object>> orderBy, SortDirection orderByDirection)
        => Query(whereClause, orderBy, orderByDirection,
            query =>
            {
                var page = query.ToPage(pageNumber, pageSize);
                return new PagedResult<TEntity>(page.TotalItems, pageNumber, pageSize) { Items = page.Items };
            },
            rows => new PagedResult<TEntity>(rows.LongCount(), pageNumber, pageSize) { Items = rows.Skip((pageNumber - 1) * pageSize).Take(pageSize).ToList() });

    protected override long GetCountImpl(Expression<Func<TEntity, bool>> whereClause)
        => Query(whereClause, null, SortDirection.Ascending, query => (long)query.Count(), rows => rows.LongCount());

    /// <summary>
    /// Runs the query in the database. NPoco can't turn every expression into SQL (a method call
    /// on a conversion, such as the Convert(x.Flag, int).Equals(1) of the boolean and enum filters,
    /// or a call on a call, such as x.Name.ToUpper().Contains(text)): such a query runs on the
    /// loaded rows instead. A database error is not caught.
    /// </summary>
    private TResult Query<TResult>(Expression<Func<TEntity, bool>>? whereClause, Expression<Func<TEntity, object>>? orderBy, SortDirection orderByDirection,
        Func<NPoco.Linq.IQueryProvider<TEntity>, TResult> inDatabase, Func<IQueryable<TEntity>, TResult> inMemory)
    {
        orderBy ??= _context.Collection.SortProperty?.PropertyExpression as Expression<Func<TEntity, object>>;
        var ascending = orderByDirection == SortDirection.Ascending;
        try
        {
            NPoco.Linq.IQueryProvider<TEntity> query = _database.Query<TEntity>();
            if (whereClause != null)
            {
                query = query.Where(whereClause);
            }
            if (orderBy != null)
            {
                query = ascending ? query.OrderBy(orderBy) : query.OrderByDescending(orderBy);
            }
            return inDatabase(query);
        }
        catch (Exception ex) when (ex is not DbException)
        {
            var rows = _database.Fetch<TEntity>().AsQueryable();
            if (whereClause != null)
            {
                rows = rows.Where(whereClause);
            }
            if (orderBy != null)
            {
                rows = ascending ? rows.OrderBy(orderBy) : rows.OrderByDescending(orderBy);
            }
            return inMemory(rows);
        }
    }

    public override void Dispose() => _database.Dispose();
}
