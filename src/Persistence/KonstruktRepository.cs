/*
 * Generic base repository that wraps a concrete store's Impl methods with shared behaviour. It
 * stamps created and modified dates on writes, encrypts the collection's encrypted properties
 * before writing and decrypts them after reading, and adds the collection filter and a not-deleted
 * condition to every query. Saves and deletes first publish a cancelable saving or deleting
 * notification and then a saved or deleted one. The typed operations catch exceptions inside their
 * bodies and return an OperationResult with the event messages instead of throwing. The explicit
 * IKonstruktRepository members cast or convert object arguments to the typed ones and rewrap the
 * results as objects.
 */
using System.ComponentModel;
using System.Linq.Expressions;
using Konstrukt.Configuration;
using Konstrukt.Events;
using Konstrukt.Extensions;
using Konstrukt.Helpers;
using Konstrukt.Linq;
using Konstrukt.Models;
using Microsoft.Extensions.DependencyInjection;
using Umbraco.Cms.Core.Events;
using Umbraco.Cms.Core.Models;
using Umbraco.Cms.Core.Notifications;
using Umbraco.Extensions;

namespace Konstrukt.Persistence;

public abstract class KonstruktRepository<TEntity, TId> : IKonstruktRepository, IDisposable
{
    /// <summary>
    /// Shared by every operation: gives the collection config (id, date, deleted, encrypted
    /// properties and filter), the service provider, the event aggregator and the event messages
    /// factory; protected so subclasses can reach them too.
    /// </summary>
    protected readonly KonstruktRepositoryContext _context;
    /// <summary>
    /// Resolved once in the constructor; supplies Encrypt for writes and TryDecrypt for reads in
    /// ProcessEncryptedProperties.
    /// </summary>
    private readonly IKonstruktSecurityHelper _securityHelper;

    /// <summary>
    /// Subclasses implement raw storage only; the public methods add encryption, filtering,
    /// timestamps and notifications around these calls.
    /// </summary>
    protected abstract TId GetIdImpl(TEntity entity);
    protected abstract TEntity GetImpl(TId id);
    protected abstract TEntity SaveImpl(TEntity entity);
    protected abstract void DeleteImpl(TId id);
    /// <summary>
    /// whereClause and orderBy can arrive null: GetAll passes them through unchanged when the
    /// caller gave none and the collection has neither a filter nor a deleted property.
    /// </summary>
    protected abstract IEnumerable<TEntity> GetAllImpl(Expression<Func<TEntity, bool>> whereClause, Expression<Func<TEntity, object>> orderBy, SortDirection orderByDirection);
    /// <summary>
    /// Receives the same composed where clause as GetAllImpl; the base replaces the returned Items
    /// with decrypted copies but keeps the page totals.
    /// </summary>
    protected abstract PagedResult<TEntity> GetPagedImpl(int pageNumber, int pageSize, Expression<Func<TEntity, bool>> whereClause, Expression<Func<TEntity, object>> orderBy, SortDirection orderByDirection);
    /// <summary>
    /// Receives the same composed clause as the other queries, so counts match the rows they
    /// return.
    /// </summary>
    protected abstract long GetCountImpl(Expression<Func<TEntity, bool>> whereClause);

    public KonstruktRepository(KonstruktRepositoryContext context)
    {
        _context = context;
        // GetRequiredService throws when no IKonstruktSecurityHelper is registered, so the
        // repository cannot be built without one.
        _securityHelper = _context.Services.GetRequiredService<IKonstruktSecurityHelper>();
    }

    public virtual Type EntityType => typeof(TEntity);

    public virtual Type IdType => typeof(TId);

    private TId GetId(TEntity entity) => GetIdImpl(entity);

    /// <summary>
    /// Loads through GetImpl and decrypts in place. It applies neither the collection filter nor
    /// the deleted condition, so a soft-deleted entity still loads by id. A null from GetImpl
    /// passes through as a success with a null Model.
    /// </summary>
    public virtual OperationResult<TEntity> Get(TId id, bool raiseEvents = true)
    {
        var eventMessages = _context.EventMessagesFactory.Get();

        try
        {
            var entity = GetImpl(id);
            entity = ProcessEncryptedProperties(entity, s => _securityHelper.TryDecrypt(s));

            return OperationResult<TEntity>.Succeed(eventMessages, entity);
        }
        catch (Exception ex)
        {
            // Any exception from GetImpl or from decrypting becomes a failed result that carries
            // the exception.
            return OperationResult<TEntity>.Fail(eventMessages, ex);
        }
    }

