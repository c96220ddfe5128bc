using Konstrukt.Configuration;
using Konstrukt.Configuration.Builders;
using Umbraco.Cms.Core.Configuration.Models;
using Umbraco.Cms.Core.Strings;
using Xunit;

namespace Konstrukt.Tests;

public class SectionsAndTreesTests
{
    public class Person
    {
        public int Id { get; set; }
        public string Name { get; set; } = "";
    }

    internal static KonstruktConfigBuilder NewBuilder() =>
        KonstruktConfigBuilder.Create(new KonstruktConfigBuilderContext(
            new DefaultShortStringHelper(new DefaultShortStringHelperConfig().WithDefault(new RequestHandlerSettings()))));

    [Fact]
    public void A_section_with_a_tree_holding_a_collection_builds_into_the_flattened_maps()
    {
        var builder = NewBuilder();
        builder.AddSection("Crm", section => section
            .AddTree("People", "icon-users", tree => tree
                .AddCollection<Person>(x => x.Id, "Person", "People", "The people", collection => collection
                    .SetNameProperty(x => x.Name))));

        var config = builder.Build();

        var section = config.Sections["crm"];
        var tree = config.Trees["people"];
        var collection = config.Collections["person"];
        Assert.Equal("Crm", section.Name);
        Assert.Same(section, tree.Parent);
        Assert.Equal("crm", tree.SectionAlias);
        Assert.Same(tree, collection.Parent);
        Assert.Equal("-1,person", collection.Path);
        Assert.Equal(1, collection.Ordinal);
        Assert.Same(section, config.CollectionSourceMap["person"]);
    }
}
