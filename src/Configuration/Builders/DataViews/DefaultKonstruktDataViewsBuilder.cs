using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Konstrukt.Models;
using Umbraco.Extensions;

namespace Konstrukt.Configuration.Builders.DataViews
{
    // <summary>
    // A type used to provide default data views for Konstrukt data listing
    // </summary>
    internal class DefaultKonstruktDataViewsBuilder : IKonstruktDataViewsBuilder
    {
        // <summary>
        // Gets the data views config
        // </summary>
        protected IKonstruktDataViewsConfig Config { get; }

        // <inheritdoc/>
        internal DefaultKonstruktDataViewsBuilder(IKonstruktDataViewsConfig cfg)
        {
            // Data views are read from config on every call, not cached.
            this.Config = cfg;
        }

        // <inheritdoc/>
        public IEnumerable<KonstruktDataViewSummary> GetDataViews() => Config.DataViews.Select(x => new KonstruktDataViewSummary { Name = x.Name, Alias = x.Alias, Group = x.Group });

        // <inheritdoc/>
        public LambdaExpression GetDataViewWhereClause(string dataViewAlias) => Config.DataViews.FirstOrDefault(x => x.Alias.InvariantEquals(dataViewAlias))?.WhereClauseExpression;
    }
}