    /// <summary>
    /// A new entity gets both timestamps when those properties are configured; they come from two
    /// separate UtcNow reads, so they can differ by a tick.
    /// </summary>
    public virtual OperationResult<TEntity> Insert(TEntity entity, bool raiseEvents = true)
    {
        if (_context.Collection.DateCreatedProperty != null)
        {
            entity.SetPropertyValue(_context.Collection.DateCreatedProperty, DateTime.UtcNow);
        }
        if (_context.Collection.DateModifiedProperty != null)
        {
            entity.SetPropertyValue(_context.Collection.DateModifiedProperty, DateTime.UtcNow);
        }

        // InsertImpl is handed to PerformSave, so subclasses can override insertion separately
        // from updates.
        return PerformSave(entity, InsertImpl, raiseEvents);
    }

    /// <summary>
    /// Defaults to the generic SaveImpl; override it when the store needs a distinct insert path.
    /// </summary>
    protected virtual TEntity InsertImpl(TEntity entity) => SaveImpl(entity);

    /// <summary>
    /// Only the modified timestamp changes; the created timestamp is left as loaded.
    /// </summary>
    public virtual OperationResult<TEntity> Update(TEntity entity, bool raiseEvents = true)
    {
        if (_context.Collection.DateModifiedProperty != null)
        {
            entity.SetPropertyValue(_context.Collection.DateModifiedProperty, DateTime.UtcNow);
        }

        return PerformSave(entity, UpdateImpl, raiseEvents);
    }

    protected virtual TEntity UpdateImpl(TEntity entity) => SaveImpl(entity);

    /// <summary>
    /// Decides "new" from the id alone: the created timestamp is set only when the id equals its
    /// type's default value.
    /// </summary>
    public virtual OperationResult<TEntity> Save(TEntity entity, bool raiseEvents = true)
    {
        // For example, an int id of 0 is taken as new and gets DateCreated, while an id of 42 only
        // gets DateModified; a Guid id is new when it is Guid.Empty.
        if (object.Equals(entity.GetPropertyValue(_context.Collection.IdProperty), _context.Collection.IdProperty.Type.GetDefaultValue()) && _context.Collection.DateCreatedProperty != null)
        {
            entity.SetPropertyValue(_context.Collection.DateCreatedProperty, DateTime.UtcNow);
        }
        if (_context.Collection.DateModifiedProperty != null)
        {
            entity.SetPropertyValue(_context.Collection.DateModifiedProperty, DateTime.UtcNow);
        }

        return PerformSave(entity, SaveImpl, raiseEvents);
    }

    /// <summary>
    /// The order matters. It loads the current copy, publishes the cancelable saving notification,
    /// encrypts, stores through saveImpl, decrypts, then publishes the saved notification. The
    /// entity that is saved and returned is whatever the notifications' After holds at each step.
    /// </summary>
    protected virtual OperationResult<TEntity> PerformSave(TEntity entity, Func<TEntity, TEntity> saveImpl, bool raiseEvents)
    {
        var eventMessages = _context.EventMessagesFactory.Get();

        try
        {
            KonstruktEntitySavingNotification? savingNotification = null;
            KonstruktEntitySavedNotification? savedNotification = null;

            // Loaded before encryption, so Before carries decrypted values; it runs even when
            // raiseEvents is false. Before is null when the lookup fails and can also be null when
            // the store finds nothing.
            OperationResult<TEntity> existing = Get(GetId(entity));

            if (raiseEvents)
            {
                savingNotification = new KonstruktEntitySavingNotification(
                        new BeforeAndAfter<object?>
                        {
                            Before = existing.Success ? existing.Model : null,
                            After = entity
                        },
                        eventMessages);
                // PublishCancelable returns true when a handler cancels; nothing is stored and the
                // result is a Cancel carrying the handler's messages and the After entity.
                if (_context.EventAggregator.PublishCancelable(savingNotification))
                {
                    return OperationResult<TEntity>.Cancel(savingNotification.Messages, (TEntity)savingNotification.Entity.After!);
                }
                // Reading After back lets a handler replace or edit the entity before it is
                // stored.
                entity = (TEntity) savingNotification.Entity.After!;
            }

            // Comes after the saving notification so handlers see plain values, and before
            // saveImpl so the store receives encrypted ones; the entity object is changed in
            // place.
            entity = ProcessEncryptedProperties(entity, s => _securityHelper.Encrypt(s));

            // The store's return value replaces the entity, so values set by the store reach the
            // caller.
            entity = saveImpl(entity);

            // Decrypt now before passing out of repository

            entity = ProcessEncryptedProperties(entity, s => _securityHelper.TryDecrypt(s));

            if (raiseEvents)
            {
                // Include the state (including override state direction) from any prior
                // saving notifications, allows notification listeners to check if this
                // was saved from their own save/create publish operation - chain:
                // CoreNotification-State -> SavingNotification-State -> SavedNotification-State.
                savedNotification = new KonstruktEntitySavedNotification(
                        new BeforeAndAfter<object?>
                        {
                            Before = existing.Success ? existing.Model : null,
                            After = entity
                        },
                        eventMessages);
                // savingNotification cannot be null here, because this block and the saving block
                // both run only when raiseEvents is true.
                savedNotification.WithStateFrom(savingNotification!);
                _context.EventAggregator.Publish(savedNotification);
                // After is read back, so changes made by saved handlers are what the caller
                // receives.
                entity = (TEntity)savedNotification.Entity.After!;
            }

            return OperationResult<TEntity>.Succeed(eventMessages, entity);
        }
        catch (Exception ex)
        {
            // Failures in the lookup, the handlers, encryption or the store all end here as a
            // failed result.
            return OperationResult<TEntity>.Fail(eventMessages, ex);
        }
    }

