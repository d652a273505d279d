/*
 * Turns a filter expression tree into a tree of ExtensionFilter nodes and can write such a tree as
 * JSON. It works as a visitor: Adapt calls Visit, each expression's Accept calls back into the
 * matching typed overload, and each overload leaves its result in the adaptedFilter field instead
 * of returning it. Composite nodes visit each child in turn and copy the field out straight after.
 * The field therefore acts as a single return slot that nested visits overwrite.
 */
using EPiServer.Social.Common.Rest.Contracts;

using Newtonsoft.Json;

using System;
using System.Collections.Generic;
using System.Linq;

namespace EPiServer.Social.Common.Rest
{
    public class FilterExpressionAdapter : FilterExpressionVisitor
    {
        /// <summary>
        /// Provides access to serializer settings so results will match the REST services <see cref="Contracts.ExtensionFilter"/> type.
        /// </summary>
        private static JsonSerializerSettings serializerSettings = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.None,
            NullValueHandling = NullValueHandling.Include
        };

        private readonly FieldNameResolver fieldNameResolver;
        /// <summary>
        /// Holds the result of the most recent visit; because it is an instance field, its value
        /// carries over between Adapt calls until the next visit replaces it.
        /// </summary>
        private ExtensionFilter adaptedFilter;

        public FilterExpressionAdapter()
        {
            fieldNameResolver = new FieldNameResolver();
        }

        /// <summary>
        /// For a.b equal to 5, the result is an "eq" node whose children are a "field" node with
        /// Value "a.b" and a "value" node with Value 5.
        /// </summary>
        public virtual ExtensionFilter Adapt(FilterExpression expression)
        {
            Visit(expression);
            return adaptedFilter;
        }

        public string Adapt(ExtensionFilter filter)
        {
            // Because null values are included, properties left null are written as JSON null
            // instead of being omitted.
            return JsonConvert.SerializeObject(filter, Formatting.None, serializerSettings);
        }

        public override void Visit(FilterExpression expression)
        {
            // Accept dispatches to the overload for the expression's concrete type, and that
            // overload sets adaptedFilter.
            expression.Accept(this);
        }

        public override void Visit(AndExpression expression)
        {
            var adaptedFilters = new List<ExtensionFilter>();

            foreach (var innerExpression in expression.Expressions)
            {
                innerExpression.Accept(this);

                // Each child's result must be taken from adaptedFilter right after its own Accept,
                // before the next child overwrites it. An And with no children yields an "and"
                // node with an empty list.
                adaptedFilters.Add(adaptedFilter);
            }

            adaptedFilter = new ExtensionFilter
            {
                Type = "and",
                Children = adaptedFilters,
            };
        }

        public override void Visit(OrExpression expression)
        {
            var adaptedFilters = new List<ExtensionFilter>();

            foreach (var innerExpression in expression.Expressions)
            {
                // This collects children one by one, as in the And case, and builds an "or" node.
                innerExpression.Accept(this);

                adaptedFilters.Add(adaptedFilter);
            }

            adaptedFilter = new ExtensionFilter
            {
                Type = "or",
                Children = adaptedFilters,
            };
        }

        public override void Visit(EqualToExpression expression)
        {
            // The operator names in these overloads ("eq", "in", "any", "gt", "gte", "lt", "lte")
            // become the node Type, and the two operands become its children in left-then-right
            // order.
            adaptedFilter = BuildBinaryExtensionFilter(expression, "eq");
        }

        public override void Visit(ContainsExpression expression)
        {
            adaptedFilter = BuildBinaryExtensionFilter(expression, "in");
        }

        public override void Visit(AnyExpression expression)
        {
            adaptedFilter = BuildBinaryExtensionFilter(expression, "any");
        }

        public override void Visit(EnumerableValueExpression expression)
        {
            adaptedFilter = BuildExtensionFilterForEnumerableValueExpression(expression);
        }

        public override void Visit(GreaterThanExpression expression)
        {
            adaptedFilter = BuildBinaryExtensionFilter(expression, "gt");
        }

