/*
 * Tests that build Konstrukt configurations with the fluent builder from NewBuilder and check the
 * config that comes out: the section, tree, group, folder and collection hierarchy with its
 * parents, paths, ordinals and flattened lookup maps, extensions of Umbraco's own sections and
 * trees, the parts a collection holds, permission expressions and custom data views builders. Most
 * tests go through KonstruktConfigValidatorRun, which builds the config and then validates it, so
 * a broken rule surfaces as a KonstruktConfigValidationException. A few call builder.Build()
 * alone, which skips validation, and one expects a duplicate alias to throw as soon as it is
 * added.
 */
using Konstrukt.Configuration;
using Konstrukt.Configuration.Actions;
using Konstrukt.Configuration.Builders.DataViews;
using Konstrukt.Configuration.Cards;
using Konstrukt.Configuration.Collections;
using Konstrukt.Configuration.Filters;
using Konstrukt.Configuration.Validation;
using Konstrukt.Mapping;
using Konstrukt.Models;
using System.Linq.Expressions;
using Umbraco.Cms.Core.Models;
using Xunit;
using static Konstrukt.Tests.TestBuilders;

namespace Konstrukt.Tests;

public class ConfigurationTests
{
    [Fact]
    public void Sections_trees_groups_folders_and_collections_build_into_a_hierarchy_and_the_flattened_maps()
    {
        var builder = NewBuilder();
        // "Blog" is added first so that "Crm" becomes the second section, which gives it Ordinal 2
        // further down.
        builder.AddSection("Blog");
        // Aliases come from names lower-cased, so "People" gives "people" and "Archive" gives
        // "archive". The "Extras" child collection group sits beside the Note child collection, so
        // the person collection ends up with two children.
        builder.AddSection("Crm", section => section
            .AddTree("People", "icon-users", tree => tree
                .AddGroup("Team", group => group
                    .AddFolder("Archive", folder => folder
                        .AddCollection<Person>(x => x.Id, "Person", "People", "The people", person => person
                            .AddChildCollection<Note>(x => x.Id, x => x.PersonId, "Note", "Notes", "Notes on a person", note => { })
                            .AddChildCollectionGroup("Extras", extras => extras
                                .AddChildCollection<Note>(x => x.Id, x => x.PersonId, "Tag", "Tags", "Tags of a person"))))))
            .AddTree("Suppliers", "icon-truck", tree => tree.AddFolder("Archive", "icon-folder")));

        // Builds the config and validates it, so a structure breaking a rule fails here rather
        // than in an assertion.
        var config = new KonstruktConfigValidatorRun().Build(builder);

        var section = config.Sections["crm"];
        var tree = config.Trees["people"];
        var group = tree.Groups["team"];
        var folder = (KonstruktFolderConfig)group.Children["archive"];
        var person = config.Collections["person"];
        Assert.Equal(2, section.Ordinal);
        Assert.Same(section, tree.Parent);
        Assert.Same(tree, group.Parent);
        Assert.Same(folder, person.Parent);
        // Only some levels add a segment to a path: the tree group "team" adds none and stays at
        // the root "-1", the folder adds "archive", and each collection adds its own alias. A
        // child collection group does add one, so the Tag collection traces to
        // "-1,archive,person,extras,tag".
        Assert.Equal("-1", group.Path);
        Assert.Equal("-1,archive", folder.Path);
        Assert.Equal("-1,archive,person", person.Path);
        Assert.Equal("-1,archive,person,note", config.Collections["note"].Path);
        Assert.Equal("-1,archive,person,extras,tag", config.Collections["tag"].Path);
        // The Note child collection and the Extras group are numbered within their parent, giving
        // ordinals 1 and 2.
        Assert.Equal(new[] { 1, 2 }, person.Children.Values.Select(x => x.Ordinal).OrderBy(x => x));
        Assert.Same(person, tree.Items["person"]);
        // Collections nested in folders, groups and child groups are also flattened into their
        // section's map, so all three appear under "crm".
        Assert.Equal(new[] { "note", "person", "tag" }, section.Collections.Keys.OrderBy(x => x));
        // The source map points a nested child collection straight at the section that holds it,
        // skipping the levels in between.
        Assert.Same(section, config.CollectionSourceMap["tag"]);
        Assert.Equal(new[] { "people", "suppliers" }, section.Items.Keys.OrderBy(x => x));
    }

