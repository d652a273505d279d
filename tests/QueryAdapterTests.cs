/*
 * Tests how query-model objects become REST contract values: filter trees become ExtensionFilter
 * trees and JSON, sort rules become a sort string, and criteria setters build a query string. Each
 * test compares exact expected text, so any change to naming, ordering or escaping fails here.
 */
using System.Globalization;
using EPiServer.Social.Common.Rest.Contracts;
using Xunit;

namespace EPiServer.Social.Common.Rest.Tests;

public class QueryAdapterTests
{
    /// <summary>
    /// Writes a node as its Type, then ':' and its invariant-culture Value when that is not null,
    /// then its children in parentheses; a field node holding rating gives field:rating.
    /// </summary>
    private static string Describe(ExtensionFilter filter)
    {
        var children = filter.Children == null ? "" : "(" + string.Join(",", filter.Children.Select(Describe)) + ")";
        return filter.Type + (filter.Value == null ? "" : ":" + Convert.ToString(filter.Value, CultureInfo.InvariantCulture)) + children;
    }

    [Fact]
    public void FilterTreeBecomesTheExtensionFilterTree()
    {
        FieldExpression Field(string name) => new FieldExpression(name);
        // A FieldExpression's second argument is its parent, and the parent is written first, so
        // city under address becomes address.city; contains becomes an in node wrapping a list
        // node.
        var expression = new OrExpression(
            new AndExpression(
                new EqualToExpression(new FieldExpression("city", Field("address")), new StringValueExpression("Oslo")),
                new GreaterThanExpression(Field("rating"), new IntegerValueExpression(3)),
                new GreaterThanOrEqualToExpression(Field("score"), new DoubleValueExpression(2.5)),
                new LessThanOrEqualToExpression(Field("count"), new IntegerValueExpression(10))),
            new ContainsExpression(Field("tag"), new EnumerableValueExpression(new StringValueExpression("a"), new StringValueExpression("b"))),
            new AnyExpression(Field("flags"), new BooleanValueExpression(true)));

        var filter = new FilterExpressionAdapter().Adapt(expression);

        Assert.Equal("or(and(eq(field:address.city,value:Oslo),gt(field:rating,value:3),gte(field:score,value:2.5),lte(field:count,value:10)),"
            + "in(field:tag,list(value:a,value:b)),any(field:flags,value:True))", Describe(filter));
    }

    [Fact]
    public void FilterJsonKeepsNullsAndWritesDatesAsIso()
    {
        var adapter = new FilterExpressionAdapter();
        var filter = adapter.Adapt(new LessThanExpression(new FieldExpression("created"), new DateTimeValueExpression(new DateTime(2020, 1, 2, 0, 0, 0, DateTimeKind.Utc))));

        // Null Value and Children are written out rather than omitted, and a UTC DateTime becomes
        // an ISO 8601 string ending in Z.
        Assert.Equal("{\"Type\":\"lt\",\"Value\":null,\"Children\":[{\"Type\":\"field\",\"Value\":\"created\",\"Children\":null},"
            + "{\"Type\":\"value\",\"Value\":\"2020-01-02T00:00:00Z\",\"Children\":null}]}", adapter.Adapt(filter));
    }

    [Fact]
    public void SortRulesUseKnownNamesMarkUnknownFieldsAndRefuseNull()
    {
        var created = new SortField(new FieldExpression("created"));
        var adapter = new SortInfoAdapter(new Dictionary<SortField, string> { { created, "createdAt" } });
        var city = new SortField(new FieldExpression("city", new FieldExpression("address")));

        // A plus sign marks ascending and a minus sign descending; a mapped field uses its mapped
        // name, while an unmapped one is written as ~ plus its dotted path.
        Assert.Equal("+createdAt,-~address.city", adapter.Adapt(new[] { new SortInfo(created, true), new SortInfo(city, false) }));
        Assert.Throws<ArgumentNullException>(() => adapter.Adapt((IEnumerable<SortInfo>)null));
        Assert.Throws<ArgumentNullException>(() => adapter.Adapt(new SortInfo[] { null }));
    }

    [Fact]
    public void RouteFormatterWritesSetKeysLeavesBlankOnesOutAndReplacesRepeats()
    {
        // Blank or null values add no key; a repeated setter replaces the value but keeps the
        // key's first position, so offset stays first while includeSubclasses, null at first,
        // comes last; the plus sign is escaped as %2b.
        var route = new ItemsRouteFormatter()
            .WithOffset("10").WithSize(" ").WithSort("+created").WithExtensionType("Ns.Review")
            .WithExtensionFilter(null).WithIncludeSubclasses(null).WithCalculateTotalCount(true)
            .WithOffset("20").WithIncludeSubclasses(false)
            .Build();

        Assert.Equal("items?offset=20&sort=%2bcreated&extensionType=Ns.Review&calculateTotalCount=true&includeSubclasses=false", route);
    }

    /// <summary>
    /// Prefixes the inherited queryString with a route so the Build output can be compared whole.
    /// </summary>
    private class ItemsRouteFormatter : CriteriaRouteFormatter
    {
        public override string Build()
        {
            return "items?" + queryString;
        }
    }
}
