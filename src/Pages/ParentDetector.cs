/*
 * Tests whether a page node is, or lies below, a given page. It walks up the Parent chain, and a
 * per-instance cache maps child ids to parents. A cache miss loads all siblings of the node at
 * once, so later lookups among those siblings skip the page query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalrivel.Sitefinity.Utils.Headless.Managers.Interfaces;
using Zalrivel.Sitefinity.Utils.Headless.Pages.Interfaces;
using Telerik.Sitefinity.Modules.Pages;
using Telerik.Sitefinity.Pages.Model;

namespace Zalrivel.Sitefinity.Utils.Headless.Pages
{
    public class ParentDetector : IParentDetector
    {
        /// <summary>
        /// Created lazily on first use and kept for the life of this instance. A null value marks a
        /// node with no parent.
        /// </summary>
        private IDictionary<Guid, PageNode> _parentCache { get; set; }
        private readonly ISitefinityManagerFactory _sitefinityManagerFactory;
        
        public ParentDetector(ISitefinityManagerFactory sitefinityManagerFactory)
        {
            _sitefinityManagerFactory = sitefinityManagerFactory;
        }
        
        public bool IsChild(PageNode child, Guid parentId)
        {
            child = child ?? throw new ArgumentNullException(nameof(child));
            
            // Guid.Empty is rejected because it can never identify a real parent.
            if (parentId == Guid.Empty)
            {
                throw new ArgumentException("Invalid parentId");
            }
            
            // A node counts as a child of itself.
            if (child.Id == parentId)
            {
                return true;
            }
            
            var parent = GetParent(child);
            
            if (parent == null)
            {
                return false;
            }
            
            if (parent.Id == parentId)
            {
                return true;
            }
            
            // Recurses on the Parent property, so each level repeats the cached parent lookup
            // until a match or the root is reached.
            return IsChild(child.Parent, parentId);
        }
        
        private PageNode GetParent(PageNode child)
        {
            if (_parentCache == null)
            {
                _parentCache = new Dictionary<Guid, PageNode>();
            }
            
            // On a miss, every node whose ParentId matches this parent is cached against it in one
            // query.
            if (!_parentCache.ContainsKey(child.Id))
            {
                var parent = child.Parent;
                
                if (parent == null)
                {
                    _parentCache[child.Id] = null;
                    return null;
                }
                
                var parentChildIds = GetPageManager()
                                    .GetPageNodes()
                                    .Where(x => x.ParentId == parent.Id)
                                    .Select(x => x.Id)
                                    .ToList();
                
                foreach (var parentChildId in parentChildIds)
                {
                    // Existing entries are kept, so earlier cache results are never overwritten.
                    if (!_parentCache.ContainsKey(parentChildId))
                    {
                        _parentCache[parentChildId] = parent;
                    }
                }
            }
            
            return _parentCache[child.Id];
        }
        
        /// <summary>
        /// Virtual, so a subclass can supply a different PageManager.
        /// </summary>
        protected virtual PageManager GetPageManager()
        {
            return _sitefinityManagerFactory.GetManager<PageManager>();
        }
    }
}