    [Fact]
    public void Extending_umbracos_sections_and_trees_builds_dashboards_context_apps_and_virtual_sub_trees()
    {
        // WithSection and WithTree extend Umbraco's existing "content" and "settings" sections
        // instead of adding new ones, and the config records them in WithSections.
        var builder = NewBuilder();
        builder.WithSection("content", section => section
            .AddDashboard("Stats", dashboard => dashboard
                .SetVisibility(new[] { "content" })
                .AddCollection<Person>(x => x.Id, "Visitor", "Visitors", "Recent visitors"))
            .WithTree("content", tree => tree
                .AddContextApp("Notes", "icon-notepad", app => app
                    .AddCollection<Note>(x => x.Id, x => x.PersonId, "Page note", "Page notes", "Notes on the page"))
                .AddVirtualSubTree(ctx => true, subTree => subTree
                    .AddCollection<Note>(x => x.Id, x => x.PersonId, "Sub note", "Sub notes", "Notes under a node"))));
        builder.WithSection("settings", section => section.WithTree("documentTypes", tree => tree.AddContextApp("Type notes", "icon-notepad", app => { })));

        var config = new KonstruktConfigValidatorRun().Build(builder);

        var withSection = config.WithSections["content"];
        var contextApp = config.ContextApps["notes"];
        // Exactly one virtual sub tree is expected, and Assert.Single throws if there are none or
        // several.
        var subTree = Assert.Single(config.VirtualSubTrees.Values);
        Assert.Same(withSection.Dashboards["stats"], config.Dashboards["stats"]);
        Assert.Equal(new[] { "content" }, config.Dashboards["stats"].Visibility.Sections);
        Assert.Same(config.Dashboards["stats"], config.CollectionSourceMap["visitor"]);
        Assert.Same(contextApp, config.CollectionSourceMap["pagenote"]);
        // The sub tree records the aliases of the section and tree it was added under, here both
        // "content".
        Assert.Equal(("content", "content"), (subTree.SectionAlias, subTree.TreeAlias));
        Assert.Same(subTree, config.CollectionSourceMap["subnote"]);
        // Three collections are expected: Visitor, Page note and Sub note. The "Type notes"
        // context app adds no collection.
        Assert.Equal(3, config.Collections.Count);

        // The content type is built with the site's short string helper and is reused below both
        // as the source of a Content item and as a source on its own.
        var contentType = new ContentType(Context().ShortStringHelper, -1);
        // The context app added under the content tree is expected to be visible for a Content
        // item but not for a Media item.
        Assert.True(contextApp.VisibilityExpression(new Konstrukt.Configuration.ContextApps.KonstruktCollectionVisibilityContext { Source = new Content("Home", -1, contentType) }));
        Assert.False(contextApp.VisibilityExpression(new Konstrukt.Configuration.ContextApps.KonstruktCollectionVisibilityContext { Source = new Media("Photo", -1, new MediaType(Context().ShortStringHelper, -1)) }));
        // The context app added under the documentTypes tree is expected to be visible when the
        // source is a content type itself.
        Assert.True(config.ContextApps["typenotes"].VisibilityExpression(new Konstrukt.Configuration.ContextApps.KonstruktCollectionVisibilityContext { Source = contentType }));
    }

