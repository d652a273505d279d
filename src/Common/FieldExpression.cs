/*
 * A field of the filtered data, optionally nested under a parent field, so city under address
 * names address.city.
 */
namespace EPiServer.Social.Common
{
    public class FieldExpression : FilterExpression
    {
        public FieldExpression(string identifier, FieldExpression parent = null)
        {
            Identifier = identifier;
            Parent = parent;
        }

        public string Identifier { get; private set; }
        public FieldExpression Parent { get; private set; }
        public bool HasParent => Parent != null;

        public override void Accept(FilterExpressionVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
