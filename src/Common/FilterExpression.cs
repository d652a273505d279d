/*
 * The filter expression model: a tree of logical, comparison, field and value nodes. Each concrete
 * node's Accept calls the visitor's Visit overload for its own type.
 */
namespace EPiServer.Social.Common
{
    /// <summary>
    /// Callers reach a node's concrete type through Accept rather than by type checks. Accept calls
    /// back the visitor overload for that node.
    /// </summary>
    public abstract class FilterExpression
    {
        public abstract void Accept(FilterExpressionVisitor visitor);
    }

    /// <summary>
    /// Every visitor must implement all 17 overloads. A new node class needs an overload here,
    /// which forces each existing visitor to handle it.
    /// </summary>
    public abstract class FilterExpressionVisitor
    {
        /// <summary>
        /// Catches calls made with a node typed only as FilterExpression, such as
        /// Visit(expression.Left). To reach the specific overload, call Left.Accept(visitor)
        /// instead.
        /// </summary>
        public abstract void Visit(FilterExpression expression);
        public abstract void Visit(AndExpression expression);
        public abstract void Visit(OrExpression expression);
        public abstract void Visit(EqualToExpression expression);
        public abstract void Visit(ContainsExpression expression);
        public abstract void Visit(AnyExpression expression);
        public abstract void Visit(GreaterThanExpression expression);
        public abstract void Visit(GreaterThanOrEqualToExpression expression);
        public abstract void Visit(LessThanExpression expression);
        public abstract void Visit(LessThanOrEqualToExpression expression);
        public abstract void Visit(FieldExpression expression);
        public abstract void Visit(BooleanValueExpression expression);
        public abstract void Visit(DateTimeValueExpression expression);
        public abstract void Visit(DoubleValueExpression expression);
        public abstract void Visit(IntegerValueExpression expression);
        public abstract void Visit(StringValueExpression expression);
        public abstract void Visit(EnumerableValueExpression expression);
    }
}
