// Stand-in for the Adp framework's entities, local events, domain services and repositories,
// which can't be had: the called members only, handing the work on to EF Core.
using Adp.Domain.Entities.Auditing;
using Adp.Domain.Entities.Events;
using Adp.EventBus;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using System.Linq.Expressions;

namespace Adp.Domain.Entities.Auditing
{
    public abstract class AuditedEntity
    {
        /// <summary>Set by the repository when the row is inserted; kept on later updates.</summary>
        public DateTime CreationTime { get; set; }
    }

    /// <summary>An empty Guid Id is given a new value by EF Core when the entity is added.</summary>
    public abstract class AuditedEntity<TKey> : AuditedEntity
    {
        public TKey Id { get; set; } = default!;
    }
}

namespace Adp.Domain.Entities.Events
{
    public class EntityChangedEventData<TEntity>(TEntity entity)
    {
        public TEntity Entity { get; } = entity;
    }
}

namespace Adp.EventBus
{
    public interface ILocalEventHandler<in TEvent>
    {
        Task HandleEventAsync(TEvent eventData);
    }
}

namespace Adp.Domain.Services
{
    public abstract class DomainService
    {
    }
}

namespace Adp.Domain.Repositories
{
    public interface IRepository<TEntity> where TEntity : class
    {
        IAsyncQueryableExecuter AsyncExecuter { get; }

        Task<TEntity> AddAsync(TEntity entity, bool autoSave = false, CancellationToken cancellationToken = default);

        Task<TEntity> UpdateAsync(TEntity entity, bool autoSave = false, CancellationToken cancellationToken = default);

        Task RemoveAsync(TEntity entity, bool autoSave = false, CancellationToken cancellationToken = default);

        Task<TEntity?> FirstOrDefaultAsync(Expression<Func<TEntity, bool>> predicate, CancellationToken cancellationToken = default);

        Task<bool> AnyAsync(Expression<Func<TEntity, bool>> predicate, CancellationToken cancellationToken = default);

        Task<IQueryable<TEntity>> GetQueryableAsync(CancellationToken cancellationToken = default);
    }

    public interface IAsyncQueryableExecuter
    {
        Task<List<T>> ToListAsync<T>(IQueryable<T> queryable, CancellationToken cancellationToken = default);

        Task<T?> FirstOrDefaultAsync<T>(IQueryable<T> queryable, CancellationToken cancellationToken = default);

        Task<double> SumAsync(IQueryable<double> queryable, CancellationToken cancellationToken = default);
    }

    public class EfCoreAsyncQueryableExecuter : IAsyncQueryableExecuter
    {
        public Task<List<T>> ToListAsync<T>(IQueryable<T> queryable, CancellationToken cancellationToken = default)
            => EntityFrameworkQueryableExtensions.ToListAsync(queryable, cancellationToken);

        public Task<T?> FirstOrDefaultAsync<T>(IQueryable<T> queryable, CancellationToken cancellationToken = default)
            => EntityFrameworkQueryableExtensions.FirstOrDefaultAsync(queryable, cancellationToken);

        public Task<double> SumAsync(IQueryable<double> queryable, CancellationToken cancellationToken = default)
            => EntityFrameworkQueryableExtensions.SumAsync(queryable, cancellationToken);
    }

    /// <summary>
    /// Works on the scope's one DbContext, so repositories of one scope can be joined in a query.
    /// After each save it publishes <see cref="EntityChangedEventData{TEntity}"/> to every local
    /// handler of the scope.
    /// </summary>
    public class EfCoreRepository<TEntity>(DbContext dbContext, IServiceProvider serviceProvider)
        : IRepository<TEntity> where TEntity : class
    {
        public IAsyncQueryableExecuter AsyncExecuter { get; } = new EfCoreAsyncQueryableExecuter();

        public async Task<TEntity> AddAsync(TEntity entity, bool autoSave = false, CancellationToken cancellationToken = default)
        {
            if (entity is AuditedEntity audited)
                audited.CreationTime = DateTime.Now;
            dbContext.Set<TEntity>().Add(entity);
            await SaveAsync(entity, autoSave, cancellationToken);
            return entity;
        }

        public async Task<TEntity> UpdateAsync(TEntity entity, bool autoSave = false, CancellationToken cancellationToken = default)
        {
            var entry = dbContext.Set<TEntity>().Update(entity);
            if (entity is AuditedEntity)
                entry.Property(nameof(AuditedEntity.CreationTime)).IsModified = false;
            await SaveAsync(entity, autoSave, cancellationToken);
            return entity;
        }

        public async Task RemoveAsync(TEntity entity, bool autoSave = false, CancellationToken cancellationToken = default)
        {
            dbContext.Set<TEntity>().Remove(entity);
            await SaveAsync(entity, autoSave, cancellationToken);
        }

        public Task<TEntity?> FirstOrDefaultAsync(Expression<Func<TEntity, bool>> predicate, CancellationToken cancellationToken = default)
            => dbContext.Set<TEntity>().FirstOrDefaultAsync(predicate, cancellationToken);

        public Task<bool> AnyAsync(Expression<Func<TEntity, bool>> predicate, CancellationToken cancellationToken = default)
            => dbContext.Set<TEntity>().AnyAsync(predicate, cancellationToken);

        public Task<IQueryable<TEntity>> GetQueryableAsync(CancellationToken cancellationToken = default)
            => Task.FromResult<IQueryable<TEntity>>(dbContext.Set<TEntity>());

        private async Task SaveAsync(TEntity entity, bool autoSave, CancellationToken cancellationToken)
        {
            if (!autoSave)
                return;
            await dbContext.SaveChangesAsync(cancellationToken);
            var eventData = new EntityChangedEventData<TEntity>(entity);
            foreach (var handler in serviceProvider.GetServices<ILocalEventHandler<EntityChangedEventData<TEntity>>>())
                await handler.HandleEventAsync(eventData);
        }
    }
}
