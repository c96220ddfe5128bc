using Konstrukt.Configuration;
using Konstrukt.Configuration.Builders;
using NPoco;

namespace Konstrukt.Example;

[TableName("People"), PrimaryKey("Id")]
public class Person
{
    public int Id { get; set; }
    public string Name { get; set; } = "";
}

/// <summary>
/// The site's own Konstrukt configuration: a CRM section with a tree of people.
/// </summary>
public class PeopleConfigurator : IKonstruktConfigurator
{
    public void Configure(KonstruktConfigBuilder builder)
    {
        builder.AddSection("Crm", section => section
            .AddTree("People", "icon-users", tree => tree
                .AddCollection<Person>(x => x.Id, "Person", "People", "The people of the CRM", collection => collection
                    .SetNameProperty(x => x.Name))));
    }
}
