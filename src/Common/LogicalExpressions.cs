/*
 * Expressions that join other expressions: all of them must hold (And) or any of them (Or).
 */
using System.Collections.Generic;

namespace EPiServer.Social.Common
{
    public class AndExpression : FilterExpression
    {
        /// <summary>
        /// The params array is kept as the sequence itself. AndExpression() with no arguments gives
        /// an empty Expressions.
        /// </summary>
        public AndExpression(params FilterExpression[] expressions)
        {
            Expressions = expressions;
        }

        public IEnumerable<FilterExpression> Expressions { get; private set; }

        public override void Accept(FilterExpressionVisitor visitor)
        {
            visitor.Visit(this);
        }
    }

    public class OrExpression : FilterExpression
    {
        /// <summary>
        /// Built the same way as And. Only the visitor that reads the tree gives the difference in
        /// meaning.
        /// </summary>
        public OrExpression(params FilterExpression[] expressions)
        {
            Expressions = expressions;
        }

        public IEnumerable<FilterExpression> Expressions { get; private set; }

        public override void Accept(FilterExpressionVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
