/*
 * Builds a dotted path by resolving the parent chain first, so a field city under parent address
 * resolves to "address.city".
 */
namespace EPiServer.Social.Common.Rest
{
    public class FieldNameResolver
    {
        public string Resolve(FieldExpression field)
        {
            var fieldName = "";

            if (field.HasParent)
            {
                fieldName += Resolve(field.Parent) + ".";
            }

            fieldName += field.Identifier;

            return fieldName;
        }
    }
}
