/*
 * Gathers paging, sorting, total-count, subclass and extension filter options into a query-string
 * collection, which subclasses turn into a route in Build. Each With method sets one key and
 * returns the same formatter so calls can be chained. Setting a key again replaces its earlier
 * value.
 */
using System;

namespace EPiServer.Social.Common.Rest
{
    public abstract class RouteFormatter
    {
        protected System.Collections.Specialized.NameValueCollection queryString;

        public RouteFormatter()
        {
            // ParseQueryString on an empty string gives an empty collection whose ToString writes
            // URL-encoded key=value pairs joined with &.
            queryString = System.Web.HttpUtility.ParseQueryString(string.Empty);
        }

        public abstract string Build();
    }

    public abstract class CriteriaRouteFormatter : RouteFormatter
    {
        public CriteriaRouteFormatter WithOffset(string offset)
        {
            // Null, empty or whitespace-only values leave the key out, as in the other string
            // options.
            if (!String.IsNullOrWhiteSpace(offset))
            {
                queryString["offset"] = offset;
            }

            return this;
        }

        public CriteriaRouteFormatter WithSize(string size)
        {
            if (!String.IsNullOrWhiteSpace(size))
            {
                queryString["size"] = size;
            }

            return this;
        }

        public CriteriaRouteFormatter WithCalculateTotalCount(bool calculateTotalCount)
        {
            // This key is always written, lower-cased so that bool.ToString's "True" becomes
            // "true".
            queryString["calculateTotalCount"] = calculateTotalCount.ToString().ToLower();

            return this;
        }

        public CriteriaRouteFormatter WithSort(string sort)
        {
            if (!String.IsNullOrWhiteSpace(sort))
            {
                queryString["sort"] = sort;
            }

            return this;
        }

        public CriteriaRouteFormatter WithExtensionType(string type)
        {
            if (!String.IsNullOrWhiteSpace(type))
            {
                queryString["extensionType"] = type;
            }

            return this;
        }

        public CriteriaRouteFormatter WithExtensionFilter(string filter)
        {
            if (!String.IsNullOrWhiteSpace(filter))
            {
                queryString["extensionFilter"] = filter;
            }

            return this;
        }

        public CriteriaRouteFormatter WithIncludeSubclasses(bool? includeSubclasses)
        {
            // A null value leaves the key out; otherwise the key becomes "true" or "false".
            if (includeSubclasses.HasValue)
            {
                queryString["includeSubclasses"] = includeSubclasses.ToString().ToLower();
            }

            return this;
        }
    }
}