    /// <summary>
    /// Publishes the cancelable deleting notification, then either soft-deletes by marking the
    /// deleted property through Update or calls DeleteImpl, and finally publishes the deleted
    /// notification.
    /// </summary>
    public virtual OperationResult Delete(TId id, bool raiseEvents = true)
    {
        var eventMessages = _context.EventMessagesFactory.Get();

        try
        {
            KonstruktEntityDeletingNotification? deletingNotification = null;
            KonstruktEntityDeletedNotification? deletedNotification = null;

            // Loaded up front so both notifications can carry the entity as it was; a failed
            // lookup gives them a null model.
            OperationResult<TEntity> existing = Get(id);

            if (raiseEvents)
            {
                deletingNotification = new KonstruktEntityDeletingNotification(existing.Success ? existing.Model : null, eventMessages);
                if (_context.EventAggregator.PublishCancelable(deletingNotification))
                {
                    return OperationResult.Cancel(deletingNotification.Messages);
                }
            }

            // A configured deleted property means a soft delete: the row stays and is hidden from
            // queries by the not-deleted condition.
            if (_context.Collection.DeletedProperty != null)
            {
                // A fresh copy is loaded to be marked, leaving existing untouched for the deleted
                // notification.
                OperationResult<TEntity> itemResult = Get(id, false);
                // A missing entity fails the soft delete with an error message, while a hard
                // delete goes on to DeleteImpl for the same id.
                if (itemResult.Success && itemResult.Model != null)
                {
                    itemResult.Model!.SetPropertyValue(_context.Collection.DeletedProperty, GetDeletedValue(_context.Collection.DeletedProperty));
                    // Saves through Update with events off, so no save notifications fire and only
                    // the modified timestamp changes; the deleted notification follows as for a
                    // hard delete.
                    OperationResult<TEntity> updateResult = Update(itemResult.Model!, false);
                    // The deleted notification fires only when the marking update succeeded.
                    if (raiseEvents && updateResult.Success)
                    {
                        deletedNotification = new KonstruktEntityDeletedNotification(existing.Success ? existing.Model : null, eventMessages);
                        // deletingNotification is non-null because this runs only when raiseEvents
                        // is true, which also created it above.
                        deletedNotification.WithStateFrom(deletingNotification!);
                        _context.EventAggregator.Publish(deletedNotification);
                    }
                    // The caller receives the Update result, including its messages and success
                    // state, as the delete result.
                    return updateResult;
                }
                else
                {
                    eventMessages.Add(new EventMessage("", $"No entity found with the ID {id}", EventMessageType.Error));
                    return OperationResult.Fail(eventMessages);
                }
            }
            else
            {
                // Hard delete straight to the store; no existence check is made first.
                DeleteImpl(id);

                if (raiseEvents)
                {
                    // Include the state (including override state direction) from any prior
                    // deleting notifications, allows notification listeners to check if this
                    // was deleted from their own delete operation - chain:
                    // CoreNotification-State -> DeletingNotification-State -> DeletedNotification-State.
                    deletedNotification = new KonstruktEntityDeletedNotification(existing.Success ? existing.Model : null, eventMessages);
                    deletedNotification.WithStateFrom(deletingNotification!);
                    _context.EventAggregator.Publish(deletedNotification);
                }

                // DeleteImpl returned without throwing, so the delete is reported as a success.
                return OperationResult.Succeed(eventMessages);
            }
        }
        catch (Exception ex)
        {
            // Failures in the lookup, the handlers, the update or the store become a failed result
            // carrying the exception.
            return OperationResult.Fail(eventMessages, ex);
        }
    }

