/*
 * Writes sort rules as one comma-separated string in which each rule is a direction sign followed
 * by a field identifier. A field found in the known-field map uses its mapped name. Any other
 * field gets a "~" prefix followed by its dotted path from FieldNameResolver, which keeps
 * user-defined fields apart from known ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace EPiServer.Social.Common.Rest
{
    /// <summary>
    /// An adapter class of sort information to string representations. 
    /// </summary>
    public class SortInfoAdapter
    {
        private const string AscendingDirectionIndicator = "+";
        private const string DescendingDirectionIndicator = "-";
        private const string UnknownFieldIndicator = "~";
        private const string SortRuleDelimiter = ",";
        private readonly Dictionary<SortField, string> knownFields;
        private readonly FieldNameResolver fieldNameResolver;

        public SortInfoAdapter() : this(new Dictionary<SortField, string>())
        {
        }

        public SortInfoAdapter(Dictionary<SortField, string> knownFields)
        {
            // The map is used as given, not copied, so later changes to it affect later calls.
            // Lookups depend on the dictionary's key equality for SortField.
            this.knownFields = knownFields;
            fieldNameResolver = new FieldNameResolver();
        }

        public string Adapt(IEnumerable<SortInfo> sortRules)
        {
            if (sortRules == null)
            {
                throw new ArgumentNullException("sortRules");
            }

            // For an ascending known field mapped to "created" and a descending unknown field
            // score, the result is "+created,-~score". An empty sequence gives "", and a null rule
            // in the sequence throws ArgumentNullException from the single-rule overload.
            return string.Join(SortRuleDelimiter, sortRules.Select(Adapt));
        }

        public string Adapt(SortInfo sortRule)
        {
            if (sortRule == null)
            {
                throw new ArgumentNullException("sortRule");
            }

            return (sortRule.Ascending ? AscendingDirectionIndicator : DescendingDirectionIndicator) + GetFieldIdentifier(sortRule.Field);
        }

        private string GetFieldIdentifier(SortField sortField)
        {
            if (!IsKnownField(sortField))
            {
                return GetIdentifierForUnknownField(sortField);
            }

            return GetIdentifierForKnownField(sortField);
        }

        private bool IsKnownField(SortField sortField)
        {
            return knownFields.ContainsKey(sortField);
        }

        private string GetIdentifierForKnownField(SortField sortField)
        {
            return knownFields[sortField];
        }

        /// <summary>
        /// Field identifier for unknown fields contain a leading identifier so that they don't conflict with known fields.
        /// </summary>
        /// <returns>Field identifier with leading identifier to indicate that this field is user-defined and not known by the rest service.</returns>
        private string GetIdentifierForUnknownField(SortField sortField)
        {
            return UnknownFieldIndicator + fieldNameResolver.Resolve(sortField.Field);
        }
    }
}
