/*
 * Obsolete untyped repository contract. Entities and ids travel as object and query clauses as
 * untyped LambdaExpression, and EntityType and IdType tell callers the real types. Every operation
 * returns an OperationResult and takes raiseEvents, which defaults to true.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Umbraco.Cms.Core.Models;

namespace Konstrukt.Persistence
{
    [Obsolete("Use the abstract class KonstruktRepository<TEntity, TId> instead")]
    public interface IKonstruktRepository : IDisposable
    {
        Type EntityType { get; }
        Type IdType { get; }

        OperationResult<object> Get(object id, bool raiseEvents = true);
        OperationResult<object> Save(object entity, bool raiseEvents = true);
        OperationResult<object> Insert(object entity, bool raiseEvents = true);
        OperationResult<object> Update(object entity, bool raiseEvents = true);
        OperationResult Delete(object id, bool raiseEvents = true);

        /// <summary>
        /// Omitted where and order clauses default to null, and the sort defaults to Ascending.
        /// </summary>
        OperationResult<IEnumerable<object>> GetAll(
            LambdaExpression whereClause = null,
            LambdaExpression orderBy = null,
            SortDirection orderByDirection = SortDirection.Ascending,
            bool raiseEvents = true);
        /// <summary>
        /// Reads take a page number and a page size; the interface does not say whether numbering
        /// starts at 0 or 1.
        /// </summary>
        OperationResult<PagedResult<object>> GetPaged(
            int pageNumber,
            int pageSize,
            LambdaExpression whereClause = null,
            LambdaExpression orderBy = null,
            SortDirection orderByDirection = SortDirection.Ascending,
            bool raiseEvents = true);
        OperationResult<long> GetCount(
            LambdaExpression whereClause = null,
            bool raiseEvents = true);
    }
}