    /// <summary>
    /// Builds one where clause from the caller's clause, the collection filter and the not-deleted
    /// condition, joined with AndAlso. It fetches through GetAllImpl and decrypts every row.
    /// </summary>
    public virtual OperationResult<IEnumerable<TEntity>> GetAll(Expression<Func<TEntity, bool>>? whereClause = null, Expression<Func<TEntity, object>>? orderBy = null, SortDirection orderByDirection = SortDirection.Ascending, bool raiseEvents = true)
    {
        var eventMessages = _context.EventMessagesFactory.Get();

        try
        {
            // Kept untyped so the conditions from the collection config can be combined before it
            // is cast back.
            LambdaExpression? whereExpr = whereClause;

            if (_context.Collection.FilterExpression != null)
            {
                // Picks the parameter that every part will share, so the combined lambda has a
                // single parameter.
                ParameterExpression paramExpr = whereExpr.GetTypeParam(_context.Collection.EntityType);
                // Rewrites the filter to use that shared parameter; Single throws if the filter
                // has other than one parameter, which ends as a failed result.
                LambdaExpression filterExpr = (LambdaExpression)ParameterReplacer.Replace(_context.Collection.FilterExpression, _context.Collection.FilterExpression.Parameters.Single(), paramExpr);
                // For example, a caller clause x => x.Age > 18 and a filter y => y.Active become
                // one lambda testing x.Age > 18 && x.Active.
                whereExpr = whereExpr == null ? filterExpr : LambdaHelper.CombineAndAlso(paramExpr, whereExpr, filterExpr);
            }
            if (_context.Collection.DeletedProperty != null)
            {
                ParameterExpression paramExpr = whereExpr.GetTypeParam(_context.Collection.EntityType);
                // The condition is built from the configured deleted property, so soft-deleted
                // rows are never returned.
                LambdaExpression deletedExpr = LambdaHelper.CreateNotDeletedExpression(paramExpr, _context.Collection.DeletedProperty);
                whereExpr = whereExpr == null ? deletedExpr : LambdaHelper.CombineAndAlso(paramExpr, whereExpr, deletedExpr);
            }
            if (whereExpr != null)
            {
                // Replaced only when some condition exists; otherwise whereClause stays as the
                // caller passed it, possibly null.
                whereClause = (Expression<Func<TEntity, bool>>)whereExpr;
            }

            // ToList runs decryption here, inside the try, so a decryption error becomes a failed
            // result.
            var entities = GetAllImpl(whereClause, orderBy, orderByDirection)
                .Select(x =>
                {
                    return ProcessEncryptedProperties(x, s => _securityHelper.TryDecrypt(s));
                }).ToList();

            return OperationResult<IEnumerable<TEntity>>.Succeed(eventMessages, entities);
        }
        catch (Exception ex)
        {
            return OperationResult<IEnumerable<TEntity>?>.Fail(eventMessages, ex);
        }
    }

