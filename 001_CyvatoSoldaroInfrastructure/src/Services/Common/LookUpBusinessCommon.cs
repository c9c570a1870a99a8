/*
 * Provides generic create, read, update and delete operations for lookup entities derived from
 * BaseLookupEntity. It maps between entities and DTOs with AutoMapper and wraps every result
 * through the response message service. Entity types name their keys differently, so the methods
 * find an int property ending in "Code" by reflection and build LINQ expressions on it at run
 * time; GetEntityByCodeAsync therefore underlies lookup, edit and soft delete by id. Creation
 * stamps the created fields through LogRowRegister, while edits and soft deletes stamp the updated
 * fields through LogRowEdit before saving through the repository.
 */
using AutoMapper;
using Core.Common.Dto;
using Application.IBusiness.Common;
using Cyvato.Soldaro.Core.Common.Dto;
using Cyvato.Soldaro.Core.Common.Helper;
using Cyvato.Soldaro.Core.Common.Interface;
using Cyvato.Soldaro.Core.Common.Response;
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Interfaces.Common;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;

namespace Cyvato.Soldaro.Infrastructure.Services.Common
{
    public partial class LookUpBusinessCommon<T, TDtoGet, TEdit, TPagination> : ILookUpBusinessCommon<T, TDtoGet, TEdit, TPagination>
        where T : BaseLookupEntity
        where TDtoGet : class
        where TEdit : class
        where TPagination : IPaginationParam
    {
        /// <summary>
        /// Injected collaborators are protected so derived lookup services can reuse the same
        /// repository, mapper, localizer, user and clock.
        /// </summary>
        protected readonly IRepositoryApp<T> _repo;
        protected readonly IMapper _mapper;
        protected readonly IGeneralResponseMessageService _iGeneralResponseMessageService;
        protected readonly IStringLocalizerCustom _localizer;
        protected readonly ICurrentUser _iCurrentUser;
        protected readonly IClockService _iClockService;

        public LookUpBusinessCommon(IRepositoryApp<T> repo, IMapper mapper, IGeneralResponseMessageService responseMessageService, IStringLocalizerCustom localizer, ICurrentUser currentUser, IClockService clockService)
        {
            _repo = repo;
            _mapper = mapper;
            _iGeneralResponseMessageService = responseMessageService;
            _localizer = localizer;
            _iCurrentUser = currentUser;
            _iClockService = clockService;
        }

        /// <summary>
        /// Synchronous creation: maps the edit DTO to a new entity, assigns the next sequential
        /// code, stamps creation data, then adds and saves in one call.
        /// </summary>
        public virtual GeneralResponse RegisterLookupNoAsync(TEdit TRegister)
        {
            var entity = _mapper.Map<T>(TRegister);
            SetNextCode(ref entity);
            LogRowRegister(ref entity);
            _repo.Add(entity);
            _repo.SaveAll();
            return _iGeneralResponseMessageService.SuccessMessage(_localizer["successCreated"]);

        }

        /// <summary>
        /// Same steps as RegisterLookupNoAsync, but it awaits SaveAllAsync instead of saving
        /// synchronously.
        /// </summary>
        public virtual async Task<GeneralResponse> RegisterLookupAsync(TEdit TRegister)
        {

            var entity = _mapper.Map<T>(TRegister);
            SetNextCode(ref entity);
            LogRowRegister(ref entity);
            _repo.Add(entity);
            await _repo.SaveAllAsync();
            return _iGeneralResponseMessageService.SuccessMessage(_localizer["successCreated"]);

        }

        /// <summary>
        /// Skips SetNextCode, so the code keeps whatever value the mapper copied from the DTO; the
        /// success response carries no localized text.
        /// </summary>
        public virtual GeneralResponse RegisterWithOutSetNextCodeNoAsync(TEdit TRegister)
        {
            var entity = _mapper.Map<T>(TRegister);
            LogRowRegister(ref entity);
            _repo.Add(entity);
            _repo.SaveAll();
            return _iGeneralResponseMessageService.SuccessMessage();
        }

        /// <summary>
        /// The code property must end in the type name without "Tb" plus "Code" and be an int; for
        /// TbCity that is "CityCode". If GetMaxCodeFromDb returns 7, the entity gets 8.
        /// </summary>
        public void SetNextCode(ref T entity)
        {
            // Extraer el nombre de la propiedad esperada
            var propName = typeof(T).Name.Replace("Tb", string.Empty);

            // Buscar propiedad que termine en "Code" y sea de tipo int
            var codeProp = typeof(T)
                .GetProperties()
                .FirstOrDefault(p => p.Name.EndsWith(propName + "Code") &&
                                     p.PropertyType == typeof(int));

            // With no matching property the entity is left untouched and no error is raised.
            if (codeProp != null)
            {
                // Obtener el último valor desde la base de datos
                int maxCode = GetMaxCodeFromDb(codeProp.Name);

                // Asignar el siguiente código
                codeProp.SetValue(entity, maxCode + 1);
            }
        }

        /// <summary>
        /// Looks the entity up by its dynamic code property rather than by primary key, then maps
        /// it to TDtoGet.
        /// </summary>
        public virtual async Task<GeneralResponse> GetByIdAsync(int id)
        {
            var entity = await GetEntityByCodeAsync(id);

            if (entity == null)
            {
                // A missing entity is reported with status 400, as in Edit and both delete-by-id
                // methods.
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], 400);
            }

