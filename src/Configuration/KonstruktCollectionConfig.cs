using Konstrukt.Collections;
using Konstrukt.Configuration.Builders.DataViews;
using Konstrukt.Configuration.Cards;
using Konstrukt.Configuration.Collections;
using Konstrukt.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;

namespace Konstrukt.Configuration
{
    /// <summary>
    /// Represents the configuration for a Konstrukt <see cref="KonstruktCollection{TProperty}">collection</see>
    /// </summary>
    public class KonstruktCollectionConfig : KonstruktParentItemConfig, IKonstruktDataViewsConfig
    {
        /// <summary>
        /// Gets the ID property of the collection
        /// </summary>
        [Required]
        public KonstruktPropertyConfig IdProperty { get; internal set; }
        /// <summary>
        /// The foreign key property of the collection
        /// </summary>
        public KonstruktPropertyConfig ForeignKeyProperty { get; internal set; }
        /// <summary>
        /// Gets the name property of the collection
        /// </summary>
        public KonstruktPropertyConfig NameProperty { get; internal set; }
        /// <summary>
        /// Gets the name format of the collection
        /// </summary>
        public Func<object, string> NameFormat { get; internal set; }
        /// <summary>
        /// Gets the singular name of the collection
        /// </summary>
        [Required]
        public string NameSingular { get; internal set; }
        /// <summary>
        /// Gets the plural name of the collection
        /// </summary>
        [Required]
        public string NamePlural { get; internal set; }
        /// <summary>
        /// Gets the singular icon of the collection
        /// </summary>
        [Required]
        public string IconSingular { get; internal set; }
        /// <summary>
        /// Gets the plural icon of the collection
        /// </summary>
        [Required]
        public string IconPlural { get; internal set; }
        /// <summary>
        /// Gets the icon color of the collection
        /// </summary>
        public string IconColor { get; internal set; }
        /// <summary>
        /// Gets the description of the collection
        /// </summary>
        public string Description { get; internal set; }
        /// <summary>
        /// Gets the connection string of the collection (only relevant to standalone collections)
        /// </summary>
        public string ConnectionString { get; internal set; }
        /// <summary>
        /// Gets the entity type of the collection
        /// </summary>
        [Required]
        public Type EntityType { get; internal set; }
        /// <summary>
        /// Gets the repository type of the collection
        /// </summary>
        public Type RepositoryType { get; internal set; }
        /// <summary>
        /// Gets whether the collection shows on the dashboard
        /// </summary>
        public bool IsVisibleOnSummaryDashboard { get; internal set; }
        /// <summary>
        /// Gets the visiblity expression for the collection
        /// </summary>
        public Predicate<KonstruktCollectionVisibilityContext> VisibilityExpression { get; internal set; }
        /// <summary>
        /// Gets whether the collection allows <see cref="HttpMethod.Post">POST</see> requests
        /// </summary>
        public Predicate<KonstruktCollectionPermissionContext> CanCreateExpression { get; internal set; }
        /// <summary>
        /// Gets whether the collection allows <see cref="HttpMethod.Put">PUT</see> requests
        /// </summary>
        public Predicate<KonstruktCollectionPermissionContext> CanUpdateExpression { get; internal set; }
        /// <summary>
        /// Gets whether the collection allows <see cref="HttpMethod.Delete">DELETE</see> requests
        /// </summary>
        public Predicate<KonstruktCollectionPermissionContext> CanDeleteExpression { get; internal set; }
        /// <summary>
        /// Gets the sort direction of the collection
        /// </summary>
        public SortDirection SortDirection { get; internal set; }
        /// <summary>
        /// Gets the sort property of the collection
        /// </summary>
        public KonstruktPropertyConfig SortProperty { get; internal set; }
        /// <summary>
        /// Gets the date created property of the collection
        /// </summary>
        public KonstruktPropertyConfig DateCreatedProperty { get; internal set; }
        /// <summary>
        /// Gets the date modified property of the collection
        /// </summary>
        public KonstruktPropertyConfig DateModifiedProperty { get; internal set; }
        /// <summary>
        /// Gets the deleted property of the collection
        /// </summary>
        public KonstruktPropertyConfig DeletedProperty { get; internal set; }
        /// <summary>
        /// Gets the list view config of the collection
        /// </summary>
        public KonstruktListViewConfig ListView { get; internal set; }
        /// <summary>
        /// Gets the editor config of the collection
        /// </summary>
        public KonstruktEditorConfig Editor { get; internal set; }
        /// <summary>
        /// Gets the actions of the collection
        /// </summary>
        public KonstruktDictionary<string, KonstruktActionConfig> Actions { get; internal set; }
        /// <summary>
        /// Gets the searchable properties of the collection
        /// </summary>
        public KonstruktCollection<KonstruktPropertyConfig> SearchableProperties { get; internal set; }
        /// <summary>
        /// Gets the encrypted properties of the collection
        /// </summary>
        public KonstruktCollection<KonstruktPropertyConfig> EncryptedProperties { get; internal set; }
        /// <summary>
        /// Gets the filter expression of the collection
        /// </summary>
        public LambdaExpression FilterExpression { get; internal set; }
        /// <summary>
        /// Gets the data views of the collection
        /// </summary>
        public KonstruktCollection<KonstruktDataViewConfig> DataViews { get; internal set; }
        /// <summary>
        /// Gets the data views of the collection
        /// </summary>
        IEnumerable<KonstruktDataViewConfig> IKonstruktDataViewsConfig.DataViews => DataViews;
        /// <summary>
        /// Gets the data views builder of the collection
        /// </summary>
        public TypeOrInstance<IKonstruktDataViewsBuilder> DataViewsBuilder { get; internal set; }
        /// <summary>
        /// Gets the property filters of the collection
        /// </summary>
        public KonstruktCollection<KonstruktPropertyFilterConfig> PropertyFilters { get; internal set; }
        /// <summary>
        /// Gets the cards of the collection
        /// </summary>
        public KonstruktCollection<TypeOrInstance<KonstruktCard>> Cards { get; internal set; }
        /// <summary>
        /// Only the builders create a collection config, so every instance has gone through them.
        /// Icons are optional; a null icon falls back to "icon-folder" for both the singular and
        /// the plural form. That keeps the [Required] icon properties filled without the caller
        /// passing them.
        /// </summary>
        internal KonstruktCollectionConfig(
           Type entityType,
           KonstruktPropertyConfig idPropertyExpression,
           KonstruktPropertyConfig fkPropertyExpression,
           string alias,
           string nameSingular,
           string namePlural,
           string description,
           string iconSingular = null,
           string iconPlural = null) : base(alias)
        {
            // The ID property is stored exactly as given. The [Required] check on it only runs
            // later, when the validator checks the built config, not here.
            this.IdProperty = idPropertyExpression;

            this.EntityType = entityType;
            this.NameSingular = nameSingular;
            this.NamePlural = namePlural;
            this.Description = description;
            // The null-coalescing applies only to null. An empty string is stored as given and is
            // left for the validator to judge.
            this.IconSingular = iconSingular ?? "icon-folder";
            this.IconPlural = iconPlural ?? "icon-folder";

            // Every predicate starts out as "always true". A collection is therefore visible and
            // allows create, update and delete until a builder replaces these. Callers can invoke
            // them without a null check.
            this.VisibilityExpression = (c) => true;
            this.CanCreateExpression = (c) => true;
            this.CanUpdateExpression = (c) => true;
            this.CanDeleteExpression = (c) => true;

            // The foreign key property may be null. Not every collection has a parent relation.
            this.ForeignKeyProperty = fkPropertyExpression;

            // All child collections start empty rather than null. Later code can add to them or
            // enumerate them without checks.
            this.Actions = new KonstruktDictionary<string, KonstruktActionConfig>();
            this.SearchableProperties = new KonstruktCollection<KonstruktPropertyConfig>();
            this.EncryptedProperties = new KonstruktCollection<KonstruktPropertyConfig>();
            this.DataViews = new KonstruktCollection<KonstruktDataViewConfig>();
            // The default data views builder is given this config so it can read DataViews from
            // it. Replacing DataViewsBuilder drops that link.
            this.DataViewsBuilder = new TypeOrInstance<IKonstruktDataViewsBuilder>(new DefaultKonstruktDataViewsBuilder(this));
            this.PropertyFilters = new KonstruktCollection<KonstruktPropertyFilterConfig>();
            this.Cards = new KonstruktCollection<TypeOrInstance<KonstruktCard>>();
        }
    }
}
