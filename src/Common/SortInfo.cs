/*
 * One sort rule: the field to sort by and its direction. A SortField names the field; known
 * fields are matched by the SortField instance.
 */
namespace EPiServer.Social.Common
{
    public class SortInfo
    {
        public SortInfo(SortField field, bool ascending)
        {
            Field = field;
            Ascending = ascending;
        }

        public SortField Field { get; private set; }
        public bool Ascending { get; private set; }
    }

    public class SortField
    {
        public SortField(FieldExpression field)
        {
            Field = field;
        }

        public FieldExpression Field { get; private set; }
    }
}