        public override void Visit(GreaterThanOrEqualToExpression expression)
        {
            adaptedFilter = BuildBinaryExtensionFilter(expression, "gte");
        }

        public override void Visit(LessThanExpression expression)
        {
            adaptedFilter = BuildBinaryExtensionFilter(expression, "lt");
        }

        public override void Visit(LessThanOrEqualToExpression expression)
        {
            adaptedFilter = BuildBinaryExtensionFilter(expression, "lte");
        }

        public override void Visit(FieldExpression expression)
        {
            // Parents are joined with dots, so a field city under address gives "address.city".
            var fieldName = this.fieldNameResolver.Resolve(expression);

            adaptedFilter = new ExtensionFilter
            {
                Type = "field",
                Value = fieldName,
            };
        }

        public override void Visit(BooleanValueExpression expression)
        {
            // The value overloads differ only in the value type. Integers are read as long, so
            // whole numbers are carried as 64-bit values.
            adaptedFilter = BuildValueExtensionFilter<bool>(expression);
        }

        public override void Visit(DateTimeValueExpression expression)
        {
            adaptedFilter = BuildValueExtensionFilter<DateTime>(expression);
        }

        public override void Visit(DoubleValueExpression expression)
        {
            adaptedFilter = BuildValueExtensionFilter<double>(expression);
        }

        public override void Visit(IntegerValueExpression expression)
        {
            adaptedFilter = BuildValueExtensionFilter<long>(expression);
        }

        public override void Visit(StringValueExpression expression)
        {
            adaptedFilter = BuildValueExtensionFilter<string>(expression);
        }

        /// <summary>
        /// Visits a binary expression, adapts both sides of it, and builds an extension filter with it.
        /// </summary>
        /// <param name="expression">The binary expression to visit.</param>
        /// <param name="extensionFilterType">Extension filter type to build.</param>
        /// <returns>Extension filter of specified type, containing adapted left and right hand sides of expression.</returns>
        private ExtensionFilter BuildBinaryExtensionFilter(BinaryExpression expression, string extensionFilterType)
        {
            expression.Left.Accept(this);
            // The left result must be saved before the right side is visited, because that visit
            // replaces adaptedFilter.
            var leftSideExtensionFilter = adaptedFilter;

            expression.Right.Accept(this);
            var rightSideExtensionFilter = adaptedFilter;

            return new ExtensionFilter
            {
                Type = extensionFilterType,
                Children = new List<ExtensionFilter>
                {
                    leftSideExtensionFilter,
                    rightSideExtensionFilter,
                }
            };
        }

        /// <summary>
        /// Visits a value type expression and builds an extension filter from it.
        /// </summary>
        /// <typeparam name="T">Value type of expression.</typeparam>
        /// <param name="expression">Value type expression.</param>
        /// <returns>Extension filter for value type.</returns>
        private ExtensionFilter BuildValueExtensionFilter<T>(ValueExpression<T> expression)
        {
            // The value is stored untyped, so the serializer picks its JSON form from the runtime
            // value: a bool, number or string, or for DateTime, Json.NET's default ISO 8601 text.
            return new ExtensionFilter
            {
                Type = "value",
                Value = expression.Value
            };
        }

        /// <summary>
        /// Visits an enumerable value expression and builds a list extension filter for it.
        /// </summary>
        /// <param name="expression">Enumerable value expression</param>
        /// <returns>Extension filter for enumerable value type.</returns>
        private ExtensionFilter BuildExtensionFilterForEnumerableValueExpression(EnumerableValueExpression expression)
        {
            var childValues = new List<ExtensionFilter>();

            // The values are visited and copied out one by one, like And children, so the "list"
            // node keeps their order.
            expression.ValueExpressions.ToList().ForEach(ve =>
            {
                ve.Accept(this);
                childValues.Add(adaptedFilter);
            });

            return new ExtensionFilter
            {
                Type = "list",
                Children = childValues
            };
        }
    }
}
