// Stand-in for Volo.Abp.Ddd.Application, which no registry serves: the DTOs, the app-service interfaces and a CrudAppService over an EF Core DbContext.
using System.ComponentModel.DataAnnotations;
using System.Linq.Dynamic.Core;
using Mapster;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.Application.Dtos;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Entities;

namespace Volo.Abp.Application.Dtos
{
    public class EntityDto<TKey>
    {
        public TKey Id { get; set; }
    }

    public class ListResultDto<T>
    {
        public IReadOnlyList<T> Items { get; set; } = new List<T>();
    }

    public class PagedResultDto<T> : ListResultDto<T>
    {
        public long TotalCount { get; set; }
    }

    public class PagedAndSortedResultRequestDto
    {
        [Range(0, int.MaxValue)]
        public int SkipCount { get; set; }

        /// <summary>
        /// In this stub the upper bound is a fixed attribute. ABP instead checks it during
        /// validation against the settable static MaxMaxResultCount, which is 1000 by default.
        /// </summary>
        [Range(1, 1000)]
        public int MaxResultCount { get; set; } = 10;

        public string Sorting { get; set; }
    }
}

namespace Volo.Abp.Application.Services
{
    public interface IApplicationService : IRemoteService
    {
    }

    public interface IReadOnlyAppService<TGetOutputDto, TGetListOutputDto, in TKey, in TGetListInput> : IApplicationService
    {
        Task<TGetOutputDto> GetAsync(TKey id);
        Task<PagedResultDto<TGetListOutputDto>> GetListAsync(TGetListInput input);
    }

    public interface ICreateAppService<TGetOutputDto, in TCreateInput> : IApplicationService
    {
        Task<TGetOutputDto> CreateAsync(TCreateInput input);
    }

    public interface IUpdateAppService<TGetOutputDto, in TKey, in TUpdateInput> : IApplicationService
    {
        Task<TGetOutputDto> UpdateAsync(TKey id, TUpdateInput input);
    }

    public interface IDeleteAppService<in TKey> : IApplicationService
    {
        Task DeleteAsync(TKey id);
    }

    public interface ICrudAppService<TEntityDto, in TKey, in TGetListInput, in TCreateInput, in TUpdateInput>
        : IReadOnlyAppService<TEntityDto, TEntityDto, TKey, TGetListInput>, ICreateAppService<TEntityDto, TCreateInput>,
          IUpdateAppService<TEntityDto, TKey, TUpdateInput>, IDeleteAppService<TKey>
    {
    }

    public abstract class ApplicationService : IApplicationService, ITransientDependency
    {
    }

    public abstract class CrudAppService<TEntity, TEntityDto, TKey, TGetListInput, TCreateInput, TUpdateInput>
        : ApplicationService, ICrudAppService<TEntityDto, TKey, TGetListInput, TCreateInput, TUpdateInput>
        where TEntity : Entity<TKey>
        where TGetListInput : PagedAndSortedResultRequestDto
    {
        protected DbContext DbContext { get; }

        /// <summary>
        /// This stub takes a DbContext directly, unlike ABP's CrudAppService, which works through
        /// an IRepository.
        /// </summary>
        protected CrudAppService(DbContext dbContext) => DbContext = dbContext;

        public virtual async Task<TEntityDto> GetAsync(TKey id) => (await GetEntityByIdAsync(id)).Adapt<TEntityDto>();

        public virtual async Task<PagedResultDto<TEntityDto>> GetListAsync(TGetListInput input)
        {
            var query = CreateFilteredQuery(input);
            var entities = await query.OrderBy(input.Sorting.IsNullOrWhiteSpace() ? "Id" : input.Sorting)
                .PageBy(input.SkipCount, input.MaxResultCount).ToListAsync();
            return new PagedResultDto<TEntityDto> { TotalCount = await query.CountAsync(), Items = entities.Adapt<List<TEntityDto>>() };
        }

        public virtual async Task<TEntityDto> CreateAsync(TCreateInput input)
        {
            var entity = input.Adapt<TEntity>();
            DbContext.Add(entity);
            await DbContext.SaveChangesAsync();
            return entity.Adapt<TEntityDto>();
        }

        public virtual async Task<TEntityDto> UpdateAsync(TKey id, TUpdateInput input)
        {
            var entity = input.Adapt(await GetEntityByIdAsync(id));
            await DbContext.SaveChangesAsync();
            return entity.Adapt<TEntityDto>();
        }

        public virtual async Task DeleteAsync(TKey id)
        {
            // A missing id throws EntityNotFoundException in this stub. ABP's delete by id returns
            // quietly when no entity is found.
            DbContext.Remove(await GetEntityByIdAsync(id));
            await DbContext.SaveChangesAsync();
        }

        protected virtual IQueryable<TEntity> CreateFilteredQuery(TGetListInput input) => DbContext.Set<TEntity>();

        protected virtual async Task<TEntity> GetEntityByIdAsync(TKey id)
            => await DbContext.Set<TEntity>().FirstOrDefaultAsync(e => e.Id.Equals(id)) ?? throw new EntityNotFoundException(typeof(TEntity), id);
    }
}
