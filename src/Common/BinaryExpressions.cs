/*
 * Comparisons between a left and a right operand, usually a field and a value.
 */
namespace EPiServer.Social.Common
{
    /// <summary>
    /// Left and Right are fixed once built (private setters). The constructor stores both operands
    /// as given, so a comparison can hold any node on either side, for example the field Rating on
    /// the left and the integer 3 on the right.
    /// </summary>
    public abstract class BinaryExpression : FilterExpression
    {
        protected BinaryExpression(FilterExpression left, FilterExpression right)
        {
            Left = left;
            Right = right;
        }

        public FilterExpression Left { get; private set; }
        public FilterExpression Right { get; private set; }
    }

    public class EqualToExpression : BinaryExpression
    {
        /// <summary>
        /// Each subclass repeats the same Accept body because overloads are chosen from the static
        /// type of this: here it binds to Visit(EqualToExpression). The same body in
        /// BinaryExpression would bind to Visit(FilterExpression), since the visitor has no
        /// BinaryExpression overload.
        /// </summary>
        public EqualToExpression(FilterExpression left, FilterExpression right) : base(left, right) { }

        public override void Accept(FilterExpressionVisitor visitor) { visitor.Visit(this); }
    }

    public class ContainsExpression : BinaryExpression
    {
        public ContainsExpression(FilterExpression left, FilterExpression right) : base(left, right) { }

        public override void Accept(FilterExpressionVisitor visitor) { visitor.Visit(this); }
    }

    public class AnyExpression : BinaryExpression
    {
        public AnyExpression(FilterExpression left, FilterExpression right) : base(left, right) { }

        public override void Accept(FilterExpressionVisitor visitor) { visitor.Visit(this); }
    }

    public class GreaterThanExpression : BinaryExpression
    {
        public GreaterThanExpression(FilterExpression left, FilterExpression right) : base(left, right) { }

        public override void Accept(FilterExpressionVisitor visitor) { visitor.Visit(this); }
    }

    /// <summary>
    /// The demo client builds this with the field Rating and the value 3 to list reviews rated 3 or
    /// more.
    /// </summary>
    public class GreaterThanOrEqualToExpression : BinaryExpression
    {
        public GreaterThanOrEqualToExpression(FilterExpression left, FilterExpression right) : base(left, right) { }

        public override void Accept(FilterExpressionVisitor visitor) { visitor.Visit(this); }
    }

    public class LessThanExpression : BinaryExpression
    {
        public LessThanExpression(FilterExpression left, FilterExpression right) : base(left, right) { }

        public override void Accept(FilterExpressionVisitor visitor) { visitor.Visit(this); }
    }

    public class LessThanOrEqualToExpression : BinaryExpression
    {
        public LessThanOrEqualToExpression(FilterExpression left, FilterExpression right) : base(left, right) { }

        public override void Accept(FilterExpressionVisitor visitor) { visitor.Visit(this); }
    }
}
