/*
 * Tests KonstruktEntityService against the database of a started test site, through the site's
 * "person" and "note" collections and a "memo" collection with its own repository. xUnit makes a
 * new instance for each test, so the constructor runs for each one, and the tests that never seed
 * expect empty tables. SeedPeople inserts five people. Names lists the found people's names from
 * page 1 of 10, sorted by name ascending. The searches expect four of the seeded people to be
 * found, never Eve.
 */
using Konstrukt.Configuration;
using Konstrukt.Services;
using Microsoft.Extensions.DependencyInjection;
using Umbraco.Cms.Core.Events;
using Xunit;

namespace Konstrukt.Tests;

public class EntityTests
{
    private readonly IServiceProvider _services;
    private readonly KonstruktEntityService _service;
    private readonly KonstruktCollectionConfig _people;
    private readonly KonstruktCollectionConfig _notes;
    private readonly string _connectionString;

    public EntityTests()
    {
        _services = TestSite.StartWithDatabase(out _connectionString);
        _service = _services.GetRequiredService<KonstruktEntityService>();
        var config = _services.GetRequiredService<KonstruktConfig>();
        _people = config.Collections["person"];
        _notes = config.Collections["note"];
    }

    private object? Execute(string sql) => TestSite.Execute(_connectionString, sql);

    private void SeedPeople() => SeedPeople(_connectionString);

    /// <summary>
    /// Rows are inserted in this order, and tests rely on the ids that follow from it: Ann is 1,
    /// Bob is 2 and Cid is 3.
    /// </summary>
    internal static void SeedPeople(string connectionString) => TestSite.Execute(connectionString, """
        INSERT INTO People (Name, Age, Created, Modified, Active, Deleted, Team, Status) VALUES
            ('Ann', 30, '2020-03-01 00:00:00', '2020-03-01 00:00:00', 1, 0, 'red', 1),
            ('Bob', 17, '2021-03-01 00:00:00', '2021-03-01 00:00:00', 0, 0, 'blue', 0),
            ('Cid', 45, '2020-06-01 00:00:00', '2020-06-01 00:00:00', 1, 0, 'red', 0),
            ('Dee', 25, '2022-03-01 00:00:00', '2022-03-01 00:00:00', 0, 0, 'green', 1),
            ('Eve', 60, '2020-03-01 00:00:00', '2020-03-01 00:00:00', 1, 0, 'retired', 1);
        """);
    private string[] Names(string? query = null, IDictionary<string, object[]>? filters = null, string? dataView = null) =>
        _service.FindEntities(_people, null, 1, 10, query, filters, dataView, "name", "asc").Items.Cast<Person>().Select(x => x.Name).ToArray();

    [Fact]
    public void Entities_are_saved_read_updated_and_deleted_through_the_repository()
    {
        // SaveEntity returns a result whose Model is the saved entity, with its new Id and Created
        // filled in.
        var saved = (Person)_service.SaveEntity(_people, new Person { Name = "Ann", Email = "ann@example.com", Age = 30 })!.Model!;
        var read = (Person)_service.GetEntity(_people, saved.Id)!;
        read.Age = 31;
        var updated = (Person)_service.UpdateEntity(_people, read)!.Model!;
        var note = (Note)_service.InsertEntity(_notes, new Note(saved.Id) { Text = "Call back" })!.Model!;

        Assert.NotEqual(0, saved.Id);
        Assert.NotEqual(default, saved.Created);
        // The stored Email must differ from the text that was saved, while the entity read back
        // below still shows the plain address.
        Assert.NotEqual("ann@example.com", Execute("SELECT Email FROM People"));
        // Execute returns the column's raw value, which here is a long, not an int.
        Assert.Equal(("ann@example.com", 31), (read.Email, (long)Execute("SELECT Age FROM People")!));
        // Updating sets Modified to a later time than the Created of the first save.
        Assert.True(updated.Modified > saved.Created);

        // DeleteEntity returns the number of entities it deleted. A person is deleted by setting
        // its Deleted column to 1, as the next assertions check, and a note by setting Removed.
        Assert.Equal(1, _service.DeleteEntity(_people, saved.Id));
        Assert.Equal(1, _service.DeleteEntity(_notes, note.Id));
        Assert.Equal(1L, Execute("SELECT Deleted FROM People"));
        Assert.True((long)Execute("SELECT Removed FROM Notes")! > 1_600_000_000);
        // The deleted person and its note no longer count or turn up when searched.
        Assert.Equal(0, _service.GetEntityCount(_people));
        Assert.Equal(0, _service.FindEntities(_notes, saved.Id).TotalItems);
    }

