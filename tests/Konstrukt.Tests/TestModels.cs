/*
 * Entity, action, card and repository types that the test site's configurator wires into its
 * collections. Person and Note map through NPoco attributes onto the People and Notes tables that
 * TestSite creates in SQLite. ExportAction echoes its inputs so a test can see what it received.
 * MemoRepository keeps memos in the MemoStore dictionary, which the test composer registers as a
 * singleton, so memos live as long as the site.
 */
using Konstrukt.Configuration.Actions;
using Konstrukt.Configuration.Builders;
using NPoco;
using Konstrukt.Configuration.Cards;
using Konstrukt.Persistence;
using System.Linq.Expressions;
using Umbraco.Cms.Core.Models;
using Umbraco.Cms.Core.Configuration.Models;
using Umbraco.Cms.Core.Strings;

namespace Konstrukt.Tests;

public enum Status
{
    Lead,
    Customer
}

/// <summary>
/// Each property matches a column of the People table, with Status stored as its integer value.
/// </summary>
[TableName("People"), PrimaryKey("Id")]
public class Person
{
    public int Id { get; set; }
    public string Name { get; set; } = "";
    public string? Email { get; set; }
    public int Age { get; set; }
    public DateTime Created { get; set; }
    public DateTime Modified { get; set; }
    public bool Active { get; set; }
    public bool Deleted { get; set; }
    public string Team { get; set; } = "";
    public Status Status { get; set; }
}

[TableName("Notes"), PrimaryKey("Id")]
public class Note
{
    public Note() { }

    public Note(int personId) => PersonId = personId;

    public int Id { get; set; }
    public int PersonId { get; set; }
    public string Text { get; set; } = "";
    /// <summary>
    /// An int rather than a bool, used by the Notes child collection as its deleted flag.
    /// </summary>
    public int Removed { get; set; }
}

public class ExportSettings
{
    public string Format { get; set; } = "";
}

/// <summary>
/// A custom action with settings: its result carries what it was asked to do.
/// </summary>
public class ExportAction : KonstruktAction<ExportSettings, ExportResult>
{
    public override string Alias => "export";
    public override string Name => "Export";

    public override void Configure(KonstruktSettingsConfigBuilder<ExportSettings> settingsConfig) =>
        settingsConfig.AddFieldset("General", fieldset => fieldset.AddField(x => x.Format));

    /// <summary>
    /// For example, collection "person", ids 1 and 2 and format "csv" give "person:1,2:csv".
    /// </summary>
    public override ExportResult Execute(string collectionAlias, object[] entityIds, ExportSettings settings) =>
        new($"{collectionAlias}:{string.Join(",", entityIds)}:{settings.Format}");
}

public class ExportResult : KonstruktActionResult
{
    public ExportResult(string payload) : base(true) => Payload = payload;
}

public static class TestBuilders
{
    /// <summary>
    /// The short string helper is built from default request handler settings, which is enough for
    /// config builders and content types in tests.
    /// </summary>
    public static KonstruktConfigBuilderContext Context() =>
        new(new DefaultShortStringHelper(new DefaultShortStringHelperConfig().WithDefault(new RequestHandlerSettings())));

    public static KonstruktConfigBuilder NewBuilder() => KonstruktConfigBuilder.Create(Context());
}

public class ParentCard : KonstruktCard
{
    public ParentCard() : base("parent", "Parent") { }

    /// <summary>
    /// The card's value is simply the parent id it is handed, or null when none is given.
    /// </summary>
    public override object GetValue(object? parentId = null) => parentId!;
}

public class Memo
{
    public int Id { get; set; }
    public string Text { get; set; } = "";
}

public class MemoStore : Dictionary<int, Memo>
{
}

/// <summary>
/// A collection's own repository, keeping memos in the site's memo store.
/// </summary>
public class MemoRepository : KonstruktRepository<Memo, int>
{
    private readonly MemoStore _store;

    public MemoRepository(KonstruktRepositoryContext context, MemoStore store) : base(context) => _store = store;

    protected override int GetIdImpl(Memo entity) => entity.Id;
    /// <summary>
    /// A missing id yields null despite the declared non-null return.
    /// </summary>
    protected override Memo GetImpl(int id) => _store.GetValueOrDefault(id)!;
    protected override Memo SaveImpl(Memo entity)
    {
        // A new memo (id 0) gets the next number after the current count: with two memos stored it
        // becomes id 3.
        if (entity.Id == 0)
            entity.Id = _store.Count + 1;
        return _store[entity.Id] = entity;
    }
    protected override void DeleteImpl(int id) => _store.Remove(id);
    /// <summary>
    /// The where, order and direction expressions are ignored here, and the stored memos are
    /// returned as they are.
    /// </summary>
    protected override IEnumerable<Memo> GetAllImpl(Expression<Func<Memo, bool>> whereClause, Expression<Func<Memo, object>> orderBy, SortDirection orderByDirection) => _store.Values;
    protected override PagedResult<Memo> GetPagedImpl(int pageNumber, int pageSize, Expression<Func<Memo, bool>> whereClause, Expression<Func<Memo, object>> orderBy, SortDirection orderByDirection) =>
        new(_store.Count, pageNumber, pageSize) { Items = _store.Values.ToList() };
    /// <summary>
    /// The count is the whole store, whatever the where clause.
    /// </summary>
    protected override long GetCountImpl(Expression<Func<Memo, bool>> whereClause) => _store.Count;
}
