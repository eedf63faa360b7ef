using Zalrivel.Sitefinity.Utils.Headless.Data.Entities;
using Zalrivel.Sitefinity.Utils.Headless.Data.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using Telerik.Sitefinity.Model;
using Telerik.Sitefinity.DynamicModules.Model;

namespace Zalrivel.Sitefinity.Utils.Headless.Data
{
    public abstract class EntityFactory<TEntity> : IEntityFactory<TEntity> where TEntity : Entity, new()
    {
        protected abstract void LoadFields(TEntity entity, DynamicContent content);

        public virtual IList<TEntity> BuildList(IQueryable<DynamicContent> contentQuery)
        {
            var list = contentQuery.ToList();
            return BuildList(list);
        }

        public virtual IList<TEntity> BuildList(IList<DynamicContent> contents)
        {
            return contents.Select(content => Build(content))
                           .ToList();
        }

        public virtual TEntity Build(DynamicContent content)
        {
            var item = new TEntity
            {
                Id = content.Id,
                MasterId = content.Status == Telerik.Sitefinity.GenericContent.Model.ContentLifecycleStatus.Master
                            ? content.Id
                            : content.OriginalContentId,
                Status = content.Status,
                Visible = content.Visible,
                Title = content.GetValue(TitleFieldName)?.ToString(),
                PublicationDate = content.PublicationDate,
                UrlName = content.UrlName,
                ContentItem = AssignContentItem ? content : null,
            };

            LoadFields(item, content);

            return item;
        }

        /// <summary>
        /// Not required (override to make false)
        /// </summary>
        protected virtual bool AssignContentItem => true;

        /// <summary>
        /// Defaults to "Title".  Set to either another field name or no field if no "Title" or "Name" or similar field exist.
        /// </summary>
        protected virtual string TitleFieldName => "Title";

        /// <summary>
        /// Stript wrapper around GetValue() for choice fields to ensure that the content or field is not null before getting the value 
        /// </summary>
        protected virtual string GetChoiceValue(DynamicContent content, string fieldName)
        {
            if (content == null)
            {
                throw new ArgumentNullException(nameof(content));
            }

            if (string.IsNullOrWhiteSpace(fieldName))
            {
                throw new ArgumentNullException(nameof(fieldName));
            }

            try
            {
                var field = content.GetValue<ChoiceOption>(fieldName);

                if (field == null)
                {
                    return null;
                }

                return field.PersistedValue;
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Not required.  
        /// 
        /// Used to change the value of the default content item 
        /// </summary>
        public virtual void LoadContent(DynamicContent content, TEntity entity)
        {
        }
    }
}