    [Fact]
    public void A_saving_listener_can_cancel_the_save()
    {
        // The site is expected to cancel the save of a person named "Blocked": the result fails
        // and no row is written.
        var result = _service.SaveEntity(_people, new Person { Name = "Blocked" })!;

        Assert.False(result.Success);
        Assert.Equal(0L, Execute("SELECT COUNT(*) FROM People"));
    }

    [Fact]
    public void Entities_are_found_by_page_sort_query_data_view_parent_and_filters()
    {
        SeedPeople();
        var ann = _service.FindEntities(_people, query: "ann").Items.Cast<Person>().Single();
        _service.SaveEntity(_notes, new Note(ann.Id) { Text = "Ann's" });
        // The note for Bob uses Ann's id plus one, which holds because the seed inserts Bob right
        // after Ann.
        _service.SaveEntity(_notes, new Note(ann.Id + 1) { Text = "Bob's" });

        // Page 2 of size 2 sorted by name skips Ann and Bob and holds Cid and Dee, while
        // TotalItems counts all 4 matches, not just the page.
        var secondPage = _service.FindEntities(_people, null, 2, 2, orderBy: "name", orderDirection: "asc");
        var descending = _service.FindEntities(_people, null, 1, 10, orderBy: "name", orderDirection: "desc");

        Assert.Equal(4, secondPage.TotalItems);
        Assert.Equal(new[] { "Cid", "Dee" }, secondPage.Items.Cast<Person>().Select(x => x.Name));
        Assert.Equal(new[] { "Dee", "Cid", "Bob", "Ann" }, descending.Items.Cast<Person>().Select(x => x.Name));
        // The "adults" data view keeps Ann 30, Cid 45 and Dee 25, and drops Bob 17.
        Assert.Equal(new[] { "Ann", "Cid", "Dee" }, Names(dataView: "adults"));
        Assert.Equal("Ann's", ((Note)Assert.Single(_service.FindEntities(_notes, ann.Id).Items)).Text);
        // A text filter matches a part of the name: only "Dee" among the found people contains
        // "e".
        Assert.Equal(new[] { "Dee" }, Names(filters: new Dictionary<string, object[]> { ["Name"] = new object[] { "e" } }));
        // Two values on a number filter act as a range: 20 to 40 keeps Ann 30 and Dee 25, and
        // drops Cid 45.
        Assert.Equal(new[] { "Ann", "Dee" }, Names(filters: new Dictionary<string, object[]> { ["Age"] = new object[] { "20", "40" } }));
        Assert.Equal(new[] { "Ann", "Cid" }, Names(filters: new Dictionary<string, object[]> { ["Created"] = new object[] { "2020-01-01", "2020-12-31" } }));
        Assert.Equal(new[] { "Ann", "Cid" }, Names(filters: new Dictionary<string, object[]> { ["Active"] = new object[] { "true" } }));
        // Several values on a choice filter match any of them: red or blue keeps Ann, Bob and Cid.
        Assert.Equal(new[] { "Ann", "Bob", "Cid" }, Names(filters: new Dictionary<string, object[]> { ["Team"] = new object[] { "red", "blue" } }));
        Assert.Equal(new[] { "Ann", "Dee" }, Names(filters: new Dictionary<string, object[]> { ["Status"] = new object[] { "1" } }));
        // Filters combine with AND: the age range gives Ann and Dee, status 1 gives Ann and Dee,
        // and active gives Ann and Cid, so only Ann is left.
        Assert.Equal(new[] { "Ann" }, Names(filters: new Dictionary<string, object[]> { ["Age"] = new object[] { "20", "40" }, ["Status"] = new object[] { "1" }, ["Active"] = new object[] { "true" } }));
    }