            var result = _mapper.Map<TDtoGet>(entity);

            return _iGeneralResponseMessageService.SuccessMessage(result);

        }

        /// <summary>
        /// Builds one deferred query: exclude soft-deleted rows, apply Filter and Sort, then
        /// ProjectTo turns it into a DTO query before PagedList pages it by PageNumber and
        /// PageSize.
        /// </summary>
        public virtual async Task<GeneralResponsePagination> Get(TPagination paginationParam)
        {
            var entities = _repo.GetAll(e => !e.IsDeleted);
            Filter(ref entities, paginationParam);
            Sort(ref entities, paginationParam);
            var entityPaginate = await PagedList<TDtoGet>.CreateAsync(_mapper.ProjectTo<TDtoGet>(entities), paginationParam.PageNumber, paginationParam.PageSize);
            return _iGeneralResponseMessageService.SuccessMessagePagination(entityPaginate, entityPaginate.TotalItems);
        }

        /// <summary>
        /// Loads every active, not-deleted row into memory, then reads code and name through
        /// reflection. This code search takes any int property ending in "Code", unlike the
        /// stricter name match in SetNextCode.
        /// </summary>
        public virtual async Task<GeneralResponse> GetDropDown()
        {
            var entities = await _repo.GetAll().Where(e => !e.IsDeleted && e.IsActive).ToListAsync();

            // Buscar la propiedad que termina en "Code" y es de tipo int
            var codeProperty = typeof(T).GetProperties()
                .FirstOrDefault(p => p.Name.EndsWith("Code") && p.PropertyType == typeof(int));

            // Buscar la propiedad del nombre (termina en "Name" o coincide con el nombre de la clase)
            var nameProperty = FindProperty();
            // Both properties are needed to build an item, so the call fails with status 400
            // instead of returning partial data.
            if (codeProperty == null || nameProperty == null)
            {
                return   _iGeneralResponseMessageService.ErrorMessage(_localizer["requiredPropertiesNotFound"], 400);
 
            }

            // Proyectar el resultado a la lista de Code y Name
            var result = entities
                .Select(e => new BaseCodeListDto()
                {
                    Code = (int)codeProperty.GetValue(e),
                    Name = (string)nameProperty.GetValue(e)
                })
                .ToList();
            // The name property must be a string, or the cast in the projection above throws.
            return _iGeneralResponseMessageService.SuccessMessage(result);
        }

        /// <summary>
        /// Picks the first property whose name ends in "Name", ignoring case; failing that, a
        /// property named like the type without "Tb", so TbCountry falls back to "Country". It
        /// returns null when neither exists.
        /// </summary>
        private PropertyInfo FindProperty()
        {
            var properties = typeof(T).GetProperties();

            // Buscar la propiedad que termina con "Name" primero
            var nameProperty = properties.FirstOrDefault(p => p.Name.EndsWith("Name", StringComparison.OrdinalIgnoreCase));
            if (nameProperty != null)
            {
                return nameProperty;
            }

            // Si no existe, buscar una propiedad con el mismo nombre que la clase (ej. TbUser -> User)
            var typeName = typeof(T).Name.Replace("Tb", string.Empty);
            var typeNameProperty = properties.FirstOrDefault(p => p.Name.Equals(typeName, StringComparison.OrdinalIgnoreCase));
            if (typeNameProperty != null)
            {
                return typeNameProperty;
            }
            return null;
        }

        /// <summary>
        /// AutoMapper copies the edit DTO onto the tracked entity already loaded, then the update
        /// stamp is applied and the change saved.
        /// </summary>
        public virtual async Task<GeneralResponse> Edit(int id, TEdit entityEdit)
        {
            var entity = await GetEntityByCodeAsync(id);

            if (entity == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], 400);
            }
            _mapper.Map(entityEdit, entity);

            LogRowEdit(ref entity);
            _repo.Update(entity);
            await _repo.SaveAllAsync();
            return _iGeneralResponseMessageService.SuccessMessage(_localizer["successedit"]);

        }

        /// <summary>
        /// Removes the row through _repo.Delete instead of setting IsDeleted.
        /// </summary>
        public virtual async Task<GeneralResponse> DeleteById(int id)
        {
            var entity = await GetEntityByCodeAsync(id);

            if (entity == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], 400);
            }
            _repo.Delete(entity);
            await _repo.SaveAllAsync();
            return _iGeneralResponseMessageService.SuccessMessage(_localizer["successdelete"]);

        }

        /// <summary>
        /// An entity already flagged as deleted is not saved again, but the call still reports
        /// success.
        /// </summary>
        public virtual async Task<GeneralResponse> DeleteSoftById(int id)
        {
            var entity = await GetEntityByCodeAsync(id);
            if (entity == null)
            {
                return _iGeneralResponseMessageService.ErrorMessage(_localizer["notfound"], 400);
            }

            if(entity.IsDeleted == false)
            {
                entity.IsDeleted = true;
                LogRowEdit(ref entity);
                _repo.Update(entity);
                await _repo.SaveAllAsync();
            }
  
            return _iGeneralResponseMessageService.SuccessMessage(_localizer["successdelete"]);
        }

        /// <summary>
        /// Ids with no matching entity are skipped silently. All found rows are updated and saved
        /// in a single SaveAllAsync; an empty or all-missing array writes nothing but still
        /// succeeds.
        /// </summary>
        public virtual async Task<GeneralResponse> DeleteRangeSoft(int[] arrayObjects)
        {
            List<T> entities = new List<T>();
            foreach (int id in arrayObjects)
            {
                var entity = await GetEntityByCodeAsync(id);
                if (entity != null)
                {
                    entity.IsDeleted = true;
                    LogRowEdit(ref entity);
                    entities.Add(entity);
                }
            }
            if (entities.Any())
            {
                _repo.UpdateRange(entities);
                await _repo.SaveAllAsync();
            }
            return _iGeneralResponseMessageService.SuccessMessage();
        }

        /// <summary>
        /// CreatedBy reads Id!.Value, so a current user with a null Id makes Nullable.Value throw
        /// InvalidOperationException before anything is added.
        /// </summary>
        public void LogRowRegister(ref T entity)
        {
            entity.CreatedDate = _iClockService.Now;
            entity.CreatedBy = _iCurrentUser.Id!.Value;
        }

        /// <summary>
        /// Unlike LogRowRegister, UpdatedBy takes the nullable Id as-is, so no exception is raised
        /// when it is null.
        /// </summary>
        public void LogRowEdit(ref T entity)
        {
            entity.UpdatedBy = _iCurrentUser.Id;
            entity.UpdatedDate = _iClockService.Now;
        }

        /// <summary>
        /// Builds the predicate entity =&gt; entity.XCode == code at run time, so the repository
        /// can translate it into a query; with code 5 and property CityCode it filters CityCode ==
        /// 5.
        /// </summary>
        public virtual async Task<T> GetEntityByCodeAsync(int code)
        {
            // Obtiene la propiedad 'Code' dinámicamente
            var codeProperty = typeof(T).GetProperties()
                .FirstOrDefault(p => p.Name.EndsWith("Code") && p.PropertyType == typeof(int));

            // Any lookup type without an int property ending in "Code" fails here, and so do every
            // by-id method that relies on this one.
            if (codeProperty == null)
                throw new InvalidOperationException("No se encontró una propiedad 'Code' en la entidad.");

            // Crea la expresión lambda
            var parameter = Expression.Parameter(typeof(T), "entity");
            var propertyAccess = Expression.Property(parameter, codeProperty);
            var equals = Expression.Equal(propertyAccess, Expression.Constant(code));
            var lambda = Expression.Lambda<Func<T, bool>>(equals, parameter);

            // Ejecuta la consulta
            return await _repo.Get(lambda);
        }

      

        /// <summary>
        /// Hook that Get calls between the not-deleted filter and Sort; in this class it leaves the
        /// query unchanged.
        /// </summary>
        public virtual void Filter(ref IQueryable<T> entities, TPagination paginationParam)
        {


        }


        public virtual void Sort(ref IQueryable<T> entities, TPagination paginationParam)
        {

            // Sorting happens only when both FilterType, the property name to sort on, and
            // SortType are non-empty.
            if (!string.IsNullOrEmpty(paginationParam.FilterType) && !string.IsNullOrEmpty(paginationParam.SortType))
            {
                var parameter = Expression.Parameter(typeof(T), "x");
                // PropertyOrField throws ArgumentException if FilterType names no member of T.
                var propertyExpression = Expression.PropertyOrField(parameter, paginationParam.FilterType);
                var lambda = Expression.Lambda(propertyExpression, parameter);

                // Only the exact string "asc" sorts ascending; any other non-empty value, such as
                // "ASC" or "desc", gives OrderByDescending.
                string methodOrder = paginationParam.SortType == "asc" ? "OrderBy" : "OrderByDescending";
                // Queryable has two OrderBy overloads, and only the one without a comparer takes
                // two parameters, so Single() finds exactly one. It is closed over T and the
                // property type, giving OrderBy<TbCity, string> for a string Name.
                var orderMethod = typeof(Queryable).GetMethods()
                    .Where(m => m.Name == methodOrder)
                    .Where(m => m.GetParameters().Length == 2)
                    .Single()
                    .MakeGenericMethod(typeof(T), propertyExpression.Type);

                // The sorted query replaces the caller's query through the ref parameter.
                entities = (IQueryable<T>)orderMethod.Invoke(null, new object[] { entities, lambda })!;
            }


      
        }


        /// <summary>
        /// Fetches each id through _repo.GetByIdAsync instead of the code lookup, then flags the
        /// found rows as deleted and saves them in one batch, like DeleteRangeSoft.
        /// </summary>
        public virtual async Task<GeneralResponse> DeleteRange(int[] arrayObjects)
        {
            List<T> entities = new List<T>();
            foreach (int id in arrayObjects)
            {
                var entity = await _repo.GetByIdAsync(id);
                if (entity != null)
                {
                    entity.IsDeleted = true;
                    LogRowEdit(ref entity);
                    entities.Add(entity);
                }
            }
            if (entities.Any())
            {
                _repo.UpdateRange(entities);
                await _repo.SaveAllAsync();
            }
            return _iGeneralResponseMessageService.SuccessMessage();
        }
    }
}