    [Fact]
    public void A_collection_holds_its_list_view_editor_filters_data_views_cards_and_actions()
    {
        var builder = NewBuilder();
        builder.AddSection("Crm", section => section.AddTree("People", "icon-users", tree => tree
            .AddCollection<Person>(x => x.Id, "Person", "People", "The people", collection => collection
                .SetNameProperty(x => x.Name)
                .SetDateCreatedProperty(x => x.Created)
                .SetDeletedProperty(x => x.Active)
                .AddEncryptedProperty(x => x.Email)
                .ListView(listView => listView
                    .AddField(x => x.Email).SetHeading("E-mail").SetWidth("30%")
                    .AddField(x => x.Age, field => field.SetFormat((age, person) => $"{person.Name} is {age}"))
                    .SetPageSize(50))
                .Editor(editor => editor
                    .AddTab("General", tab => tab
                        .AddFieldset("Details", fieldset => fieldset
                            .AddField(x => x.Name).MakeRequired().SetValidationRegex("^.+$")
                            .AddField(x => x.Age, field => field.SetDataType("Numeric").MakeReadOnly(age => $"{age} years")))
                        .Sidebar(sidebar => sidebar.AddFieldset("Dates", fieldset => fieldset.AddField(x => x.Created)))))
                .AddFilterableProperty(x => x.Age, filter => filter.SetLabel("Age").AddOption(18, "Adult").SetMode(KonstruktFilterMode.MultipleChoice))
                .AddDataView("Adults", x => x.Age >= 18)
                .AddCard("Adults", x => x.Age >= 18).SetSuffix(" adults")
                .AddAction<ExportAction>())));

        var config = new KonstruktConfigValidatorRun().Build(builder);
        var person = config.Collections["person"];

        // List view fields keep the order they were added in: Email, then Age.
        Assert.Equal(new[] { "Email", "Age" }, person.ListView.Fields.Select(x => x.Property.Name));
        Assert.Equal(("E-mail", "30%", 50), (person.ListView.Fields.First().Heading, person.ListView.Fields.First().Width, person.ListView.PageSize));
        // A format delegate receives both the field value and the whole entity, so 30 with a
        // person named Ann gives "Ann is 30".
        Assert.Equal("Ann is 30", person.ListView.Fields.Last().Format(30, new Person { Name = "Ann" }));
        var tab = Assert.Single(person.Editor.Tabs);
        var fields = Assert.Single(tab.Fieldsets).Fields.ToList();
        Assert.True(fields[0].IsRequired);
        // Naming a data type with SetDataType("Numeric") records it as a reference by name.
        Assert.Equal(("Numeric", DataTypeReferenceType.Name), (fields[1].DataType.DataTypeName, fields[1].DataType.RefType));
        // The read-only mapper built by MakeReadOnly(age => $"{age} years") turns the model value
        // 30 into the editor value "30 years".
        Assert.Equal("30 years", fields[1].ReadOnlyValueMapper.Resolve()!.ModelToEditor(30));
        Assert.Equal("Created", Assert.Single(Assert.Single(tab.Sidebar.Fieldsets).Fields).Property.Name);
        var filter = Assert.Single(person.PropertyFilters);
        Assert.Equal(("Age", KonstruktFilterMode.MultipleChoice, 18), (filter.Label, filter.Mode, Assert.Single(filter.Options).Key));
        // The data view alias is derived from its name, so "Adults" becomes "adults".
        Assert.Equal("adults", Assert.Single(person.DataViews).Alias);
        // A card added from a name and a where clause becomes a KonstruktDefaultCard. It keeps the
        // suffix " adults" with its leading space and, having no icon given, is expected to use
        // "icon-info".
        var card = Assert.IsType<KonstruktDefaultCard>(Assert.Single(person.Cards).Instance);
        Assert.Equal(("adults", " adults", "icon-info"), (card.Alias, card.Suffix, card.Icon));
        // Besides the added export action, the collection is expected to carry a delete action,
        // which has a later ordinal than export.
        Assert.Equal(new[] { "export", "delete" }, person.Actions.Values.OrderBy(x => x.Ordinal).Select(x => x.Alias));
        // The export action's settings are expected to expose a single fieldset with a single
        // field, bound to the Format property.
        Assert.Equal("Format", Assert.Single(Assert.Single(person.Actions["export"].Settings.Fieldsets).Fields).Property.Name);
        Assert.Equal(new[] { "Email" }, person.EncryptedProperties.Select(x => x.Name));
        // PropertyGetter reads the property from an entity, so a person with Age 30 gives 30.
        Assert.Equal(30, person.ListView.Fields.Last().Property.PropertyGetter(new Person { Age = 30 }));
    }

