/*
 * Built-in delete action. It shows in the entity menu, on rows and as a bulk action, and it asks
 * for confirmation. It finds a collection by alias, deletes the given entity ids from it, and
 * returns a result whose payload echoes the alias and ids.
 */
using Konstrukt.Services;
using System;
using System.Runtime.Serialization;

namespace Konstrukt.Configuration.Actions
{
    public class KonstruktDeleteEntityAction : KonstruktAction<KonstruktDeleteEntityActionResult>
    {
        // Services
        private readonly Lazy<KonstruktConfig> _config;
        /// <summary>
        /// Both services are lazy, so neither is resolved until Execute first reads Value.
        /// </summary>
        private readonly Lazy<KonstruktEntityService> _entityService;

        public override string Icon => "icon-trash";
        public override string Alias => "delete";
        public override string Name => "Delete";
        public override bool ConfirmAction => true;

        public KonstruktDeleteEntityAction(Lazy<KonstruktConfig> config, Lazy<KonstruktEntityService> entityService)
        {
            _config = config;
            _entityService = entityService;
        }

        public override bool IsVisible(KonstruktActionVisibilityContext ctx)
        {
            // Any other action type hides this action.
            return (ctx.ActionType == Actions.KonstruktActionType.EntityMenu || ctx.ActionType == Actions.KonstruktActionType.Bulk || ctx.ActionType == Actions.KonstruktActionType.Row);
        }

        public override KonstruktDeleteEntityActionResult Execute(string collectionAlias, object[] entityIds)
        {
            // The dictionary indexer returns null for an unknown alias instead of throwing.
            var collection = _config.Value.Collections[collectionAlias];
            _entityService.Value.DeleteEntities(collection, entityIds);
            // This line runs only if DeleteEntities returns without throwing, so success is always
            // reported as true here.
            return new KonstruktDeleteEntityActionResult(true, collectionAlias, entityIds);
        }
    }

    [DataContract(Name = "actionResult", Namespace = "")]
    public class KonstruktDeleteEntityActionResult : KonstruktActionResult
    {
        public KonstruktDeleteEntityActionResult(bool success, KonstruktActionNotification notification = null) : base(success, notification)
        {
        }

        public KonstruktDeleteEntityActionResult(bool success, string collectionAlias, object[] entityIds, KonstruktActionNotification notification = null) : base(success, notification)
        {
            Payload = new
            {
                collectionAlias,
                entityIds
            };
        }
    }
}