    /// <summary>
    /// Composes the same where clause as GetAll, fetches one page through GetPagedImpl and decrypts
    /// that page's items.
    /// </summary>
    public virtual OperationResult<PagedResult<TEntity>> GetPaged(int pageNumber = 1, int pageSize = 10, Expression<Func<TEntity, bool>>? whereClause = null, Expression<Func<TEntity, object>>? orderBy = null, SortDirection orderByDirection = SortDirection.Ascending, bool raiseEvents = true)
    {
        var eventMessages = _context.EventMessagesFactory.Get();

        try
        {
            LambdaExpression? whereExpr = whereClause;

            if (_context.Collection.FilterExpression != null)
            {
                ParameterExpression paramExpr = whereExpr.GetTypeParam(_context.Collection.EntityType);
                LambdaExpression filterExpr = (LambdaExpression)ParameterReplacer.Replace(_context.Collection.FilterExpression, _context.Collection.FilterExpression.Parameters.Single(), paramExpr);
                whereExpr = whereExpr == null ? filterExpr : LambdaHelper.CombineAndAlso(paramExpr, whereExpr, filterExpr);
            }
            if (_context.Collection.DeletedProperty != null)
            {
                ParameterExpression paramExpr = whereExpr.GetTypeParam(_context.Collection.EntityType);
                LambdaExpression deletedExpr = LambdaHelper.CreateNotDeletedExpression(paramExpr, _context.Collection.DeletedProperty);
                whereExpr = whereExpr == null ? deletedExpr : LambdaHelper.CombineAndAlso(paramExpr, whereExpr, deletedExpr);
            }
            if (whereExpr != null)
            {
                whereClause = (Expression<Func<TEntity, bool>>)whereExpr;
            }

            // Paging and counting over the composed clause are left to the store.
            var entities = GetPagedImpl(pageNumber, pageSize, whereClause, orderBy, orderByDirection);

            // Only Items is replaced, with the decrypted rows; the totals and page values come
            // from the store unchanged.
            entities.Items = entities.Items.Select(x =>
            {
                return ProcessEncryptedProperties(x, s => _securityHelper.TryDecrypt(s));
            }).ToList();

            return OperationResult<PagedResult<TEntity>>.Succeed(eventMessages, entities);
        }
        catch (Exception ex)
        {
            return OperationResult<PagedResult<TEntity>>.Fail(eventMessages, ex);
        }
    }

    /// <summary>
    /// Counts with the same filter and not-deleted conditions as the list queries, so the total
    /// agrees with the paged rows.
    /// </summary>
    public virtual OperationResult<long> GetCount(Expression<Func<TEntity, bool>>? whereClause = null, bool raiseEvents = true)
    {
        var eventMessages = _context.EventMessagesFactory.Get();

        try
        {
            LambdaExpression? whereExpr = whereClause;

            if (_context.Collection.FilterExpression != null)
            {
                ParameterExpression paramExpr = whereExpr.GetTypeParam(_context.Collection.EntityType);
                LambdaExpression filterExpr = (LambdaExpression)ParameterReplacer.Replace(_context.Collection.FilterExpression, _context.Collection.FilterExpression.Parameters.Single(), paramExpr);
                whereExpr = whereExpr == null ? filterExpr : LambdaHelper.CombineAndAlso(paramExpr, whereExpr, filterExpr);
            }
            if (_context.Collection.DeletedProperty != null)
            {
                ParameterExpression paramExpr = whereExpr.GetTypeParam(_context.Collection.EntityType);
                LambdaExpression deletedExpr = LambdaHelper.CreateNotDeletedExpression(paramExpr, _context.Collection.DeletedProperty);
                whereExpr = whereExpr == null ? deletedExpr : LambdaHelper.CombineAndAlso(paramExpr, whereExpr, deletedExpr);
            }
            if (whereExpr != null)
            {
                whereClause = (Expression<Func<TEntity, bool>>)whereExpr;
            }

            var totalCount = GetCountImpl(whereClause);

            return OperationResult<long>.Succeed(eventMessages, totalCount);
        }
        catch (Exception ex)
        {
            // A failed count carries 0 as its model.
            return OperationResult<long>.Fail(eventMessages, ex, 0);
        }
    }

