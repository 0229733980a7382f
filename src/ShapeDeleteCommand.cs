/*
 * Names the shape that ShapeManager.DeleteAsync removes.
 */
using Adp.Packable;
using Mediation;

namespace Rallavel.Bmm;

public class ShapeDeleteCommand : IRequest<IPackable>
{
    public Guid Id { get; set; }
}
