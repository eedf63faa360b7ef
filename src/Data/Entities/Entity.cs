/*
 * Abstract base for entity models built from Sitefinity dynamic content, holding identity, title,
 * lifecycle status, visibility, publication date, URL name and the source DynamicContent item.
 */
using System;
using Telerik.Sitefinity.DynamicModules.Model;
using Telerik.Sitefinity.GenericContent.Model;

namespace Zalrivel.Sitefinity.Utils.Headless.Data.Entities
{
    public abstract class Entity
    {
        protected Entity()
        {
            // Seeds UrlName with a new GUID's 32 hex digits, dashes removed, so each instance
            // starts with its own default.
            this.UrlName = Guid.NewGuid().ToString().Replace("-", "");
        }

        public Guid Id { get; set; }

        public Guid MasterId { get; set; }

        public string Title { get; set; }

        public ContentLifecycleStatus Status { get; set; }

        public bool Visible { get; set; }

        public DateTime PublicationDate { get; set; }

        public string UrlName { get; set; }

        public DynamicContent ContentItem { get; set; }
    }
}
