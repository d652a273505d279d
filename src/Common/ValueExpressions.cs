/*
 * Constant values to compare fields against, one class per value type, and a list of them.
 */
using System;
using System.Collections.Generic;

namespace EPiServer.Social.Common
{
    /// <summary>
    /// Holds one constant of type T, fixed at construction. Accept is left to each subclass so that
    /// it binds to that subclass's own Visit overload.
    /// </summary>
    public abstract class ValueExpression<T> : FilterExpression
    {
        protected ValueExpression(T value)
        {
            Value = value;
        }

        public T Value { get; private set; }
    }

    public class BooleanValueExpression : ValueExpression<bool>
    {
        public BooleanValueExpression(bool value) : base(value) { }

        public override void Accept(FilterExpressionVisitor visitor) { visitor.Visit(this); }
    }

    public class DateTimeValueExpression : ValueExpression<DateTime>
    {
        /// <summary>
        /// The DateTime is stored as given, including its Kind. No conversion to UTC happens here.
        /// </summary>
        public DateTimeValueExpression(DateTime value) : base(value) { }

        public override void Accept(FilterExpressionVisitor visitor) { visitor.Visit(this); }
    }

    public class DoubleValueExpression : ValueExpression<double>
    {
        public DoubleValueExpression(double value) : base(value) { }

        public override void Accept(FilterExpressionVisitor visitor) { visitor.Visit(this); }
    }

    /// <summary>
    /// Holds a long, so an int such as the 3 in the demo filter widens without loss.
    /// </summary>
    public class IntegerValueExpression : ValueExpression<long>
    {
        public IntegerValueExpression(long value) : base(value) { }

        public override void Accept(FilterExpressionVisitor visitor) { visitor.Visit(this); }
    }

    public class StringValueExpression : ValueExpression<string>
    {
        /// <summary>
        /// The string is stored as given, with no check.
        /// </summary>
        public StringValueExpression(string value) : base(value) { }

        public override void Accept(FilterExpressionVisitor visitor) { visitor.Visit(this); }
    }

    /// <summary>
    /// The items are typed as FilterExpression, not ValueExpression. Any node is accepted, and an
    /// empty call gives an empty list.
    /// </summary>
    public class EnumerableValueExpression : FilterExpression
    {
        public EnumerableValueExpression(params FilterExpression[] valueExpressions)
        {
            ValueExpressions = valueExpressions;
        }

        public IEnumerable<FilterExpression> ValueExpressions { get; private set; }

        public override void Accept(FilterExpressionVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
