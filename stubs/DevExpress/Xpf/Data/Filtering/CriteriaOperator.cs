// Stand-in for DevExpress: DevExpress.Data.Filtering.CriteriaOperator, a filter condition kept as its
// text ("RosterID = 5"), which a grid applies to DataTable rows as a row filter.
namespace DevExpress.Data.Filtering
{
    public class CriteriaOperator
    {
        private readonly string criteria;

        private CriteriaOperator(string criteria)
        {
            this.criteria = criteria;
        }

        public static CriteriaOperator Parse(string criteria)
        {
            return string.IsNullOrWhiteSpace(criteria) ? null : new CriteriaOperator(criteria.Trim());
        }

        public override string ToString()
        {
            return criteria;
        }
    }
}
