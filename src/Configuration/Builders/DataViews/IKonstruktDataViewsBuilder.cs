/*
 * Obsolete contract for supplying data views: a list of view summaries and, for each view alias,
 * an untyped lambda where clause that filters entities.
 */
using Konstrukt.Models;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Konstrukt.Configuration.Builders.DataViews
{
    [Obsolete("Use the abstract class KonstruktDataViewsBuilder<TEntityType> instead")]
    public interface IKonstruktDataViewsBuilder
    {
        IEnumerable<KonstruktDataViewSummary> GetDataViews();
        LambdaExpression GetDataViewWhereClause(string dataViewAlias);
    }
}
