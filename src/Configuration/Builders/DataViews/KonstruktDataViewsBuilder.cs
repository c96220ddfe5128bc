/*
 * Base for typed data view builders: subclasses list view summaries and return a typed filter for
 * each view alias.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using Konstrukt.Models;

namespace Konstrukt.Configuration.Builders.DataViews
{
    public abstract class KonstruktDataViewsBuilder<TEntityType> : IKonstruktDataViewsBuilder
    {
        // <inheritdoc />
        public abstract IEnumerable<KonstruktDataViewSummary> GetDataViews();

        // <inheritdoc/>
        public abstract Expression<System.Func<TEntityType, bool>> GetDataViewWhereClause(string dataViewAlias);


        /// <summary>
        /// The typed expression is already a LambdaExpression, so it is handed to untyped callers
        /// as is.
        /// </summary>
        LambdaExpression IKonstruktDataViewsBuilder.GetDataViewWhereClause(string dataViewAlias) => this.GetDataViewWhereClause(dataViewAlias);
    }
}
