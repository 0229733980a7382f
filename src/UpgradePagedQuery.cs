/*
 * Carries Dynamic LINQ filter and sort text that PageAsync applies when non-blank.
 */
using Adp.Paging;
using Mediation;

namespace Rallavel.Bmm;

public class UpgradePagedQuery : SimplePageableQuery, IRequest<IPagedQueryResult<Upgrade>>
{
    public string SearchText { get; set; }

    public string SortText { get; set; }
}
