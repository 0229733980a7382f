/*
 * Names the upgrade that UpgradeManager.DeleteAsync removes.
 */
using Adp.Packable;
using Mediation;

namespace Rallavel.Bmm;

public class UpgradeDeleteCommand : IRequest<IPackable>
{
    public Guid Id { get; set; }
}
