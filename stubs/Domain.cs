// Stand-in for Volo.Abp.Ddd.Domain, which no registry serves: the entity base and its not-found exception.
namespace Volo.Abp.Domain.Entities;

public abstract class Entity<TKey>
{
    public TKey Id { get; set; }
}

public class EntityNotFoundException : Exception
{
    public EntityNotFoundException(Type entityType, object id)
        : base($"There is no such an entity. Entity type: {entityType.FullName}, id: {id}")
    {
    }
}