    /// <summary>
    /// An id of the exact type is cast directly; any other goes through the type's converter. For
    /// example, with an int TId the string "42" becomes 42. The conversion runs outside the typed
    /// method's try, so a failing conversion throws instead of returning a failed result.
    /// </summary>
    OperationResult<object> IKonstruktRepository.Get(object id, bool raiseEvents)
    {
        TId typedId = id.GetType() == typeof(TId) ? (TId)id : (TId)TypeDescriptor.GetConverter(typeof(TId)).ConvertFrom(id)!;
        OperationResult<TEntity> result = Get(typedId, raiseEvents);
        // The typed result is rewrapped with the same status and messages and the model as object.
        return new OperationResult<object>(result.Result, result.EventMessages, result.Model);
    }
    /// <summary>
    /// The direct cast throws InvalidCastException for an entity of another type before Insert
    /// runs.
    /// </summary>
    OperationResult<object> IKonstruktRepository.Insert(object entity, bool raiseEvents)
    {
        OperationResult<TEntity> result = Insert((TEntity)entity, raiseEvents);
        return new OperationResult<object>(result.Result, result.EventMessages, result.Model);
    }
    OperationResult<object> IKonstruktRepository.Update(object entity, bool raiseEvents)
    {
        OperationResult<TEntity> result = Update((TEntity)entity, raiseEvents);
        return new OperationResult<object>(result.Result, result.EventMessages, result.Model);
    }
    OperationResult<object> IKonstruktRepository.Save(object entity, bool raiseEvents)
    {
        OperationResult<TEntity> result = Save((TEntity)entity, raiseEvents);
        return new OperationResult<object>(result.Result, result.EventMessages, result.Model);
    }
    OperationResult IKonstruktRepository.Delete(object id, bool raiseEvents)
    {
        // Like Get, an id that already has the right type is used as is; any other goes through
        // the converter.
        return Delete(id.GetType() == typeof(TId) ? (TId)id : (TId)TypeDescriptor.GetConverter(typeof(TId)).ConvertFrom(id)!, raiseEvents);
    }
    /// <summary>
    /// A null lambda casts to null and keeps its meaning; a lambda of a different delegate type
    /// throws on the cast.
    /// </summary>
    OperationResult<IEnumerable<object>> IKonstruktRepository.GetAll(LambdaExpression whereClause, LambdaExpression orderBy, SortDirection orderByDirection, bool raiseEvents)
    {
        OperationResult<IEnumerable<TEntity>> results = GetAll((Expression<Func<TEntity, bool>>?)whereClause, (Expression<Func<TEntity, object>>?)orderBy, orderByDirection, raiseEvents);
        // Entities are copied into an object list; a null Model stays null.
        return new OperationResult<IEnumerable<object>>(results.Result, results.EventMessages, results.Model?.Select(x => (object)x).ToList()!);
    }
    OperationResult<PagedResult<object>> IKonstruktRepository.GetPaged(int pageNumber, int pageSize, LambdaExpression whereClause, LambdaExpression orderBy, SortDirection orderDirection, bool raiseEvents)
    {
        OperationResult<PagedResult<TEntity>> results = GetPaged(pageNumber, pageSize, (Expression<Func<TEntity, bool>>?)whereClause, (Expression<Func<TEntity, object>>?)orderBy, orderDirection, raiseEvents);
        // The page is rebuilt with the same totals, page number and size, and its items are
        // exposed as objects.
        return new OperationResult<PagedResult<object>>(results.Result, results.EventMessages, results.Model == null ? null! : new PagedResult<object>(results.Model.TotalItems, results.Model.PageNumber, results.Model.PageSize) { Items = results.Model.Items.Select(x => (object)x).ToList() });
    }
    OperationResult<long> IKonstruktRepository.GetCount(LambdaExpression whereClause, bool raiseEvents)
    {
        // Returned as is, because a long result needs no rewrapping.
        return GetCount((Expression<Func<TEntity, bool>>?)whereClause, raiseEvents);
    }

    /// <summary>
    /// Does nothing here; subclasses override it to release what they hold.
    /// </summary>
    public virtual void Dispose()
    {
        
    }

    /// <summary>
    /// Chooses the soft-delete marker by property type: true for bool, whole Unix seconds of the
    /// property's own type for int or long, and any other type throws.
    /// </summary>
    private object GetDeletedValue(KonstruktPropertyConfig deletedProp)
    {
        if (deletedProp.Type == typeof(bool)) return true;
        // TotalSeconds is a double, so it is truncated to whole seconds and converted to the
        // property's own type.
        if (deletedProp.Type == typeof(int) || deletedProp.Type == typeof(long)) return Convert.ChangeType((long)DateTime.UtcNow.Subtract(DateTime.UnixEpoch).TotalSeconds, deletedProp.Type);
        throw new ApplicationException("Unsupported deleted property type: " + deletedProp.Type);
    }

    /// <summary>
    /// Changes the entity in place and returns the same instance. Each encrypted property with a
    /// non-null value is read, turned into a string with ToString, passed through action and
    /// written back.
    /// </summary>
    private TEntity ProcessEncryptedProperties(TEntity obj, Func<string, string> action)
    {
        // A null entity from the store returns at once, which is why Get of a missing id succeeds
        // with a null model.
        if (EqualityComparer<TEntity>.Default.Equals(obj, default))
        {
            return default;
        }

        if (_context.Collection.EncryptedProperties.Count > 0)
        {
            foreach (var p in _context.Collection.EncryptedProperties)
            {
                var val = obj.GetPropertyValue(p);
                // Null values are skipped, so they stay null instead of being encrypted or
                // decrypted.
                if (val != null) obj.SetPropertyValue(p, action.Invoke(val.ToString()));
            }
        }

        return obj;
    }
}