    [Fact]
    public void Entities_are_got_by_ids_in_order_counted_and_made_new_for_a_parent()
    {
        SeedPeople();

        // Ids given as strings are converted, and the entities come back in the order asked for, 3
        // then 1.
        var byIds = _service.GetEntitiesByIds(_people, new object[] { "3", "1" }).Cast<Person>();
        // A new entity made for parent 3 gets 3 in its PersonId.
        var note = (Note)_service.NewEntity(_notes, 3);

        Assert.Equal(new[] { "Cid", "Ann" }, byIds.Select(x => x.Name));
        Assert.Equal(4, _service.GetEntityCount(_people));
        Assert.Equal(3, note.PersonId);
    }

    [Fact]
    public void Card_values_count_the_matching_entities_or_come_from_the_custom_card()
    {
        SeedPeople();

        // The card counts the 3 adults and appends its suffix " adults".
        Assert.Equal("3 adults", _service.GetCardValue(_people, "adults"));
        // Per the test's name, the "parent" card's value comes from a custom card, given parent id
        // 4.
        Assert.Equal("4", _service.GetCardValue(_notes, "parent", 4));
    }

    [Fact]
    public void Actions_are_performed_with_their_settings()
    {
        SeedPeople();

        var export = _service.PerformAction(_people, "export", new object[] { 1, 2 }, new ExportSettings { Format = "csv" })!;
        var settings = _service.GetActionSettings(_people, "export")!;
        var delete = _service.PerformAction(_people, "delete", new object[] { 1, 2 }, null)!;

        // The export payload joins the collection alias, the ids and the chosen format:
        // "person:1,2:csv".
        Assert.Equal("person:1,2:csv", export.Payload);
        Assert.Equal(typeof(ExportSettings), settings.SettingsType);
        Assert.True(delete.Success);
        // The delete action removed ids 1 and 2, Ann and Bob, so only Cid and Dee are still found.
        Assert.Equal(new[] { "Cid", "Dee" }, Names());
    }

    [Fact]
    public void A_collection_with_its_own_repository_type_is_served_by_it()
    {
        var memos = _services.GetRequiredService<KonstruktConfig>().Collections["memo"];

        _service.SaveEntity(memos, new Memo { Text = "Remember" });

        // The memo went to the collection's own repository, backed by MemoStore, where it got key
        // 1, not to the database.
        Assert.Equal("Remember", _services.GetRequiredService<MemoStore>()[1].Text);
        Assert.Equal("Remember", ((Memo)_service.GetEntity(memos, 1)!).Text);
    }

    [Fact]
    public void A_failing_repository_surfaces_its_message_and_an_unknown_id_gives_null_or_fails_to_delete()
    {
        // An id that doesn't exist gives null rather than an error.
        Assert.Null(_service.GetEntity(_people, 99));

        // Dropping the table makes the repository fail on its next query.
        Execute("DROP TABLE People");

        // The failure surfaces as an ApplicationException whose message names the People table.
        var ex = Assert.Throws<ApplicationException>(() => _service.FindEntities(_people));
        Assert.Contains("People", ex.Message);
        // Deleting an unknown note returns 0 instead of throwing, and the expected message is
        // collected in the current event messages.
        Assert.Equal(0, _service.DeleteEntity(_notes, 999));
        Assert.Contains(_services.GetRequiredService<IEventMessagesFactory>().Get().GetAll(), x => x.Message == "No entity found with the ID 999");
    }
}