    [Fact]
    public void A_config_breaking_its_rules_is_refused_with_the_member_names()
    {
        var missing = NewBuilder();
        // The empty string is passed where the singular icon goes, and the validator is expected
        // to name IconSingular in its error.
        missing.AddSection("Crm", section => section.AddTree("People", "icon-users", tree => tree
            .AddCollection<Person>(x => x.Id, "Person", "People", "The people", "", "icon-users")));
        var badAlias = NewBuilder();
        // The collection gets a CamelCaseAction, whose alias "camelCase" the validator is expected
        // to refuse with an error on the Alias member.
        badAlias.AddSection("Crm", section => section.AddTree("People", "icon-users", tree => tree
            .AddCollection<Person>(x => x.Id, "Person", "People", "The people", collection => collection.AddAction(new CamelCaseAction()))));
        var ownSection = NewBuilder();
        // "Crm" and "crm" give the same alias, so the config both adds and extends one section,
        // which validation is expected to refuse.
        ownSection.AddSection("Crm");
        ownSection.WithSection("crm");

        var missingError = Assert.Throws<KonstruktConfigValidationException>(() => new KonstruktConfigValidatorRun().Build(missing));
        var badAliasError = Assert.Throws<KonstruktConfigValidationException>(() => new KonstruktConfigValidatorRun().Build(badAlias));
        // Only the exception type is checked for this case, not the member names.
        Assert.Throws<KonstruktConfigValidationException>(() => new KonstruktConfigValidatorRun().Build(ownSection));

        Assert.Equal(new[] { "IconSingular" }, Assert.Single(missingError.Errors).MemberNames);
        Assert.Equal(new[] { "Alias" }, Assert.Single(badAliasError.Errors).MemberNames);
    }

    [Fact]
    public void Two_items_with_the_same_alias_are_refused()
    {
        var builder = NewBuilder();
        builder.AddSection("Crm");

        // "Crm" and "CRM" give the same alias, so the second add throws an ArgumentException at
        // once, before Build is called.
        Assert.Throws<ArgumentException>(() => builder.AddSection("CRM"));
    }

    [Fact]
    public void The_name_property_is_the_default_sort_and_is_searched()
    {
        var builder = NewBuilder();
        builder.AddSection("Crm", section => section.AddTree("People", "icon-users", tree => tree
            .AddCollection<Person>(x => x.Id, "Person", "People", "The people", collection => collection.SetNameProperty(x => x.Name))
            .AddCollection<Note>(x => x.Id, "Note", "Notes", "Notes", collection => collection.SetSortProperty(x => x.Id).SetNameProperty(x => x.Text))));

        // Built without validation, since only the sort and search defaults are checked.
        var config = builder.Build();

        // With no sort property set, the name property becomes the default sort. The note
        // collection sets its sort property before its name property, and its explicit Id sort is
        // kept.
        Assert.Equal("Name", config.Collections["person"].SortProperty.Name);
        // The name property is also expected to become the only searchable property.
        Assert.Equal("Name", Assert.Single(config.Collections["person"].SearchableProperties).Name);
        Assert.Equal("Id", config.Collections["note"].SortProperty.Name);
    }

