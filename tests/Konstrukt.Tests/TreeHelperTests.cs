/*
 * Checks the tree helpers and the node UDI resolver against entities seeded into the site's
 * in-memory entity service. xUnit builds a new instance for each test, so each test starts its own
 * "crm" site and seeds its own document, member and member group. The helpers are then looked up
 * by tree alias. The tests expect node ids in integer or GUID form to turn into entity UDIs and
 * paths, and expect unreadable ids to raise ApplicationException.
 */
using Konstrukt.Helpers;
using Konstrukt.Resolvers;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Primitives;
using Umbraco.Cms.Core;
using Umbraco.Cms.Core.Models;
using Umbraco.Cms.Core.Models.Entities;
using Umbraco.Cms.Core.Services;
using UmbracoHost;
using Xunit;

namespace Konstrukt.Tests;

public class TreeHelperTests
{
    private readonly IServiceProvider _services = TestSite.Start("crm");
    private readonly Guid _page = Guid.NewGuid();
    private readonly Guid _member = Guid.NewGuid();
    private readonly Guid _memberGroup = Guid.NewGuid();
    private readonly Dictionary<string, IKonstruktTreeHelper> _helpers;

    public TreeHelperTests()
    {
        // The cast assumes the host registers the in-memory entity service; anything else throws
        // here.
        var entities = (InMemoryEntityService)_services.GetRequiredService<IEntityService>();
        entities.Add(new EntitySlim { Id = 1061, Key = _page, Path = "-1,1060,1061", NodeObjectType = Constants.ObjectTypes.Document });
        entities.Add(new EntitySlim { Id = 2001, Key = _member, Path = "-1,2001", NodeObjectType = Constants.ObjectTypes.Member });
        entities.Add(new EntitySlim { Id = 3001, Key = _memberGroup, Path = "-1,3001", NodeObjectType = Constants.ObjectTypes.MemberGroup });
        // Keyed by tree alias; two helpers sharing an alias would make ToDictionary throw.
        _helpers = _services.GetServices<IKonstruktTreeHelper>().ToDictionary(x => x.TreeAlias);
    }

    [Fact]
    public void Each_tree_helper_turns_a_node_id_into_its_entity_id_and_path()
    {
        var store = Guid.NewGuid();
        // The store-scoped helper needs the store id from the form: node "12" plus a storeId value
        // becomes one unique id that carries both.
        var vendrId = _helpers["vendr"].GetUniqueId("12", new FormCollection(new Dictionary<string, StringValues> { ["storeId"] = store.ToString() }));

        // The content helper accepts either the integer id or the GUID key and returns the same
        // document UDI string.
        Assert.Equal(Udi.Create("document", _page).ToString(), _helpers["content"].GetEntityId("1061"));
        Assert.Equal(Udi.Create("document", _page).ToString(), _helpers["content"].GetEntityId(_page.ToString()));
        Assert.Equal("-1,1060,1061", _helpers["content"].GetPath(_page.ToString()));
        Assert.Equal("-1,1060,1061", _helpers["content"].GetPath("1061"));
        Assert.Equal(Udi.Create("member", _member).ToString(), _helpers["member"].GetEntityId("2001"));
        Assert.Equal(Udi.Create("member-group", _memberGroup).ToString(), _helpers["memberGroups"].GetEntityId("3001"));
        // From that unique id, the entity id is the store GUID, and the settings helper builds the
        // path "-1,{store},10,12".
        Assert.Equal((store, $"-1,{store},10,12"), (_helpers["vendr"].GetEntityId(vendrId), _helpers["vendrsettings"].GetPath(vendrId)));
    }

    [Fact]
    public void The_node_udi_resolver_gives_an_entitys_udi()
    {
        // A bare content item whose key is the seeded page's GUID, so the resolver should produce
        // that page's document UDI.
        var page = new Content("Home", -1, new ContentType(TestBuilders.Context().ShortStringHelper, -1)) { Key = _page };

        Assert.Equal(Udi.Create("document", _page), _services.GetRequiredService<IKonstruktNodeUdiResolver>().Resolve(page));
    }

    [Fact]
    public void A_tree_helper_refuses_an_id_it_cannot_read()
    {
        Assert.Throws<ApplicationException>(() => _helpers["content"].GetEntityId("home"));
        // 2001 exists, but as a member, so the content helper refuses it as well as the
        // non-numeric "home".
        Assert.Throws<ApplicationException>(() => _helpers["content"].GetEntityId("2001"));
        // Without the store id from a form, "12" alone cannot be turned into a path.
        Assert.Throws<ApplicationException>(() => _helpers["vendr"].GetPath("12"));
    }
}