    [Fact]
    public void Permission_rules_invert_what_is_disabled_and_hide_the_automatic_delete_action()
    {
        var builder = NewBuilder();
        // Read-only is decided per request: a context with null UserGroups counts as read-only.
        // Create is disabled outright.
        builder.AddSection("Crm", section => section.AddTree("People", "icon-users", tree => tree
            .AddCollection<Person>(x => x.Id, "Person", "People", "The people", collection => collection
                .MakeReadOnly(ctx => ctx.UserGroups == null)
                .DisableCreate())));

        var person = builder.Build().Collections["person"];
        var anonymous = new KonstruktCollectionPermissionContext();
        var visibility = new KonstruktActionVisibilityContext(KonstruktActionType.Row, null!, null!);

        // Create stays disabled even when the context has user groups, which would lift the
        // read-only rule.
        Assert.False(person.CanCreateExpression(new KonstruktCollectionPermissionContext { UserGroups = Array.Empty<Umbraco.Cms.Core.Models.Membership.IReadOnlyUserGroup>() }));
        // A fresh permission context has null UserGroups, so the read-only rule holds and updating
        // is refused.
        Assert.False(person.CanUpdateExpression(anonymous));
        // An empty array is not null, so the read-only rule lifts and updating is allowed.
        Assert.True(person.CanUpdateExpression(new KonstruktCollectionPermissionContext { UserGroups = Array.Empty<Umbraco.Cms.Core.Models.Membership.IReadOnlyUserGroup>() }));
        // The automatic delete action is expected to be hidden for a row under these rules. The
        // visibility context is given null for its other two arguments.
        Assert.False(person.Actions["delete"].VisibilityExpression(visibility));
    }

    [Fact]
    public void A_custom_data_views_builder_replaces_the_configured_data_views()
    {
        var builder = NewBuilder();
        // The collection gets an "All" data view, then a custom data views builder that is
        // expected to take the place of it.
        builder.AddSection("Crm", section => section.AddTree("People", "icon-users", tree => tree
            .AddCollection<Person>(x => x.Id, "Person", "People", "The people", collection => collection
                .AddDataView("All", x => true)
                .SetDataViewsBuilder<AgeDataViews>())));

        // Resolve creates the AgeDataViews builder registered by SetDataViewsBuilder.
        var dataViews = builder.Build().Collections["person"].DataViewsBuilder.Resolve()!;

        // Only the builder's "over30" view is returned, and the configured "all" view is gone.
        Assert.Equal("over30", Assert.Single(dataViews.GetDataViews()).Alias);
        // The where clause comes back untyped, so it is cast to the Person expression and
        // compiled: age 31 is above 30, so the result is true.
        Assert.True(((Expression<Func<Person, bool>>)dataViews.GetDataViewWhereClause("over30")).Compile()(new Person { Age = 31 }));
    }

    public class AgeDataViews : KonstruktDataViewsBuilder<Person>
    {
        public override IEnumerable<KonstruktDataViewSummary> GetDataViews() => new[] { new KonstruktDataViewSummary { Alias = "over30", Name = "Over 30" } };

        /// <summary>
        /// The same clause is returned whatever alias is asked for.
        /// </summary>
        public override Expression<Func<Person, bool>> GetDataViewWhereClause(string dataViewAlias) => x => x.Age > 30;
    }

    /// <summary>
    /// Its alias "camelCase" is what the validation test expects to be refused. Execute returns a
    /// successful result without touching the entities.
    /// </summary>
    public class CamelCaseAction : KonstruktAction<KonstruktActionResult>
    {
        public override string Alias => "camelCase";
        public override string Name => "Camel case";
        public override KonstruktActionResult Execute(string collectionAlias, object[] entityIds) => new(true);
    }

    /// <summary>
    /// Builds and validates a config as the config factory does.
    /// </summary>
    private class KonstruktConfigValidatorRun
    {
        /// <summary>
        /// Validate throws KonstruktConfigValidationException when the config breaks a rule, so a
        /// config is only returned once it has passed.
        /// </summary>
        public KonstruktConfig Build(Konstrukt.Configuration.Builders.KonstruktConfigBuilder builder)
        {
            var config = builder.Build();
            new KonstruktConfigValidator().Validate(config);
            return config;
        }
    }
}
